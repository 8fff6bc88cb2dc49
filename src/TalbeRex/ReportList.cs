/*
 * Report entries and page-size settings for the report client. CReportInfo reads and writes the
 * columns of a list row in the schema set up by CReportList, and passes caption and title through
 * GetLocalString when read. CReportGlobalSetting wraps a CReportSizeSettiing, which reads a
 * name/value table into six double values: width, height, left, right, top and bottom.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Client;

namespace TalbeRex
{
    #region Report
    public class CReportInfo : CBaseControllerEx, IReportInfo
    {
        public CReportInfo()
        {
        }

        public long RID
        {
            get { return ExConvert.ToInt32(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        public long SN
        {
            get { return ExConvert.ToInt32(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        public int ReportID
        {
            get { return ExConvert.ToInt32(Row["m_reportid"]); }
            set { Row["m_reportid"] = value; }
        }

        /// <summary>
        /// The raw text is stored, and the localized form is returned on read.
        /// </summary>
        public string Caption
        {
            get
            {
                return base.GetLocalString(Row["m_caption"].ToString());
            }
            set
            {
                Row["m_caption"] = value;
            }
        }

        public string Title
        {
            get
            {
                return base.GetLocalString(Row["m_title"].ToString());
            }
            set
            {
                Row["m_title"] = value;
            }
        }

        public bool Visible
        {
            get
            {
                // Converted with ExConvert.ToBoolean.
                return ExConvert.ToBoolean(Row["m_visible"]);
            }
            set
            {
                Row["m_visible"] = value;
            }
        }

        /// <summary>
        /// CReportService writes this in the form "file@sheetIndex".
        /// </summary>
        public string TemplatePath
        {
            get { return Row["m_template_path"].ToString(); }
            set { Row["m_template_path"] = value; }
        }

        public string RightObjectID
        {
            get { return Row["m_rightobject_id"].ToString(); }
            set { Row["m_rightobject_id"] = value; }
        }

        public string RightID
        {
            get { return Row["m_right_id"].ToString(); }
            set { Row["m_right_id"] = value; }
        }
    }
    #endregion

    /// <summary>
    /// A new instance is created for each query that returns a settings table.
    /// </summary>
    public class CReportGlobalSetting :      IReportGlobalSetting
    {

        CReportSizeSettiing m_ReportSizeSetting;
        public IReportSizeSettiing ReportSizeSettiing
        {
            get
            {
                return m_ReportSizeSetting;
            }
        }

        /// <summary>
        /// Only the first call on an instance reads the table; later calls are ignored.
        /// </summary>
        public void SetData(DataTable ATable)
        {
            if (m_ReportSizeSetting == null)
            {
                m_ReportSizeSetting = new CReportSizeSettiing();
                m_ReportSizeSetting.SetData(ATable);
            }
        }
    }

    public class CReportSizeSettiing : CBaseClientManager, IReportSizeSettiing
    {
        /// <summary>
        /// An empty or null table leaves all six values at 0. The primary key has to be set before
        /// Rows.Contains and Rows.Find can look rows up by m_name, and it is set on the caller's
        /// table itself. A name missing from the table keeps its current value, so a table with
        /// only "width" leaves the other five values at 0.
        /// </summary>
        public void SetData(DataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow R = null;
                this.SetPrimaryKey(ATable, "m_name");
                if (ATable.Rows.Contains("width"))
                {
                    R = ATable.Rows.Find("width");
                    m_Width = ExConvert.ToDouble(R["m_value"]);
                }
                if (ATable.Rows.Contains("height"))
                {
                    R = ATable.Rows.Find("height");
                    m_Height = ExConvert.ToDouble(R["m_value"]);
                }
                if (ATable.Rows.Contains("left"))
                {
                    R = ATable.Rows.Find("left");
                    m_Left = ExConvert.ToDouble(R["m_value"]);
                }
                if (ATable.Rows.Contains("right"))
                {
                    R = ATable.Rows.Find("right");
                    m_Right = ExConvert.ToDouble(R["m_value"]);
                }
                if (ATable.Rows.Contains("top"))
                {
                    R = ATable.Rows.Find("top");
                    m_Top = ExConvert.ToDouble(R["m_value"]);
                }
                if (ATable.Rows.Contains("bottom"))
                {
                    R = ATable.Rows.Find("bottom");
                    m_Bottom = ExConvert.ToDouble(R["m_value"]);
                }
            }
        }

        #region IReportSizeSettiing 成员
        /// <summary>
        /// Set only by SetData from the "width" row.
        /// </summary>
        double m_Width;
        public double Width
        {
            get
            {
                return m_Width;
            }
        }

        /// <summary>
        /// Set only by SetData from the "height" row.
        /// </summary>
        double m_Height;
        public double Height
        {
            get
            {
                return m_Height;
            }
        }

        /// <summary>
        /// Set only by SetData from the "left" row.
        /// </summary>
        double m_Left;
        public double Left
        {
            get
            {
                return m_Left;
            }
        }

        double m_Right;
        public double Right
        {
            get
            {
                return m_Right;
            }
        }

        /// <summary>
        /// Set only by SetData from the "top" row.
        /// </summary>
        double m_Top;
        public double Top
        {
            get
            {
                return m_Top;
            }
        }

        double m_Bottom;
        public double Bottom
        {
            get
            {
                return m_Bottom;
            }
        }

        #endregion
    }
}
