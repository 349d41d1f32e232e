/*
 * Code-behind for the main tab view. Its one working handler gives a WrapPanel a uniform cell
 * width: the width of its widest child plus a fixed margin, so the items line up in even columns.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for MainTabControl.xaml
    /// </summary>
    public partial class MainTabControl : System.Windows.Controls.UserControl
    {
        private WrapPanel WP;
        public MainTabControl()
        {
            InitializeComponent();
        }

        protected void UpdateWidth(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void WrapPanelSizeChanged(object sender, EventArgs e)
        {
            var wp = sender as WrapPanel;

            if (wp == null)
            {
                return;
            }

            // Max below throws on an empty sequence, so an empty panel returns early and keeps its
            // current ItemWidth.
            if (wp.Children.Count == 0)
            {
                return;
            }

            // Only FrameworkElement children are measured. For example, children 80, 120 and 95
            // wide give w = 120, so ItemWidth becomes 155.
            var w = wp.Children.OfType<FrameworkElement>().Max(x => x.ActualWidth);
            wp.ItemWidth = w + 35; // магическое число, чтобы не было перехлеста
        }
    }
}
