/*
 * Forwards part price operations on adjust-size, material, grade and part prices, plus part sort
 * queries, to a price service object that is looked up once and then reused. Every public method
 * asks FindService for that object and passes its arguments, ref ones included, straight through.
 * When no service can be found, methods returning bool give false and methods returning byte[]
 * give null, and the error object is left untouched.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    //零件价格接口服务类
    public class CPartPriceService : CBasePartServer, IPartPriceServices, IService
    {
        /// <summary>
        /// Cache for the resolved service; stays null until a lookup succeeds.
        /// </summary>
        private IPartPriceServices m_PartPriceServices = null;
        public CPartPriceService()
            : base() { }
        public CPartPriceService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        //查找服务
        private IPartPriceServices FindService()
        {
            if (m_PartPriceServices == null)
                m_PartPriceServices = (IPartPriceServices)this.GetServiceObject(typeof(IPartPriceServices));
            return m_PartPriceServices;
        }

        //添加辅助色号价格
        public bool AddAdjustSize(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.AddAdjustSize(ref AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //添加零件型材价格
        public bool AddMaterialPrice(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.AddMaterialPrice(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //添加零件分级价格
        public bool AddPriceGrade(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.AddPriceGrade(ref AVdata, AUserInfo, ref AErrorObj); 
            return false;
        }

        //添加零件价格
        public bool AddPricePart(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.AddPricePart(ref AVdata, AUserInfo, ref AErrorObj); 
            return false;
        }

        //删除辅助色号价格
        public bool DeleteAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.DeleteAdjustSize(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //删除型材价格
        public bool DeleteModelMaterial(string ABrandID, string AMaterialId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.DeleteModelMaterial(ABrandID, AMaterialId, AUserInfo, ref AErrorObj);
            return false;
        }

        //删除零件价格
        public bool DeletePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.DeletePricePart(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //删除零件的所有分级价格
        public bool DeleteAllPriceGrade(string ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.DeleteAllPriceGrade(ABrandID, APartID, AUserInfo, ref AErrorObj);
            return false;
        }

        //删除零件分级价格
        public bool DeletePriceGrade(string ABrandID, string APartID, byte AGrade, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            // The grade is a byte, so only grades 0 to 255 can be named.
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.DeletePriceGrade(ABrandID, APartID, AGrade, AUserInfo, ref AErrorObj);
            return false;
        }

        //查询指定零件辅助色号价格列表
        public byte[] QueryAdjustSize(string ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryAdjustSize(ABrandID, APartID, AUserInfo, ref AErrorObj);
            return null;
        }

        //查询指定型号型材价格列表
        public byte[] QueryModelMaterial(string ABrandID, string AMaterialColorID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryModelMaterial(ABrandID, AMaterialColorID, AUserInfo, ref AErrorObj);
            // As with every query here, null stands both for a missing service and for a null
            // result from the service itself.
            return null;
        }

        //查询指定分类零件列表
        public byte[] QueryPartDefineBySort(string ABrandID, string ASortID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryPartDefineBySort(ABrandID, ASortID, AUserInfo, ref AErrorObj);
            return null;
        }

        //查询零件分类
        public byte[] QueryPartDefineSort(string ABrandID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryPartDefineSort(ABrandID, AUserInfo, ref AErrorObj);
            return null;
        }

        //查询零件分级价格列表
        public byte[] QueryPriceGrade(string ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryPriceGrade(ABrandID, APartID, AUserInfo, ref AErrorObj);
            return null;
        }

        //获取指定零件分类ID中的零件价格列表
        public byte[] QueryPricePartList(string ABrandID, string ASortId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.QueryPricePartList(ABrandID, ASortId, AUserInfo, ref AErrorObj);
            return null;
        }

        //更新辅助色号价格
        public bool UpdateAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.UpdateAdjustSize(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //更新分级价格
        public bool UpdatePriceGrade(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            // Updates take the array by value, as the deletes do, so nothing comes back through
            // it.
            if (oService != null)
                return oService.UpdatePriceGrade(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        //更新零件价格
        public bool UpdatePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj)
        {
            IPartPriceServices oService = FindService();
            if (oService != null)
                return oService.UpdatePricePart(AVdata, AUserInfo, ref AErrorObj);
            return false;
        }

        /// <summary>
        /// Explicit interface implementation, callable only through an IService reference; it
        /// forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
