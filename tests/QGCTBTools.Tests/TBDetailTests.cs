/*
 * Tests FrmTBDetail on a bid folder built by MakeBid, reaching private members through the
 * reflection helpers Call and Field. CloseDialogs closes every other visible form on a timer while
 * an action runs and first passes each one to a callback. That stops modal windows from blocking
 * and lets a test inspect what was shown. Tests cover unpacking a zipped bid, the order of the
 * tree nodes, showing a PDF, the basic information text and exporting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using Xunit;
using ZBTools;
using ZBTools.BLL;

namespace QGCTBTools.Tests
{
    /// <summary>Job 9: 查看投标文件 (FrmTBDetail over a TB.xml).</summary>
    public class TBDetailTests
    {
        /// <summary>
        /// Every private member looked up here is an instance member.
        /// </summary>
        const BindingFlags Priv = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// A bid folder: TB.xml, BiaoShu with the Xh 0..12 PDFs (listed in reverse) and an outline PDF,
        /// a TBFilesTech entry whose TenderName leaves BiaoShu, and the PDF it points at outside the bid folder.
        /// The Xh PDFs have ASCII names: the bid zip stores names in GB2312, which Debian's 7z does not read.
        /// </summary>
        static string MakeBid()
        {
            // The bid folder sits inside a per-test case folder so outside.pdf can lie above it;
            // ..\..\outside.pdf resolved from BiaoShu reaches exactly that file.
            string caseDir = Path.Combine(Path.GetTempPath(), "tbdetail_" + Guid.NewGuid().ToString("N"));
            string bid = Path.Combine(caseDir, "bid");
            Directory.CreateDirectory(Path.Combine(bid, "BiaoShu"));
            // One two-page A4 PDF is built and reused for every file, which is why the viewer
            // title shows 2页.
            var builder = new PdfDocumentBuilder();
            builder.AddPage(PageSize.A4);
            builder.AddPage(PageSize.A4);
            byte[] pdf = builder.Build();

            string files = "";
            // Files are written and listed from Xh 12 down to 0, so the expected ascending order
            // shows the tree sorts by Xh rather than document order.
            for (int i = 12; i >= 0; i--)
            {
                File.WriteAllBytes(Path.Combine(bid, "BiaoShu", "f" + i + ".pdf"), pdf);
                files += "<TBFiles Xh='" + i + "' FileName='文件" + i + "' TenderName='f" + i + ".pdf' />";
            }
            File.WriteAllBytes(Path.Combine(bid, "BiaoShu", "大纲1.pdf"), pdf);
            File.WriteAllBytes(Path.Combine(caseDir, "outside.pdf"), pdf);
            File.WriteAllText(Path.Combine(bid, "TB.xml"),
                "<TB XiangMuMC='某项目' BiaoDuanBM='BD-01' BiaoDuanMC='一标段' ZhaoBiaoDL='某代理' JianSheDW='某建设单位' TBDW='某投标单位'>" +
                "<BiaoShu>" + files +
                "<TBFilesTech Xh='1' FileName='监理大纲' TenderName='大纲1.pdf' />" +
                "<TBFilesTech Xh='2' FileName='越界' TenderName='..\\..\\outside.pdf' />" +
                "</BiaoShu>" +
                "<TBInfo Key='投标报价' KeyExt='元' Value='1000' /><TBInfo Key='项目负责人' KeyExt='' Value='张三' />" +
                "</TB>");
            return bid;
        }

        /// <summary>
        /// Runs act while a timer closes every other form that opens (dialogs, message boxes), handing
        /// each to seen first, so nothing modal blocks.
        /// </summary>
        static void CloseDialogs(Form keep, Action act, Action<Form> seen)
        {
            // A WinForms timer ticks on the UI thread, so it still fires while a modal loop
            // started inside act pumps messages.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // The form under test and hidden forms are skipped; setting DialogResult on a
                    // modal form ends its ShowDialog.
                    if (f == keep || !f.Visible) continue;
                    seen(f);
                    f.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            // The timer is disposed even when act throws, so it cannot close dialogs of later
            // tests.
            try { act(); }
            finally { timer.Dispose(); }
        }

        static object Call(object o, string method, params object[] args)
        {
            // Exceptions raised inside the method arrive wrapped in TargetInvocationException.
            return o.GetType().GetMethod(method, Priv).Invoke(o, args);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Priv).GetValue(o);
        }

        [Fact]
        public void OpeningQgcnntfUnpacksItBesideItselfAndListsBasicInfoXhFilesAndOutline()
        {
            string bid = MakeBid();
            string nntf = Path.Combine(Path.GetDirectoryName(bid), "一标段.QGCNNTF");
            // The bid is zipped beside its folder; ShowTBDetail is expected to unpack it into a
            // folder named after the file without its extension.
            new TBBLL().zipTBFile(bid, bid, nntf);
            string unpacked = Path.Combine(Path.GetDirectoryName(bid), "一标段");

            TreeView tree = null;
            // No form is kept, so FrmTBDetail is closed by the timer too; its tree is captured the
            // first time that form is seen.
            CloseDialogs(null, () => new TBFrm().ShowTBDetail(nntf),
                f => tree = tree ?? (f is FrmTBDetail ? Field<TreeView>(f, "tvwTBFile") : null));

            var expected = new List<string> { "基本信息" };
            expected.AddRange(Enumerable.Range(0, 11).Select(i => "f" + i));
            // The outline folder node 大纲文件 is expected between f10 and f11.
            expected.AddRange(new[] { "大纲文件", "f11", "f12" });
            Assert.Equal(expected, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.True(File.Exists(Path.Combine(unpacked, "f7.pdf")));
            // The outline folder holds the outline PDF only: the entry leaving BiaoShu gets no node and no copy.
            Assert.Equal(new[] { "监理大纲" }, tree.Nodes["大纲文件"].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "监理大纲.pdf" }, Directory.GetFiles(Path.Combine(unpacked, "大纲文件")).Select(Path.GetFileName));
        }

        [Fact]
        public void ClickingPdfNodeShowsItInViewer()
        {
            var frm = new FrmTBDetail(Path.Combine(MakeBid(), "TB.xml"));
            TreeView tree = Field<TreeView>(frm, "tvwTBFile");
            string viewer = null;
            // For FrmSign the value recorded is the Text of its axPDFReader control; any other
            // form records its own title, which would fail the assert.
            CloseDialogs(frm, () => Call(frm, "tvwTBFile_NodeMouseClick", tree,
                    new TreeNodeMouseClickEventArgs(tree.Nodes["f3.pdf"], MouseButtons.Left, 1, 0, 0)),
                f => viewer = f is ZBTools.Dlg.FrmSign ? Field<Control>(f, "axPDFReader").Text : f.Text);
            Assert.Equal("f3.pdf（2页）", viewer);
        }

        [Fact]
        public void BasicInfoDataHoldsRootAttributesAndTBInfoRows()
        {
            var frm = new FrmTBDetail(Path.Combine(MakeBid(), "TB.xml"));
            // Entries are separated by form feed and each splits into a title and a JSON array by
            // backspace; exactly one entry is expected.
            string[] entry = ((string)Call(frm, "SerialValueFromXml")).Split('\f').Single().Split('\b');

            Assert.Equal("加密锁信息", entry[0]);
            var rows = JArray.Parse(entry[1]).Select(r => (string)r["Name"] + "=" + (string)r["Value"]).ToArray();
            // Root attributes come first, then TBInfo rows, whose non-empty KeyExt is added to the
            // name in full-width brackets.
            Assert.Equal(new[] { "项目名称=某项目", "标段编号=BD-01", "标段名称=一标段", "招标代理=某代理",
                "建设单位=某建设单位", "投标单位=某投标单位", "投标报价（元）=1000", "项目负责人=张三" }, rows);
        }

        [Fact]
        public void ExportCopiesPdfsAndOutlineFolderButNotBiaoShu()
        {
            string bid = MakeBid();
            var frm = new FrmTBDetail(Path.Combine(bid, "TB.xml"));
            string target = Path.Combine(Path.GetDirectoryName(bid), "export");
            Directory.CreateDirectory(target);
            // Presetting the folder dialog's path supplies the target, since the timer closes that
            // dialog with OK.
            Field<FolderBrowserDialog>(frm, "folderDialog").SelectedPath = target;

            var seen = new List<string>();
            CloseDialogs(frm, () =>
            {
                try { Call(frm, "OnExportPDF", "一标段"); }
                // Opening the folder afterwards is the Windows shell's; Mono has nothing to open it with.
                catch (TargetInvocationException e) when (e.InnerException is Win32Exception) { }
            }, f => seen.Add(f.GetType().Name));

            string outDir = Path.Combine(target, "一标段");
            // The 13 Xh PDFs are copied flat into the folder named by the argument, the outline
            // goes into its own subfolder, and no BiaoShu folder is made.
            Assert.Equal(13, Directory.GetFiles(outDir, "*.pdf").Length);
            Assert.True(File.Exists(Path.Combine(outDir, "大纲文件", "监理大纲.pdf")));
            Assert.False(Directory.Exists(Path.Combine(outDir, "BiaoShu")));
            Assert.Equal(2, seen.Count); // the folder dialog, then the success message
        }
    }
}
