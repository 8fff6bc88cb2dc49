/*
 * Holds designer metadata as two lists, one of named sectors and one of parameter entries, each
 * created on the first add, plus a ProgramInfo object that starts as a new CProgramMetaInfo.
 * Before any add, the counts report zero and the index getters return null. An index outside the
 * list's range also returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Albelia.PartPlatform.Common.PartModel;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A plain name and description pair. Both fields start as empty strings rather than null.
    /// </summary>
    public class CDesignerSectorMetaInfo : IDesignerSectorMetaInfo
    {
        private string m_Description = string.Empty;
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        private string m_Name = string.Empty;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
    }

    public class CDesignerMetaInfo : IDesignerMetaInfo
    {
        /// <summary>
        /// Stays null until the first AddSector call, so SectorCount and GetSectorInfo both check
        /// for null before using it.
        /// </summary>
        private List<CDesignerSectorMetaInfo> m_SectorMetaInfos;

        private List<CDesignerParamMetaInfo> m_ParamMetaInfos;

        /// <summary>
        /// Appends without any null or duplicate check, so the order of calls fixes the index each
        /// sector gets in GetSectorInfo.
        /// </summary>
        public void AddSector(CDesignerSectorMetaInfo ASectorMetaInfo)
        {
            if (m_SectorMetaInfos == null)
            {
                m_SectorMetaInfos = new List<CDesignerSectorMetaInfo>();
            }
            m_SectorMetaInfos.Add(ASectorMetaInfo);
        }

        public void AddParam(CDesignerParamMetaInfo AParamMetaInfo)
        {
            if (m_ParamMetaInfos == null)
            {
                m_ParamMetaInfos = new List<CDesignerParamMetaInfo>();
            }
            m_ParamMetaInfos.Add(AParamMetaInfo);
        }
        private IProgramMetaInfo m_ProgramInfo = new CProgramMetaInfo();
        public IProgramMetaInfo ProgramInfo
        {
            get
            {
                return m_ProgramInfo;
            }
            set
            {
                m_ProgramInfo = value;
            }
        }

        /// <summary>
        /// 尺寸区段数
        /// </summary>
        public int SectorCount
        {
            get
            {
                return m_SectorMetaInfos == null ? 0 : m_SectorMetaInfos.Count;
            }
        }

        /// <summary>
        /// 尺寸信息列表
        /// </summary>
        public int ParamCount
        {
            get
            {
                return m_ParamMetaInfos == null ? 0 : m_ParamMetaInfos.Count;
            }
        }

        /// <summary>
        /// Returns null for a negative index, for an index at or past the count, or before any
        /// parameter has been added; for example, with two parameters, index 2 yields null.
        /// </summary>
        public IDesignerParamMetaInfo GetParamInfo(int AIndex)
        {
            if (m_ParamMetaInfos != null && AIndex >= 0 && AIndex < m_ParamMetaInfos.Count)
            {
                return m_ParamMetaInfos[AIndex];
            }
            return null;
        }

        public IDesignerSectorMetaInfo GetSectorInfo(int AIndex)
        {
            if (m_SectorMetaInfos != null && AIndex >= 0 && AIndex < m_SectorMetaInfos.Count)
            {
                return m_SectorMetaInfos[AIndex];
            }
            return null;
        }
    }
}
