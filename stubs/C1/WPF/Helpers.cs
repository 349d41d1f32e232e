// Stand-ins for C1.WPF's template and theming helpers used by the C1TileView:
// PlatformIndependent, ApplyTemplateHelper, VisualStateHelper and ClearStyleExtensions.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF
{
    public static class PlatformIndependent
    {
        public static bool IsInDesignMode(DependencyObject element)
        {
            return DesignerProperties.GetIsInDesignMode(element);
        }
    }

    public static class ApplyTemplateHelper
    {
        /// <summary>
        /// Adds a line to <paramref name="errors"/> when a required part is missing or a part has the wrong type.
        /// </summary>
        public static void VerifyTemplateChild(Type type, string kind, string name, object child, bool required, ref string errors)
        {
            if (child == null)
            {
                if (required)
                    errors += string.Format("Missing required {0} '{1}'.\n", kind, name);
            }
            else if (!type.IsInstanceOfType(child))
            {
                errors += string.Format("The {0} '{1}' must be of type {2}.\n", kind, name, type.Name);
            }
        }
    }

    public static class VisualStateHelper
    {
        public static void GoToState(Control control, string stateName, bool useTransitions)
        {
            VisualStateManager.GoToState(control, stateName, useTransitions);
        }
    }

    /// <summary>
    /// Brushes of the ClearStyle theming, attached to the controls they paint.
    /// </summary>
    public static class ClearStyleExtensions
    {
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.RegisterAttached("MouseOverBrush", typeof(Brush), typeof(ClearStyleExtensions), null);

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.RegisterAttached("PressedBrush", typeof(Brush), typeof(ClearStyleExtensions), null);
    }
}
