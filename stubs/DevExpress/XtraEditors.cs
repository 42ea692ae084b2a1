// Stand-in for the commercial DevExpress.XtraEditors controls that ControlLib uses:
// XtraMessageBox shows a standard MessageBox, and SimpleButton is a plain Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class SimpleButton : Button
    {
        /// <summary>
        /// 为 false 时按钮不获取焦点
        /// </summary>
        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }
    }
}
