using System;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 账户产品属性对话框：逐项列出产品的字段和值
    /// </summary>
    public class frmAppProperty : Form
    {
        private DataGridView m_dgvProperty = new DataGridView();

        public frmAppProperty(CToolApplication AToolApp, CAppHelper AppHelper, CAccountApp AccountProduct)
        {
            m_dgvProperty.Name = "m_dgvProperty";
            m_dgvProperty.Dock = DockStyle.Fill;
            m_dgvProperty.ReadOnly = true;
            m_dgvProperty.AllowUserToAddRows = false;
            m_dgvProperty.RowHeadersVisible = false;
            m_dgvProperty.Columns.Add("m_name", CCommonOperation.LanguageConvert("属性"));
            m_dgvProperty.Columns.Add("m_value", CCommonOperation.LanguageConvert("值"));
            Controls.Add(m_dgvProperty);
            ClientSize = new System.Drawing.Size(420, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Text = CCommonOperation.LanguageConvert("产品属性");
            // With no product, the grid stays empty and the title has no product name.
            if (AccountProduct != null)
            {
                CAppDefine app = AToolApp.ManagerPlatform.AppDefineManager.QueryAppDefineByID(AccountProduct.AppID);
                if (app != null)
                {
                    Text = Text + " - " + app.NameCN;
                }
                // One grid row per column of the product's row, in column order.
                foreach (DataColumn column in AccountProduct.Row.Table.Columns)
                {
                    object value = AccountProduct.Row[column];
                    if (value is byte[])
                    {
                        // Shown as hex, because Convert.ToString would give only the type name.
                        value = CCommonOperation.BytesToHexString((byte[])value);
                    }
                    else if (column.ColumnName == "m_verifymode")
                    {
                        // Shown by name rather than by the stored number.
                        value = AppHelper.GetVerifyModeName(AccountProduct.VerifyMode);
                    }
                    // Cells holding a CBaseControllerEx object are left out.
                    if (!(value is CBaseControllerEx))
                    {
                        // DBNull values show as an empty string.
                        m_dgvProperty.Rows.Add(column.ColumnName, Convert.ToString(value));
                    }
                }
            }
        }
    }
}
