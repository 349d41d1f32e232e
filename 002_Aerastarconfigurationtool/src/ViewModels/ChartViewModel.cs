/*
 * Keeps every point added to the history chart and shows one page of them at a time. The
 * constructor builds one series per SeriesKind, groups them on shared axes and hooks the scroll's
 * Scrolled event. Add normalizes incoming samples into the full list and passes the new count to
 * the scroll. When the scroll reports a part, ScrollScrolled copies that slice into Points, which
 * the chart observes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using C1.WPF.C1Chart;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Model of the history chart: its series with their trends and axes, the points added and the part of them shown.
    /// </summary>
    public class ChartViewModel : ViewModelLocal
    {
        private readonly DataSeriesViewModel[] series;
        private readonly ChartScrollViewModel scroll;
        /// <summary>
        /// Every normalized point added so far, in arrival order; Points is rebuilt from this list.
        /// </summary>
        private readonly List<CharNormalDataModel> data;
        /// <summary>
        /// Holds only the part currently shown; it is observable so the chart redraws as items are
        /// cleared and added.
        /// </summary>
        private readonly ObservableCollection<CharNormalDataModel> points;

        public ChartViewModel()
        {
            // Series given the same axis object share its scale: the five temperatures, the two
            // pressure inputs, the two tacho inputs, the four digital inputs on the digital
            // labels, humidity with preheater duty, and VOC with CO2.
            var temperature = new AxisViewModel();
            var voltage = new AxisViewModel();
            var taho = new AxisViewModel();
            var digital = new AxisViewModel(AxisDefine.DigitalAxis);
            var percentages = new AxisViewModel();
            var ppm = new AxisViewModel();

            // Sized from the number of SeriesKind values so each kind casts straight to its slot.
            // This assumes the kinds run from zero without gaps, and any kind not assigned below
            // stays null.
            series = new DataSeriesViewModel[Enum.GetValues(typeof(SeriesKind)).Length];
            series[(int)SeriesKind.RamIdxT5] = new DataSeriesViewModel(temperature,
                new TrandViewModel(Resources.Plot_Hrc2TemperatureTitle, ParameterNames.Temp5, Colors.Purple, CitizenId.TrandRamIdxT5));
            series[(int)SeriesKind.RamIdxT1] = new DataSeriesViewModel(temperature,
                new TrandViewModel(Resources.Plot_T1TemperatureTitle, ParameterNames.Temp1, Colors.Blue, CitizenId.TrandRamIdxT1));
            series[(int)SeriesKind.RamIdxT2] = new DataSeriesViewModel(temperature,
                new TrandViewModel(Resources.Plot_T2TemperatureTitle, ParameterNames.Temp2, Colors.Red, CitizenId.TrandRamIdxT2));
            series[(int)SeriesKind.RamIdxT3] = new DataSeriesViewModel(temperature,
                new TrandViewModel(Resources.Plot_T3TemperatureTitle, ParameterNames.Temp3, Colors.Green, CitizenId.TrandRamIdxT3));
            series[(int)SeriesKind.RamIdxT4] = new DataSeriesViewModel(temperature,
                new TrandViewModel(Resources.Plot_T4TemperatureTitle, ParameterNames.Temp4, Colors.Orange, CitizenId.TrandRamIdxT4));
            series[(int)SeriesKind.HALPressIN1] = new DataSeriesViewModel(voltage,
                new TrandViewModel(Resources.Plot_Press1InVoltTitle, ParameterNames.HalPressIN1, Colors.Brown, CitizenId.TrandHALPressIN1));
            series[(int)SeriesKind.HALPressIN2] = new DataSeriesViewModel(voltage,
                new TrandViewModel(Resources.Plot_Press2InVoltTitle, ParameterNames.HalPressIN2, Colors.SandyBrown, CitizenId.TrandHALPressIN2));
            series[(int)SeriesKind.HALTaho1] = new DataSeriesViewModel(taho,
                new TrandViewModel(Resources.Plot_Fan1TahoTitle, ParameterNames.HalTaho1, Colors.DarkCyan, CitizenId.TrandHALTaho1));
            series[(int)SeriesKind.HALTaho2] = new DataSeriesViewModel(taho,
                new TrandViewModel(Resources.Plot_Fan2TahoTitle, ParameterNames.HalTaho2, Colors.CadetBlue, CitizenId.TrandHALTaho2));
            series[(int)SeriesKind.HALByp_F] = new DataSeriesViewModel(digital,
                new TrandViewModel(Resources.Plot_BypassFTitle, ParameterNames.HALByp_F, Colors.Magenta, CitizenId.TrandHALByp_F));
            series[(int)SeriesKind.HALByp_R] = new DataSeriesViewModel(digital,
                new TrandViewModel(Resources.Plot_BypassRTitle, ParameterNames.HALByp_R, Colors.DarkMagenta, CitizenId.TrandHALByp_R));
            series[(int)SeriesKind.HALDI1] = new DataSeriesViewModel(digital,
                new TrandViewModel(Resources.Plot_Di1InputTitle, ParameterNames.HALDI1, Colors.Olive, CitizenId.TrandHALDI1));
            series[(int)SeriesKind.HALDI2] = new DataSeriesViewModel(digital,
                new TrandViewModel(Resources.Plot_Di2InputTitle, ParameterNames.HALDI2, Colors.DarkOliveGreen, CitizenId.TrandHALDI2));
            series[(int)SeriesKind.RamIdxRh3Corrected] = new DataSeriesViewModel(percentages,
                new TrandViewModel(Resources.Plot_RH3CorrectedTitle, ParameterNames.HumidityFeed, Colors.DodgerBlue, CitizenId.TrandRamIdxRh3Corrected));
            series[(int)SeriesKind.VOC] = new DataSeriesViewModel(ppm,
                new TrandViewModel(Resources.Plot_VOC, ParameterNames.VOC, Colors.Goldenrod, CitizenId.TrandVOC));
            series[(int)SeriesKind.HACCO2Val] = new DataSeriesViewModel(ppm,
                new TrandViewModel(Resources.Plot_HAC_CO2Tltle, ParameterNames.CO2, Colors.Black, CitizenId.TrandHACCO2Val));
            series[(int)SeriesKind.PreheaterDutyCycle] = new DataSeriesViewModel(percentages,
                new TrandViewModel(Resources.Plot_PreheaterDutyCycleTitle, ParameterNames.HeatControlOn, Colors.Crimson, CitizenId.TrandPreheaterDutyCycle));

            data = new List<CharNormalDataModel>();
            points = new ObservableCollection<CharNormalDataModel>();
            scroll = new ChartScrollViewModel();
            // Points stays empty until the scroll raises Scrolled.
            scroll.Scrolled += ScrollScrolled;
        }

        /// <summary>
        /// The chart's series, indexed by <see cref="SeriesKind"/>.
        /// </summary>
        public DataSeriesViewModel[] Series
        {
            get { return series; }
        }

        /// <summary>
        /// Paging through the points, <see cref="ChartScrollViewModel.PartSize"/> at a time.
        /// </summary>
        public ChartScrollViewModel Scroll
        {
            get { return scroll; }
        }

        /// <summary>
        /// The points of the part shown.
        /// </summary>
        public ObservableCollection<CharNormalDataModel> Points
        {
            get { return points; }
        }

        public void Add(ChartDataModel item)
        {
            // Items are normalized before they are stored, so data and Points hold
            // CharNormalDataModel and not the raw model.
            data.Add(ChartDataFactory.NormalizeData(item));
            scroll.Update(data.Count);
        }

        public void Add(ChartDataModel[] items)
        {
            foreach (var item in items)
            {
                data.Add(ChartDataFactory.NormalizeData(item));
            }
            // Update runs once after the whole batch instead of once per item; an empty array
            // still calls it with the unchanged count.
            scroll.Update(data.Count);
        }

        public void Clear()
        {
            // Only the full list is cleared here; the shown Points change only if the scroll
            // raises Scrolled in response to a count of zero.
            data.Clear();
            scroll.Update(0);
        }

        private void ScrollScrolled(int part)
        {
            points.Clear();
            // Part n covers indices n*PartSize up to (n+1)*PartSize-1, cut at the last point. With
            // a part size of 100 and 250 points, part 2 shows indices 200 to 249, and part 3
            // starts at 300 and shows nothing.
            int end = Math.Min((part + 1) * ChartScrollViewModel.PartSize, data.Count);
            for (int i = part * ChartScrollViewModel.PartSize; i < end; i++)
            {
                points.Add(data[i]);
            }
        }
    }

    /// <summary>
    /// Labels axis values from AxisDefine.ErrorAxis through the base converter.
    /// </summary>
    public class ErrorAxisValueToLabelConverter : AxisValueToLabelConverter
    {
        protected override AxisLabels[] GetLabels()
        {
            return AxisDefine.ErrorAxis;
        }
    }
}
