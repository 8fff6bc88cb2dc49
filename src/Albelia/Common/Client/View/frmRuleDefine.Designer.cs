using System.Windows.Forms;
namespace Albelia.Common.Client.View
{
    partial class frmRuleDefine
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRuleDefine));
            this.m_menuGP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_trvRule = new System.Windows.Forms.TreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbNewOptional = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbEditOptional = new System.Windows.Forms.ToolStripButton();
            this.m_tbDeleteOptional = new System.Windows.Forms.ToolStripButton();
            this.m_WorkArea.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Size = new System.Drawing.Size(765, 522);
            // 
            // m_menuGP
            // 
            this.m_menuGP.Name = "m_menuGP";
            this.m_menuGP.Size = new System.Drawing.Size(61, 4);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.m_trvRule);
            this.splitContainer1.Size = new System.Drawing.Size(765, 522);
            this.splitContainer1.SplitterDistance = 246;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_trvRule
            // 
            this.m_trvRule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_trvRule.CheckBoxes = true;
            this.m_trvRule.LabelEdit = true;
            this.m_trvRule.Location = new System.Drawing.Point(3, 28);
            this.m_trvRule.Name = "m_trvRule";
            this.m_trvRule.Size = new System.Drawing.Size(238, 489);
            this.m_trvRule.TabIndex = 1;
            this.m_trvRule.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_trvRule_AfterLabelEdit);
            this.m_trvRule.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_trvRule_AfterSelect);
            this.m_trvRule.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_trvRule_NodeMouseClick);
            this.m_trvRule.Leave += new System.EventHandler(this.m_trvRule_Leave);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbRefresh,
            this.toolStripSeparator1,
            this.m_tbNewOptional,
            this.toolStripSeparator4,
            this.m_tbEditOptional,
            this.m_tbDeleteOptional});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(244, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbRefresh
            // 
            this.m_tbRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_tbRefresh.Image")));
            this.m_tbRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbRefresh.Name = "m_tbRefresh";
            this.m_tbRefresh.Size = new System.Drawing.Size(49, 22);
            this.m_tbRefresh.Text = "刷新";
            this.m_tbRefresh.Click += new System.EventHandler(this.m_tbRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbNewOptional
            // 
            this.m_tbNewOptional.Image = ((System.Drawing.Image)(resources.GetObject("m_tbNewOptional.Image")));
            this.m_tbNewOptional.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbNewOptional.Name = "m_tbNewOptional";
            this.m_tbNewOptional.Size = new System.Drawing.Size(49, 22);
            this.m_tbNewOptional.Text = "新建";
            this.m_tbNewOptional.Click += new System.EventHandler(this.m_tbAdd_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbEditOptional
            // 
            this.m_tbEditOptional.Image = ((System.Drawing.Image)(resources.GetObject("m_tbEditOptional.Image")));
            this.m_tbEditOptional.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbEditOptional.Name = "m_tbEditOptional";
            this.m_tbEditOptional.Size = new System.Drawing.Size(49, 22);
            this.m_tbEditOptional.Text = "编辑";
            this.m_tbEditOptional.Click += new System.EventHandler(this.m_tbEditOptional_Click);
            // 
            // m_tbDeleteOptional
            // 
            this.m_tbDeleteOptional.Image = ((System.Drawing.Image)(resources.GetObject("m_tbDeleteOptional.Image")));
            this.m_tbDeleteOptional.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbDeleteOptional.Name = "m_tbDeleteOptional";
            this.m_tbDeleteOptional.Size = new System.Drawing.Size(49, 22);
            this.m_tbDeleteOptional.Text = "删除";
            this.m_tbDeleteOptional.Click += new System.EventHandler(this.m_tbDeleteOptional_Click);
            // 
            // frmRuleDefine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 522);
            this.Name = "frmRuleDefine";
            this.Text = "规则定义";
            this.Shown += new System.EventHandler(this.frmRuleDefine_Shown);
            this.Load += new System.EventHandler(this.frmRuleDefine_Load);
            this.Controls.SetChildIndex(this.m_WorkArea, 0);
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ContextMenuStrip m_menuGP;
        private SplitContainer splitContainer1;
        internal ToolStrip toolStrip1;
        private ToolStripButton m_tbRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton m_tbNewOptional;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton m_tbEditOptional;
        private ToolStripButton m_tbDeleteOptional;
        private TreeView m_trvRule;
    
    }
}
