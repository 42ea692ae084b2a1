/*
 * A 120x145 goods button: a picture across the top, with number, name, red price and blue amount
 * labels stacked below it, all public and left empty. lbParent fills the whole button and is added
 * last, which in WinForms places it behind the other controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ControlLib
{
    /// <summary>
    /// 菜品按钮：上为图片，下为编号、名称、价格和金额；lbParent 铺满按钮作底
    /// </summary>
    public class KsGoodsButtonXP : KsButton
    {
        #region 变量定义

        public System.Windows.Forms.Label lbParent;
        public System.Windows.Forms.Label lbNumber;
        public System.Windows.Forms.Label lbName;
        public System.Windows.Forms.Label lbPrice;
        public System.Windows.Forms.Label lbAmount;
        public System.Windows.Forms.PictureBox picGoods;

        #endregion

        #region 方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public KsGoodsButtonXP()
        {
            InitializeComponent();
        }

        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.picGoods = new System.Windows.Forms.PictureBox();
            this.lbNumber = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.lbPrice = new System.Windows.Forms.Label();
            this.lbAmount = new System.Windows.Forms.Label();
            this.lbParent = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picGoods)).BeginInit();
            this.SuspendLayout();
            // 
            // picGoods
            // 
            this.picGoods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picGoods.BackColor = System.Drawing.Color.Transparent;
            this.picGoods.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picGoods.Location = new System.Drawing.Point(5, 5);
            this.picGoods.Name = "picGoods";
            this.picGoods.Size = new System.Drawing.Size(110, 57);
            this.picGoods.TabStop = false;
            // 
            // lbNumber
            // 
            this.lbNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbNumber.BackColor = System.Drawing.Color.Transparent;
            this.lbNumber.ForeColor = System.Drawing.Color.Black;
            this.lbNumber.Location = new System.Drawing.Point(5, 63);
            this.lbNumber.Name = "lbNumber";
            this.lbNumber.Size = new System.Drawing.Size(110, 20);
            // 
            // lbName
            // 
            this.lbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbName.BackColor = System.Drawing.Color.Transparent;
            this.lbName.ForeColor = System.Drawing.Color.Black;
            this.lbName.Location = new System.Drawing.Point(5, 83);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(110, 20);
            // 
            // lbPrice
            // 
            this.lbPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPrice.BackColor = System.Drawing.Color.Transparent;
            this.lbPrice.ForeColor = System.Drawing.Color.Red;
            this.lbPrice.Location = new System.Drawing.Point(5, 103);
            this.lbPrice.Name = "lbPrice";
            this.lbPrice.Size = new System.Drawing.Size(110, 20);
            // 
            // lbAmount
            // 
            this.lbAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAmount.BackColor = System.Drawing.Color.Transparent;
            this.lbAmount.ForeColor = System.Drawing.Color.Blue;
            this.lbAmount.Location = new System.Drawing.Point(5, 123);
            this.lbAmount.Name = "lbAmount";
            this.lbAmount.Size = new System.Drawing.Size(110, 20);
            // 
            // lbParent
            // 
            this.lbParent.BackColor = System.Drawing.Color.Transparent;
            this.lbParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbParent.Location = new System.Drawing.Point(0, 0);
            this.lbParent.Name = "lbParent";
            this.lbParent.Size = new System.Drawing.Size(120, 145);
            // 
            // KsGoodsButtonXP
            // 
            this.BackgroundImage = global::ControlLib.Properties.Resources.Box_bg;
            this.Controls.Add(this.picGoods);
            this.Controls.Add(this.lbNumber);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbPrice);
            this.Controls.Add(this.lbAmount);
            this.Controls.Add(this.lbParent);
            this.Name = "KsGoodsButtonXP";
            this.Size = new System.Drawing.Size(120, 145);
            ((System.ComponentModel.ISupportInitialize)(this.picGoods)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
