/*
 * Builds the paths of the program's data files from the directory the executable runs from, and
 * creates the two recent-project XML lists when needed. Every path comes from GetRootPath, so the
 * files move with the program folder. Template and schema paths point into a Templet folder and
 * page paths into an Html folder; those are only combined, never checked for existence.
 */
using System.IO;

namespace ZBTools.BLL
{
    /// <summary>
    /// 程序所用文件的路径
    /// </summary>
    public static class FileBLL
    {
        /// <summary>
        /// 程序根目录（exe所在目录）
        /// </summary>
        public static string GetRootPath()
        {
            return System.AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 最近投标工程列表
        /// </summary>
        public static string GetTBProjectSummaryXmlPath()
        {
            return Path.Combine(GetRootPath(), "TBProjectSummary.xml");
        }

        /// <summary>
        /// 创建最近投标工程列表文件
        /// </summary>
        public static void AddTBProjectSummaryXmlPath()
        {
            // Writes unconditionally, so any existing list is replaced by an empty ROOT element.
            File.WriteAllText(GetTBProjectSummaryXmlPath(), "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT></ROOT>");
        }

        /// <summary>
        /// 最近招标工程列表（不存在时创建）
        /// </summary>
        public static string GetZBProjectSummaryXmlPath()
        {
            string path = Path.Combine(GetRootPath(), "ZBProjectSummary.xml");
            // Creates the list on first request so callers can load it as XML without their own
            // existence check; an existing file is left untouched.
            if (!File.Exists(path))
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT></ROOT>");
            return path;
        }

        /// <summary>
        /// 投标文件校验XSD
        /// </summary>
        public static string GetTBXsdPath()
        {
            return Path.Combine(GetRootPath(), "Templet", "TB.xsd");
        }

        /// <summary>
        /// 招标文件树模板
        /// </summary>
        public static string GetZBXmlTemplatePath()
        {
            return Path.Combine(GetRootPath(), "Templet", "ZBFileTree.xml");
        }

        /// <summary>
        /// 投标文件树模板（新建工程时复制为project.xml）
        /// </summary>
        public static string GetTBXmlTemplatePath()
        {
            return Path.Combine(GetRootPath(), "Templet", "TBFileTree.xml");
        }

        /// <summary>
        /// 投标页面地址
        /// </summary>
        public static string GetTBDstUrlPath(string page)
        {
            // page is combined as given; if it is an absolute path, Path.Combine returns it
            // unchanged and the Html folder is dropped.
            return Path.Combine(GetRootPath(), "Html", page);
        }
    }
}
