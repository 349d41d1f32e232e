/*
 * Loads customer settings and per-unit settings from XML files in a directory under the
 * application base directory, and serves lookups over them. The constructor fills both collections
 * once. Each loader catches its own errors, logs them and shows a message box, so construction
 * never throws and may leave the settings null or incomplete. OpenUnitDefaultSettings reads one
 * unit's default database file on demand and keeps only its writable parameters, each paired with
 * a range. GetParameterRawData then strips those pairs back to raw data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Unity;
using NLog;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class SystemSettings: ISystemSettings
    {
        #region Fields

        private readonly XmlSettingsHandler xmlSetHandler = new XmlSettingsHandler();
        private CustomerSettings cstSettings;
        private readonly IList<UnitSettings> unitsSettings;
        private readonly string directoryPath;

        #endregion

        #region Constructors

        public SystemSettings()
        {
            // Plain concatenation, so the setting must carry its own leading separator;
            // InitCustomerSettings appends its own backslash before the file name.
            directoryPath = AppDomain.CurrentDomain.BaseDirectory + Settings.Default.SysytemSettingsRelativePath;
            unitsSettings = new List<UnitSettings>();
            // The list must exist before InitUnitsSettings runs, since that method adds to it. A
            // failure in either loader leaves CustomerSettings null or UnitsSettings holding only
            // the files read before the error.
            InitCustomerSettings(directoryPath);
            InitUnitsSettings(directoryPath);
        }

        #endregion

        #region Properties

        public int CurrentUnit { get; set; }
        public bool IsDemoSettings { get; set; }
        public CustomerSettings CustomerSettings { get { return cstSettings; } }
        public IEnumerable<UnitSettings> UnitsSettings { get { return unitsSettings; } }

        #endregion

        #region Methods

        private void InitCustomerSettings(string repositoryPath)
        {
            try
            {
                string fileFullName = repositoryPath + @"\CustomerSettings.xml";
                var customerSettingsDoc = XDocument.Load(fileFullName);

                cstSettings = xmlSetHandler.OpenCustomerSystemSettings(customerSettingsDoc);
            }
            catch (Exception e)
            {
                string loggerMessage = Resources.SystemSettings_WarningCustomerSettingsMessage + e.Message;
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(loggerMessage, e);
                var messageTilte = Resources.Database_ExportErrorMessageTitle;
                CustomMessageBox.Show(loggerMessage, messageTilte, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void InitUnitsSettings(string repositoryPath)
        {
            try
            {
                var files = Directory.GetFiles(repositoryPath, "*.xml");
                // The pattern is tested against the full path returned by GetFiles, so "Unit_"
                // anywhere in the path, directory part included, counts as a match.
                var regex = new Regex(@"(Unit_)");

                foreach (var filePath in files)
                {
                    if (!regex.Match(filePath).Success) continue;
                    var doc = XDocument.Load(filePath);
                    // Each matching file adds one UnitSettings; an exception on any file stops the
                    // loop, and units added before it stay in the list.
                    unitsSettings.Add(xmlSetHandler.OpenUnitSettings(doc));
                }
            }
            catch (Exception e)
            {
                string loggerMessage = Resources.SystemSettings_WarningUnitSettingsMessage + e.Message;
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(loggerMessage, e);
                var messageTilte = Resources.Database_ExportErrorMessageTitle;
                CustomMessageBox.Show(loggerMessage, messageTilte, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public UnitSettings GetUnitSettings(int id)
        {
            // Demo mode and id 0xff both resolve to the unit whose UnitId is 1. Any other id
            // returns the first matching unit, or null when none matches: with units 1 and 2
            // loaded, id 3 gives null.
            return IsDemoSettings || id == 0xff
                ? UnitsSettings.Where(unit => unit.UnitId == 1).FirstOrDefault()
                : UnitsSettings.Where(unit => unit.UnitId == id).FirstOrDefault();
        }

        public IEnumerable<ParameterWithRange> OpenUnitDefaultSettings(string unitName)
        {
            try
            {
                // UnitDefaultRtdbName is used as a format string with unitName as its argument,
                // and the result is appended straight to directoryPath.
                string fileFullName = directoryPath + string.Format(Settings.Default.UnitDefaultRtdbName, unitName);
                var customerSettingsDoc = XDocument.Load(fileFullName);

                var handler = new XmlRtdbHandler();
                var importResult = handler.Import(customerSettingsDoc);

                var rtdbConstStorage = InstanceManager.Container.Resolve<RtdbConstStorage>();

                var result = new List<ParameterWithRange>();
                // Only parameters that OnlyWritable keeps, judged against the constant storage
                // resolved from the container, reach the result.
                var writableRawData = handler.OnlyWritable(importResult, rtdbConstStorage);
                foreach (var parameter in writableRawData)
                {
                    var ranges = importResult.Ranges.Where(r => r.Name == parameter.Name);
                    // Pairs the parameter with the first range of the same Name, or with null when
                    // the import has no range for it.
                    var range = ranges.FirstOrDefault();
                    result.Add(new ParameterWithRange(parameter, range));
                }

                return result;
            }
            catch (Exception e)
            {
                string loggerMessage = string.Format(Resources.SystemSettings_WarningUnitRtdbMessage, unitName) + e.Message;
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(loggerMessage, e);
                var messageTilte = Resources.Database_ExportErrorMessageTitle;
                CustomMessageBox.Show(loggerMessage, messageTilte, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // Reached only after a caught failure, so callers receive null rather than an empty
            // list.
            return null;
        }

        public ParameterRawData[] GetParameterRawData(IEnumerable<ParameterWithRange> parameterWithRanges)
        {
            // Keeps the input order, one raw data entry per pair.
            return (from parameterWithRange in parameterWithRanges select parameterWithRange.ParameterRawData).ToArray();
        }

        #endregion
    }
}
