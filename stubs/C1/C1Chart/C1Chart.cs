// Stand-in for C1.WPF.C1Chart's C1Chart, ChartData and DataSeries: the chart holds the data (items, their
// name binding and each series' value binding) and the series its callers set and draws nothing of its own.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace C1.WPF.C1Chart
{
    [ContentProperty("Data")]
    public class C1Chart : Control
    {
        public ChartData Data { get; set; }
    }

    [ContentProperty("Children")]
    public class ChartData
    {
        private readonly Collection<DataSeries> children = new Collection<DataSeries>();

        public Collection<DataSeries> Children
        {
            get { return children; }
        }

        public IEnumerable ItemsSource { get; set; }

        public Binding ItemNameBinding { get; set; }
    }

    public class DataSeries : FrameworkElement
    {
        public Binding ValueBinding { get; set; }

        public double ConnectionStrokeThickness { get; set; }

        public double SymbolStrokeThickness { get; set; }

        public Size SymbolSize { get; set; }

        public DataTemplate PointTooltipTemplate { get; set; }
    }
}
