/*
 * Holds the parameter metadata for a shape program together with one program info object, plus a
 * simple name/number pair type for shape parameter values.
 */
using Albelia.PartPlatform.Common.Entity;
using System.Collections;

namespace Albelia.PartPlatform.Common.PartModel
{
    public class CPartShapeParamItem : IPartShapeParamItem
    {

        /// <summary>
        /// Name and value are fixed at construction and exposed read-only.
        /// </summary>
        public CPartShapeParamItem(string AName, double AValue)
        {
            m_Name = AName;
            m_Value = AValue;
        }
        string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        double m_Value;
        public double Value
        {
            get { return m_Value; }
        }
    }

    public class CPartShapeMetaInfo : IPartShapeMetaInfo
    {
        public CProgramMetaInfo ProgramMetaInfoObj
        {
            // The backing field is always created as CProgramMetaInfo and has no setter, so this
            // cast yields that same instance.
            get { return this.m_ProgramMetaInfo as CProgramMetaInfo; }
        }
        ArrayList m_ParamList = new ArrayList();

        /// <summary>
        /// Entries keep the order in which they are added, and that order is what Params indexes.
        /// </summary>
        public IShapeParamMetaInfo AddParamMetaInfo(string AName, string ADisplayName, string ADescription)
        {
            CShapeParamMetaInfo LInfo = new CShapeParamMetaInfo(AName, ADisplayName, ADescription);
            m_ParamList.Add(LInfo);
            return LInfo;
        }

        IProgramMetaInfo m_ProgramMetaInfo = new CProgramMetaInfo();
        public IProgramMetaInfo ProgramInfo { get { return m_ProgramMetaInfo; } }

        public int ParamCount
        {
            get { return this.m_ParamList.Count; }
        }
        public IShapeParamMetaInfo this[int AIndex]
        {
            get { return this.Params(AIndex); }
        }

        /// <summary>
        /// Out-of-range indexes, including negatives, return null rather than throwing. The indexer
        /// relies on this too.
        /// </summary>
        public IShapeParamMetaInfo Params(int AIndex)
        {
            if (AIndex >= 0 && AIndex < this.ParamCount)
                return (IShapeParamMetaInfo)this.m_ParamList[AIndex];
            else
                return null;
        }
    }

}
