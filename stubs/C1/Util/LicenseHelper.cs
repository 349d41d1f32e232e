// Stand-in for ComponentOne's runtime licence check (C1.Util.Licensing.LicenseHelper).
// There is no licence key here, so the check always refuses.
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    public static class LicenseHelper
    {
        /// <summary>
        /// Checks the licence of <paramref name="type"/>; always throws <see cref="LicenseException"/>.
        /// </summary>
        public static void License(Type type, object instance)
        {
            throw new LicenseException(type, instance,
                string.Format("No valid ComponentOne licence was found for {0}.", type.FullName));
        }
    }
}
