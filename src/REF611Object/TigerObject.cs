using System;
using System.Resources;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    public partial class TigerObject
    {
        private const string connpackVersion = @"2.0";

        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(TigerObject));

        private readonly PCMInterfaces.IPCMKernel kernel;

        /// <summary>
        /// PCM600 creates the object type with its kernel.
        /// </summary>
        public TigerObject(PCMInterfaces.IPCMKernel kernel)
        {
            this.kernel = kernel;
        }

        public string Name
        {
            get { return @"REF611"; }
        }

        /// <summary>
        /// The configuration data server resynchronized its controls: no CRW transaction is ongoing any more.
        /// </summary>
        private void cds_CDSResyncControlsEvent(object sender, EventArgs e)
        {
            PCMInterfaces.IPCMNavigatorStructureObject root = kernel.Navigator.GetStructure(PCMInterfaces.PCMConstants.STRUCTURE_COMMUNICATION).GetRoot();

            foreach (PCMInterfaces.IPCMNavigatorStructureObject pcgNso in Tiger.ConPackUtilities.ConPackUtilities.GetChildNsos(root, PCMInterfaces.PCMConstants.TYPE_PCG))
            {
                if (pcgNso.PCMObjectType.Name == this.Name)
                    Tiger.ConPackUtilities.ConPackUtilities.SetCRWOngoing(pcgNso, false);
            }
        }
    }
}
