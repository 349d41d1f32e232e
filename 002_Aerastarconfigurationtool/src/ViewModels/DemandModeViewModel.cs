/*
 * Lets the user pick one of three demand-mode programs and, when SaveCommand runs, loads the
 * parameter set stored for that program as an embedded XML resource. The imported parameters are
 * reduced to the writable ones known to RtdbConstStorage and passed out through the
 * WriteParameters event. The actual write is left to whoever subscribes to that event.
 */
using System;
using System.Windows.Input;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using GalaSoft.MvvmLight.Command;
using Unity;
using System.IO;
using System.Windows;
using System.Windows.Resources;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class DemandModeViewModel : CitizenViewModel, IDemandModeViewModel
    {
        private DemandModePrograms program;
        private readonly ICommand saveCmd;

        public DemandModeViewModel()
            : base(CitizenId.TabDemand)
        {
            saveCmd = new RelayCommand(OnSaveCommand);
        }

        /// <summary>
        /// Maps the selected program to its pack URI. Any other value, including the enum's default
        /// if it is not A1, A2 or A3, throws before anything is loaded.
        /// </summary>
        private void OnSaveCommand()
        {
            Uri demandFile;
            switch (program)
            {
                case DemandModePrograms.A1:
                    demandFile = new Uri("pack://application:,,,/DorviVel;component/Resource/rtdb/RtdbDemandModeA1.xml", UriKind.Absolute);
                    break;
                case DemandModePrograms.A2:
                    demandFile = new Uri("pack://application:,,,/DorviVel;component/Resource/rtdb/RtdbDemandModeA2.xml", UriKind.Absolute);
                    break;
                case DemandModePrograms.A3:
                    demandFile = new Uri("pack://application:,,,/DorviVel;component/Resource/rtdb/RtdbDemandModeA3.xml", UriKind.Absolute);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

             // GetResourceStream reads from the application's packaged resources, so the XML has
             // to be embedded in that assembly.
             StreamResourceInfo res = Application.GetResourceStream(demandFile);
             StreamReader sr = new StreamReader(res.Stream);
             var doc = XDocument.Load(sr);
            sr.Close();

            var xrHandler = new XmlRtdbHandler();
            // Import turns the XML into parameter data. OnlyWritable then filters the result
            // against the constant storage resolved from the container, so read-only entries in
            // the file are not sent.
            var result = xrHandler.Import(doc);
            var storage = InstanceManager.Container.Resolve<RtdbConstStorage>();
            var prms = xrHandler.OnlyWritable(result, storage);
            OnWriteParameters(prms);
        }

        /// <summary>
        /// With no subscriber, the saved parameter set is silently dropped.
        /// </summary>
        public event Action<ParameterRawData[]> WriteParameters;

        private bool isVisible;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        private void OnWriteParameters(ParameterRawData[] prms)
        {
            var rec = WriteParameters;
            if (rec != null) rec(prms);
        }

        /// <summary>
        /// The setter does not validate the value. An unsupported program is only rejected when
        /// SaveCommand runs.
        /// </summary>
        public DemandModePrograms Program
        {
            get { return program; }
            set
            {
                program = value;
                RaisePropertyChanged("Program");
            }
        }

        public ICommand SaveCommand
        {
            get { return saveCmd; }
        }
    }
}
