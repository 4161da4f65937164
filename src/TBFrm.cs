/*
 * Main window of the bid tool: it creates, opens and edits a bid project, shows the
 * enterprise-info and bid-file trees, and generates or views bid files. A project's data lives in
 * two parallel lists, m_arrName and m_arrValue, where index i of one pairs with index i of the
 * other. GetValue and SetValue read and write them, SaveProject writes them to the project file as
 * item elements, and OpenProject reads them back. Most actions change the lists, call SaveProject,
 * then rebind the grid or trees, and most project handlers return early while m_CurrentProject is
 * null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraNavBar;
using Newtonsoft.Json.Linq;
using ZBTools.BLL;
using ZBTools.Dlg;
using ZBTools.Model;

namespace ZBTools
{
    /// <summary>
    /// 投标工具主窗体
    /// </summary>
    public class TBFrm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuNewProject;
        private System.Windows.Forms.ToolStripMenuItem menuOpenProject;
        private System.Windows.Forms.ToolStripMenuItem menuViewTBFile;
        private System.Windows.Forms.ToolStripMenuItem menuGenerateTBFile;
        private DevExpress.XtraNavBar.NavBarControl navBarMain;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroupQyInfo;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroupTBFile;
        private System.Windows.Forms.TreeView tvwQyInfo;
        private System.Windows.Forms.TreeView tvwTBFile;
        private System.Windows.Forms.DataGridView gridValues;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.OpenFileDialog openDlg;
        /// <summary>
        /// Hidden reader control (Visible is false) handed to the validation calls so PDF files can
        /// be test-opened without showing anything.
        /// </summary>
        private AxiWebPDF.AxPDFReader axPDFReader;

        /// <summary>
        /// Business layer used for project models, tender and clarification file loading, tree
        /// binding, validation and bid file generation.
        /// </summary>
        private TBBLL bll = new TBBLL();
        /// <summary>当前工程</summary>
        private ProjectModel m_CurrentProject = null;
        /// <summary>当前工程的名称、值</summary>
        private ArrayList m_arrName = new ArrayList();
        /// <summary>
        /// Must stay the same length as m_arrName; SaveProject, BindValues and AddDayi index both
        /// lists with the same i.
        /// </summary>
        private ArrayList m_arrValue = new ArrayList();
        /// <summary>大纲文件目录</summary>
        private ArrayList m_jldgCTLG = new ArrayList();
        /// <summary>加密锁句柄</summary>
        private Int64 m_handle = 0;
        /// <summary>启动参数中的文件</summary>
        public string g_strStartFile = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TBFrm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void TBFrm_Shown(object sender, EventArgs e)
        {
            // An empty start file means the program was launched without an argument, so nothing
            // is opened.
            if (g_strStartFile == "") return;
            // ToUpper makes the comparison case-insensitive, so a.yqtf opens as a project; any
            // other extension is ignored without a message.
            string ext = Path.GetExtension(g_strStartFile).ToUpper();
            if (ext == ".YQTF")
                OpenProject(g_strStartFile);
            else if (ext == ".QGCNNTF")
                ShowTBDetail(g_strStartFile);
        }

        #region 工程
        private void menuNewProject_Click(object sender, EventArgs e)
        {
            FrmAddTB frm = new FrmAddTB();
            frm.g_FrmTB = this;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// 由招标文件新建投标工程
        /// </summary>
        public void AddNewTBProject(string zbFile, string tbFile)
        {
            // A fresh model is filled with the paths derived from the chosen project file.
            ProjectModel model = bll.InitProjectModel();
            bll.UpdateProjectModel(model, tbFile);
            ArrayList arrName = new ArrayList();
            ArrayList arrValue = new ArrayList();
            ArrayList jldgCTLG = new ArrayList();
            // loadZBFile fills the three lists from the tender file using the project's temp
            // directory; on failure nothing is assigned to the form, so the previous project stays
            // current.
            if (!bll.loadZBFile(model.TempDir, zbFile, ref arrName, ref arrValue, ref jldgCTLG))
            {
                MessageBox.Show("读取招标文件失败，请检查招标文件！");
                return;
            }
            // Guid and creation time are appended as ordinary name/value pairs so they are saved
            // with the project; OpenProject reads the Guid back from this pair.
            arrName.Add("工程Guid");
            arrValue.Add(model.strGuid);
            arrName.Add("工程创建时间");
            arrValue.Add(model.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            // Copies the bid file tree template to project.xml, overwriting an existing one.
            File.Copy(FileBLL.GetTBXmlTemplatePath(), model.ProjectXmlPath, true);

            // State is swapped only after loading succeeded, and it must be set before
            // SaveProject, which writes to m_CurrentProject.ProjectPath.
            m_CurrentProject = model;
            m_arrName = arrName;
            m_arrValue = arrValue;
            m_jldgCTLG = jldgCTLG;
            SaveProject();
            // Adds the new project to the recent list before the trees are bound.
            bll.AddTBProjectSummary(model);
            BindProject();
        }

        /// <summary>
        /// 导入答疑文件，答疑中的值替换工程中的同名值
        /// </summary>
        public void AddDayi(string dyFile)
        {
            // A clarification can only be merged into an open project.
            if (m_CurrentProject == null) return;
            ArrayList arrName = new ArrayList();
            ArrayList arrValue = new ArrayList();
            ArrayList jldgCTLG = new ArrayList();
            string errorMsg = "";
            // The current 标段编号 value is passed along with the temp directory; on failure the text
            // placed in errorMsg is shown as is.
            if (!bll.loadDYFile(m_CurrentProject.TempDir, dyFile, ref arrName, ref arrValue, ref jldgCTLG, ref errorMsg, GetValue("标段编号")))
            {
                MessageBox.Show(errorMsg);
                return;
            }
            // Existing names are replaced in place and new ones appended, e.g. project A=1 and
            // file A=2, B=3 give A=2 and then B=3 at the end.
            for (int i = 0; i < arrName.Count; i++)
            {
                SetValue(arrName[i].ToString(), arrValue[i].ToString());
            }
            SaveProject();
            BindProject();
        }

        private void menuOpenProject_DropDownOpening(object sender, EventArgs e)
        {
            // The menu is rebuilt on every opening so it shows the current recent list; Browse is
            // added again because Clear removed the one set in InitializeComponent.
            menuOpenProject.DropDownItems.Clear();
            menuOpenProject.DropDownItems.Add("浏览...", null, menuBrowseProject_Click);
            string json = bll.GetTBProjectSummaryJson();
            // An empty string means no recent projects, so only Browse is shown.
            if (json == "") return;
            menuOpenProject.DropDownItems.Add(new ToolStripSeparator());
            foreach (JObject item in JArray.Parse(json))
            {
                string path = (string)item["ProjectPath"];
                // Path and last-open time joined by character 12 form the argument passed to
                // DeleteTBProjectSummary for this entry.
                string pathAndTime = path + (char)12 + (string)item["LastTime"];
                ToolStripMenuItem recent = new ToolStripMenuItem((string)item["ProjectName"] + "  " + path);
                // path is declared inside the loop body, so each item's handler opens its own
                // project.
                recent.DropDownItems.Add("打开", null, (s, a) => OpenProject(path));
                recent.DropDownItems.Add("从列表中移除", null, (s, a) => bll.DeleteTBProjectSummary(pathAndTime));
                menuOpenProject.DropDownItems.Add(recent);
            }
        }

        private void menuBrowseProject_Click(object sender, EventArgs e)
        {
            openDlg.Title = "请选择投标工程";
            openDlg.Filter = "投标工程(*.YQTF)|*.YQTF";
            if (DialogResult.OK != openDlg.ShowDialog()) return;
            OpenProject(openDlg.FileName);
        }

        /// <summary>
        /// 打开投标工程
        /// </summary>
        public void OpenProject(string tbFile)
        {
            // Recent-list entries may point to moved or deleted files, so existence is checked
            // before anything is loaded.
            if (!File.Exists(tbFile))
            {
                MessageBox.Show("工程文件不存在：" + tbFile);
                return;
            }
            ProjectModel model = bll.InitProjectModel();
            bll.UpdateProjectModel(model, tbFile);
            ArrayList arrName = new ArrayList();
            ArrayList arrValue = new ArrayList();
            XmlDocument doc = new XmlDocument();
            // No resolver, so external references in the project file are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.Load(tbFile);
            // Each item child of the root gives one pair; an item missing either attribute makes
            // the indexer return null and reading Value throws.
            foreach (XmlNode item in doc.DocumentElement.SelectNodes("item"))
            {
                arrName.Add(item.Attributes["name"].Value);
                arrValue.Add(item.Attributes["value"].Value);
            }
            // The Guid is not kept apart from the values; it comes from the 工程Guid pair.
            model.strGuid = CommonBLL.GetValue(arrName, arrValue, "工程Guid");
            m_CurrentProject = model;
            m_arrName = arrName;
            m_arrValue = arrValue;
            // Updates the matching recent-list entry; if none matched, a new entry is added.
            if (!bll.UpdateTBProjectSummary(model))
                bll.AddTBProjectSummary(model);
            BindProject();
        }

        /// <summary>
        /// 保存工程的名称、值到工程文件
        /// </summary>
        private void SaveProject()
        {
            // Rebuilds the whole project file from the lists each time; OpenProject reads only the
            // item children, so the root name is not checked when loading.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = doc.CreateElement("TBProject");
            doc.AppendChild(root);
            // Relies on both lists having equal length; each index becomes one item with name and
            // value attributes.
            for (int i = 0; i < m_arrName.Count; i++)
            {
                XmlElement item = doc.CreateElement("item");
                item.SetAttribute("name", m_arrName[i].ToString());
                item.SetAttribute("value", m_arrValue[i].ToString());
                root.AppendChild(item);
            }
            // Needs m_CurrentProject; every caller sets or checks it first.
            doc.Save(m_CurrentProject.ProjectPath);
        }

        private string GetValue(string name)
        {
            return CommonBLL.GetValue(m_arrName, m_arrValue, name);
        }

        private void SetValue(string name, string value)
        {
            // A negative index means the name is absent, so the pair is appended to both lists;
            // otherwise only the value at that index changes, keeping the lists aligned.
            int index = CommonBLL.GetIndex(m_arrName, name);
            if (index < 0)
            {
                m_arrName.Add(name);
                m_arrValue.Add(value);
            }
            else
            {
                m_arrValue[index] = value;
            }
        }

        /// <summary>
        /// 绑定企业信息树、投标文件树和值列表
        /// </summary>
        private void BindProject()
        {
            this.Text = "投标工具 - " + m_CurrentProject.ProjectName;
            // Flags are stored as text; only the exact value 1 counts as yes.
            bool isLht = GetValue("投标人是否联合体") == "1";
            int tbdwCount = 1;
            // TryParse leaves 0 on a missing or non-numeric value, which Math.Max below lifts to
            // 1; e.g. empty gives 0 then 1, and 3 stays 3.
            int.TryParse(GetValue("投标单位个数"), out tbdwCount);
            string keyNo = "";
            // Without a key the message is shown and the trees still bind with an empty key
            // number.
            try
            {
                keyNo = UsbKeyBLL.GetSelCertOperNo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            bll.BindQyInfoTree(tvwQyInfo, navBarGroupQyInfo, isLht, keyNo, GetValue("联合体加密锁锁号"), GetValue("联合体加密锁锁号2"),
                GetValue("联合体加密锁锁号3"), GetValue("联合体加密锁锁号4"), GetValue("联合体加密锁锁号5"), GetValue("项目负责人来源"),
                Math.Max(tbdwCount, 1), GetValue("是否零提供") == "1");
            // The bid file tree is built from the project's project.xml.
            bll.BindTBFileTree(tvwTBFile, m_CurrentProject.ProjectXmlPath, isLht, navBarGroupTBFile, m_CurrentProject);
            BindValues();
        }

        private void BindValues()
        {
            // Clears and re-adds every row, so grid row i matches list index i.
            gridValues.Rows.Clear();
            for (int i = 0; i < m_arrName.Count; i++)
            {
                gridValues.Rows.Add(m_arrName[i], m_arrValue[i]);
            }
        }

        /// <summary>
        /// 值列表修改后保存工程
        /// </summary>
        private void gridValues_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_CurrentProject == null) return;
            // The lists are rebuilt from the grid rather than patched, so any edit, including a
            // renamed entry, is captured.
            ArrayList arrName = new ArrayList();
            ArrayList arrValue = new ArrayList();
            foreach (DataGridViewRow row in gridValues.Rows)
            {
                // Skips the new-row placeholder and rows with an empty name; a null value is saved
                // as an empty string so names and values stay paired.
                if (row.IsNewRow || row.Cells[0].Value == null || row.Cells[0].Value.ToString() == "") continue;
                arrName.Add(row.Cells[0].Value.ToString());
                arrValue.Add(row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString());
            }
            m_arrName = arrName;
            m_arrValue = arrValue;
            SaveProject();
        }
        #endregion

        #region 企业信息
        private void tvwQyInfo_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Node tags hold page file names; nodes without a tag do nothing.
            if (m_CurrentProject == null || e.Node.Tag == null) return;
            string tag = e.Node.Tag.ToString();
            if (tag == "企业信息.html")
            {
                LoadCertUnitValues();
                return;
            }
            // 联合体电子营业执照2.html：前缀“联合体”，序号“2”
            string page = Path.GetFileNameWithoutExtension(tag);
            string prefix = page.StartsWith("联合体") ? "联合体" : "";
            // Only one trailing digit counts as the number; e.g. 电子企业资质.html gives an empty prefix
            // and suffix, so the code reads 投标人统一社会信用代码 and stores the result under 电子企业资质表.
            string suffix = page.Substring(page.Length - 1);
            if (!char.IsDigit(suffix[0])) suffix = "";
            // Strips prefix and number so page is the bare name compared below.
            page = page.Substring(prefix.Length, page.Length - prefix.Length - suffix.Length);
            string uscc = GetValue(prefix + "投标人统一社会信用代码" + suffix);
            // Fetched data is stored under this name, e.g. 联合体电子营业执照表2 for the second joint
            // member.
            string tableName = prefix + page + "表" + suffix;
            string json;
            // Pages other than these three return without changing anything.
            if (page == "电子营业执照")
                json = bll.GetUnitScc(GetValue(prefix + "投标人名称" + suffix), uscc, GetValue(tableName));
            else if (page == "电子企业资质")
                json = bll.GetUnitQyzz(uscc, GetValue(tableName));
            else if (page == "电子信用分")
                json = bll.OnGetDzxyf("2", uscc, GetValue(tableName));
            else
                return;
            // The result is saved at once and the grid redrawn; the trees are not rebound.
            SetValue(tableName, json);
            SaveProject();
            BindValues();
        }

        /// <summary>
        /// 从诚信库获取投标人数据
        /// </summary>
        private void LoadCertUnitValues()
        {
            string qylx = GetValue("单位类型");
            string qyXml;
            // On failure qyXml carries the reason; text that contains a tag character or is empty
            // is replaced by a general message.
            if (!bll.VaildateCertUnit(qylx, out qyXml))
            {
                MessageBox.Show(qyXml.Contains("<") || qyXml == "" ? "未获取到企业信息！" : qyXml);
                return;
            }
            string[] names = { "投标人基本情况表", "资质等级表", "企业资质链接", "业绩资料表", "获奖情况表", "信誉情况表",
                "拟投入的设施与设备表", "监理人员表", "投标人名称", "诚信库投标人名称", "加密锁锁号", "投标人地址",
                "法定代表人姓名", "开户银行", "银行账号", "投标人Guid", "投标人统一社会信用代码" };
            // Old values are read in the order of names, so index i lines up across names,
            // oldValues and newValues.
            string[] oldValues = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                oldValues[i] = GetValue(names[i]);
            }
            string[] newValues = bll.GetCertUnitValues(names, qyXml, oldValues, m_handle, qylx);
            // A null entry leaves that name unchanged; an empty string still overwrites it.
            for (int i = 0; i < names.Length; i++)
            {
                if (newValues[i] != null)
                    SetValue(names[i], newValues[i]);
            }
            SaveProject();
            BindValues();
        }
        #endregion

        #region 投标文件
        /// <summary>
        /// 点击投标文件：未上传的PDF选择上传，已上传的查看
        /// </summary>
        private void tvwTBFile_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only nodes whose Name contains .pdf (case-sensitive) are files; Name is a path
            // relative to the temp directory.
            if (m_CurrentProject == null || e.Node.Name.IndexOf(".pdf") < 0) return;
            string pdfPath = Path.Combine(m_CurrentProject.TempDir, e.Node.Name);
            // A file already in the temp directory is only viewed; it is not offered for
            // replacement.
            if (File.Exists(pdfPath))
            {
                FrmSign frm = new FrmSign();
                frm.SetViewOnlyPdf(pdfPath);
                frm.ShowDialog(this);
                return;
            }
            openDlg.Title = "请选择" + e.Node.Text + "PDF文件";
            openDlg.Filter = "PDF文件(*.pdf)|*.pdf";
            if (DialogResult.OK != openDlg.ShowDialog()) return;
            // Creates any subfolders named in the node path before copying; Copy overwrites.
            Directory.CreateDirectory(Path.GetDirectoryName(pdfPath));
            File.Copy(openDlg.FileName, pdfPath, true);
            // The tree is rebound so the node reflects the newly copied file.
            bll.BindTBFileTree(tvwTBFile, m_CurrentProject.ProjectXmlPath, GetValue("投标人是否联合体") == "1", navBarGroupTBFile, m_CurrentProject);
        }

        private void menuGenerateTBFile_Click(object sender, EventArgs e)
        {
            if (m_CurrentProject == null)
            {
                MessageBox.Show("请先新建或打开投标工程！");
                return;
            }
            ArrayList arrName = new ArrayList(), arrUrl = new ArrayList(), arrError = new ArrayList(), arrType = new ArrayList(), arrContent = new ArrayList();
            // Custom pages are checked first; index i of arrType, arrName and arrContent together
            // describe one finding.
            bll.ValidateCustomPage(m_CurrentProject, m_arrName, m_arrValue, ref arrName, ref arrUrl, ref arrError, ref arrType, ref arrContent, true, axPDFReader);
            if (arrName.Count > 0)
            {
                string msg = "";
                for (int i = 0; i < arrName.Count; i++)
                {
                    msg += "【" + arrType[i] + "】" + arrName[i] + "：" + arrContent[i] + Environment.NewLine;
                }
                MessageBox.Show(msg, "投标文件检查");
                // Only findings of type 错误 stop generation; other findings are shown and
                // generation goes on.
                if (arrType.Contains("错误")) return;
            }
            // ToArray(typeof(string)) needs every catalogue entry to be a string; a non-empty
            // result is an error text and stops generation.
            string strError = bll.ValidateTBXml(m_arrName, m_arrValue, m_CurrentProject, (string[])m_jldgCTLG.ToArray(typeof(string)), m_handle, axPDFReader);
            if (strError != "")
            {
                MessageBox.Show(strError, "投标文件校验");
                return;
            }
            // Success is reported only when generation returns true; a false result shows nothing
            // here.
            if (bll.generateTBFileNew(m_arrName, m_arrValue, m_CurrentProject, m_handle))
                MessageBox.Show("生成投标文件成功！");
        }

        private void menuViewTBFile_Click(object sender, EventArgs e)
        {
            openDlg.Title = "请选择投标文件";
            // The filter accepts files named exactly TB.xml or any .QGCNNTF archive.
            openDlg.Filter = "投标文件(TB.xml;*.QGCNNTF)|TB.xml;*.QGCNNTF";
            if (DialogResult.OK != openDlg.ShowDialog()) return;
            ShowTBDetail(openDlg.FileName);
        }

        /// <summary>
        /// 查看投标文件：.QGCNNTF 解压到同名目录后查看其中的 TB.xml
        /// </summary>
        public void ShowTBDetail(string strPath)
        {
            if (Path.GetExtension(strPath).ToUpper() == ".QGCNNTF")
            {
                // Extracts into a folder named after the archive next to it, e.g. x\A.QGCNNTF
                // gives x\A\TB.xml.
                string dir = Path.Combine(Path.GetDirectoryName(strPath), Path.GetFileNameWithoutExtension(strPath));
                CommonBLL.unZipFileBy7Z(strPath, dir);
                strPath = Path.Combine(dir, "TB.xml");
            }
            // The detail window is shown modally with this form as owner.
            FrmTBDetail frm = new FrmTBDetail(strPath);
            frm.ShowDialog(this);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuNewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewTBFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGenerateTBFile = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarMain = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarGroupQyInfo = new DevExpress.XtraNavBar.NavBarGroup("企业信息");
            this.navBarGroupTBFile = new DevExpress.XtraNavBar.NavBarGroup("投标文件");
            this.tvwQyInfo = new System.Windows.Forms.TreeView();
            this.tvwTBFile = new System.Windows.Forms.TreeView();
            this.gridValues = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openDlg = new System.Windows.Forms.OpenFileDialog();
            this.axPDFReader = new AxiWebPDF.AxPDFReader();
            this.menuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridValues)).BeginInit();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewProject,
            this.menuOpenProject,
            this.menuViewTBFile,
            this.menuGenerateTBFile});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(1000, 25);
            this.menuMain.TabIndex = 0;
            // 
            // menuNewProject
            // 
            this.menuNewProject.Name = "menuNewProject";
            this.menuNewProject.Text = "新建工程";
            this.menuNewProject.Click += new System.EventHandler(this.menuNewProject_Click);
            // 
            // menuOpenProject
            // 
            this.menuOpenProject.Name = "menuOpenProject";
            this.menuOpenProject.Text = "打开工程";
            this.menuOpenProject.DropDownItems.Add("浏览...", null, this.menuBrowseProject_Click);
            this.menuOpenProject.DropDownOpening += new System.EventHandler(this.menuOpenProject_DropDownOpening);
            // 
            // menuViewTBFile
            // 
            this.menuViewTBFile.Name = "menuViewTBFile";
            this.menuViewTBFile.Text = "查看投标文件";
            this.menuViewTBFile.Click += new System.EventHandler(this.menuViewTBFile_Click);
            // 
            // menuGenerateTBFile
            // 
            this.menuGenerateTBFile.Name = "menuGenerateTBFile";
            this.menuGenerateTBFile.Text = "生成投标文件";
            this.menuGenerateTBFile.Click += new System.EventHandler(this.menuGenerateTBFile_Click);
            // 
            // tvwQyInfo
            // 
            this.tvwQyInfo.Name = "tvwQyInfo";
            this.tvwQyInfo.TabIndex = 0;
            this.tvwQyInfo.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwQyInfo_NodeMouseClick);
            // 
            // tvwTBFile
            // 
            this.tvwTBFile.Name = "tvwTBFile";
            this.tvwTBFile.TabIndex = 0;
            this.tvwTBFile.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwTBFile_NodeMouseClick);
            // 
            // navBarGroupQyInfo
            // 
            this.navBarGroupQyInfo.ControlContainer = this.tvwQyInfo;
            this.navBarGroupQyInfo.GroupClientHeight = 200;
            this.navBarGroupQyInfo.Name = "navBarGroupQyInfo";
            // 
            // navBarGroupTBFile
            // 
            this.navBarGroupTBFile.ControlContainer = this.tvwTBFile;
            this.navBarGroupTBFile.GroupClientHeight = 300;
            this.navBarGroupTBFile.Name = "navBarGroupTBFile";
            // 
            // navBarMain
            // 
            this.navBarMain.AddGroup(this.navBarGroupQyInfo);
            this.navBarMain.AddGroup(this.navBarGroupTBFile);
            this.navBarMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.navBarMain.Name = "navBarMain";
            this.navBarMain.Size = new System.Drawing.Size(300, 575);
            this.navBarMain.TabIndex = 1;
            // 
            // colName
            // 
            this.colName.HeaderText = "名称";
            this.colName.Name = "colName";
            this.colName.Width = 200;
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.HeaderText = "值";
            this.colValue.Name = "colValue";
            // 
            // gridValues
            // 
            this.gridValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colValue});
            this.gridValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridValues.Name = "gridValues";
            this.gridValues.TabIndex = 2;
            this.gridValues.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridValues_CellEndEdit);
            // 
            // axPDFReader
            // 
            this.axPDFReader.Name = "axPDFReader";
            this.axPDFReader.Visible = false;
            // 
            // TBFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.gridValues);
            this.Controls.Add(this.navBarMain);
            this.Controls.Add(this.axPDFReader);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "TBFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "投标工具";
            this.Shown += new System.EventHandler(this.TBFrm_Shown);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridValues)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
