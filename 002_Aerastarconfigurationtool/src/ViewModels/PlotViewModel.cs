/*
 * Backs the plot tab. It holds the current history log storage, fills a ChartViewModel from it and
 * keeps a HistoryStatisticViewModel summary. It exposes relay commands for viewing, watching,
 * saving to CSV and importing from CSV. UpdateLogData is where new storage arrives; it resets the
 * statistic and the chart, then fills both from the entries. Saving reads the stored entries,
 * while CSV import fills the chart directly and leaves storage and the statistic untouched. Watch
 * toggles the inherited IsMonitoring flag and raises WatchChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class PlotViewModel : LogManagerViewModel, IPlotViewModel
    {
        private readonly ICommand saveCmd;
        private readonly ICommand watchCmd;
        private readonly ICommand viewCmd;

        private IHistoryStorage storage;
        private readonly HistoryStatisticViewModel statistic;
        private readonly ChartViewModel chart;
        private readonly ICommand importCsvCommand;

        public PlotViewModel()
            : base(CitizenId.TabPlot)
        {
            // Save is enabled only once storage is non-null. Watch uses the inherited CanLoad, and
            // view is blocked while reading or monitoring.
            saveCmd = new RelayCommand(OnSave, CanSave);
            watchCmd = new RelayCommand(OnWatch, CanLoad);
            viewCmd = new RelayCommand(OnViewLog, CanViewLog);
            importCsvCommand = new RelayCommand(OnImportCsv);
            storage = null;
            // The statistic starts with the same placeholder texts that UpdateLogData restores
            // before each load.
            statistic = new HistoryStatisticViewModel
                            {
                                EntryCount = 0,
                                StartTime = Properties.Resources.Plot_StartTimeUnknownDiscription,
                                EndTime = Properties.Resources.Plot_EndTimeUnknownDiscription,
                                Interval = Properties.Resources.Plot_IntervalUnknownDiscription,
                                LoadTime = Properties.Resources.Plot_LoadTimeNeverDiscription
                            };
            chart = new ChartViewModel();
        }


        private void OnImportCsv()
        {
            var dlg = new OpenFileDialog
            {
                FileName = Resources.Plot_CvsFileDefaultName,
                AddExtension = true,
                Filter = Resources.Plot_CsvFilterForSaveDialog,
                FilterIndex = 0,
                Title = Resources.Plot_CsvFileOpenDialogTitle
            };

            // ShowDialog returns null, false or true; result.Value expects a non-null result, and
            // the import runs only on true.
            bool? result = dlg.ShowDialog(Application.Current.MainWindow);
            if (result.Value)
            {
                var lines = new List<string>();

                // Reading, parsing and charting share one try block. A read or parse error shows
                // the exception text in a message box and leaves the chart as it was, because
                // Clear runs only after Parse has produced the full array.
                try
                {
                    using (var sr = new StreamReader(dlg.FileName))
                    {
                        string curLine = null;
                        while ((curLine = sr.ReadLine()) != null)
                        {
                            lines.Add(curLine);
                        }
                    }

                    var csvConverter = new HistoryLogCsvConverter();
                    ChartDataModel[] charItems = csvConverter.Parse(lines).ToArray();

                    chart.Clear();
                    chart.Add(charItems);
                }
                catch (Exception e)
                {
                    CustomMessageBox.Show(
                       Properties.Resources.Plot_ErrorFileImportMessage + e.Message,
                        Resources.ErrorMessageDialogTitel);
                }
            }
        }


        #region UI-Comands: View

        private bool CanViewLog()
        {
            return !IsReading && !IsMonitoring;
        }

        private void OnViewLog()
        {
            // Viewing delegates to the inherited OnLoad.
            OnLoad();
        }

        /// <summary>
        /// Rebuilds the chart from scratch, converting each non-null entry through ChartDataFactory
        /// and adding the results one at a time. It expects storage to be non-null, which
        /// UpdateLogData checks before calling it.
        /// </summary>
        private void ReloadViewLog()
        {
            chart.Clear();
            foreach (HistoryLogEntry entry in storage.Entries)
            {
                if (entry != null)
                {
                    var chartEntry = ChartDataFactory.CreateData(entry);
                    chart.Add(chartEntry);
                }
            }
        }

        #endregion

        #region UI-Commands: Watch

        private void OnWatch()
        {
            // Monitoring is flipped before the notification, so WatchChanged handlers see the new
            // state.
            IsMonitoring = !IsMonitoring;
            OnWatchChanged();
        }

        public ChartViewModel Chart
        {
            get { return chart; }
        }

        public event Action WatchChanged;

        private void OnWatchChanged()
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list, even if subscribers detach in between.
            Action handler = WatchChanged;
            if (handler != null)
            {
                handler();
            }
        }

        #endregion

        #region UI-Commands: Save

        private bool CanSave()
        {
            return (storage != null);
        }

        private void OnSave()
        {
            var dlg = new SaveFileDialog
            {
                FileName = Resources.Plot_CvsFileDefaultName,
                AddExtension = true,
                Filter = Resources.Plot_CsvFilterForSaveDialog,
                FilterIndex = 0,
                Title = Resources.Plot_CsvFileSaveDialogTitle
            };

            string filename;
            bool? result = dlg.ShowDialog(Application.Current.MainWindow);
            if (result.Value)
            {
                filename = dlg.FileName;
                var historyCsvConverter = new HistoryLogCsvConverter();
                // Conversion runs outside the try block, so the message box reports only errors
                // from opening or writing the file.
                StringBuilder csvLines = historyCsvConverter.Convert(storage);
                
                try
                {
                    using (TextWriter file = new StreamWriter(filename))
                    {
                        file.Write(csvLines);
                    }
                }
                catch (Exception e)
                {
                    CustomMessageBox.Show(
                       Properties.Resources.Plot_ErrorSaveFileMessage + e.Message,
                        Resources.ErrorMessageDialogTitel);
                }
            }
        }

        #endregion

        #region Interface: Log-Data

        /// <summary>
        /// Each call resets every statistic field and clears the chart first, so passing null
        /// leaves an empty chart, an entry count of 0 and a fresh load time. Example: entries
        /// stamped 10:00 and 10:30 give StartTime 10:00, EndTime 10:30 and Interval 00:30:00.
        /// </summary>
        public void UpdateLogData(IHistoryStorage newStorage)
        {
            storage = newStorage;
            statistic.LoadTime = DateTime.Now.ToString();
            statistic.EntryCount = 0;
            statistic.StartTime = Properties.Resources.Plot_StartTimeUnknownDiscription;
            statistic.EndTime = Properties.Resources.Plot_EndTimeUnknownDiscription;
            statistic.Interval = Properties.Resources.Plot_IntervalUnknownDiscription;
            chart.Clear();
            if (storage != null)
            {
                // Count, First and Last each enumerate Entries. Start and end come from the first
                // and last entries in storage order, not from the lowest and highest timestamps.
                statistic.EntryCount = storage.Entries.Count();
                if (statistic.EntryCount > 0)
                {
                    HistoryLogEntry first = storage.Entries.First();
                    HistoryLogEntry last = storage.Entries.Last();
                    DateTime startTime = first.TimeStamp;
                    DateTime endTime = last.TimeStamp;
                    statistic.StartTime = startTime.ToString();
                    statistic.EndTime = endTime.ToString();
                    statistic.Interval = (endTime - startTime).ToString();
                    ReloadViewLog();
                }
            }
        }

        public ICommand SaveCommand
        {
            get { return saveCmd; }
        }

        public ICommand WatchCommand
        {
            get { return watchCmd; }
        }

        public ICommand ViewCommand
        {
            get { return viewCmd; }
        }

        public ICommand ImportCsvCommand
        {
            get { return importCsvCommand; }
        }

        public HistoryStatisticViewModel Statistic
        {
            get { return statistic; }
        }

        #endregion
    }
}
