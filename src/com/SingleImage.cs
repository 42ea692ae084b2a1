/*
 * A PictureBox that paints itself with double buffering and carries an arbitrary Source object
 * that the control itself never reads.
 */
using System.Windows.Forms;

namespace ControlLib.com
{
    public class SingleImage :PictureBox
    {
        private object m_Source = null;
        public SingleImage()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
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
