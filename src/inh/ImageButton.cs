/*
 * A PictureBox that acts as an image button, swapping its Image between up, over, down and
 * disabled pictures as the mouse moves and Enabled changes. Init stores the four file paths and
 * clears the image cache. ChangeState loads each picture from disk on first use and reuses the
 * cached Image afterwards. LockState freezes the displayed picture by setting a flag that makes
 * the mouse and Enabled handlers return early until ReleaseLock clears it. When the button is
 * disabled and has no disabled picture, a grayscale copy of the up picture is built once and
 * cached until the next Init.
 */
using System;
using System.Drawing;

namespace ControlLib.inh
{
    /// <summary>
    /// 图片按钮
    /// </summary>
    public class ImageButton : System.Windows.Forms.PictureBox
    {
        //存储图片
        private System.Drawing.Image m_imgUp = null;
        private System.Drawing.Image m_imgOver = null;
        private System.Drawing.Image m_imgDown = null;
        private System.Drawing.Image m_imgDisable = null;
        //记录禁用时显示的灰色图片
        private Bitmap m_grayDisable = null;

        //记录图片资源文件
        private string m_strUp = string.Empty;
        /// <summary>
        /// For every path field, an empty string means that state has no picture, and switching to
        /// it leaves the current Image showing.
        /// </summary>
        private string m_strOver = string.Empty;
        private string m_strDown = string.Empty;
        private string m_strDisable = string.Empty;

        //锁定状态
        private bool m_LockStated = false;

        //创建按钮
        public ImageButton()
        {
            //设置用户能进行绘制
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

            //registry mouse event
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(ImageButton_MouseDown);
            // MouseUp reuses the enter handler, so releasing the mouse button over the control
            // shows the over picture rather than the up picture.
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(ImageButton_MouseEnter);
            this.MouseEnter += new EventHandler(ImageButton_MouseEnter);
            this.MouseLeave += new EventHandler(ImageButton_MouseLeave);
            this.EnabledChanged += new EventHandler(ImageButton_EnabledChanged);
        }

        /// <summary>
        /// 设置按钮图片的状态
        /// </summary>
        /// <param name="strUp">按钮弹起的状态</param>
        public void Init(string strUp)
        {
            // The shorter overloads pass empty strings for the missing paths, which ChangeState
            // treats as no picture for that state.
            Init(strUp, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 设置按钮图片的状态
        /// </summary>
        /// <param name="strUp">按钮弹起的状态</param>
        /// <param name="strOver">按钮获取光标的状态</param>
        public void Init(string strUp, string strOver)
        {
            Init(strUp, strOver, string.Empty, string.Empty);
        }

        /// <summary>
        /// 设置按钮图片的状态
        /// </summary>
        /// <param name="strUp">按钮弹起的状态</param>
        /// <param name="strOver">按钮获取光标的状态</param>
        /// <param name="strDown">按钮按下的状态</param>
        public void Init(string strUp, string strOver, string strDown)
        {
            Init(strUp, strOver, strDown, string.Empty);
        }

        /// <summary>
        /// 设置按钮图片的状态
        /// </summary>
        /// <param name="strUp">按钮弹起的状态</param>
        /// <param name="strOver">按钮获取光标的状态</param>
        /// <param name="strDown">按钮按下的状态</param>
        /// <param name="strDisable">按钮禁用的状态</param>
        public void Init(string strUp, string strOver, string strDown, string strDisable)
        {
            this.m_strUp = strUp;
            this.m_strOver = strOver;
            this.m_strDown = strDown;
            this.m_strDisable = strDisable;
            // Clearing the cached images makes the next ChangeState for each state load from the
            // new paths instead of reusing pictures from the previous Init. The gray copy is
            // cleared for the same reason.
            this.m_imgUp = this.m_imgOver = this.m_imgDown = this.m_imgDisable = null;
            this.m_grayDisable = null;

            // Shows the up picture at once, provided strUp is not empty.
            this.ChangeState(this.m_strUp, ref this.m_imgUp);
        }

        /// <summary>
        /// 鼠标经过处理：改变图片为over状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageButton_MouseEnter(object sender, EventArgs e)
        {
            if (m_LockStated)
                return;

            // With no over path, the picture already on screen is kept.
            this.ChangeState(this.m_strOver, ref m_imgOver);
        }

        /// <summary>
        /// 离开按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_LockStated)
                return;

            this.ChangeState(this.m_strUp, ref m_imgUp);
        }

        /// <summary>
        /// 按下鼠标处理：改变图片为down状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageButton_MouseDown(object sender, EventArgs e)
        {
            if (m_LockStated)
                return;

            this.ChangeState(this.m_strDown, ref m_imgDown);
        }

        /// <summary>
        /// 改变按钮为指定状态的图片
        /// </summary>
        /// <param name="strSource">文件路径</param>
        /// <param name="imgSource">内存图片</param>
        private void ChangeState(string strSource, ref System.Drawing.Image imgSource)
        {
            // An empty path leaves the displayed Image unchanged, so a state without a picture
            // never blanks the button.
            if (strSource == string.Empty)
                return;

            // The ref parameter is the cache field itself, so each state's file is read from disk
            // once. Later calls reuse that Image until Init or Dispose clears the field.
            if (imgSource == null)
                imgSource = Image.FromFile(strSource);

            this.Image = imgSource;
        }


        /// <summary>
        /// 卸载
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases every cached picture, including the generated gray one, before base
            // disposal. The fields are nulled afterwards so that any later ChangeState loads the
            // picture again.
            if (this.m_imgUp != null)
                m_imgUp.Dispose();

            if (this.m_imgOver != null)
                m_imgOver.Dispose();

            if (this.m_imgDown != null)
                m_imgDown.Dispose();

            if (this.m_imgDisable != null)
                m_imgDisable.Dispose();

            if (this.m_grayDisable != null)
                m_grayDisable.Dispose();

            this.m_imgUp = this.m_imgOver = this.m_imgDown = this.m_imgDisable = null;
            this.m_grayDisable = null;
            base.Dispose(disposing);
        }


