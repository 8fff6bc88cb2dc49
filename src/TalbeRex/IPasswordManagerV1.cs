/*
 * A password manager contract, marked dual so COM clients can call it by vtable or IDispatch, that
 * checks a password and changes it from old to new.
 */
using System.Runtime.InteropServices;  

namespace TalbeRex
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]  

    //表示口令管理器。
    public interface IPasswordManagerV1
    {
        #region Method
        //检验口令的正确性。
        bool CheckPsw(string APsw);

        //修改口令。
        bool ChangePsw(string AOldPsw, string ANewPsw);
        #endregion
    }
}
