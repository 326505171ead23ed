/*
 * Implements IIEDUMTypeDataBroker as an empty class that adds no members of its own.
 */
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IEDUM
{
    public class IEDUMTypeDataBroker : IIEDUMTypeDataBroker
    {
    }
}
