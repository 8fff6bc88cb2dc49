/*
 * Client-side base for brand objects: it keeps the base manager's construction and replaces both
 * error-display paths with a prompt box under a localized system-error title.
 */
using System;
using quaveTia.Common;

using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
    //基础客户端对象
    public class CBaseClientBrand : CBaseManagerEx
    {

        public CBaseClientBrand()
        {
        }

        public CBaseClientBrand(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        { 
        }

        //显示错误
        protected override void ShowErrorMessage(string  AErrorMessage)
        {
            string l_OtherErrorInfo = String.Empty;
            CPromptBox.Execute(
                GetLocalString("系统错误")
                , AErrorMessage
                , l_OtherErrorInfo
                , false);
        }

        protected override void ShowErrorMessage(IErrorMsg AErrorObj)
        {
            string l_SimpleErrorInfo = m_ErrorManager.GetSimplifyErrorInfo(AErrorObj);
            string l_OtherErrorInfo = m_ErrorManager.GetErrorInfo(AErrorObj);
            CPromptBox.Execute(
                GetLocalString("系统错误")
                , l_SimpleErrorInfo
                , l_OtherErrorInfo
                , true);
            // The error object arrives by ref, so clearing it here also clears the caller's
            // reference once its errors have been shown.
            m_ErrorManager.ClearAllError(ref AErrorObj);
        }

    }
}
