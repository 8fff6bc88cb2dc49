/*
 * Declares splitting a batch of data rows while reporting through an IViewCallback.
 */
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.BizPlatform.Client
{
    public interface IPartPartition
    {
        void PartPartition(DataRow[] ABizPartList,IViewCallback AViewCallback);
    }
}
