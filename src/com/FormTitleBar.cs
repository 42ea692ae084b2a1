/*
 * Draws a custom title bar for a parent form: a stretched background image with an icon, the title
 * text, and minimize, maximize, restore and close image buttons. The constructor binds the bar to
 * the parent form and follows the parent's Resize, so the buttons stay at the right edge. Load
 * reparents the buttons and label onto the background and loads their images. A mouse press on the
 * background either toggles maximize and restore or hands the drag to Windows so the parent moves.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ControlLib.com
{
    public class FormTitleBar : UserControl
    {
        #region Component Designer generated code

       
        private System.ComponentModel.IContainer components = null;

        //发送消息
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        //释放鼠标
        [DllImport("user32.dll")]
        public static extern void ReleaseCapture();

        //鼠标事件
        private const int HTCAPTION = 2;
        /// <summary>
        /// Sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION (0xF012) makes Windows run its own move
        /// loop, as if the caption were being dragged.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_MOVE = 0xF010;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTitleBar));
            this.picBg = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new ControlLib.inh.ImageButton();
            this.btnRestore = new ControlLib.inh.ImageButton();
            this.btnMax = new ControlLib.inh.ImageButton();
            this.btnMin = new ControlLib.inh.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.picBg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).BeginInit();
            this.SuspendLayout();
            // 
            // picBg
            // 
            this.picBg.BackColor = System.Drawing.Color.Transparent;
            this.picBg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBg.Image = ((System.Drawing.Image)(resources.GetObject("picBg.Image")));
            this.picBg.Location = new System.Drawing.Point(0, 0);
            this.picBg.Name = "picBg";
            this.picBg.Size = new System.Drawing.Size(824, 18);
            this.picBg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBg.TabIndex = 0;
            this.picBg.TabStop = false;
            this.picBg.DoubleClick += new System.EventHandler(this.picBg_DoubleClick);
            this.picBg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBg_MouseDown);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(3, 1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(140)))), ((int)(((byte)(204)))));
            this.lblTitle.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(27, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(85, 15);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "朗速ERP3.0";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(550, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(27, 13);
            this.btnClose.Source = null;
            this.btnClose.TabIndex = 6;
            this.btnClose.TabStop = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.Location = new System.Drawing.Point(503, 2);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(27, 13);
            this.btnRestore.Source = null;
            this.btnRestore.TabIndex = 5;
            this.btnRestore.TabStop = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnMax
            // 
            this.btnMax.BackColor = System.Drawing.Color.Transparent;
            this.btnMax.Location = new System.Drawing.Point(455, 2);
            this.btnMax.Name = "btnMax";
            this.btnMax.Size = new System.Drawing.Size(27, 13);
            this.btnMax.Source = null;
            this.btnMax.TabIndex = 4;
            this.btnMax.TabStop = false;
            this.btnMax.Click += new System.EventHandler(this.btnMax_Click);
            // 
            // btnMin
            // 
            this.btnMin.Location = new System.Drawing.Point(408, 2);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(27, 13);
            this.btnMin.Source = null;
            this.btnMin.TabIndex = 2;
            this.btnMin.TabStop = false;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // FormTitleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnMax);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnMin);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.picBg);
            this.Name = "FormTitleBar";
            this.Size = new System.Drawing.Size(824, 18);
            this.Load += new System.EventHandler(this.FormTitleBar_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picBg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRestore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox picBg;

        private PictureBox pictureBox2;
        private inh.ImageButton btnMin;
        private Label lblTitle;
        private inh.ImageButton btnMax;
        private inh.ImageButton btnRestore;
        private inh.ImageButton btnClose;
        private Form m_ParentForm = null;
        /// <summary>
        /// This is shared by every instance and is overwritten with the background's height (18 in
        /// the designer layout) each time a bar is constructed.
        /// </summary>
        public static int TITLEHEIGHT = 18;

        /// <summary>
        /// ParentForm must be non-null, because it is dereferenced at once. The bar is made 20
        /// pixels wider than the parent, and the Resize subscription repositions the buttons on
        /// later size changes.
        /// </summary>
        public FormTitleBar(Form ParentForm)
        { 
            InitializeComponent();
            m_ParentForm = ParentForm;
            this.Width = m_ParentForm.Width + 20;
            m_ParentForm.Resize+=new EventHandler(ParentResize);
            TITLEHEIGHT = picBg.Height;
        }

        private void FormTitleBar_Load(object sender, EventArgs e)
        {
            //获取图片颜色
            Bitmap bitmap = (Bitmap)picBg.Image;
            Color color = bitmap.GetPixel(100, 10);

            lblTitle.BackColor = color;
            lblTitle.Text = m_ParentForm.Text;


            // A Transparent background in WinForms shows the parent's surface. Making picBg the
            // parent lets the buttons and title sit over the title image rather than over the
            // control's plain background.
            btnMax.Parent = picBg;
            btnRestore.Parent = picBg;
            lblTitle.Parent = picBg;
            lblTitle.BackColor = Color.Transparent;

            btnMin.Parent = picBg;
            btnClose.Parent = picBg;

            string strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images/formTitleBar/");
            btnMin.Init(strPath + "min.png", strPath + "min_on.png");
            btnMax.Init(strPath + "min_max.png", strPath + "min_max_on.png");
            btnRestore.Init(strPath + "min_max.png", strPath + "min_max_on.png");
            btnRestore.Visible = false;
            btnClose.Init(strPath + "colse.png", strPath + "close_on.png");
            Reset();
        }
        //定位按键位置
        private void Reset()
        {
            // Positions are measured from the parent's width. For example, width 800 puts close at
            // 770, maximize and restore both at 743, and minimize at 713. Maximize and restore
            // share a slot because only one of them is visible at a time.
            btnClose.Left = m_ParentForm.Width - 30;
            btnRestore.Left = m_ParentForm.Width - 60 + 3;
            btnMax.Left = m_ParentForm.Width - 60 + 3;
            btnMin.Left = m_ParentForm.Width - 90 + 3;
        }

        private void ParentResize(object sender, EventArgs e)
        {
            Reset();
        }
        #region 最小/最大化事件
        private void btnMin_Click(object sender, EventArgs e)
        {
            m_ParentForm.WindowState = FormWindowState.Minimized;
        }

        private void btnMax_Click(object sender, EventArgs e)
        {
            m_ParentForm.WindowState = FormWindowState.Maximized;
            btnRestore.Visible = true;
            btnMax.Visible = false;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            m_ParentForm.WindowState = FormWindowState.Normal;
            btnRestore.Visible = false;
            btnMax.Visible = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            m_ParentForm.Close();
        }

        private void picBg_DoubleClick(object sender, EventArgs e)
        {
            if (btnMax.Visible)
                btnMax_Click(null, null);
            else
                btnRestore_Click(null, null);
        }
        #endregion

        #region 窗体移动事件
        private long preTick = DateTime.Now.Ticks;
        private void picBg_MouseDown(object sender, MouseEventArgs e)
        {
            // 5,000,000 ticks is half a second, so a press that soon after the previous one
            // toggles the window state the way a double click does.
            long nowTick = DateTime.Now.Ticks;
            //以100纳秒为单位
            if (nowTick - preTick < 5000000) //是否是双击
                picBg_DoubleClick(null, null);
            preTick = nowTick;
            // The PictureBox holds mouse capture after the press. Releasing it lets the move loop
            // started by SendMessage track the mouse.
            ReleaseCapture();
            SendMessage(m_ParentForm.Handle, WM_SYSCOMMAND, (IntPtr)(SC_MOVE + HTCAPTION), IntPtr.Zero);//改变标题移动事件
        }
        #endregion
    }
}
