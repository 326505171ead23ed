/*
 * Supplies parameter typedata fixes for the parameters of one IED. The constructor keeps the IED's
 * navigator object and works out its version once, falling back to version 0.0 when that fails.
 * GetParameterFixes returns the shared empty fix set whatever owner is passed in.
 */
using System;
using DRAVEVIO.PCM.Data.ConfigDataStructures;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Logging;
using ParameterDispatcher.ModelsAPI;
using ParameterDispatcher.ModelsAPI.HelperExtensions;
using ParameterDispatcher.ModelsAPI.MemoryAddresses;
using ParameterDispatcher.ParameterReader.Metadata.Interfaces;
using ParameterDispatcher.ParameterReader.TypedataFixes;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ParameterTypedataFixes
{
    internal class ParameterTypedataFixesProvider : IParameterTypedataFixesProvider
    {
        private readonly IPCMNavigatorStructureObject _iedNso;
        private readonly Version _iedVersion;

        public ParameterTypedataFixesProvider(IPCMNavigatorStructureObject iedNso)
        {
            // Checked first because GetIedVersion, called right after, reads _iedNso.
            if (iedNso == null) throw new System.ArgumentNullException(@"iedNso");

            _iedNso = iedNso;
            // Must come after the _iedNso assignment, because GetIedVersion depends on it.
            _iedVersion = GetIedVersion();
        }

        /// <summary>
        /// Virtual, so a derived class can return fixes per owner. This base ignores
        /// parameterOwningNso.
        /// </summary>
        public virtual IParameterTypedataFixes GetParameterFixes(IPCMNavigatorStructureObject parameterOwningNso)
        {
            return ParameterTypedataFixes.Empty;
        }


        private Version GetIedVersion()
        {
            try
            {
                // Uses the version from the order-code mapping when one exists, otherwise the one
                // from GetExternalIedVersion.
                var pcmVersionMapping = ConPackUtilities.ConPackUtilities.GetOrderCodeVersionInfo(_iedNso);
                var iedVersion = pcmVersionMapping != null
                  ? pcmVersionMapping.IED_Version
                  : ConPackUtilities.ConPackUtilities.GetExternalIedVersion(_iedNso);

                // "2.1" parses to version 2.1. A null, empty or malformed string throws, is caught
                // below, and leads to version 0.0.
                return new Version(iedVersion);
            }
            catch (System.Exception ex)
            {
                // Every exception ends here and is logged at Debug category together with the
                // exception text.
                var msg = new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(@"Failed to determine the IED version! PST patching mechanism won't work as expected." + ex, Category.Debug);
            }
            return new Version();
        }

        public static string GetFunctionIdFromNso(IPCMNavigatorStructureObject nso)
        {
            var functionId = string.Empty;

            // Returns empty when the data object has no FunctionID property. The cast assumes the
            // stored value is a string or null.
            if (nso.Dso.HasProperty(@"FunctionID"))
            {
                functionId = (string)nso.Dso.GetPropertyValue(@"FunctionID"); 
            }
            return functionId;
        }

        protected IPCMNavigatorStructureObject IedNso { get { return _iedNso; } }

    }
}
