/*
 * Fills a caller-supplied organization list passed by ref, or fetches one organization by code.
 */
namespace TalbeRex
{
    //组织查询服务接口。
    public interface IQueryOrganSvc
    {
        void GetList(string AOrganCode, ref COrganList AList);

        COrganDefine QueryOrganDefine(string AOrganCode);
    }
}
