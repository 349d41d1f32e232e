/*
 * Combines two 32-bit database rows into one 64-bit system number and keeps a display string for
 * it. The static CustomerID picks the layout: customer 2 gets a dash-separated text built from
 * fixed digit groups, and every other value gets a 16-digit zero-padded number. ConvertToLong
 * turns a display string back into the number.
 */
using System;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    public class SystemNumberRtdbDataHandler : RtdbDataHandler
    {
        public const string ValueFormatForGui = "{0:D16}";
        public const string ValueFormatForGuiCustomer2 = "3730-{0}-{1}-7738{2}";
        private readonly UIntRtdbRow h;
        private readonly UIntRtdbRow l;

        /// <summary>
        /// Static, so a change affects later formatting and parsing in every handler, but strings
        /// that are already formatted are not refreshed.
        /// </summary>
        public static uint CustomerID { get; set; }
        public static uint BypassState { get; set; }


        private ulong val;
        private string formVal;

        public SystemNumberRtdbDataHandler(UIntRtdbRow high, UIntRtdbRow low) : base(high, low)
        {
            h = high;
            l = low;
            // Sets a formatted zero so FormatedValue has text before the first row change.
            formVal = ToFormatString(0);
        }

        public ulong Value { get { return val; } }
        public string FormatedValue { get { return formVal; } }

        protected override void OnChanged(IRtdbRow sender)
        {
            ulong hv = h.Data;
            ulong lv = l.Data;
            // The high row supplies the upper 32 bits; for example, high 1 and low 2 give
            // 4294967298.
            val = (hv << 32) | lv;
            formVal = ToFormatString(val);
            base.OnChanged(sender);
        }

        protected override object GetValue()
        {
            return val;
        }

        public static ulong ConvertToLong(string strSerialNumber)
        {
            if (CustomerID == 2)
            {
                // Offsets 5, 9 and 20 skip the fixed "3730-", "-" and "-7738" parts of the
                // customer-2 layout; a string shorter than 26 characters throws.
                var res = strSerialNumber.Substring(5, 3);
                var device = strSerialNumber.Substring(9, 6);
                var buildNumber = strSerialNumber.Substring(20, 6);
                var longString = string.Format("{0}{1}{2}", res, device, buildNumber);
                return Convert.ToUInt64(longString);
            }

            return Convert.ToUInt64(strSerialNumber);
        }

        public static string ToFormatString(ulong target)
        {
            if (CustomerID == 2)
            {
                string t = string.Format(ValueFormatForGui, target);
                // Only the last 15 digits are used: three digits, then six, then six, placed into
                // the layout.
                var cn = t.Substring(t.Length - 6, 6);
                var vern = t.Substring(t.Length - 12, 6);
                var res = t.Substring(t.Length - 15, 3);
                return string.Format(ValueFormatForGuiCustomer2, res, vern, cn);
            }
            return string.Format(ValueFormatForGui, target);
        }
    }
}
