// Stand-in for the program's base form (BaseLib.BaseForm), which lies outside ControlLib.
using System.Windows.Forms;

namespace BaseLib
{
    /// <summary>
    /// 程序窗体的基类：ksPageGroup 与 ksPageGroupXp 的按钮点击时调用 ItemClick
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// 点击项目，由程序的窗体重写以处理所点的项目
        /// </summary>
        /// <param name="key">项目的关键字段值</param>
        /// <param name="flag">分组的构建类型</param>
        public virtual void ItemClick(string key, int flag)
        {
        }
    }
}
