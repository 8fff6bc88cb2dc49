/*
 * Typed view of one remote service definition row: every property reads and writes the Row column
 * named by the matching TRemoteServiceDefine constant. Setters store the value as given, and
 * getters convert it back, numeric columns through ExConvert and text columns through ToString.
 * UserType is stored as its enum value and read back as an Int32 cast to ESysUserType.
 */
using System;
using Infragistics.Win;
using quaveTia.Client;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Services;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
   public class CRemoteServiceDefine : CBaseControllerEx
    {
       /// <summary>
       /// Each get converts the current Row value again, so the values live only in Row and nothing
       /// is cached in the object.
       /// </summary>
       public long RID
        {
            set { Row[TRemoteServiceDefine.RID] = value; }
            get { return ExConvert.ToInt64(Row[TRemoteServiceDefine.RID]); }
        }
       public long SN
       {
           set { Row[TRemoteServiceDefine.SN] = value; }
           get { return ExConvert.ToInt64(Row[TRemoteServiceDefine.SN]); }
       }
       public ESysUserType UserType
       {
           set { Row[TRemoteServiceDefine.UserType] = value; }
           // Read as Int32 and cast, so a stored number outside ESysUserType still comes back as
           // an unnamed enum value rather than failing.
           get { return (ESysUserType)ExConvert.ToInt32(Row[TRemoteServiceDefine.UserType]); }
       }
       public string AppID
       {
           set { Row[TRemoteServiceDefine.AppID] = value; }
           get { return Row[TRemoteServiceDefine.AppID].ToString(); }
       }
       public long ServiceID
       {
           set { Row[TRemoteServiceDefine.ServiceID] = value; }
           get { return ExConvert.ToInt64(Row[TRemoteServiceDefine.ServiceID]); }
       }
       public int BiztypeID
       {
           set { Row[TRemoteServiceDefine.BiztypeID] = value; }
           get { return ExConvert.ToInt32(Row[TRemoteServiceDefine.BiztypeID]); }
       }
       public string ServiceName
       {
           set { Row[TRemoteServiceDefine.ServiceName] = value; }
           get { return Row[TRemoteServiceDefine.ServiceName].ToString(); }
       }
       public int ObjectType
       {
           set { Row[TRemoteServiceDefine.ObjectType] = value; }
           get { return ExConvert.ToInt32(Row[TRemoteServiceDefine.ObjectType]); }
       }
       public int ServiceType
       {
           set { Row[TRemoteServiceDefine.ServiceType] = value; }
           get { return ExConvert.ToInt32(Row[TRemoteServiceDefine.ServiceType]); }
       }
       public int PlatformType
       {
           set { Row[TRemoteServiceDefine.PlatformType] = value; }
           get { return ExConvert.ToInt32(Row[TRemoteServiceDefine.PlatformType]); }
       }
       public string Uri
       {
           // The property is named Uri but maps to the URI column constant.
           set { Row[TRemoteServiceDefine.URI] = value; }
           get { return Row[TRemoteServiceDefine.URI].ToString(); }
       }
       public string Description
       {
           set { Row[TRemoteServiceDefine.Description] = value; }
           get { return Row[TRemoteServiceDefine.Description].ToString(); }
       }
        public CRemoteServiceDefine()
        {
        }
        /// <summary>
        /// Passes the role on to the base class; the parameterless constructor uses the base's
        /// default constructor instead.
        /// </summary>
        public CRemoteServiceDefine(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }
     }
}
