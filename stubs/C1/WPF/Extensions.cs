// Stand-in for the C1.WPF extension methods the C1TileView calls: bindings from member expressions,
// dock orientation, hit testing and mouse capture.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF
{
    public static class Extensions
    {
        /// <summary>
        /// Binds <paramref name="dp"/> of <paramref name="target"/> to the member of <paramref name="source"/> named by <paramref name="path"/>.
        /// </summary>
        public static BindingExpressionBase SetBinding<T>(this FrameworkElement target, DependencyProperty dp, T source, Expression<Func<T, object>> path)
        {
            return target.SetBinding(dp, new Binding().From(source, path));
        }

        /// <summary>
        /// Sets the source of <paramref name="binding"/> and its path to the member named by <paramref name="path"/>.
        /// </summary>
        public static Binding From<T>(this Binding binding, T source, Expression<Func<T, object>> path)
        {
            var body = path.Body;
            var convert = body as UnaryExpression;
            if (convert != null)
                body = convert.Operand;

            binding.Source = source;
            binding.Path = new PropertyPath(((MemberExpression)body).Member.Name);
            return binding;
        }

        /// <summary>
        /// Left and Right lay out along a column (Horizontal), Top and Bottom along a row (Vertical).
        /// </summary>
        public static Orientation GetOrientation(this Dock dock)
        {
            if (dock == Dock.Left || dock == Dock.Right)
                return Orientation.Horizontal;
            return Orientation.Vertical;
        }

        public static Orientation Opposite(this Orientation orientation)
        {
            if (orientation == Orientation.Horizontal)
                return Orientation.Vertical;
            return Orientation.Horizontal;
        }

        /// <summary>
        /// The elements of <paramref name="root"/>'s subtree under a point given in the coordinates of the
        /// root visual, each hit element with all its ancestors up to <paramref name="root"/>.
        /// </summary>
        public static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement root, Point pointInRootVisualCoords)
        {
            var result = new List<UIElement>();
            PresentationSource source = PresentationSource.FromVisual(root);
            if (source == null)
                return result;

            Point point = source.RootVisual.TransformToDescendant(root).Transform(pointInRootVisualCoords);
            VisualTreeHelper.HitTest(root, null, delegate(HitTestResult hit)
            {
                DependencyObject current = hit.VisualHit;
                while (current != null)
                {
                    var element = current as UIElement;
                    if (element != null && !result.Contains(element))
                        result.Add(element);
                    if (current == root)
                        break;
                    current = VisualTreeHelper.GetParent(current);
                }
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(point));
            return result;
        }

        public static bool TryCaptureMouse(this UIElement element)
        {
            return element.CaptureMouse();
        }
    }
}
