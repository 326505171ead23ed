/*
 * Supplies this object type's IEDUM type-data broker, reacts to project lifecycle hooks and builds
 * the document menu for a navigator object. Only ProjectOpen does work among the hooks, and only
 * in the post phase: it subscribes to the configuration data server's resync event, then resets
 * the CRW flag and the ConPackRevision property on this type's PCG nodes in the communication
 * structure. GetDocumentVerbs picks a documents folder by language and standard, with fallbacks
 * down to an English IEC folder, then adds a verb for each known PDF manual and helper executable
 * it finds. These methods rely on the class's kernel, resourceManager and connpackVersion members.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.PCM;
using DRAVEVIO.PCM.ObjectTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;



namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    /// <summary>
    /// The ObjectType is the PCM600 world's representation of an object type in the real world.
    /// 
    /// This class will be called by PCM600 at various steps of the data and tool managemnt of PCM600 
    /// </summary>
    public partial class TigerObject : GlobalizedObject, Tiger.IPropertyDescriptorBroker,
        IPCMObjectType_v2,
        IPCMStructureHooks,
        PCMInterfaces.Connectivity.MemoryHandling.IPCMCDSMemoryHandling,
        PCMInterfaces.Connectivity.MemoryHandling.IPCMPaDSMemoryHandling,
        IPCMParameterDispatcherBrokerWithIedNso,
        PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataBroker,
        PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataInterfaceVersionBroker,
        PCMInterfaces.Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcherBroker,
        PCMInterfaces.Tools.DRInterfaces.IPCMDRDispatcherBroker,
        PCMInterfaces.Tools.MonitoringInterfaces.IPCMEventListDispatcherBroker,
        PCMInterfaces.Tools.GDEInterfaces.GDECapability.IPCMGDECapabilityBroker,
        Tools.ACTInterfaces.IPCMACTDispatcherBroker,
        IPCMConfigurationWizardBroker,
        IPCMParameterForCommunicationBroker,
        IPCMLanguageMappingBroker,
        IPCMParameterDispatcherInterfaceVersionBroker,
        PCMInterfaces.Connectivity.CDS.IPCMCDSDispatcherBroker,
        PCMInterfaces.Connectivity.CDS.IPCMCDSTypeDataBroker,
        PCMInterfaces.Communication.IPCMCommunicationMode_v2,
        Tools.LCT.ILCTDispatcherBroker,
        ICMTBrokers,
        PCMInterfaces.Connectivity.ISCLDispatcherBroker,
        PCMInterfaces.Connectivity.ISCLTypeDataBroker,
        PCMInterfaces.Tools.CRW.IPCMTransactionDispatcherBroker,
        PCMInterfaces.Tools.IEDUM.IIEDUMDispatcherBroker,
        PCMInterfaces.IPCMProjectHooks,
        Tools.ICMInterfaces.ICMBroker,
        PCMInterfaces.Tools.IPCMDocumentViewer,
        IPCMGetLanguageMappedParameterDataBroker,
        IPCMMenuForCommunicationBroker, PCMInterfaces.IPCMLocalization_v3, PCMInterfaces.IPCMLocalization_v2, PCMInterfaces.IPCMLocalization, PCMInterfaces.Tools.SMTInterfaces.SMTCapability.IPCMSMTCapabilityBroker 
    {
        #region IIEDUMDispatcherBroker Members

        // Hands back a new IEDUMTypeDataBroker on every call; nothing is cached, so callers never
        // share an instance through this method.
        public PCMInterfaces.Tools.IEDUM.IIEDUMTypeDataBroker GetIEDUMTypeDataBroker()
        {
            return new DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IEDUM.IEDUMTypeDataBroker();
        }

        #endregion

        #region IPCMProjectHooks Members

        // Project close needs no action from this object type in any phase, and the same holds for
        // the copy, create, delete, export, import and move hooks below.
        public void ProjectClose(string serverName,
        string projectName,
        string projectGuidValue,
        DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        public void ProjectCopy(string sourceServerName,
        string sourceProjectName,
        string sourceProjectGuidValue,
        string targetServerName,
        string targetProjectName,
        string targetProjectGuidValue,
        DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        public void ProjectCreate(string serverName,
        string projectName,
        string projectGuidValue,
        DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        public void ProjectDelete(string serverName,
        string projectName,
        string projectGuidValue,
        DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        public void ProjectExport(string dataLocation,
        string serverName,
        string projectName,
        string projectGuidValue)
        {
        }

        public void ProjectImport(string dataLocation,
        string serverName,
        string projectName,
        string projectGuidValue)
        {
        }

        public void ProjectMove(string sourceServerName,
        string targetServerName,
        string projectName,
        string projectGuidValue,
        DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        // Work is done only in the post phase, once the project is open; every other phase falls
        // through with no effect.
        public void ProjectOpen(string serverName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
			if (phase == PCMInterfaces.HookPhase.post)
			{
				PCMInterfaces.IPCMNavigatorStructureObject nso = null;
				System.Collections.Generic.List<PCMInterfaces.IPCMNavigatorStructureObject> nsoList = new System.Collections.Generic.List<PCMInterfaces.IPCMNavigatorStructureObject>();

				// The service returned under "ConfigurationDataServer" is cast directly, so it
				// must implement IPCMConfigurationDataServer or the cast throws.
				PCMInterfaces.CDSInterfaces.IPCMConfigurationDataServer cds = (PCMInterfaces.CDSInterfaces.IPCMConfigurationDataServer)kernel.GetServiceTool("ConfigurationDataServer");
				// Routes resync notifications from the configuration data server to
				// cds_CDSResyncControlsEvent for the opened project.
				cds.CDSResyncControlsEvent += new PCMInterfaces.CDSInterfaces.CDSResyncControlsEventHandler(cds_CDSResyncControlsEvent);

				nso = kernel.Navigator.GetStructure(PCMConstants.STRUCTURE_COMMUNICATION).GetRoot();
				// Collects the PCG-type children under the root of the communication structure;
				// these are the nodes checked against this object type.
				nsoList = Tiger.ConPackUtilities.ConPackUtilities.GetChildNsos(nso, PCMConstants.TYPE_PCG);

				foreach (PCMInterfaces.IPCMNavigatorStructureObject pcgNso in nsoList)
				{
					// Skips PCG nodes that belong to other object types, so only nodes of this
					// type are touched.
					if (pcgNso.PCMObjectType.Name == this.Name)
					{		
						// Clears the CRW-ongoing marker on each matching node when the project
						// opens.
						Tiger.ConPackUtilities.ConPackUtilities.SetCRWOngoing(pcgNso, false);

						// Nodes without a ConPackRevision property are left alone; where it exists
						// it is overwritten with this object type's connpackVersion.
						if (pcgNso.Dso.HasProperty("ConPackRevision"))
							pcgNso.Dso.SetPropertyValue("ConPackRevision", connpackVersion);
					}
				}
			}	
		}
        #endregion

        #region IPCMDocumentViewer Members

        // Returns the verbs shown for nso's documents; the collection may be empty if no manual or
        // helper is found, because missing files are skipped rather than reported.
        public PCMInterfaces.Tools.PCMDocumentVerbCollection GetDocumentVerbs(PCMInterfaces.IPCMNavigatorStructureObject nso)
        {
            PCMInterfaces.Tools.PCMDocumentVerbCollection pcmDocumentCollection =
            new PCMInterfaces.Tools.PCMDocumentVerbCollection();

            string helpFilesPath = "";
            string helpFilesCulturePath = "Documents";
			string helpFilesDefaultPath = "Documents";
            string helpFilesLabelPath = "";
			string helpFilesArPath = "";
            string helpFilesTechPath = "";
            string helpFilesIec61850Path = "";
            // Passed verbatim after the technical manual path when the auto-reclosing helper is
            // launched.
            string arheader = "154";

			helpFilesPath = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
			// Walks two levels up from the assembly folder: for an assembly in C:\A\B\C,
			// GetDirectoryName gives C:\A\B\C, GetParent gives C:\A\B and .Parent gives C:\A, the
			// root for all document folders.
			helpFilesPath = System.IO.Directory.GetParent(helpFilesPath).Parent.FullName;
			
			// Last-resort folder, <root>\Documents\EN\IEC, used when no language-specific folder
			// exists and as the second place every file is looked for.
			helpFilesDefaultPath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(helpFilesPath, helpFilesCulturePath), "EN"),  "IEC");

            // Preferred folder is <root>\Documents\<language>\<standard>, both taken from nso
            // through ConPackUtilities.
            helpFilesCulturePath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(helpFilesPath, helpFilesCulturePath), Tiger.ConPackUtilities.ConPackUtilities.GetLanguage(nso)), Tiger.ConPackUtilities.ConPackUtilities.GetStandard(nso));

            // Fallback order when the preferred folder is missing: the language's IEC folder, and
            // if that is missing too, the English IEC default.
            if (!System.IO.Directory.Exists(helpFilesCulturePath))
            {
				helpFilesCulturePath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(helpFilesPath, "Documents"), 
                                                        Tiger.ConPackUtilities.ConPackUtilities.GetLanguage(nso)), "IEC");

				if (!System.IO.Directory.Exists(helpFilesCulturePath))
                    helpFilesCulturePath = helpFilesDefaultPath;
            }

            // Directory.GetFiles throws if the folder does not exist, such as when even the
            // default folder is absent; the catch below keeps the method going with whatever
            // helper paths were found.
            try
            {
                string[] files = System.IO.Directory.GetFiles(helpFilesCulturePath);
                // A file matches when its name starts with the prefix and its extension is .exe in
                // any letter case; if several files match, the last one enumerated wins.
                foreach (string filename in files)
                {

                    if (System.IO.Path.GetFileName(filename).StartsWith(@"AutoReclosingHelp") && string.Compare(System.IO.Path.GetExtension(filename), ".exe", 
                        System.StringComparison.InvariantCultureIgnoreCase) == 0)
						helpFilesArPath = filename;
					
					if (System.IO.Path.GetFileName(filename).StartsWith(@"LabelPrint") && string.Compare(System.IO.Path.GetExtension(filename), ".exe", 
                        System.StringComparison.InvariantCultureIgnoreCase) == 0)
						helpFilesLabelPath = filename;
				}

				// Each helper falls back to the default folder on its own, so one can come from
				// the culture folder and the other from the default folder.
				if (helpFilesArPath == "")
				{
					files = System.IO.Directory.GetFiles(helpFilesDefaultPath);
					foreach (string filename in files)
					{
						if (System.IO.Path.GetFileName(filename).StartsWith(@"AutoReclosingHelp") && string.Compare(System.IO.Path.GetExtension(filename), ".exe", 
							System.StringComparison.InvariantCultureIgnoreCase) == 0)
							helpFilesArPath = filename;
					}
				}

				if (helpFilesLabelPath == "")
				{
					files = System.IO.Directory.GetFiles(helpFilesDefaultPath);
					foreach (string filename in files)
					{
						if (System.IO.Path.GetFileName(filename).StartsWith(@"LabelPrint") && string.Compare(System.IO.Path.GetExtension(filename), ".exe", 
							System.StringComparison.InvariantCultureIgnoreCase) == 0)
							helpFilesLabelPath = filename;
					}
				}
			}
            catch (Exception e)
            {
                // Hands the failure text and the Exception category to PCMToolMessage; the PDF
                // lookup still runs afterwards.
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(
                    "Getting AR Helper path failed. " + e.Message,
                    DRAVEVIO.PCM.Utility.Logging.Category.Exception);
            }

            // Each manual is looked for first in the culture folder and then in the default
            // folder; if it is in neither, no verb is added for it, and the verb label comes from
            // resourceManager.
            try
			{
				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "RE_611_inst_757452_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("installationManual"), System.IO.Path.Combine(helpFilesCulturePath, "RE_611_inst_757452_ENa.pdf")));
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_inst_757452_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("installationManual"), System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_inst_757452_ENa.pdf")));

				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "REF611_appl_757456_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("applicationManual"), System.IO.Path.Combine(helpFilesCulturePath, "REF611_appl_757456_ENa.pdf")));
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "REF611_appl_757456_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("applicationManual"), System.IO.Path.Combine(helpFilesDefaultPath, "REF611_appl_757456_ENa.pdf")));

				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "REF611_modbuspoint_757463_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("ModbusPointListManual"), System.IO.Path.Combine(helpFilesCulturePath, "REF611_modbuspoint_757463_ENa.pdf")));
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "REF611_modbuspoint_757463_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("ModbusPointListManual"), System.IO.Path.Combine(helpFilesDefaultPath, "REF611_modbuspoint_757463_ENa.pdf")));

				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "RE_611_modbusprot_757461_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("ModbusCommunicationProtocolManual"), System.IO.Path.Combine(helpFilesCulturePath, "RE_611_modbusprot_757461_ENa.pdf")));
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_modbusprot_757461_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("ModbusCommunicationProtocolManual"), System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_modbusprot_757461_ENa.pdf")));

				// The technical manual's path is kept because the auto-reclosing helper verb below
				// is launched with it.
				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "RE_611_tech_757454_ENa.pdf")))
				{
					helpFilesTechPath = System.IO.Path.Combine(helpFilesCulturePath, "RE_611_tech_757454_ENa.pdf");
                    pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("technicalManual"), helpFilesTechPath));
				}
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_tech_757454_ENa.pdf")))
				{
					helpFilesTechPath = System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_tech_757454_ENa.pdf");
                    pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("technicalManual"), helpFilesTechPath));
				}

				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "RE_611_oper_757453_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("operationManual"), System.IO.Path.Combine(helpFilesCulturePath, "RE_611_oper_757453_ENa.pdf")));
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_oper_757453_ENa.pdf")))
					pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("operationManual"), System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_oper_757453_ENa.pdf")));
				
				if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesCulturePath, "RE_611_iec61850eng_757465_ENa.pdf")))
				{
					helpFilesIec61850Path = System.IO.Path.Combine(helpFilesCulturePath, "RE_611_iec61850eng_757465_ENa.pdf");
                    pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("iec61850EngineeringGuide"), helpFilesIec61850Path));
				}
				else if (System.IO.File.Exists(System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_iec61850eng_757465_ENa.pdf")))
				{
					helpFilesIec61850Path = System.IO.Path.Combine(helpFilesDefaultPath, "RE_611_iec61850eng_757465_ENa.pdf");
                    pcmDocumentCollection.Add(new PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("iec61850EngineeringGuide"), helpFilesIec61850Path));
				}
			}
            catch
            {
            }

            // File.Exists returns false for the empty string, so no helper verb is added when no
            // matching executable was found.
            if (System.IO.File.Exists(helpFilesArPath))
            {
				PCMInterfaces.Tools.PCMDocumentVerb verb = new DRAVEVIO.PCM.PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("arHelper"), helpFilesArPath);
				// With a technical manual present, the verb target becomes the executable path,
				// then '?', then the quoted manual path, a space and arheader; without one the
				// bare executable path is used.
				if (!string.IsNullOrEmpty(helpFilesTechPath))
				{
					// Start the helper with the technical manual and the header to search for
					verb = new DRAVEVIO.PCM.PCMInterfaces.Tools.PCMDocumentVerb(
					    resourceManager.GetString("arHelper"), 
					    helpFilesArPath + "?\"" + helpFilesTechPath + "\" " + arheader);
				}
				pcmDocumentCollection.Add(verb);
			}

            // As with the AR helper, the label-print verb is added only when a matching executable
            // was found.
            if (System.IO.File.Exists(helpFilesLabelPath))
            {
                string orderCode = null;
                string variant = "";

                try
                {
                    // The variant is built only when the OrderCode property exists and holds a
                    // non-null value; otherwise the default variant is used.
                    if (nso.Dso.HasProperty("OrderCode") && nso.Dso.GetPropertyValue("OrderCode") != null)
                    {
                        orderCode = nso.Dso.GetPropertyValue("OrderCode").ToString();
                        if (orderCode.Length > 14)
                        {
                            variant += "?\"";
							variant += System.IO.Path.GetDirectoryName(helpFilesLabelPath) + System.IO.Path.DirectorySeparatorChar.ToString();
                            variant += orderCode.Substring(8, 1);
                            variant += orderCode.Substring(13, 1);
                            variant += "\"";
                        }
                    }
                    else
                    {
                        // Missing or null order code: the label tool is pointed at <label
                        // dir>\default instead of an order-code pair.
                        variant += "?\"";
                        variant += System.IO.Path.GetDirectoryName(helpFilesLabelPath) + System.IO.Path.DirectorySeparatorChar.ToString();
                        variant += "default";
                        variant += "\"";
                    }
                }
                catch
                {
                    // Any exception while reading the order code also falls back to the default
                    // variant.
                    variant += "?\"";
                    variant += System.IO.Path.GetDirectoryName(helpFilesLabelPath) + System.IO.Path.DirectorySeparatorChar.ToString();
                    variant += "default";
                    variant += "\"";
                }
                // The variant, possibly empty, is appended directly to the executable path to form
                // the verb target.
                PCMInterfaces.Tools.PCMDocumentVerb verb = new DRAVEVIO.PCM.PCMInterfaces.Tools.PCMDocumentVerb(resourceManager.GetString("labelPrinting"), helpFilesLabelPath + variant);

                pcmDocumentCollection.Add(verb);
            }
              
            // Order in the collection follows the code above: the six manuals, then the AR helper,
            // then label printing, each included only if found.
            return pcmDocumentCollection;
        }

        #endregion
	}
    
}
