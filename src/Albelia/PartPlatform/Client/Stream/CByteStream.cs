/*
 * An IStream implementation for binary data in which every member, the OpenMode getter included,
 * throws a plain Exception with a not-implemented message. Nothing is read, written or registered,
 * so any use through IStream fails on its first call.
 */
using System;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Client.Stream
{
    /// <summary>
    /// 二进制流到内存
    /// </summary>
    class CByteStream:IStream 
    {

        #region IStream 成员

        public IPersistence ReadObjectFromString(object strObjectInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object WriteObjectToString(IPersistence iPersittenceObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reading OpenMode also throws, so a caller that checks the mode before registering values
        /// fails there already.
        /// </summary>
        public SteamOpenMode OpenMode
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Each RegisterPersistence overload throws before assigning its ref argument, so the
        /// caller's variable keeps its previous value and no bool result is ever returned.
        /// </summary>
        public bool RegisterPersistence(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref int nValue, int nDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref bool bValue, bool bDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref double dValue, double dDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref string strValue, string strDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The generic overloads behave the same; the T : IPersistence constraint is checked only
        /// at compile time.
        /// </summary>
        public bool RegisterPersistence<T>(string strName, ref T objValue, T DefaultValue) where T : IPersistence
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence<T>(string strName, ref List<T> objList,T DefaultValue) where T : IPersistence
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
