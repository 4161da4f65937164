/*
 * Holds one bid project's identity and the paths taken from its project file; the main form fills
 * it through InitProjectModel and UpdateProjectModel and uses TempDir and ProjectXmlPath for file
 * work.
 */
using System;

namespace ZBTools.Model
{
    /// <summary>
    /// 工程信息：标识、创建时间和工程文件、工程目录、临时目录的路径
    /// </summary>
    public class ProjectModel
    {
        /// <summary>
        /// When a project is opened, this is filled from the 工程Guid pair saved in the project file.
        /// </summary>
        public string strGuid { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>工程文件完整路径</summary>
        public string ProjectPath { get; set; }
        /// <summary>工程名称（工程文件名，不含扩展名）</summary>
        public string ProjectName { get; set; }
        /// <summary>工程文件所在目录</summary>
        public string ProjectDir { get; set; }
        /// <summary>临时工作目录</summary>
        public string TempDir { get; set; }
        /// <summary>投标文件树 project.xml 路径</summary>
        public string ProjectXmlPath { get; set; }
    }
}
