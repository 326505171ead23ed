// Stand-in for the PCM600 host: small in-memory working classes behind the SDK's interfaces
// (a kernel, a navigator with named structures, an nso tree, a property-bag DSO,
// a configuration data server that can raise its resync event and a localizer).
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;

namespace DRAVEVIO.PCM.Stub
{
    public class PCMKernel : IPCMKernel, IPCMNavigator
    {
        public readonly Dictionary<string, object> ServiceTools = new Dictionary<string, object>();
        public readonly Dictionary<string, object> ToolDescriptors = new Dictionary<string, object>();
        public readonly Dictionary<string, IPCMNavigatorStructureObject> StructureRoots = new Dictionary<string, IPCMNavigatorStructureObject>();

        public IPCMNavigator Navigator { get { return this; } }
        public string ProductFamilyCode { get { return @"PCM600"; } }

        public object GetServiceTool(string name)
        {
            return ServiceTools[name];
        }

        public object GetToolDescriptorInstance(string name)
        {
            object tool;
            return ToolDescriptors.TryGetValue(name, out tool) ? tool : null;
        }

        public IPCMNavigatorStructure GetStructure(string name)
        {
            return new NavigatorStructure(StructureRoots[name]);
        }

        private class NavigatorStructure : IPCMNavigatorStructure
        {
            private readonly IPCMNavigatorStructureObject root;

            public NavigatorStructure(IPCMNavigatorStructureObject root)
            {
                this.root = root;
            }

            public IPCMNavigatorStructureObject GetRoot()
            {
                return root;
            }
        }
    }

    public class NavigatorStructureObject : IPCMNavigatorStructureObject, IPCMDataStructureObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public NavigatorStructureObject(IPCMKernel kernel, string type, IPCMObjectType objectType, IPCMNavigatorStructureObject parent)
        {
            Kernel = kernel;
            Type = type;
            PCMObjectType = objectType;
            GuidValue = Guid.NewGuid();
            Children = new List<IPCMNavigatorStructureObject>();
            if (parent != null)
                parent.Children.Add(this);
        }

        public IPCMKernel Kernel { get; private set; }
        public string Type { get; private set; }
        public IPCMObjectType PCMObjectType { get; private set; }
        public Guid GuidValue { get; private set; }
        public List<IPCMNavigatorStructureObject> Children { get; private set; }
        public IPCMDataStructureObject Dso { get { return this; } }

        public bool HasProperty(string name)
        {
            return properties.ContainsKey(name);
        }

        public object GetPropertyValue(string name)
        {
            return properties[name];
        }

        public void SetPropertyValue(string name, object value)
        {
            properties[name] = value;
        }
    }

    /// <summary>An object type that the host knows only by its name.</summary>
    public class PCMObjectType : IPCMObjectType
    {
        public PCMObjectType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ConfigurationDataServer : IPCMConfigurationDataServer
    {
        public event CDSResyncControlsEventHandler CDSResyncControlsEvent;

        public void ResyncControls()
        {
            if (CDSResyncControlsEvent != null)
                CDSResyncControlsEvent(this, EventArgs.Empty);
        }
    }

    public class Localizer : IIEDConfigurationLocalization
    {
        public IEDConfigurationCultureInfo CurrentCulture { get; set; }

        public IEDConfigurationCultureInfo GetCurrentIEDConfigurationCulture(IPCMNavigatorStructureObject nso)
        {
            return CurrentCulture;
        }
    }
}
