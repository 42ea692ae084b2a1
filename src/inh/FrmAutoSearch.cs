/*
 * A popup that lists search results in a detail ListView for an AutoSearcher and animates its
 * caption while a query runs. StartQuerying and EndQuerying start and stop that animation.
 * AddListVItem adds rows and grows the per-column widths in widthList, and DoSelectItem selects
 * the first row. The window hides instead of closing when the user closes it or the list loses
 * focus, unless CanClose is set. When an add-form DLL name is set, an extra button opens that form
 * and writes the new record's value back into the AutoSearcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ControlLib.inh
{
    public class FrmAutoSearch : Form
    {
        private IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ListView ListVAuto;
        private Panel pnlAdd;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private int m_ColumsWidth;
        private string m_AddDllName;
        private string m_AddModuleId;
        private string m_FormText;
        private string m_OperatorId;
        private string m_OperatorName;
        private string m_SpeciesNo;
        private string m_AddResultValue;
        private AutoSearcher m_Autos;

        /// <summary>
        /// 保存格宽度
        /// </summary>
        public List<int> widthList = new List<int>();
        /// <summary>
        /// Dot counter for the caption animation; StartQuerying resets it to 1.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// 是否关闭（销毁）窗体
        /// </summary>
        public bool CanClose = false;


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
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ListVAuto = new System.Windows.Forms.ListView();
            this.pnlAdd = new System.Windows.Forms.Panel();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.pnlAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ListVAuto
            // 
            this.ListVAuto.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.ListVAuto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListVAuto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListVAuto.FullRowSelect = true;
            this.ListVAuto.GridLines = true;
            this.ListVAuto.HideSelection = false;
            this.ListVAuto.HotTracking = true;
            this.ListVAuto.HoverSelection = true;
            this.ListVAuto.Location = new System.Drawing.Point(0, 0);
            this.ListVAuto.Name = "ListVAuto";
            this.ListVAuto.Size = new System.Drawing.Size(406, 219);
            this.ListVAuto.TabIndex = 2;
            this.ListVAuto.TabStop = false;
            this.ListVAuto.UseCompatibleStateImageBehavior = false;
            this.ListVAuto.View = System.Windows.Forms.View.Details;
            this.ListVAuto.Leave += new System.EventHandler(this.ListVAuto_Leave);
            // 
            // pnlAdd
            // 
            this.pnlAdd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAdd.Controls.Add(this.simpleButton1);
            this.pnlAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAdd.Location = new System.Drawing.Point(0, 180);
            this.pnlAdd.Name = "pnlAdd";
            this.pnlAdd.Size = new System.Drawing.Size(406, 39);
            this.pnlAdd.TabIndex = 3;
            // 
            // simpleButton1
            // 
            this.simpleButton1.AllowFocus = false;
            this.simpleButton1.Location = new System.Drawing.Point(7, 6);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(64, 24);
            this.simpleButton1.TabIndex = 1;
            this.simpleButton1.Text = "添加";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // FrmAutoSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 219);
            this.ControlBox = false;
            this.Controls.Add(this.pnlAdd);
            this.Controls.Add(this.ListVAuto);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmAutoSearch";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAutoSearch_FormClosing);
            this.Load += new System.EventHandler(this.FrmAutoSearch_Load);
            this.pnlAdd.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void timer1_Tick(object sender, EventArgs e)
        {
            string strText = "正在读取数据...";
            // The loop writes iCount + 1 dots, and iCount wraps from 6 back to 1. At the 200 ms
            // interval, the caption therefore cycles through 2 to 6 dots.
            for (int i = 0; i <= iCount;i++ )
            {
                strText += ".";
            }
            this.Text = strText;
            iCount++;
            if (iCount >= 6)
                iCount = 1;
        }

        /// <summary>
        /// These match the shapes of AddListVItem and DoGetItem (object in, object out) and of
        /// DoSelectItem (no arguments).
        /// </summary>
        public delegate object FunctionName(object args);
        public delegate void FunctionNameNoParams();

        public void StartQuerying()
        {
            iCount = 1;
            this.timer1.Enabled = true;
        }

        public void EndQuerying()
        {
            this.timer1.Enabled = false;
            this.Text = "查询完毕，请选择。";
        }

        public int columsWidth
        { get { return m_ColumsWidth; } set { m_ColumsWidth = value; } }
        public string addDllName
        { get { return m_AddDllName; } set { m_AddDllName = value; } }
        public string addModuleId
        { get { return m_AddModuleId; } set { m_AddModuleId = value; } }
        public string FormText
        { get { return m_FormText; } set { m_FormText = value; } }
        public string OperatorId
        { get { return m_OperatorId; } set { m_OperatorId = value; } }
        public string OperatorName
        { get { return m_OperatorName; } set { m_OperatorName = value; } }
        public string SpeciesNo
        { get { return m_SpeciesNo; } set { m_SpeciesNo = value; } }
        public string addResultValue
        { get { return m_AddResultValue; } set { m_AddResultValue = value; } }

        public AutoSearcher autos
        { get { return m_Autos; } set { m_Autos = value; } }

        public ListView ListV
        {
            get
            {
                return this.ListVAuto;
            }
        }
        #region 弹出窗体的方法

        /// <summary>
        /// 弹出自动查询方法，绑定并展现列表
        /// </summary>
        public object AddListVItem(object args)
        {
            // args must be a ListViewItem, or the cast throws. A column seen for the first time
            // gets a padded width: 60 if narrower than that, otherwise its width plus 50. Later
            // rows only raise it to the bare measured width; for example, "abc" measuring 20
            // stores 60, and a later 120-wide cell raises it to 120. The widths are only recorded
            // here.
            ListViewItem lvi = (ListViewItem)args;
            for (int k = 0; k < lvi.SubItems.Count; k++)
            {
                ListViewItem.ListViewSubItem lvsi = lvi.SubItems[k];
                int textWidth = SetAutoWidth(lvsi.Text);
                if (widthList.Count - 1 < k)
                {
                    if (textWidth < 60)
                        textWidth = 60;
                    else
                        textWidth += 50;
                    widthList.Add(textWidth);

                }
                else
                {
                    int tempWidth = widthList[k];
                    if (textWidth > tempWidth)
                    {
                        widthList[k] = textWidth;
                    }
                }

            }
            return this.ListVAuto.Items.Add(lvi);
        }

        /// <summary>
        /// Measures the text in 9-point 宋体 with this form's graphics and truncates the result to
        /// whole pixels. The font and graphics are disposed before returning.
        /// </summary>
        public int SetAutoWidth(string text)
        {
            Graphics g = this.CreateGraphics();
            Font font = new Font("宋体", 9);
            SizeF sizeF = g.MeasureString(text, font);
            font.Dispose();
            g.Dispose();
            return (int)sizeF.Width;
        }

        public void DoSelectItem()
        {
            if (ListVAuto.Items.Count > 0)
            {
                ListVAuto.Items[0].Selected = true;
            }
        }

        public object DoGetItem(object args)
        {
            // args must be a boxed int within the item range; other values throw.
            int index = (int)args;
            return this.ListVAuto.Items[index];
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmAutoSearch()
        {
            InitializeComponent();
        }

        private void ListVAuto_Leave(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void FrmAutoSearch_Load(object sender, EventArgs e)
        {
            ListVAuto.Scrollable = true;
            // The add panel shows only when a DLL name for the add form is set.
            pnlAdd.Visible = !string.IsNullOrEmpty(this.addDllName);
        }

        /// <summary>
        /// Closes for any other reason, such as the application exiting, still go through.
        /// </summary>
        private void FrmAutoSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanClose)//如果不是在移除autoSearcher事件触发时调用this.close方法
            {
                if (e.CloseReason == CloseReason.UserClosing)//如果是用户在尝试关闭窗体
                {
                    e.Cancel = true;//取消关闭
                    this.Hide();//隐藏窗体
                }
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.Hide();//隐藏自动查询窗口
            // The array is positional for LoadDllForm: title, operator id and name, module id and
            // species number sit at fixed slots. An empty SpeciesNo is replaced by "01".
            string[] paramStr = new string[]
            {
            this.FormText,//窗体标题
            this.OperatorId,//操作员id
            this.OperatorName,//操作员姓名
            "",
            this.addModuleId,//子系统号
            "",
            "0",
            "",
            (this.SpeciesNo ?? "") == "" ? "01" : this.SpeciesNo,//种类号码
            "默认分类",//种类名称
            ""};
            CommonLib.utils.IForm childForm = CommonLib.PubUtil.LoadDllForm(this.addDllName, paramStr);//加载窗体
            // Tag serves in both directions: "1" goes in before the dialog, and the saved record's
            // value is read back out of it after OK.
            childForm.SubForm.Tag = "1";//设置新增状态
            DialogResult dr = childForm.SubForm.ShowDialog();
            if (dr == DialogResult.OK)//☆用户点击窗体关闭时点了保存按钮。
            {
                if ((this.addResultValue ?? "") == "")//窗体返回的tag无法确定返回值
                    autos.SetValueSilent(childForm.SubForm.Tag + "", "");//设置auto为正在添加的对象id值
                else
                {
                    // Single quotes in the returned value are doubled before it replaces {value};
                    // for example, a'b becomes a''b inside the query. The first column of the
                    // first row becomes the new value.
                    string sql = this.addResultValue.Replace("{value}", (childForm.SubForm.Tag + "").Replace("'", "''"));//取出查询语句
                    DataTable dt = CommonLib.SqlHelper.ExecuteDataSet(sql).Tables[0];//通过查询语句获取数据,一般都是按id查询而已
                    if (dt != null && dt.Rows.Count > 0)
                        autos.SetValueSilent(dt.Rows[0][0].ToString(), "");//设置auto为正在添加的对象id值
                }
            }
            // The child form is disposed whatever the dialog result.
            childForm.SubForm.Dispose();
        }
    }

    /// <summary>
    /// The values are given explicitly, so their integer codes stay fixed even if members are
    /// reordered.
    /// </summary>
    public enum TSearchMatchWay//匹配方式
    {
        swFuzzy = 0 ,
        swLeftFuzzy = 1 ,
        swRightFuzzy = 2 ,
        swFullEqual = 3 
    } ;

   /// <summary>
   /// 编号 拼音码结构
   /// </summary>
    internal struct TPYCode
    {
        private byte[] PYCode;
    }
}
