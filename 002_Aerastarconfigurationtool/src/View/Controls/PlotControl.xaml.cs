/*
 * Binds a chart to an IPlotViewModel and handles selection and image export. When the DataContext
 * changes, the control detaches from the old view model's series. It then points the chart at the
 * new point list and links each DataSeries to the series view model whose index equals the
 * SeriesKind in its Tag. A click on a line calls TikeTrand on that series and on every other
 * selected one. The view model's SelectChanged event then calls back here to show or hide the axis
 * and to thicken or thin the line. The export button writes the chart to a bmp, jpg or png file.
 */
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Input;
using C1.WPF.C1Chart;
using C1.WPF.C1Chart.Extended;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for PlotControl.xaml
    /// </summary>
    public partial class PlotControl : System.Windows.Controls.UserControl
    {
        public PlotControl()
        {
            InitializeComponent();

            DataContextChanged += PlotControlDataContextChanged;
        }

        private void PlotControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldViewModel = e.OldValue as IPlotViewModel;
            if (oldViewModel != null)
            {
                // Unsubscribing stops series view models from the previous DataContext from
                // restyling this control's lines.
                foreach (DataSeriesViewModel oldSvm in oldViewModel.Chart.Series)
                    oldSvm.SelectChanged -= SvmSelectChanged;
            }
            // With no new view model, the chart keeps whatever bindings and handlers it already
            // had.
            if (ViewModel == null) return;

            charData.ItemsSource = ViewModel.Chart.Points;
            charData.ItemNameBinding = new Binding("TimeStamp");
            foreach (DataSeries ds in charData.Children)
            {
                // Each series' Tag must hold a SeriesKind. Its name is the point property bound as
                // the value, and its integer value indexes Chart.Series.
                SeriesKind sk = (SeriesKind)ds.Tag;
                ds.ValueBinding = new Binding(sk.ToString());
                DataSeriesViewModel svm = ViewModel.Chart.Series[(int)sk];
                svm.View = ds;
                // Removing each handler before adding it keeps one subscription per event even
                // after repeated DataContext changes. Removing a handler that is not attached does
                // nothing.
                ds.MouseLeave -= child_MouseLeave;
                ds.MouseEnter -= child_MouseEnter;
                ds.MouseUp -= ChildMouseUp;
                ds.MouseLeave += child_MouseLeave;
                ds.MouseEnter += child_MouseEnter;
                ds.MouseUp += ChildMouseUp;
                ViewUnSel(ds);
                svm.SelectChanged += SvmSelectChanged;
                // After every rebind, each series starts out unselected and hidden.
                ds.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Raised by a series view model when its IsSelected changes. The axis visibility and the
        /// trend's selection follow the series' selection, and the line gets the thick or thin
        /// style.
        /// </summary>
        void SvmSelectChanged(DataSeriesViewModel obj)
        {
            // показать выбранный объект и наоборот =)
            if (obj.IsSelected)
            {
                obj.Axis.IsVisible = true;
                obj.Trand.IsSelected = true;
                ViewSel(obj.View);
            }
            else
            {
                obj.Axis.IsVisible = false;
                obj.Trand.IsSelected = false;
                ViewUnSel(obj.View);
            }
        }

        private void ChildMouseUp(object sender, MouseButtonEventArgs e)
        {
            DataSeries ds = sender as DataSeries;
            SeriesKind sk = (SeriesKind)ds.Tag;

            // Loops over every series: the clicked one is toggled, and any other series that is
            // selected is toggled as well. For example, if series 2 is selected and series 5 is
            // clicked, TikeTrand runs on both 5 and 2.
            for (int i = 0; i < ViewModel.Chart.Series.Length; i++)
            {
                DataSeriesViewModel svm = ViewModel.Chart.Series[i];

                if ((int)sk == i)
                {
                    // мы нажали на линию на графике =)
                    svm.TikeTrand();
                }
                else if (svm.IsSelected)
                {
                    // снимаем зелень у тех на кого мы не нажали =)
                    svm.TikeTrand();
                }
            }
        }
        private void child_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void child_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void ViewSel(DataSeries ds)
        {
            ds.ConnectionStrokeThickness = 3;
            ds.SymbolStrokeThickness = 3;
            ds.SymbolSize = new Size(10, 10);
            // Clearing the template first makes the next assignment a real property change, even
            // when the same template is set again.
            ds.PointTooltipTemplate = null;
            ds.PointTooltipTemplate = (DataTemplate)Resources[GetTooltipTemplateBySeriesKind((SeriesKind)ds.Tag)];
        }
        private void ViewUnSel(DataSeries ds)
        {
            ds.ConnectionStrokeThickness = 1.5;
            ds.SymbolStrokeThickness = 1.5;
            ds.SymbolSize = new Size(7, 7);
            ds.PointTooltipTemplate = null;
            ds.PointTooltipTemplate = (DataTemplate)Resources[GetTooltipTemplateBySeriesKind((SeriesKind)ds.Tag)];
        }

        /// <summary>
        /// Maps a series kind to a tooltip resource key. Analog kinds get "tooltipPointKey" and the
        /// bypass and digital-input kinds get "tooltipPointDigitKey"; any kind not listed yields an
        /// empty string.
        /// </summary>
        private string GetTooltipTemplateBySeriesKind(SeriesKind sk)
        {
            switch (sk)
            {
                case SeriesKind.RamIdxT5:
                case SeriesKind.RamIdxT1:
                case SeriesKind.RamIdxT2:
                case SeriesKind.RamIdxT3:
                case SeriesKind.RamIdxT4:
                case SeriesKind.HALPressIN1:
                case SeriesKind.HALPressIN2:
                case SeriesKind.HALTaho1:
                case SeriesKind.HALTaho2:
                    return "tooltipPointKey";
                case SeriesKind.HALByp_F:
                case SeriesKind.HALByp_R:
                case SeriesKind.HALDI1:
                case SeriesKind.HALDI2:
                    return "tooltipPointDigitKey";
                case SeriesKind.RamIdxRh3Corrected:
                case SeriesKind.VOC:
                case SeriesKind.HACCO2Val:
                case SeriesKind.PreheaterDutyCycle:
                    return "tooltipPointKey";
            }

            return String.Empty;
        }

        private IPlotViewModel ViewModel
        {
            get { return DataContext as IPlotViewModel; }
        }

        private void ExportBottonClick(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog
                {
                    FileName = "chart",
                    Filter = "Bitmap (bmp) |*.bmp|JPEG (jpg)|*.jpg;*.jpeg|PNG (png)|*.png",
                    AddExtension = true,
                    FilterIndex = 3,
                    Title = Properties.Resources.Plot_SavePlotImageDialogTitle
                };

            var result = dialog.ShowDialog(Application.Current.MainWindow);

            if (result.HasValue && result.Value)
            {
                // FilterIndex is 1-based and follows the order of the Filter string: 1 bmp, 2 jpg,
                // 3 png. Bmp is the fallback for any other value.
                var imgFrmt = ImageFormat.Bmp;

                if (dialog.FilterIndex == 1)
                {
                    imgFrmt = ImageFormat.Bmp;
                }

                if (dialog.FilterIndex == 2)
                {
                    imgFrmt = ImageFormat.Jpeg;
                }

                if (dialog.FilterIndex == 3)
                {
                    imgFrmt = ImageFormat.Png;
                }

                try
                {
                    // File.Create overwrites an existing file. Any failure while creating the file
                    // or exporting is shown in a message box with the exception text.
                    using (var stream = File.Create(dialog.FileName))
                        Export.SaveImage(c1Chart1, stream, imgFrmt);
                }
                catch (Exception ex)
                {
                    CustomMessageBox.Show(Properties.Resources.Plot_ErrorSaveFileMessage + ex.Message, Properties.Resources.ErrorMessageDialogTitel);
                }

            }
        }
    }
}
