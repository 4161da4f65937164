/*
 * Tests for creating, clarifying and reopening a bid project through the main form TBFrm and the
 * business class TBBLL. MakeTenderFile writes a tender or clarification file with a zipped
 * PBZB.xml inside. AddNewTBProject turns that file into a project file plus a working folder.
 * ProjectValue then reads the saved items back from the project file. The Field and Call helpers
 * use reflection to reach the form's non-public controls and handlers, so tests can drive the form
 * without showing it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using Xunit;
using ZBTools;
using ZBTools.BLL;

namespace QGCTBTools.Tests
{
    /// <summary>新建工程、答疑、打开工程：经主窗体 TBFrm 的方法。</summary>
    [Collection("TBProjectSummary")]
    public class TBProjectTests
    {
        /// <summary>
        /// Each call returns a new folder under the system temp path with a GUID suffix, so tests
        /// never share project files; nothing here deletes it.
        /// </summary>
        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>招标(.QGCNZF)或答疑(.QGCNCF)文件：其 ZBFileContent/DYFileContent 是含 PBZB.xml 的 zip 的 base64。</summary>
        internal static string MakeTenderFile(string dir, string fileName, string kind, string biaoDuanNo, string maxPrice)
        {
            // The ZBInfo entries carry the values the project reads; maxPrice becomes 最高投标限价, so a
            // clarification built with another price shows whether values are replaced.
            string pbzb = "<PBZB JianSheDW=\"示例建设单位\" ZhaoBiaoDL=\"示例招标代理\" XiangMuMC=\"示例项目\" ProjectType=\"监理企业\"><BiaoShu><ZBInfo>"
                + Mx("开标时间", "2027-01-10T09:30:00") + Mx("需要缴纳的保证金", "10000") + Mx("最高投标限价", maxPrice)
                + Mx("招标方式", "公开招标") + Mx("招标文件发售时间", "2026-12-01") + Mx("是否接受联合体投标", "否")
                + "</ZBInfo><PFMethod><PBBFSet IsAllowZGYS=\"0\" /></PFMethod></BiaoShu></PBZB>";
            string content;
            // The zip is saved into memory and base64-encoded, so the archive travels inside the
            // XML text.
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddEntry("PBZB.xml", Encoding.UTF8.GetBytes(pbzb));
                    zip.Save(ms);
                }
                content = Convert.ToBase64String(ms.ToArray());
            }
            // Element names take kind as a prefix, e.g. kind "DY" gives DYFile, DYGuid and
            // DYFileContent; biaoDuanNo is the section number later compared between tender and
            // clarification files.
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><" + kind + "File>"
                + "<" + kind + "Guid>" + Guid.NewGuid() + "</" + kind + "Guid><UserIdentifier>ZB001</UserIdentifier>"
                + "<ZBRPublicKey>pk</ZBRPublicKey><ZBREncryptPublicKey>epk</ZBREncryptPublicKey>"
                + "<" + kind + "FileDigitalSignal>sig</" + kind + "FileDigitalSignal><BiaoDuanNo>" + biaoDuanNo + "</BiaoDuanNo>"
                + "<BiaoDuanName>示例标段</BiaoDuanName><CreateData>2026-12-01 10:00:00</CreateData><UnitName>示例建设单位</UnitName>"
                + "<Version>4.0</Version><SoftName>示例</SoftName><" + kind + "FileContent>" + content + "</" + kind + "FileContent></" + kind + "File>";
            string path = Path.Combine(dir, fileName);
            File.WriteAllText(path, xml);
            return path;
        }

        private static string Mx(string name, string value)
        {
            // Name and value go into the attribute text as given, with no escaping.
            return "<ZBInfoMx BookMarkName=\"" + name + "\" MarkValue=\"" + value + "\" />";
        }

        internal static T Field<T>(object obj, string name)
        {
            // Looks up a non-public instance field on the runtime type, letting tests inspect the
            // form's controls; an unknown name ends in an exception.
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        internal static void Call(object obj, string method, params object[] args)
        {
            // Invokes a non-public instance method such as an event handler, with args passed in
            // order.
            obj.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, args);
        }

        internal static string ProjectValue(string tbFile, string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(tbFile);
            // Matches an item child of the root by its name attribute; returns null when none
            // matches, so a missing key asserts as null instead of throwing.
            XmlNode item = doc.DocumentElement.SelectSingleNode("item[@name='" + name + "']");
            return item == null ? null : item.Attributes["value"].Value;
        }

        [Fact]
        public void NewProjectFromTenderFile_SavesProjectWorkFolderTreesAndRecentEntry()
        {
            string dir = NewDir();
            string zbFile = MakeTenderFile(dir, "T01.QGCNZF", "ZB", "BD-001", "500000");
            string tbFile = Path.Combine(dir, "T01_投标.YQTF");
            TBFrm frm = new TBFrm();

            frm.AddNewTBProject(zbFile, tbFile);

            // The working folder sits beside the project file, named from its file name without
            // extension plus "ydtbtmp~": "T01_投标" gives "T01_投标ydtbtmp~".
            string tempDir = Path.Combine(dir, "T01_投标ydtbtmp~");
            Assert.True(File.Exists(Path.Combine(tempDir, "ZBFile", "PBZB.xml")));
            Assert.True(File.Exists(Path.Combine(tempDir, "project.xml")));
            Assert.Equal("BD-001", ProjectValue(tbFile, "标段编号"));
            Assert.Equal("500000", ProjectValue(tbFile, "最高投标限价"));
            Assert.False(string.IsNullOrEmpty(ProjectValue(tbFile, "工程Guid")));
            Assert.True(Field<TreeView>(frm, "tvwTBFile").Nodes.Count > 0);
            Assert.Equal("企业信息", Field<TreeView>(frm, "tvwQyInfo").Nodes[0].Text);
            // The recent-projects summary is shared state, which is why the class joins the
            // "TBProjectSummary" collection; xUnit does not run tests of one collection in
            // parallel.
            Assert.Contains(Path.GetFileNameWithoutExtension(tbFile), new TBBLL().GetTBProjectSummaryJson());
        }

        [Fact]
        public void Clarification_WithSameSectionReplacesValues_WithOtherSectionIsRefused()
        {
            string dir = NewDir();
            string tbFile = Path.Combine(dir, "T02.YQTF");
            TBFrm frm = new TBFrm();
            frm.AddNewTBProject(MakeTenderFile(dir, "T02.QGCNZF", "ZB", "BD-002", "500000"), tbFile);

            // A clarification for the same section BD-002 lowers the limit to 480000, and the
            // project file must show the new value.
            frm.AddDayi(MakeTenderFile(dir, "T02_1.QGCNCF", "DY", "BD-002", "480000"));
            Assert.Equal("480000", ProjectValue(tbFile, "最高投标限价"));

            ArrayList names = new ArrayList(), values = new ArrayList(), ctlg = new ArrayList();
            string errorMsg = "";
            // Called directly with the expected section BD-002 as last argument; a file for BD-999
            // must return false, set the message and leave names empty.
            bool loaded = new TBBLL().loadDYFile(Path.Combine(dir, "T02ydtbtmp~"), MakeTenderFile(dir, "X_1.QGCNCF", "DY", "BD-999", "1"),
                ref names, ref values, ref ctlg, ref errorMsg, "BD-002");
            Assert.False(loaded);
            Assert.Equal("该答疑文件的标段编号与招标文件中的标段编号不同！", errorMsg);
            Assert.Empty(names);
        }

        [Fact]
        public void OpenProject_ByArgumentAndRecentList_RestoresValuesAndTrees_GridEditIsSaved_RemovedEntryLeavesList()
        {
            string dir = NewDir();
            string tbFile = Path.Combine(dir, "T03.YQTF");
            new TBFrm().AddNewTBProject(MakeTenderFile(dir, "T03.QGCNZF", "ZB", "BD-003", "500000"), tbFile);

            // 启动参数 .YQTF：窗体显示时打开该工程
            TBFrm frm = new TBFrm();
            frm.g_strStartFile = tbFile;
            // Invoking the Shown handler stands in for showing the form; g_strStartFile must be
            // set before it runs.
            Call(frm, "TBFrm_Shown", frm, EventArgs.Empty);
            Assert.True(Field<TreeView>(frm, "tvwTBFile").Nodes.Count > 0);
            DataGridView grid = Field<DataGridView>(frm, "gridValues");
            // Column 0 of the grid holds the item name, column 1 its value.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "最高投标限价");
            Assert.Equal("500000", row.Cells[1].Value);

            // 值列表中修改的值保存到工程文件
            row.Cells[1].Value = "450000";
            // Setting the cell changes only the grid; the end-edit handler is what writes the
            // value to the project file.
            Call(frm, "gridValues_CellEndEdit", grid, new DataGridViewCellEventArgs(1, row.Index));
            Assert.Equal("450000", ProjectValue(tbFile, "最高投标限价"));

            // 最近工程菜单：打开、移除
            TBFrm frm2 = new TBFrm();
            ToolStripMenuItem menuOpen = Field<ToolStripMenuItem>(frm2, "menuOpenProject");
            // The handler rebuilds the recent-projects list, so it runs again before the second
            // lookup; in each entry, sub-item 0 opens the project and sub-item 1 removes it.
            Call(frm2, "menuOpenProject_DropDownOpening", menuOpen, EventArgs.Empty);
            ToolStripMenuItem recent = menuOpen.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.Contains(tbFile));
            recent.DropDownItems[0].PerformClick();
            Assert.Equal("450000", Field<DataGridView>(frm2, "gridValues").Rows.Cast<DataGridViewRow>()
                .First(r => (string)r.Cells[0].Value == "最高投标限价").Cells[1].Value);
            Call(frm2, "menuOpenProject_DropDownOpening", menuOpen, EventArgs.Empty);
            menuOpen.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.Contains(tbFile)).DropDownItems[1].PerformClick();
            Assert.DoesNotContain(tbFile, new TBBLL().GetTBProjectSummaryJson());
        }
    }
}
