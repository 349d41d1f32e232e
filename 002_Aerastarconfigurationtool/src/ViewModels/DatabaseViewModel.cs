/*
 * View model for the parameter database tab, showing read-only and writable rows of the real-time
 * database and sending reads and writes through its ReadRequest and WriteRequest events. The
 * constructor sorts rows by access type and gives every writable row a range, taken from the
 * current unit's default settings if they have one, or else from the row's configured min and max.
 * Writes parse the edited text, clamp it into that range and send only rows that are selected and
 * parse. Export and SetAsDefault save the buffer and ranges as XML, and Import loads an XML file,
 * checks its generation id against the database and sends its writable values. When the board's
 * system id changes, ranges are reloaded from that unit's defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Command;
using Unity;
using Microsoft.Win32;
using NLog;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Exceptions;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using LManager = Valbetra.Dornezo.Configurator.DeviceLogsManager;
using ParameterRaw = Valbetra.Dornezo.Rtdb.Models.ParameterRawData;
using Range = Valbetra.Dornezo.Rtdb.Models.Range;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class DatabaseViewModel : CitizenViewModel, IDatabaseViewModel, IRtdbDependent, ICitizen
    {
        private readonly ICommand readCmd;
        private readonly ICommand writeCmd;
        private readonly ICommand exportCmd;
        private readonly ICommand importCmd;
        private readonly ICommand fileReadCmd;
        private readonly ICommand setAsDefaultCmd;
        /// <summary>
        /// Both parameter collections are built once in the constructor and stored as arrays; only
        /// their Range values change afterwards.
        /// </summary>
        private readonly IEnumerable<IParameterViewModel> readonlyPrms;
        private readonly IEnumerable<IParameterViewModel> writablePrms;
        private readonly RealTimeDataBase rtdb;
        private readonly RtdbConstStorage rtdbConfig;
        private readonly ISystemSettings systemSettings;
        /// <summary>
        /// Board id last seen through BoardSystems; it is 0 until the Changed handler records a
        /// different value, and SetAsDefault uses it to name the file.
        /// </summary>
        private int systemBoardId;

        public DatabaseViewModel() : base(CitizenId.TabDataBase)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            readCmd = new RelayCommand(ReadParams);
            writeCmd = new RelayCommand(WriteParams);
            exportCmd = new RelayCommand(Export);
            importCmd = new RelayCommand(Import);
            fileReadCmd = new RelayCommand(OnFileRead);
            setAsDefaultCmd = new RelayCommand(SetAsDefault);

            rtdb = InstanceManager.Container.Resolve<RealTimeDataBase>();
            rtdbConfig = InstanceManager.Container.Resolve<RtdbConstStorage>();

            var writablePrms = new List<IParameterViewModel>();
            var readonlyPrms = new List<IParameterViewModel>();

            // Ranges at construction come from the current unit's defaults; later changes follow
            // the board id through UpdateParametersRange.
            var parameters = systemSettings.OpenUnitDefaultSettings(systemSettings.GetUnitSettings(systemSettings.CurrentUnit).UnitName);
            foreach (var row in rtdb.GetBuffer())
            {
                // Match by parameter name; a row with no default entry gets null here and falls
                // back to its configured limits.
                var param = parameters.Where(parameter => parameter.ParameterRawData.Name == row.Name).FirstOrDefault();
                switch (row.Config.Access)
                {
                    case ParameterAccess.RO:
                        readonlyPrms.Add(new ParameterViewModel(row));
                        break;
                    case ParameterAccess.RW:
                        // A default entry without a range is treated like a missing entry.
                        if (param != null && param.Range != null)
                        {
                            writablePrms.Add(new ParameterViewModel(row) {Range = param.Range});
                        }
                        else
                        {
                            // For types other than Uint, Int and Float the range keeps whatever
                            // Range's constructor set, as no min or max is assigned below.
                            Range range = new Range(row.Config.Parameter);

                            switch (row.Config.Type)
                            {
                                case ParameterTypes.Uint:
                                    var uintParameter = (UIntRtdbConfigEntry) row.Config;
                                    // Limits are stored as invariant-culture text, so a float max
                                    // of 1.5 is stored as "1.5" whatever the UI culture.
                                    range.Max = uintParameter.Max.ToString(CultureInfo.InvariantCulture);
                                    range.Min = uintParameter.Min.ToString(CultureInfo.InvariantCulture);
                                    break;
                                case ParameterTypes.Int:
                                    var intParameter = (IntRtdbConfigEntry) row.Config;
                                    range.Max = intParameter.Max.ToString(CultureInfo.InvariantCulture);
                                    range.Min = intParameter.Min.ToString(CultureInfo.InvariantCulture);
                                    break;
                                case ParameterTypes.Float:
                                    var floatParameter = (FloatRtdbConfigEntry) row.Config;
                                    range.Max = floatParameter.Max.ToString(CultureInfo.InvariantCulture);
                                    range.Min = floatParameter.Min.ToString(CultureInfo.InvariantCulture);
                                    break;
                            }

                            writablePrms.Add(new ParameterViewModel(row) {Range = range});
                        }
                        break;
                    default:
                        // Any access other than RO or RW stops construction of the whole view
                        // model.
                        throw new DornezoException("Not correct parameter access.");
                }
            }

            this.readonlyPrms = readonlyPrms.ToArray();
            this.writablePrms = writablePrms.ToArray();
        }

        private void SetAsDefault()
        {
            // The file name uses the unit of systemBoardId, which can differ from the current unit
            // used in the constructor.
            string dbUnitRtdb = AppDomain.CurrentDomain.BaseDirectory +
                                Settings.Default.SysytemSettingsRelativePath +
                                String.Format(Settings.Default.UnitDefaultRtdbName, systemSettings.GetUnitSettings(systemBoardId).UnitName);

            // The request below is sent only after the file was saved; a failed save has already
            // shown its error.
            if (!SaveRtdb(dbUnitRtdb)) return;

            // Writing 1 to NetApp_Req is sent as a request to the board after the defaults file is
            // saved.
            uint changeParameterValue = 1;
            RaiseWriteRequest(new []{new ParameterRaw(ParameterNames.NetApp_Req, RtdbDataConverter.ToRaw(changeParameterValue))});
        }

        public event Action ReadRequest;
        public event Action<ParameterRaw[]> WriteRequest;

        private void RaiseReadRequest()
        {
            Action handler = ReadRequest;
            if (handler != null) handler();
        }

        private void RaiseWriteRequest(ParameterRaw[] prds)
        {
            Action<ParameterRaw[]> handler = WriteRequest;
            if (handler != null) handler(prds);
        }

        public ICommand SetAsDefaultCommand
        {
            get { return setAsDefaultCmd; }
        }

        public ICommand ReadCommand
        {
            get { return readCmd; }
        }

        public ICommand WriteCommand
        {
            get { return writeCmd; }
        }

        public ICommand ExportToXmlCommand
        {
            get { return exportCmd; }
        }

        public ICommand ImportFromXmlCommand
        {
            get { return importCmd; }
        }

        public ICommand FileReadCommand
        {
            get { return fileReadCmd; }
        }

        public IEnumerable<IParameterViewModel> ReadOnlyParameters
        {
            get { return readonlyPrms; }
        }

        public IEnumerable<IParameterViewModel> WritableParameters
        {
            get { return writablePrms; }
        }


        private void ReadParams()
        {
            RaiseReadRequest();
        }

        private void WriteParams()
        {
            List<ParameterRaw> prds = new List<ParameterRaw>();
            // Only selected rows are written; rows whose edited text does not parse are skipped by
            // continue, so no value is sent for them.
            foreach (var viewModel in writablePrms)
            {
                if (viewModel.IsSelected)
                {
                    // A type other than Uint, Int or Float is still sent, with this zero raw
                    // value.
                    RawData rd = new RawData(0, 0);
                    switch (viewModel.Row.Config.Type)
                    {
                        case ParameterTypes.Uint:
                            uint value;
                            uint max;
                            uint min;
                            if (!uint.TryParse(viewModel.Editor, out value)) continue;
                            // A Max or Min that fails to parse leaves 0, which is then used as a
                            // bound; these integer parses use the current culture.
                            uint.TryParse(viewModel.Range.Max, out max);
                            uint.TryParse(viewModel.Range.Min, out min);
                            // Clamping checks max first: with Min "10" and Max "100", the text
                            // "250" becomes 100 and "3" becomes 10.
                            if (value > max) value = max;
                            else if (value < min) value = min;
                            rd = RtdbDataConverter.ToRaw(value);
                            break;
                        case ParameterTypes.Int:
                            int intValue;
                            int intMax;
                            int intMin;
                            if (!int.TryParse(viewModel.Editor, out intValue)) continue;
                            int.TryParse(viewModel.Range.Max, out intMax);
                            int.TryParse(viewModel.Range.Min, out intMin);
                            if (intValue > intMax) intValue = intMax;
                            else if (intValue < intMin) intValue = intMin;
                            rd = RtdbDataConverter.ToRaw(intValue);
                            break;
                        case ParameterTypes.Float:
                            float floatValue;
                            float floatMax;
                            float floatMin;
                            // The edited float is parsed with the current culture, while the range
                            // limits below are parsed as invariant text.
                            if (!float.TryParse(viewModel.Editor, out floatValue)) continue;
                            float.TryParse(viewModel.Range.Max, NumberStyles.Float, CultureInfo.InvariantCulture, out floatMax);
                            float.TryParse(viewModel.Range.Min, NumberStyles.Float, CultureInfo.InvariantCulture, out floatMin);
                            if (floatValue > floatMax) floatValue = floatMax;
                            else if (floatValue < floatMin) floatValue = floatMin;
                            rd = RtdbDataConverter.ToRaw(floatValue);
                            break;
                    }
                    prds.Add(new ParameterRaw(viewModel.ParamName, rd));
                }
            }
            // No request is raised when nothing is selected or nothing parsed.
            if (prds.Count > 0)
                RaiseWriteRequest(prds.ToArray());
        }

        private void Export()
        {
            SaveFileDialog dialog = new SaveFileDialog
                                    {
                                        DefaultExt = ".xml",
                                        Filter = Resources.Database_RtdbDataFileFilter,
                                        Title = Resources.Database_ExportRtdbDataDialogTitle,
                                        FileName = Resources.Database_RtdbDataDialogTitle,
                                        AddExtension = true
                                    };
            var resultNullableBool = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; comparing with true treats both cancel (false)
            // and null as no save.
            if (resultNullableBool == true)
            {
                SaveRtdb(dialog.FileName);
            }
        }

        private void Import()
        {
            OpenFileDialog dialog = new OpenFileDialog
                                    {
                                        DefaultExt = ".xml",
                                        Filter = Resources.Database_RtdbDataFileFilter,
                                        Title = Resources.Database_ImportRtdbDataDialogTitle
                                    };
            var resultNullableBool = dialog.ShowDialog();
            if (resultNullableBool == true)
            {
                XmlRtdbHandler rtdbExporter = new XmlRtdbHandler();
                try
                {
                    var xmlDocument = XDocument.Load(dialog.FileName);
                    var importResult = rtdbExporter.Import(xmlDocument);
                    // The live database's generation id is compared with the id stored in the file
                    // to detect data from another database layout.
                    uint systemGenerationId = rtdb.RTDBgenerateVers.Data;
                    long xmlGenerationId = importResult.RtdbId;

                    if (systemGenerationId != xmlGenerationId)
                    {
                        string message = String.Format(Resources.Database_ImportDataRtdbIdWarningMessage, systemGenerationId, xmlGenerationId);
                        LogManager.GetCurrentClassLogger().Info(message);
                        MessageBoxResult result = CustomMessageBox.Show(message, Resources.Database_ImportDataRtdbIdWarningMessagTitle, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                        // Choosing No drops the whole import; with matching ids no question is
                        // asked.
                        if (result == MessageBoxResult.No) return;
                    }

                    // Only parameters that the constant storage marks as writable are sent.
                    var rawDatas = rtdbExporter.OnlyWritable(importResult, rtdbConfig);
                    RaiseWriteRequest(rawDatas);
                }
                catch (Exception xmlException)
                {
                    // Any failure inside the try is logged and shown here, covering unreadable
                    // XML, import errors and exceptions from WriteRequest handlers.
                    string s = Resources.Database_ImportErrorMessage + xmlException.Message;
                    NLog.Logger logger = LogManager.GetCurrentClassLogger();
                    logger.Error(s, xmlException);
                    CustomMessageBox.Show(s, Resources.Database_ImportErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private IEnumerable<Range> GetRanges()
        {
            // Ranges are listed in the order of the writable parameters and copied into a list at
            // call time.
            return WritableParameters.Select(parameter => parameter.Range).ToList();
        }

        private bool SaveRtdb(string fileName)
        {
            var exporter = new XmlRtdbHandler();
            // Export runs outside the try, so only failures while saving the file are caught and
            // turned into a false result.
            XDocument document = exporter.Export(rtdbConfig.DbGenerationId, rtdb.GetBuffer(), GetRanges());
            try
            {
                document.Save(fileName);
                return true;
            }
            catch (Exception xmlException)
            {
                string s = Resources.Database_ExportErrorMessage + xmlException.Message;
                NLog.Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(s, xmlException);
                CustomMessageBox.Show(s, Resources.Database_ExportErrorMessageTitle,
                   MessageBoxButton.OK, MessageBoxImage.Hand);
                // False tells SetAsDefault not to send its write request; Export ignores the
                // result.
                return false;
            }
        }

        private void OnFileRead()
        {

        }
        

        #region Implementation of IRtdbDependent

        public void SetDepending(DataManager dataManager)
        {
            // Subscribes to the system id handler so board changes update the ranges; nothing is
            // read here.
            AttachHandlers(dataManager.SystemID);
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            // Declares that this view model needs BoardSystems, the value read in the Changed
            // handler.
            return new[] {ParameterNames.BoardSystems};
        }

        #endregion

        private void AttachHandlers(Valbetra.Dornezo.Configurator.Models.SystemIdRtdbDataHandler systemInfo)
        {
            systemInfo.Changed += () =>
                         {
                             // Ranges are reloaded only when the board id really changes; a first
                             // value of 0 matches the initial field and loads nothing.
                             if (systemBoardId != systemInfo.BoardSystems)
                             {
                                 systemBoardId = systemInfo.BoardSystems;
                                 UpdateParametersRange(systemBoardId);
                             }
                         };
        }

        private void UpdateParametersRange(int unitId)
        {
            var parameters = systemSettings.OpenUnitDefaultSettings(systemSettings.GetUnitSettings(unitId).UnitName);
            foreach (var parameterViewModel in WritableParameters)
            {
                var param = parameters.Where(parameter => parameter.ParameterRawData.Name == parameterViewModel.Row.Name).FirstOrDefault();

                // Rows with no default range keep their current range, from the configured limits
                // or an earlier unit.
                if (param != null && param.Range != null)
                {
                    parameterViewModel.Range = param.Range;
                }
            }
        }
    }
}
