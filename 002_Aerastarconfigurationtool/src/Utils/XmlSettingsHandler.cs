/*
 * Converts unit settings and customer settings between their in-memory objects and XML documents,
 * in both directions. CreateUnitSettings and OpenUnitSettings are a matched pair built around a
 * "unit" root. CreateCustomerSystemSettings and OpenCustomerSystemSettings are a second pair built
 * around a "customer" root. Each reader looks up by name exactly the elements and attributes its
 * writer emits, so renaming a name on one side breaks the round trip. Range settings share one
 * shape, an optional isEnable plus min, max and val, which CreateRangeElement writes and the
 * readers parse inline. The class keeps no state, so one instance can serve any number of calls in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Valbetra.Dornezo.Configurator.ViewModels;
using System.Globalization;
using Valbetra.Dornezo.Core.Exceptions;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// Stateless mapper between settings objects and LINQ to XML documents. Each Create method
    /// builds a fresh XDocument, and each Open method builds a fresh settings object, so no call
    /// depends on an earlier one.
    /// </summary>
    public class XmlSettingsHandler
    {
        /// <summary>
        /// Nothing is initialised here, so no setup call is needed before the other methods are
        /// used.
        /// </summary>
        public XmlSettingsHandler()
        {

        }


        /// <summary>
        /// Builds a new document whose single root "unit" holds id and name attributes and the
        /// children calibFlow, images, configFlow, flowImbalance and flowPresDrop. XAttribute
        /// formats numbers and booleans through XmlConvert, so a double such as 12.5 is written as
        /// "12.5" on any machine culture; that matches the invariant parsing in OpenUnitSettings.
        /// XAttribute rejects a null value, so a null string such as UnitName makes this method
        /// throw instead of writing an empty attribute.
        /// </summary>
        public XDocument CreateUnitSettings(UnitSettings unitSettings)
        {
            XElement unitRoot = new XElement("unit");
            // OpenUnitSettings reads id back with int.Parse, so only integer text round-trips
            // here.
            unitRoot.Add(new XAttribute("id", unitSettings.UnitId));
            unitRoot.Add(new XAttribute("name", unitSettings.UnitName));

            // The reader parses low and high with int.Parse.
            XElement calibFlow = new XElement("calibFlow");
            calibFlow.Add(new XAttribute("low", unitSettings.CalibFlowLow));
            calibFlow.Add(new XAttribute("high", unitSettings.CalibFlowHigh));
            unitRoot.Add(calibFlow);

            // One child per switch image, each with a single path attribute. The reader picks
            // these children by name, so the order in which they are appended here does not
            // matter.
            var imageElem = new XElement("images");

            var imageBLeftSwitchElem = new XElement("bLeft");
            var imageBRightSwitchElem = new XElement("bRight");
            var imageALeftSwitchElem = new XElement("aLeft");
            var imageARightSwitchElem = new XElement("aRight");

            imageBLeftSwitchElem.Add(new XAttribute("path", unitSettings.SwitchBLeftPath));
            imageBRightSwitchElem.Add(new XAttribute("path", unitSettings.SwitchBRightPath));
            imageALeftSwitchElem.Add(new XAttribute("path", unitSettings.SwitchALeftPath));
            imageARightSwitchElem.Add(new XAttribute("path", unitSettings.SwitchARightPath));


            imageElem.Add(imageBLeftSwitchElem);
            imageElem.Add(imageBRightSwitchElem);
            imageElem.Add(imageALeftSwitchElem);
            imageElem.Add(imageARightSwitchElem);
            unitRoot.Add(imageElem);

            //Configuration flow
            XElement configFlow = new XElement("configFlow");
            // These three attributes come from ConfigarationFlowTable. OpenUnitSettings rebuilds a
            // Row from them positionally as min, max, val, using int.Parse for each.
            configFlow.Add(new XAttribute("min", unitSettings.ConfigarationFlowTable.Min));
            configFlow.Add(new XAttribute("max", unitSettings.ConfigarationFlowTable.Max));
            configFlow.Add(new XAttribute("val", unitSettings.ConfigarationFlowTable.Val));
            unitRoot.Add(configFlow);

            // Written without isEnable because OpenUnitSettings reads only min, max and val for
            // flowImbalance.
            unitRoot.Add(CreateRangeElement("flowImbalance", unitSettings.SupplyFlowImbalance, false));

            //System flow/presure drop
            XElement flowPresDropElem = new XElement("flowPresDrop");

            // Writes one row element per entry, in the order RawTableData enumerates them. Only
            // flow and the Pressure of each fan are stored, so no other data on Fan1 or Fan2
            // survives a save and reload. An empty table gives an empty flowPresDrop element,
            // which the reader turns into an empty array.
            foreach (var element in unitSettings.SystemFlowPressureDropTable.RawTableData)
            {
                var rowElem = new XElement("row");
                rowElem.Add(new XAttribute("flow", element.Flow));
                rowElem.Add(new XAttribute("fan1", element.Fan1.Pressure));
                rowElem.Add(new XAttribute("fan2", element.Fan2.Pressure));
                flowPresDropElem.Add(rowElem);
            }

            unitRoot.Add(flowPresDropElem);

            // AddFirst on the empty document makes unitRoot its Root, which is the element
            // OpenUnitSettings checks first.
            XDocument unitSettingDoc = new XDocument();
            unitSettingDoc.AddFirst(unitRoot);

            return unitSettingDoc;
        }

        /// <summary>
        /// Rebuilds UnitSettings from a document produced by CreateUnitSettings. Only the root is
        /// validated. After that, every element and attribute is assumed present: a missing one
        /// surfaces as a NullReferenceException when .Attribute or .Value is dereferenced, and
        /// malformed numbers throw FormatException. Neither of these is a DornezoException, so
        /// callers that want to report every parse failure must catch those types too.
        /// </summary>
        public UnitSettings OpenUnitSettings(XDocument unitSettingsDoc)
        {
            var unitSettings = new UnitSettings();
            //Check document for root
            if (unitSettingsDoc.Root == null || unitSettingsDoc.Root.Name != "unit")
            {
                // Reached for an empty document (Root is null) or one with a different root, for
                // example a customer file passed to this method.
                throw new DornezoException("Unit settings xml file parse error, root element not correct.");
            }

            var unitSettingsRoot = unitSettingsDoc.Root;

            // id and name are required attributes on the root element itself.
            unitSettings.UnitId = int.Parse(unitSettingsRoot.Attribute("id").Value);
            unitSettings.UnitName = unitSettingsRoot.Attribute("name").Value;

            var calibFlowElem = unitSettingsRoot.Element("calibFlow");

            unitSettings.CalibFlowLow = int.Parse(calibFlowElem.Attribute("low").Value);
            unitSettings.CalibFlowHigh = int.Parse(calibFlowElem.Attribute("high").Value);

            var imageElem = unitSettingsRoot.Element("images");

            // Paths are copied verbatim from the document; nothing here checks that they point to
            // existing files.
            unitSettings.SwitchALeftPath = imageElem.Element("aLeft").Attribute("path").Value;
            unitSettings.SwitchARightPath = imageElem.Element("aRight").Attribute("path").Value;
            unitSettings.SwitchBLeftPath = imageElem.Element("bLeft").Attribute("path").Value;
            unitSettings.SwitchBRightPath = imageElem.Element("bRight").Attribute("path").Value;

            var configFlowElem = unitSettingsRoot.Element("configFlow");

            // Row is built positionally in min, max, val order, matching the attribute names
            // CreateUnitSettings writes.
            unitSettings.ConfigarationFlowTable = new Row
                    (
                        int.Parse(configFlowElem.Attribute("min").Value),
                        int.Parse(configFlowElem.Attribute("max").Value),
                        int.Parse(configFlowElem.Attribute("val").Value)
                    );

            var flowImbalanceElem = unitSettingsRoot.Element("flowImbalance");

            // Decimal commas are turned into points before invariant parsing, so a hand-edited
            // "0,25" becomes "0.25" and parses to 0.25. IsEnabled is not set here because this
            // element carries no isEnable attribute.
            unitSettings.SupplyFlowImbalance = new RangeSettingViewModel()
            {
                Minimum =
                    double.Parse(flowImbalanceElem.Attribute("min").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Maximum =
                   double.Parse(flowImbalanceElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(flowImbalanceElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };


            // Rows are read in document order, and each row must carry flow as an integer plus
            // fan1 and fan2 as decimals.
            var flowPresDrop = unitSettingsRoot.Element("flowPresDrop");
            var flowPresDropRows = flowPresDrop.Elements("row");

            // Rows are collected in a list because their count is not known in advance, then
            // copied to the array that SystemFlowPressureDropTable takes.
            List<FlowPresDropTableRow> tableRawData = new List<FlowPresDropTableRow>(); ;

            foreach (var row in flowPresDropRows)
            {
                tableRawData.Add
                    (
                        new FlowPresDropTableRow
                        (
                            int.Parse(row.Attribute("flow").Value),
                            double.Parse(row.Attribute("fan1").Value.Replace(',', '.'),
                                            CultureInfo.InvariantCulture),
                            double.Parse(row.Attribute("fan2").Value.Replace(',', '.'),
                                            CultureInfo.InvariantCulture)
                        )
                    );
            }

            // With no row elements this passes an empty array rather than null.
            unitSettings.SystemFlowPressureDropTable = new SystemFlowPressureDropTable(tableRawData.ToArray());

            return unitSettings;
        }

        /// <summary>
        /// Builds a "customer" document. The top-level children end up in this order: setpoints,
        /// house, defrost, bypass, setDemand, afterheater, accessories, onReset. The house element
        /// is built first but appended after setpoints; the reader looks each child up by name, so
        /// the order has no effect on loading.
        /// </summary>
        public XDocument CreateCustomerSystemSettings(CustomerSettings customerSettings)
        {
            XElement customerSystemSettingsRoot = new XElement("customer");

            customerSystemSettingsRoot.Add(new XAttribute("id", customerSettings.CustomerId));
            customerSystemSettingsRoot.Add(new XAttribute("name", customerSettings.CustomerName));

            XElement houseIsolationElem = new XElement("house");

            // Writes one isolation element per dictionary entry. The key goes into the kinde
            // attribute in its text form, which OpenCustomerSystemSettings turns back into the
            // enum with Enum.Parse. The reader parses spRatio, autoSetback and dutyCycle as bytes,
            // so only values from 0 to 255 can be read back.
            foreach (var isolationKindElem in customerSettings.HousesSettings)
            {
                XElement isolationElem = new XElement("isolation");

                isolationElem.Add(new XAttribute("kinde", isolationKindElem.Key));
                isolationElem.Add(new XAttribute("spRatio", isolationKindElem.Value.SpeedRatio));
                isolationElem.Add(new XAttribute("autoSetback", isolationKindElem.Value.AutoSetback));
                isolationElem.Add(new XAttribute("dutyCycle", isolationKindElem.Value.DutyCycle));

                houseIsolationElem.Add(isolationElem);
            }

            // Writes three setpoint blocks in the order High, Medium, Low. Each block holds a CO2
            // sensor element followed by a VOC sensor element. The vocType attribute carries each
            // sensor's own kind, CO2 included, and that is the value the reader switches on.
            XElement setPointsElem = new XElement("setpoints");
            // These two variables are reassigned for every block, so each Add must take place
            // before the next new XElement replaces the reference.
            XElement setPointElem = null;
            XElement sensorElem = null;

            var table = customerSettings.SetpointsTable;

            setPointElem = new XElement("setpoint");
            // sensibility holds the column's SetPointKind as text; the reader uses it, not the
            // position of the block, to decide where the column goes.
            setPointElem.Add(new XAttribute("sensibility", table.High.SetPointKind));

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.High.Co2.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.High.Co2.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.High.Co2.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.High.Co2.Ppm3));
            setPointElem.Add(sensorElem);

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.High.Voc.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.High.Voc.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.High.Voc.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.High.Voc.Ppm3));
            setPointElem.Add(sensorElem);

            setPointsElem.Add(setPointElem);

            // Same layout as the High block, filled from table.Medium.
            setPointElem = new XElement("setpoint");
            setPointElem.Add(new XAttribute("sensibility", table.Medium.SetPointKind));

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.Medium.Co2.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.Medium.Co2.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.Medium.Co2.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.Medium.Co2.Ppm3));
            setPointElem.Add(sensorElem);

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.Medium.Voc.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.Medium.Voc.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.Medium.Voc.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.Medium.Voc.Ppm3));
            setPointElem.Add(sensorElem);

            setPointsElem.Add(setPointElem);

            // Same layout again, filled from table.Low.
            setPointElem = new XElement("setpoint");
            setPointElem.Add(new XAttribute("sensibility", table.Low.SetPointKind));

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.Low.Co2.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.Low.Co2.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.Low.Co2.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.Low.Co2.Ppm3));
            setPointElem.Add(sensorElem);

            sensorElem = new XElement("sensor");
            sensorElem.Add(new XAttribute("vocType", table.Low.Voc.PoluttionSensor));
            sensorElem.Add(new XAttribute("ppm1", table.Low.Voc.Ppm1));
            sensorElem.Add(new XAttribute("ppm2", table.Low.Voc.Ppm2));
            sensorElem.Add(new XAttribute("ppm3", table.Low.Voc.Ppm3));
            setPointElem.Add(sensorElem);

            setPointsElem.Add(setPointElem);

            customerSystemSettingsRoot.Add(setPointsElem);

            customerSystemSettingsRoot.Add(houseIsolationElem);

            // The defrost ranges carry no isEnable because OpenCustomerSystemSettings reads only
            // min, max and val for them.
            XElement defrostElem = new XElement("defrost");
            defrostElem.Add(CreateRangeElement("outdorTemp", customerSettings.OutdorTempLimit, false));
            defrostElem.Add(CreateRangeElement("exhaustTempLow", customerSettings.ExhaustTempLowLimit, false));
            defrostElem.Add(CreateRangeElement("exhaustTempUp", customerSettings.ExhaustTempUpLimit, false));
            defrostElem.Add(CreateRangeElement("efficiency", customerSettings.MinEfficiency, false));
            defrostElem.Add(CreateRangeElement("defrostDelay", customerSettings.MinTimeBeforeDefrost, false));
            defrostElem.Add(CreateRangeElement("defrostTime", customerSettings.MinDefrostTime, false));
            customerSystemSettingsRoot.Add(defrostElem);

            // These ranges include isEnable, which the reader parses with bool.Parse. This
            // top-level "bypass" element has the same name as the flag element inside accessories;
            // Element on the root matches direct children only, so the two are never confused.
            XElement bypassElem = new XElement("bypass");
            bypassElem.Add(CreateRangeElement("tmin", customerSettings.Tmin, true));
            bypassElem.Add(CreateRangeElement("tmax", customerSettings.Tmax, true));
            bypassElem.Add(CreateRangeElement("manualTimeout", customerSettings.ManualBypassTimeout, true));
            customerSystemSettingsRoot.Add(bypassElem);

            // setDemand sits directly under the root instead of inside a group element, and the
            // reader looks it up there.
            customerSystemSettingsRoot.Add(CreateRangeElement("setDemand", customerSettings.SetDemand, true));

            XElement afterheaterElem = new XElement("afterheater");
            afterheaterElem.Add(CreateRangeElement("supplyAirTemp", customerSettings.SupplyAirTemp, true));
            afterheaterElem.Add(CreateRangeElement("extractAirTemp", customerSettings.ExtractAirTemp, true));
            afterheaterElem.Add(CreateRangeElement("roomTemp", customerSettings.RoomTemp, true));
            customerSystemSettingsRoot.Add(afterheaterElem);

            // Each accessory is a boolean flag written as "true" or "false" in an isEnable
            // attribute.
            XElement accessoriesElem = new XElement("accessories");
            accessoriesElem.Add(new XElement("servoflow", new XAttribute("isEnable", customerSettings.IsServoflowInclude)));
            accessoriesElem.Add(new XElement("preheater", new XAttribute("isEnable", customerSettings.IsPreheaterInclude)));
            accessoriesElem.Add(new XElement("bypass", new XAttribute("isEnable", customerSettings.IsBypassInclude)));
            customerSystemSettingsRoot.Add(accessoriesElem);

            // onReset is always written with its type attribute. Its children are added only when
            // TypeReset is 1, and the reader applies the same check before looking for them. Any
            // other type produces an element that has only the attribute.
            XElement onResetElem = new XElement("onReset", new XAttribute("type", customerSettings.TypeReset));
            if (customerSettings.TypeReset == 1)
            {
                // Values are written as XAttribute formats them; the reader parses numeric ones
                // with invariant culture and keeps the address, name and night-mode values as
                // plain text.
                onResetElem.Add(new XElement("prmFilterDefaulTime", new XAttribute("val", customerSettings.prmFilterDefaulTime)));
                onResetElem.Add(new XElement("prmWeek", new XAttribute("val", customerSettings.prmWeek)));
                onResetElem.Add(new XElement("prmDayLightSavingTimeEnabled", new XAttribute("isEnable", customerSettings.prmDayLightSavingTimeEnabled)));
                onResetElem.Add(new XElement("prmDHCPEN", new XAttribute("isEnable", customerSettings.prmDHCPEN)));
                onResetElem.Add(new XElement("prmCurrentIPAddress", new XAttribute("val", customerSettings.prmCurrentIPAddress)));
                onResetElem.Add(new XElement("prmDefaultIPAddress", new XAttribute("val", customerSettings.prmDefaultIPAddress)));
                onResetElem.Add(new XElement("prmCurrentIPMask", new XAttribute("val", customerSettings.prmCurrentIPMask)));
                onResetElem.Add(new XElement("prmDefaultIPMask", new XAttribute("val", customerSettings.prmDefaultIPMask)));
                onResetElem.Add(new XElement("prmCurrentIPGateway", new XAttribute("val", customerSettings.prmCurrentIPGateway)));
                onResetElem.Add(new XElement("prmDefaultIPGateway", new XAttribute("val", customerSettings.prmDefaultIPGateway)));
                onResetElem.Add(new XElement("prmSystemName", new XAttribute("val", customerSettings.prmSystemName)));
                onResetElem.Add(new XElement("prmBypassTminval", new XAttribute("val", customerSettings.prmBypassTminval)));
                onResetElem.Add(new XElement("prmBypassTmaxval", new XAttribute("val", customerSettings.prmBypassTmaxval)));
                onResetElem.Add(new XElement("prmRamIdxBypassManualTimeout", new XAttribute("val", customerSettings.prmRamIdxBypassManualTimeout)));
                onResetElem.Add(new XElement("prmRomIdxRhSetPointval", new XAttribute("val", customerSettings.prmRomIdxRhSetPointval)));
                onResetElem.Add(new XElement("prmPPM1Unit", new XAttribute("val", customerSettings.prmPPM1Unit)));
                onResetElem.Add(new XElement("prmPPM2Unit", new XAttribute("val", customerSettings.prmPPM2Unit)));
                onResetElem.Add(new XElement("prmPPM3Unit", new XAttribute("val", customerSettings.prmPPM3Unit)));
                onResetElem.Add(new XElement("prmPPM1External", new XAttribute("val", customerSettings.prmPPM1External)));
                onResetElem.Add(new XElement("prmPPM2External", new XAttribute("val", customerSettings.prmPPM2External)));
                onResetElem.Add(new XElement("prmPPM3External", new XAttribute("val", customerSettings.prmPPM3External)));
                onResetElem.Add(new XElement("prmDI1OverrideUsingMode", new XAttribute("val", customerSettings.prmDI1OverrideUsingMode)));
                onResetElem.Add(new XElement("prmDI2OverrideUsingMode", new XAttribute("val", customerSettings.prmDI2OverrideUsingMode)));
                // These three settings reuse the range shape with isEnable, which the reader
                // parses inline with the same attribute names.
                onResetElem.Add(CreateRangeElement("prmRomIdxAfterHeaterT2SetPoint", customerSettings.prmRomIdxAfterHeaterT2SetPoint, true));
                onResetElem.Add(CreateRangeElement("prmRomIdxAfterHeaterT3SetPoint", customerSettings.prmRomIdxAfterHeaterT3SetPoint, true));
                onResetElem.Add(CreateRangeElement("prmRomIdxAfterHeaterT5SetPoint", customerSettings.prmRomIdxAfterHeaterT5SetPoint, true));
                onResetElem.Add(new XElement("prmNightModeEnable", new XAttribute("isEnable", customerSettings.prmNightModeEnable)));
                onResetElem.Add(new XElement("prmNightModeStart", new XAttribute("val", customerSettings.prmNightModeStart)));
                onResetElem.Add(new XElement("prmNightModeEnd", new XAttribute("val", customerSettings.prmNightModeEnd)));
            }
            customerSystemSettingsRoot.Add(onResetElem);

            XDocument customerSystemSettingsDoc = new XDocument();
            customerSystemSettingsDoc.AddFirst(customerSystemSettingsRoot);

            return customerSystemSettingsDoc;
        }

        /// <summary>
        /// Writes the shared range shape: an element named after the setting, an optional isEnable,
        /// then min, max and val. The withIsEnable flag must match what the reader expects for that
        /// element. If an element is written with false but read with bool.Parse on isEnable,
        /// loading fails on the missing attribute.
        /// </summary>
        private static XElement CreateRangeElement(string name, RangeSettingViewModel setting, bool withIsEnable)
        {
            XElement element = new XElement(name);
            if (withIsEnable)
            {
                element.Add(new XAttribute("isEnable", setting.IsEnabled));
            }
            // Minimum, Maximum and Value are formatted through XmlConvert, so a value such as 21.5
            // appears as "21.5" whatever the current culture.
            element.Add(new XAttribute("min", setting.Minimum));
            element.Add(new XAttribute("max", setting.Maximum));
            element.Add(new XAttribute("val", setting.Value));
            return element;
        }

        /// <summary>
        /// Rebuilds CustomerSettings from a document made by CreateCustomerSystemSettings. Only the
        /// root name is checked. A missing element or attribute throws NullReferenceException, bad
        /// numbers throw FormatException, and unknown enum names throw ArgumentException. Groups
        /// are read in a fixed sequence, so the first failure stops loading and the partly filled
        /// object is never returned.
        /// </summary>
        public CustomerSettings OpenCustomerSystemSettings(XDocument customerSystemSettingsDoc)
        {
            var customerSettings = new CustomerSettings();
            //Check document for root
            if (customerSystemSettingsDoc.Root == null || customerSystemSettingsDoc.Root.Name != "customer")
            {
                // Thrown for an empty document or for a root that is not "customer", for example a
                // unit file.
                throw new DornezoException("Customer settings xml file parse error, root element not correct.");
            }

            var customerSettingsRoot = customerSystemSettingsDoc.Root;

            customerSettings.CustomerId = int.Parse(customerSettingsRoot.Attribute("id").Value);
            customerSettings.CustomerName = customerSettingsRoot.Attribute("name").Value;

            // Dictionary.Add throws ArgumentException if two isolation elements share the same
            // kinde, so each kind may appear only once in the file.
            Dictionary<IsolationOfHouseKind, IsolationHouseParameters> housesSettings = new Dictionary<IsolationOfHouseKind,IsolationHouseParameters>();

            var housesElement = customerSettingsRoot.Element("house");
            var isolationKindElements = housesElement.Elements("isolation");

            foreach (var isolationKindElement in isolationKindElements)
            {
                // Enum.Parse accepts a member name or a numeric string, compares names
                // case-sensitively, and throws on an unknown name. The byte.Parse calls reject
                // values outside 0 to 255 with OverflowException.
                housesSettings.Add((IsolationOfHouseKind)Enum.Parse(typeof(IsolationOfHouseKind ),isolationKindElement.Attribute("kinde").Value),
                                    new IsolationHouseParameters
                                    {
                                        AutoSetback = byte.Parse(isolationKindElement.Attribute("autoSetback").Value),
                                        DutyCycle = byte.Parse(isolationKindElement.Attribute("dutyCycle").Value),
                                        SpeedRatio = byte.Parse(isolationKindElement.Attribute("spRatio").Value)
                                    });
            }

            // The dictionary is assigned only after every isolation element has parsed, so a
            // failure part-way leaves HousesSettings unassigned.
            customerSettings.HousesSettings = housesSettings;

            //Pollution limits
            var pollutionLimitElem = customerSettingsRoot.Element("setpoints");

            var setPointsElements = pollutionLimitElem.Elements("setpoint");

            // Columns are placed into this table according to each setpoint's sensibility
            // attribute, not according to the position of the setpoint in the document.
            Table setPointsTable = new Table();

            foreach (var setPointElem in setPointsElements)
            {
                var sensorElems = setPointElem.Elements("sensor");

                // An unrecognised sensibility name throws ArgumentException from Enum.Parse.
                VocSetPointKind setPointKind = (VocSetPointKind)Enum.
                                        Parse(typeof(VocSetPointKind), setPointElem.Attribute("sensibility").Value);

                // A fresh column is created for each setpoint element, so values never leak from
                // one level into another.
                Table.Collumn setPointCollumn = new Table.Collumn();

                foreach (var sensorElem in sensorElems)
                {
                    PoluttionSensorKinde sensorKind = (PoluttionSensorKinde)Enum.
                                        Parse(typeof(PoluttionSensorKinde), sensorElem.Attribute("vocType").Value);

                    // uint.Parse rejects negative text such as "-5" with OverflowException, so
                    // only non-negative thresholds load.
                    uint ppm1 = uint.Parse(sensorElem.Attribute("ppm1").Value);
                    uint ppm2 = uint.Parse(sensorElem.Attribute("ppm2").Value);
                    uint ppm3 = uint.Parse(sensorElem.Attribute("ppm3").Value);

                    // This is set once per sensor with the same value each time; a setpoint
                    // element that has no sensor children leaves SetPointKind unset on its column.
                    setPointCollumn.SetPointKind = setPointKind;

                    // Routes the three ppm values by sensor kind. Any kind other than VOC or CO2
                    // falls through and is ignored. If two sensors of the same kind appear, the
                    // later one overwrites the earlier.
                    switch (sensorKind) {
                        case PoluttionSensorKinde.VOC:
                            setPointCollumn.Voc.PoluttionSensor = sensorKind;
                            setPointCollumn.Voc.Ppm1 = ppm1;
                            setPointCollumn.Voc.Ppm2 = ppm2;
                            setPointCollumn.Voc.Ppm3 = ppm3;
                            break;
                        case PoluttionSensorKinde.CO2:
                            setPointCollumn.Co2.PoluttionSensor = sensorKind;
                            setPointCollumn.Co2.Ppm1 = ppm1;
                            setPointCollumn.Co2.Ppm2 = ppm2;
                            setPointCollumn.Co2.Ppm3 = ppm3;
                            break;
                    }

                }

                // Stores the column under its level. If two setpoints share a level, the later one
                // wins. A level with no setpoint element keeps whatever the Table constructor gave
                // it.
                switch (setPointKind) { 
                    case VocSetPointKind.Low:
                        setPointsTable.Low = setPointCollumn;
                        break;
                    case VocSetPointKind.Medium:
                        setPointsTable.Medium = setPointCollumn;
                        break;
                    case VocSetPointKind.High:
                        setPointsTable.High = setPointCollumn;
                        break;
                }
            }

            customerSettings.SetpointsTable = setPointsTable;

            //Outdorr temperature limit
            var defrostElem = customerSettingsRoot.Element("defrost");

            // defrostSubElem is reassigned to each defrost child in turn, and every block parses
            // its range before moving on.
            var defrostSubElem = defrostElem.Element("outdorTemp");

            // The defrost ranges read no isEnable, which matches CreateRangeElement being called
            // with false for them; IsEnabled keeps the RangeSettingViewModel default.
            customerSettings.OutdorTempLimit = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern as the block above, for the lower exhaust-temperature limit.
            defrostSubElem = defrostElem.Element("exhaustTempLow");

            customerSettings.ExhaustTempLowLimit = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, for the upper exhaust-temperature limit.
            defrostSubElem = defrostElem.Element("exhaustTempUp");

            customerSettings.ExhaustTempUpLimit = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, for the minimum efficiency range.
            defrostSubElem = defrostElem.Element("efficiency");

            customerSettings.MinEfficiency = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, for the delay before defrost.
            defrostSubElem = defrostElem.Element("defrostDelay");

            customerSettings.MinTimeBeforeDefrost = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, for the defrost time.
            defrostSubElem = defrostElem.Element("defrostTime");

            customerSettings.MinDefrostTime = new RangeSettingViewModel()
            {
                Minimum =
                            double.Parse(defrostSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(defrostSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(defrostSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };


            // Element on the root matches only direct children, so this returns the top-level
            // bypass ranges and never the accessories/bypass flag.
            var bypassElement = customerSettingsRoot.Element("bypass");

            var bypassSubElem = bypassElement.Element("tmin");

            // Unlike the defrost ranges, each bypass range must carry isEnable. bool.Parse accepts
            // "true" or "false" in any case with surrounding whitespace, but rejects "1" or "0".
            customerSettings.Tmin = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(bypassSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(bypassSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(bypassSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(bypassSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern as tmin, including the isEnable attribute.
            bypassSubElem = bypassElement.Element("tmax");

            customerSettings.Tmax = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(bypassSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(bypassSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(bypassSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(bypassSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, including isEnable, for the manual bypass timeout.
            bypassSubElem = bypassElement.Element("manualTimeout");


            customerSettings.ManualBypassTimeout = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(bypassSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(bypassSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(bypassSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(bypassSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // setDemand is read straight from the root, matching where the writer places it.
            var setDemandElement = customerSettingsRoot.Element("setDemand");

            // setDemand must carry isEnable, as the bypass ranges do.
            customerSettings.SetDemand = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(setDemandElement.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(setDemandElement.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(setDemandElement.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(setDemandElement.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // The three after-heater ranges each require isEnable.
            var afterheaterElem = customerSettingsRoot.Element("afterheater");

            var afterheaterSubElem = afterheaterElem.Element("supplyAirTemp");

            customerSettings.SupplyAirTemp = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(afterheaterSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(afterheaterSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(afterheaterSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(afterheaterSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern as supplyAirTemp, for the extract air temperature.
            afterheaterSubElem = afterheaterElem.Element("extractAirTemp");

            customerSettings.ExtractAirTemp = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(afterheaterSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(afterheaterSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(afterheaterSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(afterheaterSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Same pattern, for the room temperature.
            afterheaterSubElem = afterheaterElem.Element("roomTemp");

            customerSettings.RoomTemp = new RangeSettingViewModel()
            {
                IsEnabled = bool.Parse(afterheaterSubElem.Attribute("isEnable").Value),
                Minimum =
                            double.Parse(afterheaterSubElem.Attribute("min").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture),
                Maximum =
                    double.Parse(afterheaterSubElem.Attribute("max").Value.Replace(',', '.'),
                                CultureInfo.InvariantCulture),
                Value = double.Parse(afterheaterSubElem.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture)

            };

            // Each accessory element must exist and carry an isEnable boolean; a missing one
            // throws on dereference.
            var accessoriesElem = customerSettingsRoot.Element("accessories");

            customerSettings.IsServoflowInclude = bool.Parse(accessoriesElem.Element("servoflow").Attribute("isEnable").Value);
            customerSettings.IsPreheaterInclude = bool.Parse(accessoriesElem.Element("preheater").Attribute("isEnable").Value);
            customerSettings.IsBypassInclude = bool.Parse(accessoriesElem.Element("bypass").Attribute("isEnable").Value);

            XElement onResetElement = customerSettingsRoot.Element("onReset");

            // The type attribute decides below whether the onReset children are read at all.
            customerSettings.TypeReset = int.Parse(onResetElement.Attribute("type").Value);

            // For any TypeReset other than 1, none of the prm fields are touched and they keep the
            // values CustomerSettings was constructed with.
            if (customerSettings.TypeReset == 1)
            {
                // One variable is reused for every child, and each child is looked up immediately
                // before it is parsed.
                XElement subOnResetElement = null;

                subOnResetElement = onResetElement.Element("prmFilterDefaulTime");
                // Decimal commas are normalised as for the ranges, so "1,5" loads as 1.5.
                customerSettings.prmFilterDefaulTime = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmWeek");
                // Integer text passes through Replace unchanged, for example "52" parses to 52.
                customerSettings.prmWeek = int.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmDayLightSavingTimeEnabled");
                // Boolean.Parse reads the isEnable attribute here, not val, matching the attribute
                // name the writer uses for this flag.
                customerSettings.prmDayLightSavingTimeEnabled = Boolean.Parse(subOnResetElement.Attribute("isEnable").Value);

                subOnResetElement = onResetElement.Element("prmDHCPEN");
                customerSettings.prmDHCPEN = Boolean.Parse(subOnResetElement.Attribute("isEnable").Value);

                subOnResetElement = onResetElement.Element("prmCurrentIPAddress");
                // Address, mask and gateway values are kept as text exactly as written; nothing
                // here checks their format.
                customerSettings.prmCurrentIPAddress = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmDefaultIPAddress");
                customerSettings.prmDefaultIPAddress = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmCurrentIPMask");
                customerSettings.prmCurrentIPMask = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmDefaultIPMask");
                customerSettings.prmDefaultIPMask = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmCurrentIPGateway");
                customerSettings.prmCurrentIPGateway = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmDefaultIPGateway");
                customerSettings.prmDefaultIPGateway = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmSystemName");
                // The system name is copied verbatim as text.
                customerSettings.prmSystemName = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmBypassTminval");
                // The bypass values in this group are parsed as doubles with decimal-comma
                // normalisation, separately from the Tmin and Tmax range elements read earlier.
                customerSettings.prmBypassTminval = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmBypassTmaxval");
                customerSettings.prmBypassTmaxval = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmRamIdxBypassManualTimeout");
                customerSettings.prmRamIdxBypassManualTimeout = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmRomIdxRhSetPointval");
                customerSettings.prmRomIdxRhSetPointval = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM1Unit");
                // The PPM unit and external values are all parsed as doubles, with the same
                // comma-to-point step.
                customerSettings.prmPPM1Unit = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM2Unit");
                customerSettings.prmPPM2Unit = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                   System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM3Unit");
                customerSettings.prmPPM3Unit = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM1External");
                customerSettings.prmPPM1External = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM2External");
                customerSettings.prmPPM2External = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                    System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmPPM3External");
                customerSettings.prmPPM3External = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                 System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmDI1OverrideUsingMode");
                // The two override modes are integers, so text such as "2.0" throws
                // FormatException.
                customerSettings.prmDI1OverrideUsingMode = int.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                 System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmDI2OverrideUsingMode");
                customerSettings.prmDI2OverrideUsingMode = int.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                System.Globalization.CultureInfo.InvariantCulture);

                subOnResetElement = onResetElement.Element("prmRomIdxAfterHeaterT2SetPoint");
                // Parsed inline with the same shape CreateRangeElement writes when withIsEnable is
                // true, so isEnable, min, max and val are all required.
                customerSettings.prmRomIdxAfterHeaterT2SetPoint = new RangeSettingViewModel()
                {
                    IsEnabled = bool.Parse(subOnResetElement.Attribute("isEnable").Value),
                    Minimum =
                                double.Parse(subOnResetElement.Attribute("min").Value.Replace(',', '.'),
                                            CultureInfo.InvariantCulture),

                    Maximum =
                        double.Parse(subOnResetElement.Attribute("max").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture),
                    Value = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture)
                };

                subOnResetElement = onResetElement.Element("prmRomIdxAfterHeaterT3SetPoint");
                // Same shape as the T2 setting above.
                customerSettings.prmRomIdxAfterHeaterT3SetPoint = new RangeSettingViewModel()
                {
                    IsEnabled = bool.Parse(subOnResetElement.Attribute("isEnable").Value),
                    Minimum =
                                double.Parse(subOnResetElement.Attribute("min").Value.Replace(',', '.'),
                                            CultureInfo.InvariantCulture),

                    Maximum =
                        double.Parse(subOnResetElement.Attribute("max").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture),
                    Value = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture)
                };

                subOnResetElement = onResetElement.Element("prmRomIdxAfterHeaterT5SetPoint");
                // Same shape as the T2 setting above.
                customerSettings.prmRomIdxAfterHeaterT5SetPoint = new RangeSettingViewModel()
                {
                    IsEnabled = bool.Parse(subOnResetElement.Attribute("isEnable").Value),
                    Minimum =
                                double.Parse(subOnResetElement.Attribute("min").Value.Replace(',', '.'),
                                            CultureInfo.InvariantCulture),

                    Maximum =
                        double.Parse(subOnResetElement.Attribute("max").Value.Replace(',', '.'),
                                    CultureInfo.InvariantCulture),
                    Value = double.Parse(subOnResetElement.Attribute("val").Value.Replace(',', '.'),
                                        CultureInfo.InvariantCulture)
                };

                subOnResetElement = onResetElement.Element("prmNightModeEnable");
                // Like the other flags in this group, this one is read from isEnable.
                customerSettings.prmNightModeEnable = Boolean.Parse(subOnResetElement.Attribute("isEnable").Value);

                subOnResetElement = onResetElement.Element("prmNightModeStart");
                // Night-mode start and end stay as raw strings; nothing here parses them as times.
                customerSettings.prmNightModeStart = subOnResetElement.Attribute("val").Value.ToString();

                subOnResetElement = onResetElement.Element("prmNightModeEnd");
                customerSettings.prmNightModeEnd = subOnResetElement.Attribute("val").Value.ToString();
            }

            // Returned only if every lookup and parse above succeeded; any failure throws before
            // this line.
            return customerSettings;

        }
    }
}
