/*
 * A demo cashier form with three parts: a search box over ex_goods, a group of category buttons,
 * and a paged group of goods buttons. The constructor builds the designer controls first, then
 * adds a title bar and gives the search box its query settings. The Load handler fills the
 * category group and creates the goods buttons. When a category is chosen, ItemClick loads that
 * category's goods into pgGoods and rebinds it. Other items and search picks only write to
 * lblInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using BaseLib;
using CommonLib;
using ControlLib;
using ControlLib.com;
using ControlLib.inh;

namespace Example
{
    /// <summary>
    /// 示例收银窗体：标题栏、商品查询框、类别按钮和商品按钮
    /// </summary>
    public class FrmShop : BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private FormTitleBar titleBar;
        private AutoSearcher txtSearch;
        private ksPageGroup pgCategory;
        private ksPageGroup pgGoods;
        private Button btnPre;
        private Button btnNext;
        private Label lblInfo;

        public FrmShop()
        {
            // InitializeComponent has to run first because it creates txtSearch. Without it, the
            // collector assignment below would throw a NullReferenceException on a null field.
            InitializeComponent();
            // The form has FormBorderStyle.None, so Windows draws no caption bar of its own. The
            // title bar is added after the designer's controls.
            titleBar = new FormTitleBar(this);
            this.Controls.Add(titleBar);

            SearcherPropertyCollector collector = new SearcherPropertyCollector();
            // The query's columns must include every field named below: the key, query and return
            // fields, and each FieldPropertyList entry.
            collector.SQL = "select uid, fnumber, fname, lsj from ex_goods order by uid";
            collector.KeyField = "uid";
            collector.QueryField = "fname";
            collector.ReturnValueField = "uid";
            // With this set, typed Latin letters also match the pinyin initials of the names, as
            // the tests show with bj finding 北京烤鸭.
            collector.ConvertToChineseSpell = true;
            collector.FieldPropertyList = new TFieldPropertyData[]
            {
                new TFieldPropertyData { FieldName = "uid", FieldCaption = "序号", FieldWidth = 40 },
                new TFieldPropertyData { FieldName = "fnumber", FieldCaption = "编号", FieldWidth = 60 },
                new TFieldPropertyData { FieldName = "fname", FieldCaption = "品名", FieldWidth = 100 },
                new TFieldPropertyData { FieldName = "lsj", FieldCaption = "售价", FieldWidth = 60 }
            };
            txtSearch.searcherPropertyCollector = collector;
        }

        /// <summary>
        /// 类别按钮绑定该类别的商品，商品按钮显示其关键字
        /// </summary>
        public override void ItemClick(string key, int flag)
        {
            // Flag 1 is the value InitializeComponent gives pgCategory, so this branch handles a
            // category button. Its key is parsed as an integer category; a non-numeric key throws
            // FormatException.
            if (flag == 1)
            {
                using (IDataReader reader = SqlHelper.ExecuteReader(CommandType.Text,
                    "select * from ex_goods where category = @category order by uid",
                    new SqlParameter[] { new SqlParameter("@category", int.Parse(key)) }))
                {
                    // Load reads every row before the using block disposes the reader. pgGoods
                    // keeps the table, not the reader.
                    DataTable goods = new DataTable();
                    goods.Load(reader);
                    pgGoods.DataSource = goods;
                }
                // BindItem runs after DataSource is replaced, so the buttons show the new
                // category's goods.
                pgGoods.BindItem(0, 1);
            }
            else
            {
                // pgGoods has Flag 2, so goods buttons end up here, and the key is shown as it is.
                lblInfo.Text = "商品：" + key;
            }
        }

        private void FrmShop_Load(object sender, EventArgs e)
        {
            pgCategory.DataSource = SqlHelper.ExecuteDataSet("select * from ex_category order by uid").Tables[0];
            pgCategory.BindBigTypeItem();
            // No DataSource is set on pgGoods before this call; its goods arrive only through
            // ItemClick.
            pgGoods.CreateGoodsItem(0, 1);
        }

        private void btnPre_Click(object sender, EventArgs e)
        {
            pgGoods.PreGoodsPage();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            pgGoods.NextGoodsPage();
        }

        private void txtSearch_GetReturnValue(object sender, EventArgs e)
        {
            // ReturnValue carries the uid (the ReturnValueField) and Text the picked name. For
            // example, a row with uid 3 named 可乐 shows 查询：3 可乐.
            lblInfo.Text = "查询：" + txtSearch.ReturnValue + " " + txtSearch.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txtSearch = new ControlLib.inh.AutoSearcher();
            this.pgCategory = new ControlLib.ksPageGroup();
            this.pgGoods = new ControlLib.ksPageGroup();
            this.btnPre = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(12, 30);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(240, 21);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.GetReturnValue += new ControlLib.inh.AutoSearcher.GetReturnValueEventHandler(this.txtSearch_GetReturnValue);
            // 
            // pgCategory
            // 
            this.pgCategory.childBtnSize = new System.Drawing.Size(101, 82);
            this.pgCategory.Flag = 1;
            this.pgCategory.Location = new System.Drawing.Point(12, 60);
            this.pgCategory.Name = "pgCategory";
            this.pgCategory.Size = new System.Drawing.Size(776, 130);
            this.pgCategory.TabIndex = 1;
            // 
            // pgGoods
            // 
            this.pgGoods.childBtnSize = new System.Drawing.Size(180, 80);
            this.pgGoods.Flag = 2;
            this.pgGoods.Location = new System.Drawing.Point(12, 196);
            this.pgGoods.Name = "pgGoods";
            this.pgGoods.Size = new System.Drawing.Size(560, 130);
            this.pgGoods.TabIndex = 2;
            // 
            // btnPre
            // 
            this.btnPre.Location = new System.Drawing.Point(12, 332);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(90, 30);
            this.btnPre.TabIndex = 3;
            this.btnPre.Text = "上一页";
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(108, 332);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 30);
            this.btnNext.TabIndex = 4;
            this.btnNext.Text = "下一页";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(220, 338);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(560, 20);
            this.lblInfo.TabIndex = 5;
            // 
            // FrmShop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 380);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.pgCategory);
            this.Controls.Add(this.pgGoods);
            this.Controls.Add(this.btnPre);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmShop";
            this.Text = "示例收银台";
            this.Load += new System.EventHandler(this.FrmShop_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
