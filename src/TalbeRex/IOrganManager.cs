/*
 * Gives indexed access to organizations, creates one under a parent organization code, saves
 * pending changes in one batch, and returns the root-level list.
 */
using System.Windows.Forms;


namespace TalbeRex
{
    //组织定义列表接口
    public interface IOrganManager
    {
        int Count { get; }

        IOrganDefine this[int AIndex] { get; }

        bool BatchSave();
        COrganDefine CreateOrgan(string AParentOrganCode);

        COrganList GetRoot();

    }

}
