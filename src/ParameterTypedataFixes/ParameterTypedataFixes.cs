/*
 * Provides one shared, empty IParameterTypedataFixes object whose only content is an optional
 * parameter metadata reference. Empty creates it lazily on first access through Lazy<T>. In its
 * default mode, Lazy<T> runs the factory once even when several threads ask at the same time, and
 * every later access returns that same object.
 */
using System;
using DRAVEVIO.FI.Tiger;
using DRAVEVIO.FI.Tiger.Parsing.PST;
using DRAVEVIO.FI.Tiger.Parsing.PST.ErrorHandler;
using DRAVEVIO.FI.Tiger.Parsing.PST.Parsers;
using DRAVEVIO.PCM.Data.ConfigDataStructures;
using DRAVEVIO.PCM.Data.ConfigDataStructures.TaggedID;
using DRAVEVIO.PCM.Data.ConfigDataStructures.UserConfiguration;
using DRAVEVIO.PCM.Data.ConfigDataStructures.UserConfiguration.LDSettingRange;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.FunctionDefinitions;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ObjectType.PropertyDataServer;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling;
using DRAVEVIO.PCM.PCMInterfaces.Data.CDSInterfaces.CDSTransaction;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.InterfaceDataTypes;
using DRAVEVIO.PCM.PCMInterfaces.OnlineMonitoring;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.Tools;
using DRAVEVIO.PCM.Tools.PST;
using DRAVEVIO.PCM.Utility.Logging;
using ParameterDispatcher.ModelsAPI;
using ParameterDispatcher.ModelsAPI.HelperExtensions;
using ParameterDispatcher.ModelsAPI.MemoryAddresses;
using ParameterDispatcher.ParameterReader.Metadata.Interfaces;
using ParameterDispatcher.ParameterReader.TypedataFixes;
using ParameterDispatcher.Tools;
using ParameterDispatcher.Utils;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ParameterTypedataFixes
{
    internal class ParameterTypedataFixes : IParameterTypedataFixes
    {
        /// <summary>
        /// Every caller of Empty gets this one instance, so a ParameterMetadata value set through
        /// any reference is seen through all of them.
        /// </summary>
        private static readonly Lazy<ParameterTypedataFixes> _empty = new Lazy<ParameterTypedataFixes>(() => new ParameterTypedataFixes());

        /// <summary>
        /// Null until someone sets it; this class neither sets nor reads it.
        /// </summary>
        public IParameterMetadata ParameterMetadata { get; set; }

        public static ParameterTypedataFixes Empty
        {
            get { return _empty.Value; }
        }
    }
}
