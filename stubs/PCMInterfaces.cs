// Stand-in for the PCM600 SDK: the host's types that the REF611 object type implements or calls,
// with only the members that it uses. The in-memory classes behind them are in PCMHost.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace DRAVEVIO.PCM.ObjectTypes
{
    public class GlobalizedObject
    {
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public static class PCMConstants
    {
        public const string STRUCTURE_COMMUNICATION = @"Communication";
        public const string TYPE_PCG = @"PCG";
    }

    public enum HookPhase
    {
        pre,
        post
    }

    public interface IPCMKernel
    {
        IPCMNavigator Navigator { get; }
        string ProductFamilyCode { get; }
        object GetServiceTool(string name);
        object GetToolDescriptorInstance(string name);
    }

    public interface IPCMNavigator
    {
        IPCMNavigatorStructure GetStructure(string name);
    }

    public interface IPCMNavigatorStructure
    {
        IPCMNavigatorStructureObject GetRoot();
    }

    public interface IPCMNavigatorStructureObject
    {
        IPCMKernel Kernel { get; }
        string Type { get; }
        IPCMObjectType PCMObjectType { get; }
        Guid GuidValue { get; }
        IPCMDataStructureObject Dso { get; }
        List<IPCMNavigatorStructureObject> Children { get; }
    }

    public interface IPCMDataStructureObject
    {
        bool HasProperty(string name);
        object GetPropertyValue(string name);
        void SetPropertyValue(string name, object value);
    }

    public interface IPCMObjectType
    {
        string Name { get; }
    }

    public interface IPCMObjectType_v2 : IPCMObjectType { }
    public interface IPCMStructureHooks { }
    public interface IPCMParameterForCommunicationBroker { }
    public interface IPCMLanguageMappingBroker { }
    public interface IPCMGetLanguageMappedParameterDataBroker { }
    public interface IPCMMenuForCommunicationBroker { }
    public interface IPCMLocalization { }
    public interface IPCMLocalization_v2 { }
    public interface IPCMLocalization_v3 { }

    public interface IPCMProjectHooks
    {
        void ProjectClose(string serverName, string projectName, string projectGuidValue, HookPhase phase);
        void ProjectCopy(string sourceServerName, string sourceProjectName, string sourceProjectGuidValue,
            string targetServerName, string targetProjectName, string targetProjectGuidValue, HookPhase phase);
        void ProjectCreate(string serverName, string projectName, string projectGuidValue, HookPhase phase);
        void ProjectDelete(string serverName, string projectName, string projectGuidValue, HookPhase phase);
        void ProjectExport(string dataLocation, string serverName, string projectName, string projectGuidValue);
        void ProjectImport(string dataLocation, string serverName, string projectName, string projectGuidValue);
        void ProjectMove(string sourceServerName, string targetServerName, string projectName, string projectGuidValue, HookPhase phase);
        void ProjectOpen(string serverName, string projectName, string projectGuidValue, HookPhase phase);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public delegate void CDSResyncControlsEventHandler(object sender, EventArgs e);

    public interface IPCMConfigurationDataServer
    {
        event CDSResyncControlsEventHandler CDSResyncControlsEvent;
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools
{
    public interface IPCMDocumentViewer
    {
        PCMDocumentVerbCollection GetDocumentVerbs(IPCMNavigatorStructureObject nso);
    }

    public class PCMDocumentVerb
    {
        public PCMDocumentVerb(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
    }

    public class PCMDocumentVerbCollection : Collection<PCMDocumentVerb>
    {
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer
{
    public enum Terminology
    {
        IEC,
        ANSI
    }

    public class IEDConfigurationCultureInfo : CultureInfo
    {
        public IEDConfigurationCultureInfo(string name, Terminology terminology) : base(name)
        {
            Terminology = terminology;
        }

        public Terminology Terminology { get; private set; }
    }

    public interface IIEDConfigurationLocalization
    {
        IEDConfigurationCultureInfo GetCurrentIEDConfigurationCulture(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM
{
    public interface IIEDUMDispatcherBroker
    {
        IIEDUMTypeDataBroker GetIEDUMTypeDataBroker();
    }

    public interface IIEDUMTypeDataBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.PST
{
    public interface IPCMParameterDispatcherBrokerWithIedNso { }
    public interface IPCMParameterDispatcherInterfaceVersionBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces
{
    public interface ICMTBrokers { }
}

namespace DRAVEVIO.PCM.PCMConfigurationWizard
{
    public interface IPCMConfigurationWizardBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity
{
    public interface ISCLDispatcherBroker { }
    public interface ISCLTypeDataBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling
{
    public interface IPCMCDSMemoryHandling { }
    public interface IPCMPaDSMemoryHandling { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    public interface IPCMCDSDispatcherBroker { }
    public interface IPCMCDSTypeDataBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public interface IPCMParameterTypeDataBroker { }
    public interface IPCMParameterTypeDataInterfaceVersionBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public interface IPCMCommunicationMode_v2 { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
    public interface IPCMSignalMonitoringDispatcherBroker { }
    public interface IPCMEventListDispatcherBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces
{
    public interface IPCMDRDispatcherBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces.GDECapability
{
    public interface IPCMGDECapabilityBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.CRW
{
    public interface IPCMTransactionDispatcherBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability
{
    public interface IPCMSMTCapabilityBroker { }
}

namespace DRAVEVIO.PCM.Tools.ACTInterfaces
{
    public interface IPCMACTDispatcherBroker { }
}

namespace DRAVEVIO.PCM.Tools.LCT
{
    public interface ILCTDispatcherBroker { }
}

namespace DRAVEVIO.PCM.Tools.ICMInterfaces
{
    public interface ICMBroker { }
}

namespace DRAVEVIO.PCM.Utility.Logging
{
    public enum Category
    {
        Exception
    }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    /// <summary>A message to the host's log; here it goes to standard error.</summary>
    public class PCMToolMessage
    {
        public PCMToolMessage(string message, Logging.Category category)
        {
            Console.Error.WriteLine(@"{0}: {1}", category, message);
        }
    }
}
