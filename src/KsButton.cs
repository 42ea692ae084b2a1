/*
 * Draws a stretched background image with ButtonText centred on top as a clickable user control;
 * setting ButtonText repaints it, and the Paint handler redraws the text on every paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing;

namespace ControlLib
{
    /// <summary>
    /// 自定义Button控件
    /// </summary>
    public class KsButton : System.Windows.Forms.UserControl
    {
        #region 变量定义
        /// <summary>
        /// Backing store for ButtonText; it starts empty, so a new button shows no text.
        /// </summary>
        string sText = "";//button文本
        /// <summary>
        /// Read only by the hover handlers, whose branches are empty; ksPageGroup sets it to false
        /// on every button it creates.
        /// </summary>
        private bool _bDefaultPic = true;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 属性定义

        public bool bDefaultPic
        {
            set { _bDefaultPic = value; }
            get { return _bDefaultPic; }
        }
        /// <summary>
        /// 文本框显示文本
        /// </summary>
        public string ButtonText
        {
            set
            {
                sText = value;
                // Refresh repaints at once, so the new text shows without waiting for another
                // invalidation.
                Refresh();
            }
            get
            {
                return sText;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public KsButton()
        {
            InitializeComponent();
        }
        private void DrawText(Graphics g)
        {
            StringFormat fmt = new StringFormat();
            fmt.LineAlignment = StringAlignment.Center;
            fmt.Alignment = StringAlignment.Center;
            // Insets the text box 8 px from the top-left and 9 px from the bottom-right; at the
            // default 101 x 82 size it is 84 x 65 at (8, 8).
            Rectangle rect = new Rectangle(8, 8, Width - 17, Height - 17);

            // A disabled button draws in DimGray and ignores ForeColor.
            if (Enabled)
            {
                using (SolidBrush brush = new SolidBrush(ForeColor)) g.DrawString(ButtonText, Font, brush, rect, fmt);
            }
            else
            {
                g.DrawString(ButtonText, Font, Brushes.DimGray, rect, fmt);
            }
            fmt.Dispose();
        }
        #endregion

        #region 组件事件
        /// <summary>
        /// 在控件整个区域内绘制按钮
        /// </summary>
        public void KsButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Only text is drawn here; the background image is painted before this event runs.
            DrawText(e.Graphics);
        }

        /// <summary>
        /// 按钮移上事件
        /// </summary>
        public  void KsButton_MouseEnter(object sender, System.EventArgs e)
        {
            if (bDefaultPic)
            {
            }
        }

        /// <summary>
        /// 按钮移除事件
        /// </summary>
        public void KsButton_MouseLeave(object sender, System.EventArgs e)
        {
            if (bDefaultPic)
            {
            }
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KsButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ControlLib.Properties.Resources.BtnBg1;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "KsButton";
            this.Size = new System.Drawing.Size(101, 82);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KsButton_Paint);
            this.MouseEnter += new System.EventHandler(this.KsButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.KsButton_MouseLeave);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
