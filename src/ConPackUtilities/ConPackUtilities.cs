using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities
{
    public static class ConPackUtilities
    {
        /// <summary>
        /// Returns all descendants of the nso that are of the given type.
        /// </summary>
        public static List<IPCMNavigatorStructureObject> GetChildNsos(IPCMNavigatorStructureObject nso, string type)
        {
            List<IPCMNavigatorStructureObject> childNsos = new List<IPCMNavigatorStructureObject>();

            foreach (IPCMNavigatorStructureObject child in nso.Children)
            {
                if (child.Type == type)
                    childNsos.Add(child);

                childNsos.AddRange(GetChildNsos(child, type));
            }
            return childNsos;
        }

        public static void SetCRWOngoing(IPCMNavigatorStructureObject nso, bool value)
        {
            nso.Dso.SetPropertyValue(@"CRWOngoing", value);
        }

        /// <summary>
        /// The documentation language folder of the IED's configuration culture, e.g. "EN".
        /// </summary>
        public static string GetLanguage(IPCMNavigatorStructureObject nso)
        {
            IEDConfigurationCultureInfo culture = GetCurrentCulture(nso);
            return culture == null ? @"EN" : culture.TwoLetterISOLanguageName.ToUpperInvariant();
        }

        /// <summary>
        /// The documentation standard folder of the IED's configuration culture: "IEC" or "ANSI".
        /// </summary>
        public static string GetStandard(IPCMNavigatorStructureObject nso)
        {
            IEDConfigurationCultureInfo culture = GetCurrentCulture(nso);
            return culture == null ? @"IEC" : culture.Terminology.ToString();
        }

        private static IEDConfigurationCultureInfo GetCurrentCulture(IPCMNavigatorStructureObject nso)
        {
            IIEDConfigurationLocalization localizer = nso.Kernel.GetToolDescriptorInstance(@"Localizer") as IIEDConfigurationLocalization;
            return localizer == null ? null : localizer.GetCurrentIEDConfigurationCulture(nso);
        }
    }
}
