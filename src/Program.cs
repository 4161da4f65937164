/*
 * Starts the Windows Forms application with the main bid tool window, handing it the first
 * command-line argument so it can open that file once shown.
 */
using System;
using System.Windows.Forms;
using ZBTools.BLL;

namespace ZBTools
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数为 .YQTF 时打开该工程，为 .QGCNNTF 时查看该投标文件
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CommonBLL.WriteApp();
            TBFrm frm = new TBFrm();
            if (args.Length > 0)
                frm.g_strStartFile = args[0];
            Application.Run(frm);
        }
    }
}