        /// <summary>
        /// 锁定菜单按钮状态
        /// </summary>
        /// <param name="up">锁定弹起状态</param>
        /// <param name="over">锁定鼠标停留时状态</param>
        public void LockState(bool up, bool over)
        {
            LockState(up, over, false, false);
        }


        /// <summary>
        /// 锁定菜单按钮状态
        /// </summary>
        /// <param name="up">锁定弹起状态</param>
        /// <param name="over">锁定鼠标停留时状态</param>
        /// <param name="down">锁定鼠标点击时状态</param>
        /// <param name="disable">锁定失效状态</param>
        public void LockState(bool up, bool over, bool down, bool disable)
        {
            // The flag is set before any picture changes. States are applied in the order up,
            // over, down, disable, and each non-empty one replaces the one before it. For example,
            // LockState(true, true) ends on the over picture when strOver is set, and on the up
            // picture otherwise.
            m_LockStated = true;

            if (up)
                this.ChangeState(this.m_strUp, ref this.m_imgUp);

            if (over)
                this.ChangeState(this.m_strOver, ref this.m_imgOver);

            if (down)
                this.ChangeState(this.m_strDown, ref this.m_imgDown);

            if (disable)
                this.ChangeState(this.m_strDisable, ref this.m_imgDisable);
        }

        /// <summary>
        /// 解除锁定菜单按钮状态
        /// </summary>
        public void ReleaseLock()
        {
            m_LockStated = false;
            // Always returns to the up picture, whatever the mouse position, because no hover
            // state is tracked.
            this.ChangeState(this.m_strUp, ref this.m_imgUp);
        }


        //改变图片按钮的可用状态
        private void ImageButton_EnabledChanged(object sender, EventArgs e)
        {
            //已经锁定图片过
            if (m_LockStated)
                return;

            if (this.Enabled) //为可作状态
            {
                //图片按钮显示弹起状态
                this.ChangeState(this.m_strUp, ref this.m_imgUp);             
            }
            else //不可用状态
            {
                //显示不可用状态图片
                this.ChangeState(this.m_strDisable, ref this.m_imgDisable);

                // m_imgDisable stays null only when no disabled path was supplied, because
                // ChangeState returns early on an empty path without loading anything.
                if (this.m_imgDisable == null) //没有指定不可用状态图片
                {
                    // The gray copy is built once from the up picture and reused on later
                    // disables. If the up picture was never loaded, no copy is made and the
                    // assignment below sets Image to null.
                    if (m_grayDisable == null && this.m_imgUp != null) //没有创建灰色
                    {
                        //建立一个与原图片同样大小的图片
                        m_grayDisable = new System.Drawing.Bitmap(m_imgUp.Width, m_imgUp.Height);

                        //类型转换
                        System.Drawing.Bitmap imgSource = (System.Drawing.Bitmap)this.m_imgUp;

                        System.Drawing.Color rgb;

                        //像素循环
                        for (int i = 0; i < m_grayDisable.Width; i++)
                            for (int j = 0; j < m_grayDisable.Height; j++)
                            {
                                rgb = imgSource.GetPixel(i, j);

                                //取得RGB的值
                                int R = rgb.R;
                                int G = rgb.G;
                                int B = rgb.B;

                                //加权平均计算      
                                int grayValue = (int)(0.299 * R) + (int)(0.587 * G) + (int)(0.114 * B);

                                //设置为当前像素颜色
                                m_grayDisable.SetPixel(i, j, Color.FromArgb(grayValue, grayValue, grayValue));
                            }
                    }

                    //显示当前灰色按钮
                    this.Image = this.m_grayDisable;
                }
            }
        }

        /// <summary>
        /// Plain storage for a caller-supplied object, independent of the images and the lock
        /// state.
        /// </summary>
        public object Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
            }
        }

        object m_Source = null;
        /// <summary>
        /// Public array field with no accessor; it is null until a caller assigns it.
        /// </summary>
        public object[] SourceValue = null;
    }
}
