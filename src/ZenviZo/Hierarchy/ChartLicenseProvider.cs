using System;
using System.ComponentModel;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The licence provider of the controls. It holds no key and grants no licence.
    /// </summary>
    internal sealed class ChartLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Refuses every request: null, or a LicenseException when exceptions are allowed. The
        /// exception's (type, instance) constructor reads the instance's type, so a request with
        /// no instance gets the type-only form.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw instance == null ? new LicenseException(type) : new LicenseException(type, instance);
            }
            return null;
        }
    }
}
