/*
 * Remembers one application data version together with the GUID of the IED it belongs to.
 * SetApplicationDataVersion overwrites both values. GetApplicationDataVersion returns the version
 * only for that same IED, and null for any other IED or before anything was set.
 */
using System;
using System.Diagnostics;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    internal class ApplicationDataVersionProvider
    {
        private string _appDataVersion;
        private Guid? _iedNsoGuid;

        public string GetApplicationDataVersion(IPCMNavigatorStructureObject iedNso)
        {
            if (iedNso == null) throw new ArgumentNullException(@"iedNso");

            ThrowIfNotRunningSab(iedNso);

            if (!_iedNsoGuid.HasValue || _iedNsoGuid.Value != iedNso.GuidValue)
            {
                return null;
            }
            return _appDataVersion;
        }

        public void SetApplicationDataVersion(IPCMNavigatorStructureObject iedNso, string appDataVersion)
        {
            if (iedNso == null) throw new ArgumentNullException(@"iedNso");
            // A null or empty version is rejected, so Get returns either null or a non-empty
            // version.
            if (string.IsNullOrEmpty(appDataVersion)) throw new ArgumentException(@"appDataVersion");

            ThrowIfNotRunningSab(iedNso);

            _iedNsoGuid = iedNso.GuidValue;
            _appDataVersion = appDataVersion;
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method unless DEBUG is defined. Builds
        /// without DEBUG therefore accept any product family.
        /// </summary>
        [Conditional("DEBUG")]
        private static void ThrowIfNotRunningSab(IPCMNavigatorStructureObject iedNso)
        {
            if (iedNso.Kernel.ProductFamilyCode != @"COM600")
            {
                throw new InvalidOperationException(string.Format(@"Product ""{0}"" is not supported.", iedNso.Kernel.ProductFamilyCode));
            }
        }
    }
}
