/*
 * A 150x80 goods button drawn on the Box_bg image. A picture runs down the left edge, with a black
 * name label above a red price label to its right. These public fields are left empty here for
 * other code to fill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ControlLib
{
    /// <summary>
    /// 商品按钮：左边为商品图片，右边上为名称、下为价格
    /// </summary>
    public class KsGoodsButton : KsButton
    {
        #region 变量定义

        public System.Windows.Forms.Label lbName;
        public System.Windows.Forms.Label lbPrice;
        public System.Windows.Forms.PictureBox picGoods;

        #endregion

        #region 方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public KsGoodsButton()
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
            this.lbName = new System.Windows.Forms.Label();
            this.lbPrice = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picGoods)).BeginInit();
            this.SuspendLayout();
            // 
            // picGoods
            // 
            this.picGoods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.picGoods.BackColor = System.Drawing.Color.Transparent;
            this.picGoods.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picGoods.Location = new System.Drawing.Point(0, 5);
            this.picGoods.Name = "picGoods";
            this.picGoods.Size = new System.Drawing.Size(70, 72);
            this.picGoods.TabStop = false;
            // 
            // lbName
            // 
            this.lbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbName.BackColor = System.Drawing.Color.Transparent;
            this.lbName.ForeColor = System.Drawing.Color.Black;
            this.lbName.Location = new System.Drawing.Point(70, 5);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(80, 40);
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPrice
            // 
            this.lbPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPrice.BackColor = System.Drawing.Color.Transparent;
            this.lbPrice.ForeColor = System.Drawing.Color.Red;
            this.lbPrice.Location = new System.Drawing.Point(70, 50);
            this.lbPrice.Name = "lbPrice";
            this.lbPrice.Size = new System.Drawing.Size(80, 25);
            this.lbPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KsGoodsButton
            // 
            this.BackgroundImage = global::ControlLib.Properties.Resources.Box_bg;
            this.Controls.Add(this.lbPrice);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.picGoods);
            this.Name = "KsGoodsButton";
            this.Size = new System.Drawing.Size(150, 80);
            ((System.ComponentModel.ISupportInitialize)(this.picGoods)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
