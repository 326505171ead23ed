/*
 * Builds and caches a file-based ResourceManager for an IED's application design resources,
 * together with the directory it reads from. Both public getters find the IED for the given
 * object. They rebuild everything through InitializeApplicationDesignResources when nothing is
 * cached yet or when IsReinitializationNeeded reports a changed terminology or connpack version.
 * For an SCL-imported IED without an order code, the directory comes from the connpack path and a
 * version from the object type's broker or from the user. Otherwise it comes from the
 * configuration file manager. Errors inside a getter are logged and give a null result, and after
 * Dispose both getters throw.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DRAVEVIO.FI.Tiger;
using DRAVEVIO.PCM.Data.ConfigDataStructures;
using DRAVEVIO.PCM.Data.ConfigDataStructures.CQIDs;
using DRAVEVIO.PCM.Data.ConfigDataStructures.FI.CMT.Tiger;
using DRAVEVIO.PCM.Data.ConfigDataStructures.FunctionGroupTypes;
using DRAVEVIO.PCM.Data.ConfigDataStructures.TaggedID;
using DRAVEVIO.PCM.Data.DataServices.DocumentVersionInfo.DataSets;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities.Interfaces;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities.Utils.Extensions;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.FunctionDefinitions;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ObjectType;
using DRAVEVIO.PCM.PCMEvents;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.OnlineMonitoring;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.Tools.ICM;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    class ResourceManagerProvider : IDisposable
    {
        /// <summary>
        /// Caches for one IED configuration at a time; all of them are replaced together on
        /// reinitialization.
        /// </summary>
        private ResourceManager _applicationResources = null;
        private string _applicationResourceDir = null;
        /// <summary>
        /// Null until a culture with a terminology has been seen. Null differs from any real
        /// terminology, so the first one reported triggers a rebuild.
        /// </summary>
        private Terminology? _currentTerminoly = null;
        /// <summary>
        /// IsReinitializationNeeded compares this value with the result of GetConnPackVersion.
        /// </summary>
        private string _currentIedVersion = null;
        private IIEDConfigurationLocalization _localizer = null;
        private bool _disposed;

        public string GetApplicationDesignResourceDirectory(IPCMNavigatorStructureObject nso)
        {
            // The argument and disposed checks run outside the try, so their exceptions reach the
            // caller instead of being logged.
            ThrowIfArgumentNullOrObjectDisposed(nso);

            try
            {
                var iedNso = GetParentIed(nso);

                // Because of the short-circuit, IsReinitializationNeeded is skipped when no
                // directory is cached; that test may create the localizer and read versions.
                if (string.IsNullOrEmpty(_applicationResourceDir) ||
                    IsReinitializationNeeded(iedNso))
                {
                    InitializeApplicationDesignResources(iedNso);
                }
            }
            catch (Exception exc)
            {
                // Only the directory cache is cleared here. A ResourceManager built before the
                // failure stays cached.
                _applicationResourceDir = null;

                var msg = new PCMToolMessage(
                    string.Format(@"GetApplicationDesignResourceDirectory: {0} {1}", exc.Message, exc.StackTrace), 
                    Category.Debug);
            }

            return _applicationResourceDir;
        }

        private static IPCMNavigatorStructureObject GetParentIed(IPCMNavigatorStructureObject nso)
        {
            // Returns the object itself when it is already an IED, otherwise its IED ancestor.
            if (nso.Dso.DataStructureObjectType == DataStructureObjectType.ICD_IED)
            {
                return nso;
            }
            return nso.GetParent(DataStructureObjectType.ICD_IED);
        }

        public ResourceManager GetApplicationDesignResources(IPCMNavigatorStructureObject nso)
        {
            ThrowIfArgumentNullOrObjectDisposed(nso);

            try
            {
                var iedNso = GetParentIed(nso);

                if (_applicationResources == null ||
                    IsReinitializationNeeded(iedNso))
                {
                    InitializeApplicationDesignResources(iedNso);
                }
            }
            catch (Exception exc)
            {
                // The old manager releases its files before being dropped. The directory cache is
                // left as it was.
                if (_applicationResources != null)
                {
                    _applicationResources.ReleaseAllResources();
                }

                _applicationResources = null;

                var msg = new PCMToolMessage(
                    string.Format(@"GetApplicationDesignResources: {0} {1}", exc.Message, exc.StackTrace), 
                    Category.Debug);
            }

            return _applicationResources;
        }

        private void InitializeApplicationDesignResources(IPCMNavigatorStructureObject nso)
        {
            // The order matters. The directory must be set before InitializeResourcesManager,
            // which throws when it is empty. The version step runs last because
            // _getResourcesFilePath may store a broker version there, which this step replaces
            // with the mapping's ConPack_Version when one exists.
            InitializeResourcesManagerDirectory(nso);
            InitializeResourcesManager();
            InitializeCurrentTerminology(nso);
            InitializeCurrentIedVersion(nso);
        }

        /// <summary>
        /// Populates the application version cache var with application data version
        /// </summary>
        private void InitializeCurrentIedVersion(IPCMNavigatorStructureObject nso)
        {
            // Same derivation as GetConnPackVersion, so right after a rebuild
            // IsReinitializationNeeded finds the versions equal.
            var pcmVersionMapping = ConPackUtilities.ConPackUtilities.GetOrderCodeVersionInfo(nso);

            if (pcmVersionMapping != null)
            {
                _currentIedVersion = pcmVersionMapping.ConPack_Version;
                return;
            }

            var broker = nso.PCMObjectType as IApplicationDataVersionBroker;
            if (broker == null)
            {
                throw new InvalidOperationException(@"PCMObjectType does not implement IApplicationDataVersionBroker.");
            }

            _currentIedVersion = broker.GetApplicationDataVersion(nso);
        }

        private void InitializeCurrentTerminology(IPCMNavigatorStructureObject nso)
        {
            // The localizer is created once and reused by later checks.
            if (_localizer == null)
            {
                _localizer = GetLocalizerTool(nso);
            }

            var cultureInfo = _localizer.GetCurrentIEDConfigurationCulture(nso);
            if (cultureInfo == null)
            {
                // With no culture reported, the previous terminology stays cached.
                return;
            }
            _currentTerminoly = cultureInfo.Terminology;
        }


        private void InitializeResourcesManagerDirectory(IPCMNavigatorStructureObject nso)
        {
            var resourcesPath = _getResourcesFilePath(nso);
            // For a path ending in "\IEC61850\ad.resources" this gives the IEC61850 folder.
            // GetDirectoryName returns null for a root or null path, which is rejected just below.
            var dir = Path.GetDirectoryName(resourcesPath);

            if (dir == null)
            {
                // A plain Exception, which the public getters catch and log.
                throw new Exception("Directory not found...");
            }

            _applicationResourceDir = dir;
        }

        private string _getResourcesFilePath(IPCMNavigatorStructureObject nso)
        {
            // Treated as SCL-imported; the version has to come from the broker or the user.
            if (_isSCLImport(nso))
            {
                var broker = nso.PCMObjectType as IApplicationDataVersionBroker;
                if (broker == null)
                {
                    throw new InvalidOperationException(@"PCMObjectType does not implement IApplicationDataVersionBroker.");
                }
                _currentIedVersion = broker.GetApplicationDataVersion(nso);

                // An empty broker value means no version is recorded for this IED. The user then
                // picks one, and it is stored through the broker so later calls skip the dialog.
                if (string.IsNullOrEmpty(_currentIedVersion))
                {
                    var version = _askIEDVersionFromUser(nso);
                    _cacheIedVersion(nso, version);
                    _currentIedVersion = version;
                }

                var connPackInfo = nso.Kernel.GetConnPackInfo(nso.PCMObjectType);

                // For connpack path P and version V this gives P\Application Designs\V\Language
                // Support\EN\IEC61850\ad.resources.
                return Path.Combine(connPackInfo.Path, @"Application Designs", _currentIedVersion, @"Language Support\EN\IEC61850\ad.resources");
            }

            var confManager = new ConPackUtilities.Utils.ConfigurationFileManager(nso);
            // Otherwise ConfigurationFileManager supplies the resource file path.
            return confManager.GetConfigurationFilePath(ConPackUtilities.Utils.ConfigurationFile.ResourceFile);
        }


        private void _cacheIedVersion(IPCMNavigatorStructureObject nso, string version)
        {
            var broker = nso.PCMObjectType as IApplicationDataVersionBroker;
            
            if (broker == null)
            {
                throw new InvalidOperationException(@"PCMObjectType does not implement IApplicationDataVersionBroker.");
            }
            broker.SetApplicationDataVersion(nso, version);
        }

        private string _askIEDVersionFromUser(IPCMNavigatorStructureObject nso)
        {
            var appDesignSel = new AppDesignSelection(nso);
            // Modal: blocks until the dialog closes, then the chosen design is read from it.
            appDesignSel.ShowDialog();

            return appDesignSel.GetSelectedApplicationDesign();
        }

        private bool _isSCLImport(IPCMNavigatorStructureObject nso)
        {
            // Under PCM600 an IED never counts as SCL-imported. Under any other product family, a
            // missing or empty OrderCode makes it one.
            if (nso.Kernel.ProductFamilyCode == @"PCM600")
                return false;

            var orderCode = GetOrderCodeFromNso(nso);

            return string.IsNullOrEmpty(orderCode);
        }

        public static string GetOrderCodeFromNso(IPCMNavigatorStructureObject iedNso)
        {
            var orderCode = string.Empty;
            // Returns empty when the OrderCode property is missing.
            if (iedNso.Dso.HasProperty(@"OrderCode"))
            {
                orderCode = ((string)iedNso.Dso.GetPropertyValue(@"OrderCode"));
            }
            return orderCode;
        }

        private void InitializeResourcesManager()
        {
            // Enforces the call order set in InitializeApplicationDesignResources.
            if (string.IsNullOrEmpty(_applicationResourceDir))
            {
                throw new InvalidOperationException(@"InitializeResourcesManager: ""_applicationResourceDir"" must be initialized before calling this method");
            }

            if (_applicationResources != null)
            {
                _applicationResources.ReleaseAllResources();
                _applicationResources = null;
            }

            // Base name "ad" makes the manager look for ad.resources, and ad.<culture>.resources
            // for other cultures, in the cached directory. Null selects the default ResourceSet
            // type.
            _applicationResources = ResourceManager.CreateFileBasedResourceManager(@"ad", _applicationResourceDir, null);
        }


        /// <summary>
        /// Checks if terminology has changed
        /// </summary>
        /// <param name="nso"></param>
        /// <returns>Should return true if terminology has changed</returns>
        private bool IsReinitializationNeeded(IPCMNavigatorStructureObject nso)
        {
            if (_localizer == null)
            {
                _localizer = GetLocalizerTool(nso);
            }

            // A terminology change counts only when a culture is reported. A null culture leaves
            // only the version check.
            var cultureInfo = _localizer.GetCurrentIEDConfigurationCulture(nso);
            var connPackVersion = GetConnPackVersion(nso);

            if (cultureInfo != null && _currentTerminoly != cultureInfo.Terminology)
            {
                return true;
            }

            // For example, cached version "2.0" and a current version "2.1" give true and force a
            // rebuild.
            return connPackVersion != _currentIedVersion;
        }

        private static string GetConnPackVersion(IPCMNavigatorStructureObject nso)
        {
            string connPackVersion;
            var orderCodeVersionInfo = ConPackUtilities.ConPackUtilities.GetOrderCodeVersionInfo(nso);
            if (orderCodeVersionInfo != null)
            {
                connPackVersion = orderCodeVersionInfo.ConPack_Version;
            }
            else
            {
                var broker = nso.PCMObjectType as IApplicationDataVersionBroker;

                if (broker == null)
                {
                    throw new InvalidOperationException(
                        @"PCMObjectType does not implement IApplicationDataVersionBroker.");
                }
                connPackVersion = broker.GetApplicationDataVersion(nso);
            }

            return connPackVersion;
        }

        private static IIEDConfigurationLocalization GetLocalizerTool(IPCMNavigatorStructureObject nso)
        {
            // Found by the tool name "Localizer". A missing tool or a wrong type throws, and the
            // public getters log it.
            var tool = nso.Kernel.GetToolDescriptorInstance(@"Localizer");
            var localizer = tool as IIEDConfigurationLocalization;

            if (localizer == null)
            {
                throw new Exception(@"Could not find IIEDConfigurationLocalization tool.");
            }

            return localizer;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        private void Dispose(bool disposing)
        {
            // After the first call, further Dispose calls do nothing.
            if (_disposed)
            {
                return;
            }
            
            if (disposing)
            {
                // Releases the cached manager and forgets the directory; terminology, version and
                // localizer caches are left as they are.
                if (_applicationResources != null)
                {
                    _applicationResources.ReleaseAllResources();
                    _applicationResources = null;
                }

                _applicationResourceDir = null;
            }

            _disposed = true;
        }

        private void ThrowIfArgumentNullOrObjectDisposed(IPCMNavigatorStructureObject nso)
        {
            // Throws both exceptions directly to the caller, before any caching work.
            if (nso == null)
                throw new System.ArgumentNullException(@"nso");

            if (_disposed)
                throw new ObjectDisposedException(@"ResourceManagerProvider");
        }
    }
}
