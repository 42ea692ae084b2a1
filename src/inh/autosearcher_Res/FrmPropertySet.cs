/*
 * Shows an AutoSearcher's search settings in a PropertyGrid, on a detached copy. The constructor
 * copies each readable and writable property of the given collector by reflection. It then gives
 * the copy a new FieldPropertyList of copied entries, so grid edits reach neither the caller's
 * collector nor its field objects. Enter and Esc act as OK and Cancel through AcceptButton and
 * CancelButton.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ControlLib.inh.autosearcher_Res
{
    /// <summary>
    /// AutoSearcher 的查询属性设置窗体。编辑的是所给属性集合的副本：确定时由
    /// searcherPropertyCollector 返回副本，取消时原集合不变。
    /// </summary>
    public class FrmPropertySet : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PropertyGrid propertyGrid1;
        private Panel pnlButtons;
        private Button btnOK;
        private Button btnCancel;
        private SearcherPropertyCollector m_Collector;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmPropertySet(SearcherPropertyCollector collector)
        {
            InitializeComponent();
            m_Collector = new SearcherPropertyCollector();
            // This step also copies the FieldPropertyList reference; the lines below replace it
            // with copied entries.
            CopyProperties(collector, m_Collector);
            // A null list gives zero entries, so the loop never reads the null array, and the copy
            // ends up with an empty array rather than null.
            TFieldPropertyData[] fields = new TFieldPropertyData[(collector.FieldPropertyList ?? new TFieldPropertyData[0]).Length];
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = new TFieldPropertyData();
                CopyProperties(collector.FieldPropertyList[i], fields[i]);
            }
            m_Collector.FieldPropertyList = fields;
            propertyGrid1.SelectedObject = m_Collector;
        }

        /// <summary>
        /// 编辑后的属性集合
        /// </summary>
        public SearcherPropertyCollector searcherPropertyCollector
        {
            // Returns the copy whichever button closed the dialog, so callers must check
            // DialogResult before using it.
            get { return m_Collector; }
        }

        private static void CopyProperties(object source, object target)
        {
            foreach (PropertyInfo p in source.GetType().GetProperties())
            {
                // Values are assigned as they are, so any other reference-type property stays
                // shared with the source. Properties lacking a getter or a setter are skipped.
                if (p.CanRead && p.CanWrite) p.SetValue(target, p.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(434, 421);
            this.propertyGrid1.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 421);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(434, 40);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(266, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(347, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            // 
            // FrmPropertySet
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 461);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.pnlButtons);
            this.Name = "FrmPropertySet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "查询属性设置";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
