// Stand-in for C1.WPF.C1MouseHelper and MouseDragEventArgs: double-click and drag gestures (left button) on one element.
using System;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF
{
    public class C1MouseHelper
    {
        private readonly FrameworkElement element;
        private bool pressed;
        private bool dragging;
        private Point startPoint;

        public C1MouseHelper(FrameworkElement element)
        {
            this.element = element;
            element.MouseLeftButtonDown += ElementMouseLeftButtonDown;
            element.MouseMove += ElementMouseMove;
            element.MouseLeftButtonUp += ElementMouseLeftButtonUp;
            element.LostMouseCapture += ElementLostMouseCapture;
        }

        public event EventHandler<MouseButtonEventArgs> MouseDoubleClick;

        public event EventHandler<MouseDragEventArgs> MouseDragStart;

        public event EventHandler<MouseDragEventArgs> MouseDragMove;

        public event EventHandler<MouseDragEventArgs> MouseDragEnd;

        /// <summary>
        /// Captures the mouse to the element and goes on dragging (the element was rebuilt during a drag).
        /// </summary>
        public bool TryCaptureMouse(MouseEventArgs e)
        {
            pressed = element.CaptureMouse();
            dragging = pressed;
            return pressed;
        }

        /// <summary>
        /// Releases the mouse without ending the drag with <see cref="MouseDragEnd"/>.
        /// </summary>
        public void ReleaseMouseCapture()
        {
            pressed = false;
            dragging = false;
            element.ReleaseMouseCapture();
        }

        private void ElementMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var handler = MouseDoubleClick;
                if (handler != null)
                    handler(this, e);
                return;
            }

            startPoint = e.GetPosition(null);
            pressed = element.CaptureMouse();
        }

        private void ElementMouseMove(object sender, MouseEventArgs e)
        {
            if (!pressed)
                return;

            if (!dragging)
            {
                Vector moved = e.GetPosition(null) - startPoint;
                if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                    return;

                dragging = true;
                Raise(MouseDragStart, e);
            }

            Raise(MouseDragMove, e);
        }

        private void ElementMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pressed)
                element.ReleaseMouseCapture();
        }

        private void ElementLostMouseCapture(object sender, MouseEventArgs e)
        {
            bool wasDragging = dragging;
            pressed = false;
            dragging = false;
            if (wasDragging)
                Raise(MouseDragEnd, e);
        }

        private void Raise(EventHandler<MouseDragEventArgs> handler, MouseEventArgs e)
        {
            if (handler != null)
                handler(this, new MouseDragEventArgs(e));
        }
    }

    /// <summary>
    /// The mouse position during a drag.
    /// </summary>
    public class MouseDragEventArgs : EventArgs
    {
        private readonly MouseEventArgs mouseArgs;

        public MouseDragEventArgs(MouseEventArgs mouseArgs)
        {
            this.mouseArgs = mouseArgs;
        }

        public Point GetPosition(UIElement relativeTo)
        {
            return mouseArgs.GetPosition(relativeTo);
        }
    }
}
