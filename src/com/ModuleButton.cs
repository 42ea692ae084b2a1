/*
 * A label-based tile that shows an image above bottom-centred text and swaps to a hover image
 * while the mouse is over it. A PictureBox laid over the image area receives the mouse enter and
 * leave events. Those events, Init and becoming visible all go through ChangeState, which loads
 * each image from disk once and caches it, then resizes the overlay to match the image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ControlLib.com
{
    public class ModuleButton : Label
    {
        private Image m_imgUp = null;
        private Image m_imgOver = null;
        private string m_strUp = string.Empty;
        private string m_strOver = string.Empty;
        private PictureBox pic = new PictureBox();
        private object m_Source = null;
        public object[] SourceValue = null;

        /// <summary>
        /// Before any image loads, the overlay is 50 by 50 and centred; for example, w = 80 gives
        /// Left 15.
        /// </summary>
        public ModuleButton(int w, int h)
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Width = w;
            this.Height = h;
            this.ImageAlign = ContentAlignment.TopCenter;
            this.TextAlign = ContentAlignment.BottomCenter;
            this.BackColor = Color.White;

            pic.Width = 50;
            pic.Height = 50;
            pic.MouseEnter += new EventHandler(pic_MouseEnter);
            pic.MouseLeave += new EventHandler(pic_MouseLeave);
            pic.Top = 0;
            pic.BackColor = Color.Transparent;
            pic.Left = (w - pic.Width) / 2;
            pic.Cursor = Cursors.Hand;
            this.Controls.Add(pic);
            pic.BringToFront();
        }

        public void Init(string strUp, string strOver)
        {
            m_strUp = strUp;
            m_strOver = strOver;
            // A hidden button defers loading until OnVisibleChanged runs with the button visible.
            if (this.Visible)
                ChangeState(m_strUp, ref m_imgUp);
        }

        /// <summary>
        /// An empty path does nothing. A missing file shows its path in an error box and leaves the
        /// cached image null, so the next call tries again. After a load, the overlay takes the
        /// image size and is recentred: width 100 with a 48-pixel image puts it at Left 26.
        /// </summary>
        private void ChangeState(string strSource, ref Image imgSource)
        {
            if (strSource == string.Empty)
                return;
            if (imgSource == null)
            {
                if (File.Exists(strSource))
                {
                    // Image.FromFile keeps the file open until the image is disposed, which
                    // Dispose does for both cached images.
                    imgSource = Image.FromFile(strSource);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(strSource, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);                }
            }
            this.Image = imgSource;
            if (this.Image == null)
                return;
            pic.Top = 0;
            pic.Width = this.Image.Width;
            pic.Height = this.Image.Height;
            pic.Left = (this.Width - pic.Width) / 2;
        }

        private void pic_MouseEnter(object sender, EventArgs e)
        {
            ChangeState(m_strOver, ref m_imgOver);
        }

        private void pic_MouseLeave(object sender, EventArgs e)
        {
            ChangeState(m_strUp, ref m_imgUp);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
                ChangeState(m_strUp, ref m_imgUp);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && m_imgUp != null)
                m_imgUp.Dispose();
            if (disposing && m_imgOver != null)
                m_imgOver.Dispose();
        }

        /// <summary>
        /// Exposes the overlay, which covers the image area and therefore receives the mouse events
        /// there instead of the label.
        /// </summary>
        public PictureBox Button
        {
            get
            {
                return pic;
            }
        }

        public object Source
        {
            get
            {
                return m_Source;
            }
            set
            {
                m_Source = value;
            }
        }
    }
}
