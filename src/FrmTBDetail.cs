/*
 * Shows the contents of an existing TB file: the constructor parses its XML, copies each listed
 * file out of the BiaoShu subfolder next to it and builds a tree of the copies, plus a 基本信息 node
 * that opens an HTML page. Tree clicks open PDF copies in a view-only FrmSign or navigate the
 * embedded browser back to that page. When the page finishes loading, the form writes JSON project
 * details into a hidden input and calls the page's OnNetDialog script. When the page's ACAD_Btn is
 * clicked, the form reads a command and text from hidden inputs and, for "onexportpdf", copies the
 * PDFs to a chosen folder; g_strTBPath is the file every one of these steps reads from.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using ZBTools.BLL;
using ZBTools.Dlg;

namespace ZBTools
{
    /// <summary>
    /// Summary description for FrmTBDetail.
    /// </summary>
    public class FrmTBDetail : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TreeView tvwTBFile;
        private System.Windows.Forms.ImageList imglistTB;
        private System.Windows.Forms.WebBrowser WebMain;
        private System.Windows.Forms.SaveFileDialog saveDlg;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        /// <summary>
        /// 网页Document文档对象
        /// </summary>
        private HtmlDocument g_htmlDoc = null;
        /// <summary>
        /// webbrowser右上角关闭按钮
        /// </summary>
        private HtmlElement g_WebBtnClose = null;
        /// <summary>
        /// 网页隐藏文本框CMD命令
        /// </summary>
        private HtmlElement g_Text_AcadCmd = null;
        /// <summary>
        /// 网页隐藏文本框TEXT内容
        /// </summary>
        private HtmlElement g_Text_AcadTxt = null;
        /// <summary>
        /// 绘图区目录
        /// </summary>
        private string g_strWebRoot = string.Empty;

        /// <summary>
        /// Full path of the TB XML file; its directory is the root for the copies and for PDF
        /// export.
        /// </summary>
        private string g_strTBPath = "";

        /// <summary>
        /// Set by expand or collapse so that the next NodeMouseClick only clears it instead of
        /// opening the node's file.
        /// </summary>
        private bool isExpandOrCollapse = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmTBDetail(string strTBPath)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            g_strTBPath = strTBPath;
            // Added first, so the 基本信息 node stays at the top even if loading below fails.
            AddTreeNode("基本信息", "基本信息", "投标文件基本信息.html", 1, 0, null);

            GC.Collect();//垃圾回收机制
            XmlDocument doc = new XmlDocument();
            doc.Load(g_strTBPath);
            XmlNode root = doc.DocumentElement;
            // An early return here leaves only the 基本信息 node in the tree.
            if (root == null)
            {
                MessageBox.Show("加载成果文件失败！");
                return;
            }
            XmlNode biaoShuNode = root.SelectSingleNode("BiaoShu");
            if (biaoShuNode == null)
            {
                MessageBox.Show("加载成果文件失败！");
                return;
            }
            //投标文件根目录
            string rootFolder = Path.GetDirectoryName(g_strTBPath);
            // Visits TBFiles entries by their Xh attribute from 0 to 12, so tree order follows Xh
            // rather than document order; missing numbers are skipped.
            for (int i = 0; i < 13; i++)
            {
                try
                {
                    // The TBFilesTech group is inserted just before the Xh=11 entry, so its folder
                    // node comes after any Xh 0–10 entries and before Xh 11.
                    if (i == 11)
                    {
                        XmlNodeList tbFilesTechNodes = biaoShuNode.SelectNodes("TBFilesTech");
                        //处理投标大纲技术文件（不用顺番后的文件）
                        if (tbFilesTechNodes != null && tbFilesTechNodes.Count > 0)
                        {
                            TreeNode techRootNode = AddTreeNode("大纲文件", "大纲文件", "", 2, 3, null);
                            // Tech copies go into a 大纲文件 subfolder of the TB file's directory,
                            // created on demand.
                            string techFolder = Path.Combine(rootFolder, "大纲文件");
                            //如果不存在则创建
                            if (!Directory.Exists(techFolder))
                            {
                                Directory.CreateDirectory(techFolder);
                            }
                            foreach (XmlNode node in tbFilesTechNodes)
                            {
                                string strFileName = node.Attributes["FileName"].Value;
                                string tenderName = node.Attributes["TenderName"].Value;
                                string arcPath = Path.Combine(rootFolder, "BiaoShu\\" + tenderName);
                                // The copy keeps the archive's extension but takes its base name
                                // from CommonBLL.GetRealFileName applied to FileName.
                                string fileCopyFullName = Path.Combine(techFolder, CommonBLL.GetRealFileName(strFileName) + Path.GetExtension(arcPath));
                                // Entries whose source resolves outside BiaoShu, or whose target
                                // leaves 大纲文件, are skipped without a message.
                                if (!IsPathInFolder(arcPath, Path.Combine(rootFolder, "BiaoShu")) || !IsPathInFolder(fileCopyFullName, techFolder))
                                {
                                    continue;
                                }
                                // File.Copy without overwrite throws if the target exists, so an
                                // earlier copy is deleted first; each opening of the form
                                // therefore refreshes the copies.
                                if (File.Exists(fileCopyFullName))
                                {
                                    File.Delete(fileCopyFullName);
                                }
                                File.Copy(arcPath, fileCopyFullName);
                                // Tag holds the copy's full path, which NodeMouseClick uses to
                                // open PDFs.
                                AddTreeNode(strFileName, strFileName, fileCopyFullName, 5, 0, techRootNode);
                            }
                        }
                    }

                    string strXPath = string.Format("TBFiles[@Xh={0}]", i);
                    XmlNode tbNode = biaoShuNode.SelectSingleNode(strXPath);
                    if (tbNode == null)
                    {
                        continue;
                    }
                    //处理投标技术文件
                    string tbTenderName = tbNode.Attributes["TenderName"].Value;
                    string tbArcPath = Path.Combine(rootFolder, "BiaoShu\\" + tbTenderName);
                    // Main entries are copied straight into the TB file's directory under their
                    // TenderName, e.g. BiaoShu\a.pdf becomes a.pdf beside the TB file.
                    string tbFileCopyFullName = Path.Combine(rootFolder, tbTenderName);
                    if (!IsPathInFolder(tbArcPath, Path.Combine(rootFolder, "BiaoShu")) || !IsPathInFolder(tbFileCopyFullName, rootFolder))
                    {
                        continue;
                    }
                    //如果存在则删除
                    if (File.Exists(tbFileCopyFullName))
                    {
                        File.Delete(tbFileCopyFullName);
                    }
                    File.Copy(tbArcPath, tbFileCopyFullName);
                    // Shown without extension, while Name keeps it and Tag holds the full path.
                    AddTreeNode(Path.GetFileName(tbFileCopyFullName), Path.GetFileNameWithoutExtension(tbFileCopyFullName), tbFileCopyFullName, 5, 0, null);

                }
                catch
                {
                    // Any exception, such as a missing attribute or an absent source file, is
                    // reported and the loop moves on to the next Xh.
                    MessageBox.Show("出现异常");
                }
            }
            GC.Collect();//垃圾回收机制
        }

        /// <summary>
        /// 判断路径是否位于指定目录之下
        /// </summary>
        private static bool IsPathInFolder(string path, string folder)
        {
            // Both sides are made absolute, resolving '..', and the base gets exactly one trailing
            // separator so a sibling like BiaoShuX cannot match. E.g. folder C:\p\BiaoShu gives
            // C:\p\BiaoShu\; path C:\p\BiaoShu\..\x.pdf becomes C:\p\x.pdf and fails, while
            // C:\p\BiaoShu\y.pdf passes. An empty folder means the current directory, and the
            // comparison ignores case.
            string fullPath = Path.GetFullPath(path);
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 计算下级目录的数量
        /// </summary>
        /// <param name="sgzzsjNodes"></param>
        /// <param name="fileCatalog"></param>
        /// <returns></returns>
        private int GetChildCatalogCount(XmlNodeList sgzzsjNodes, string fileCatalog, List<XmlNode> childNodeList)
        {
            // Counts nodes whose FileCatalog starts with fileCatalog followed by '.', appending
            // each to childNodeList, which is not cleared first; e.g. "施工组织设计-01" matches
            // "施工组织设计-01.01" and deeper "-01.01.02", but not "施工组织设计-010".
            int iCount = 0;
            foreach (XmlNode sgzzsjNode in sgzzsjNodes)
            {
                string nodeFileCatalog = sgzzsjNode.Attributes["FileCatalog"].Value;//施工组织设计-01.01
                if (nodeFileCatalog.IndexOf(fileCatalog + ".") == 0)
                {
                    childNodeList.Add(sgzzsjNode);
                    iCount++;
                }
            }
            return iCount;
        }

        private void FrmTBDetail_Shown(object sender, EventArgs e)
        {
            // Drops TopMost once the form is shown, then loads the info page; its
            // DocumentCompleted handler does the page setup.
            this.TopMost = false;

            string strURL = FileBLL.GetTBDstUrlPath("投标文件基本信息.html");
            WebMain.Navigate(strURL);
        }

        /// <summary>
        /// 添加树节点，并指定其位置,Tag属性体现其链接地址
        /// </summary>
        /// <param name="name">显示的名称</param>
        /// <param name="text">TreeNode的Text属性</param>
        /// <param name="tag">TreeNode的Tag属性，体现其连接地址</param>
        /// <param name="imageIndex"></param>
        /// <param name="selectedImageIndex"></param>
        /// <param name="parentNode"></param>
        TreeNode AddTreeNode(string name, string text, string tag, int imageIndex, int selectedImageIndex, TreeNode parentNode)
        {
            TreeNode childNode = new TreeNode();
            childNode.Name = name;
            childNode.Text = text;
            childNode.Tag = tag;
            childNode.ImageIndex = imageIndex;
            childNode.SelectedImageIndex = selectedImageIndex;

            // A null parent makes a top-level node.
            if (parentNode == null)
            {
                this.tvwTBFile.Nodes.Add(childNode);
            }
            else
            {
                parentNode.Nodes.Add(childNode);
            }
            return childNode;
        }


        #region TreeView点击事件

        private void tvwTBFile_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Clearing the selection means a later click on the collapsed node raises AfterSelect
            // again and re-expands it.
            isExpandOrCollapse = true;
            ((TreeView)sender).SelectedNode = null;

        }
        /// <summary>
        /// 如果这个节点没有展开，则设置该节点展开，如果已经展开，设置该节点为展开状态
        /// </summary>
        private void tvwTBFile_AfterExpand(object sender, TreeViewEventArgs e)
        {
            isExpandOrCollapse = true;
            ((TreeView)sender).SelectedNode = e.Node;
        }

        private void tvwTBFile_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a node with children expands it, which raises AfterExpand and sets
            // isExpandOrCollapse.
            if (e.Node.Nodes.Count > 0)
            {
                e.Node.Expand();
            }

        }


        /// <summary>
        /// 点击PDF节点查看PDF文件，点击基本信息节点打开基本信息页面
        /// </summary>
        private void tvwTBFile_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // After an expand or collapse one click is swallowed; otherwise the node's Tag decides
            // what opens.
            if (isExpandOrCollapse)
            {
                isExpandOrCollapse = false;
            }
            else
            {

                isExpandOrCollapse = false;

                //pdf文件
                string tag = e.Node.Tag.ToString();
                // The match is case-sensitive, so a tag ending in ".PDF" does nothing; only tags
                // containing ".pdf" reach OnViewPDF.
                if (tag.IndexOf(".pdf") > 0)
                {
                    OnViewPDF(tag);
                }

                // Only the 基本信息 node carries this exact tag; folder nodes carry an empty tag and
                // open nothing.
                if (tag == "投标文件基本信息.html")
                {
                    string strURL = FileBLL.GetTBDstUrlPath(tag);
                    WebMain.Navigate(strURL);
                }
            }
        }
        #endregion

        /// <summary>
        /// 查看PDF文件
        /// </summary>
        /// <param name="strPdf">文件路径</param>
        private void OnViewPDF(string strPdf)
        {
            if (string.IsNullOrEmpty(strPdf))
                return;
            // A path whose file no longer exists is ignored without a message.
            if (File.Exists(strPdf))
            {
                // The viewer is modal and is disposed when it closes.
                using (FrmSign frm = new FrmSign())
                {
                    frm.SetViewOnlyPdf(strPdf);
                    frm.ShowDialog(this);
                }
            }
        }

        private void WebMain_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Frames raise their own DocumentCompleted; comparing URLs keeps only the top
            // document's event.
            if (e.Url.ToString() != WebMain.Url.ToString())
                return;
            if (WebMain.ReadyState != WebBrowserReadyState.Complete)
                return;
            g_htmlDoc = WebMain.Document;
            HtmlElement webBtnClose = g_htmlDoc.All["ACAD_Btn"];
            // Pages without ACAD_Btn get no hook and no data.
            if (webBtnClose != null)
            {
                g_WebBtnClose = webBtnClose;
                // The handler is attached on each completed load, since every navigation brings a
                // new element.
                webBtnClose.Click += new HtmlElementEventHandler(HtmlBtnClose_Click);
                //指定网站右上角关闭按钮

                webBtnClose.SetAttribute("value", "ACAD_Btn_Catch");
                //网站工具栏关闭按钮
                g_Text_AcadCmd = g_htmlDoc.All["ACAD_Cmd"];
                g_Text_AcadTxt = g_htmlDoc.All["ACAD_Txt"];


                // Data goes into ACAD_Txt and the command "initdata" into ACAD_Cmd, then
                // OnNetDialog is invoked so the page can read both.
                string strJson = SerialValueFromXml();//基本信息中的电子签章初始化信息
                g_Text_AcadTxt.SetAttribute("value", strJson);
                g_Text_AcadCmd.SetAttribute("value", "initdata");
                g_htmlDoc.InvokeScript("OnNetDialog");
                OnUrlPageLoad(g_htmlDoc.Url.ToString());
            }
        }
        /// <summary>
        /// 点击网页按钮
        ///   关闭按钮[web左上角按钮]
        /// </summary>
        private void HtmlBtnClose_Click(object sender, HtmlElementEventArgs Args)
        {
            g_htmlDoc = WebMain.Document;
            // Lowercased so the URL checks ignore case; doc/mainfrm.aspx is tested first because
            // it also contains mainfrm.aspx.
            string strUrl = g_htmlDoc.Url.ToString().ToLower();
            if (strUrl.IndexOf("doc/mainfrm.aspx") > 0)//打操作文档页面中时
            {

            }
            else if (strUrl.IndexOf("mainfrm.aspx") > 0)//在CAD页面中时
            {
                // On other mainfrm.aspx pages the inputs live in the banner frame, so lookups
                // switch to that document when the frame exists.
                if (null != g_htmlDoc.Window.Frames["banner"])
                    g_htmlDoc = g_htmlDoc.Window.Frames["banner"].Document;//切换到banner标签文档，才能获取操作到操作按钮                
            }
            g_Text_AcadCmd = g_htmlDoc.All["ACAD_Cmd"];
            g_Text_AcadTxt = g_htmlDoc.All["ACAD_Txt"];
            string strCmd = string.Empty;
            string strText = string.Empty;
            // If either hidden input is missing, the click is ignored.
            if (null == g_Text_AcadTxt || null == g_Text_AcadCmd)
                return;
            strCmd = g_Text_AcadCmd.GetAttribute("value");
            strText = g_Text_AcadTxt.GetAttribute("value");

            // Only onexportpdf acts; onopenproject and every other command do nothing.
            switch (strCmd.ToLower())
            {
                case "onopenproject":
                    {
                        break;
                    }
                case "onexportpdf":
                    {
                        // The page's text becomes the name of the export subfolder.
                        OnExportPDF(strText);
                        break;
                    }

                default:
                    break;
            }


        }
        /// <summary>
        /// 根据访问的html页面进行处理
        /// </summary>
        /// <param name="strUrl">当前html访问地址</param>
        private void OnUrlPageLoad(string strUrl)
        {
            if (strUrl.IndexOf("投标文件基本信息.html") > 0)
            {
            }
        }

        /// <summary>
        /// 将基本信息中获取电子签章的项目信息序列化为json
        /// </summary>
        /// <returns></returns>
        private string SerialValueFromXml()
        {
            // Builds a DataTable of Name/Value rows: six fixed labels mapped to root attributes,
            // then one row per TBInfo node.
            ArrayList name_List = new ArrayList();//字段方式存储json串
            ArrayList value_List = new ArrayList();
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Value", typeof(string));
            XmlDocument doc = new XmlDocument();
            doc.Load(g_strTBPath);
            XmlNode root = doc.DocumentElement;
            if (root != null)
            {
                string[] strNames = new string[] { "项目名称", "标段编号", "标段名称", "招标代理", "建设单位", "投标单位"};                

                string[] strAttributes = new string[] { "XiangMuMC", "BiaoDuanBM", "BiaoDuanMC", "ZhaoBiaoDL", "JianSheDW", "TBDW"};
                
                for (int i = 0; i < strNames.Length; i++)
                {
                    // strNames and strAttributes are paired by index, so both arrays must keep the
                    // same length and order.
                    string strValue = root.Attributes[strAttributes[i]].Value;
                    DataRow dr = dt.NewRow();
                    dr["Name"] = strNames[i];
                    dr["Value"] = strValue;
                    dt.Rows.Add(dr);
                }

                XmlNodeList tbInfoNodes = root.SelectNodes("TBInfo");//投标文件内封页信息
                //加载所有投标文件的内封数据
                if (tbInfoNodes != null && tbInfoNodes.Count > 0)
                {
                    foreach (XmlNode tbInfoNode in tbInfoNodes)
                    {
                        string strKeyExt = tbInfoNode.Attributes["KeyExt"].Value;
                        string strKey = tbInfoNode.Attributes["Key"].Value;
                        // A non-empty KeyExt is appended in full-width brackets, e.g. Key "A" and
                        // KeyExt "B" give "A（B）".
                        if (!string.IsNullOrEmpty(strKeyExt))
                        {
                            strKey = strKey + "（" + strKeyExt + "）";
                        }
                       
                        string strValue = tbInfoNode.Attributes["Value"].Value;
                        DataRow dr = dt.NewRow();
                        dr["Name"] = strKey;
                        dr["Value"] = strValue;
                        dt.Rows.Add(dr);                        
                    }
                }
            }


            // Newtonsoft serialises a DataTable as an array of objects keyed by column, e.g.
            // [{"Name":"项目名称","Value":"..."}].
            string strResult = JsonConvert.SerializeObject(dt);

            name_List.Add("加密锁信息");//将添加的信息存储到这两个集合中
            value_List.Add(strResult);

            StringBuilder myMessage = new StringBuilder();
            // Each name is joined to its value with \b and pairs are separated by \f; with the
            // single pair here the result is "加密锁信息", then \b, then the JSON.
            for (int i = 0; i < name_List.Count; i++)
            {
                if (myMessage.Length > 0)
                    myMessage.Append("\f");
                myMessage.Append(name_List[i].ToString()).Append("\b").Append(value_List[i].ToString());
            }
            return myMessage.ToString();
        }
        /// <summary>
        /// 导出pdf文件
        /// </summary>
        /// <param name="dir"></param>
        private void OnExportPDF(string dir)
        {
            string path = Path.GetDirectoryName(g_strTBPath);
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            // Only PDFs directly in the TB file's directory are taken; if none are found, it stops
            // before any dialog.
            FileInfo[] pdfFiles = directoryInfo.GetFiles("*.pdf");
            if (pdfFiles == null || pdfFiles.Length == 0)
            {
                MessageBox.Show("未找到PDF文件，请确认！");
                return;
            }
            this.saveDlg.Filter = "文件(*.*)|*.*";
            if (DialogResult.OK != folderDialog.ShowDialog()) return;
            string savedFolder = folderDialog.SelectedPath;
            // The page-supplied dir becomes a subfolder of the chosen folder, e.g. E:\out and "x"
            // give E:\out\x.
            savedFolder = Path.Combine(savedFolder, dir);

            if (!Directory.Exists(savedFolder)) Directory.CreateDirectory(savedFolder);
            foreach (FileInfo f in pdfFiles)
            {
                string saveFullName = Path.Combine(savedFolder, f.Name);
                // An existing file with the same name is replaced.
                if (File.Exists(saveFullName))
                    File.Delete(saveFullName);
                File.Copy(f.FullName, saveFullName);
            }

            var childs = directoryInfo.GetDirectories();
            foreach (DirectoryInfo d in childs)
            {
                // Every subfolder except BiaoShu, such as 大纲文件, is copied along with the PDFs.
                if (d.Name == "BiaoShu")
                {

                }
                else
                    CommonBLL.CopyFolderTo(d.FullName, Path.Combine(savedFolder, d.Name));
            }
            MessageBox.Show("导出投标PDF文件成功！");
            // Opens the export folder in the shell.
            Process.Start(savedFolder);
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTBDetail));
            this.tvwTBFile = new System.Windows.Forms.TreeView();
            this.imglistTB = new System.Windows.Forms.ImageList(this.components);
            this.WebMain = new System.Windows.Forms.WebBrowser();
            this.saveDlg = new System.Windows.Forms.SaveFileDialog();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // tvwTBFile
            // 
            this.tvwTBFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvwTBFile.ImageIndex = 1;
            this.tvwTBFile.ImageList = this.imglistTB;
            this.tvwTBFile.Location = new System.Drawing.Point(0, 0);
            this.tvwTBFile.Name = "tvwTBFile";
            this.tvwTBFile.SelectedImageIndex = 0;
            this.tvwTBFile.Size = new System.Drawing.Size(250, 512);
            this.tvwTBFile.TabIndex = 0;
            this.tvwTBFile.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvwTBFile_AfterCollapse);
            this.tvwTBFile.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwTBFile_AfterSelect);
            this.tvwTBFile.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwTBFile_NodeMouseClick);
            this.tvwTBFile.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvwTBFile_AfterExpand);
            // 
            // imglistTB
            // 
            this.imglistTB.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglistTB.ImageStream")));
            this.imglistTB.TransparentColor = System.Drawing.Color.Transparent;
            this.imglistTB.Images.SetKeyName(0, "home.gif");
            this.imglistTB.Images.SetKeyName(1, "2.png");
            this.imglistTB.Images.SetKeyName(2, "3.gif");
            this.imglistTB.Images.SetKeyName(3, "4.gif");
            this.imglistTB.Images.SetKeyName(4, "up.gif");
            this.imglistTB.Images.SetKeyName(5, "pdf.gif");
            // 
            // WebMain
            // 
            this.WebMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WebMain.Location = new System.Drawing.Point(250, 0);
            this.WebMain.MinimumSize = new System.Drawing.Size(20, 20);
            this.WebMain.Name = "WebMain";
            this.WebMain.Size = new System.Drawing.Size(716, 512);
            this.WebMain.TabIndex = 2;
            this.WebMain.Url = new System.Uri("", System.UriKind.Relative);
            this.WebMain.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebMain_DocumentCompleted);
            // 
            // FrmTBDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(966, 512);
            this.Controls.Add(this.WebMain);
            this.Controls.Add(this.tvwTBFile);
            this.Name = "FrmTBDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "投标文件详情";
            this.Shown += new System.EventHandler(this.FrmTBDetail_Shown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
