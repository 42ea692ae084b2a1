// Stand-in for the program's CommonLib.PubUtil and CommonLib.utils.IForm: loading a module's
// form from a module assembly in the program's folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CommonLib.utils
{
    /// <summary>
    /// 模块窗体
    /// </summary>
    public interface IForm
    {
        Form SubForm { get; }
    }
}

namespace CommonLib
{
    public static class PubUtil
    {
        /// <summary>
        /// 从程序目录加载模块程序集，以 args 创建其中的 IForm 类
        /// </summary>
        public static utils.IForm LoadDllForm(string dllName, string[] args)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName));
            Type type = assembly.GetTypes().First(t => typeof(utils.IForm).IsAssignableFrom(t) && !t.IsAbstract);
            return (utils.IForm)Activator.CreateInstance(type, new object[] { args });
        }
    }
}
