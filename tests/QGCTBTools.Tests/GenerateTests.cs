/*
 * Covers TBBLL's bid file work: it binds the file tree from project.xml, attaches PDFs under the
 * project's temp folder, validates values and attachments, writes TB.xml and builds the sealed
 * bid. xUnit creates a new instance for each test, so the constructor builds a fresh project in a
 * GUID folder. That project holds the template project.xml, a tender envelope under ZBFile, and
 * the parallel names/values lists that validation and generation read by index. Pdf writes minimal
 * one-page PDFs with a chosen number of signature fields to steer the signature checks. Dispose
 * releases the PDF reader and deletes the folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AxiWebPDF;
using DevExpress.XtraNavBar;
using Xunit;
using ZBTools.BLL;
using ZBTools.Model;

namespace QGCTBTools.Tests
{
    /// <summary>投标文件：上传PDF、检查、生成加密投标文件（作业 7、8、10）</summary>
    public class GenerateTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "gen" + Guid.NewGuid().ToString("N"));
        private readonly TBBLL bll = new TBBLL();
        private readonly AxPDFReader axPDF = new AxPDFReader();
        private readonly ProjectModel model;
        /// <summary>
        /// names and values are parallel: values[i] belongs to names[i], and tests find a name with
        /// IndexOf and overwrite the matching value.
        /// </summary>
        private readonly ArrayList names = new ArrayList();
        private readonly ArrayList values = new ArrayList();

        /// <summary>新建工程后的状态：临时目录、project.xml、招标信封、名称/值列表</summary>
        public GenerateTests()
        {
            Directory.CreateDirectory(dir);
            // UpdateProjectModel with the .YQTF path sets ProjectXmlPath and TempDir on the model,
            // which the copy and the folder creation below depend on.
            model = bll.InitProjectModel();
            bll.UpdateProjectModel(model, Path.Combine(dir, "工程.YQTF"));
            File.Copy(FileBLL.GetTBXmlTemplatePath(), model.ProjectXmlPath, true);
            Directory.CreateDirectory(Path.Combine(model.TempDir, "ZBFile"));
            // The envelope repeats the key, section number and section name found in the pairs
            // below.
            File.WriteAllText(Path.Combine(model.TempDir, "ZBFile", "标段.QGCNZF"),
                "<ZBFile><ZBREncryptPublicKey>ZBKEY</ZBREncryptPublicKey><BiaoDuanNo>BD-01</BiaoDuanNo><BiaoDuanName>一标段</BiaoDuanName></ZBFile>");
            // Flattened name/value pairs; 工程Guid and 工程创建时间 come from the model so they match the
            // project just created.
            string[] pairs = {
                "项目名称", "示例项目", "标段编号", "BD-01", "标段名称", "一标段", "招标代理", "代理公司", "招标人名称", "建设单位",
                "招标Guid", "ZB-GUID", "招标人公钥", "ZBKEY", "招标信封版本号", "5.0", "招标文件发售时间", "2024-01-01",
                "投标人名称", "示例监理咨询有限公司", "投标人Guid", "TB-GUID", "投标人是否联合体", "0", "投标单位个数", "1",
                "是否零提供", "0", "是否信用承诺", "否", "保证金缴纳方式", "现金", "保函类型", "", "保证金", "10000",
                "招标文件保证金", "10000", "小写人民币", "900000", "最高投标限价", "1000000", "全过程工程咨询服务期", "365",
                "工程Guid", model.strGuid, "工程创建时间", model.CreateTime.ToString("yyyy-MM-dd HH:mm:ss") };
            // Steps by two, so the array needs an even length or pairs[i + 1] runs past its end.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                names.Add(pairs[i]);
                values.Add(pairs[i + 1]);
            }
        }

        public void Dispose()
        {
            axPDF.Dispose();
            // An IOException from deletion is swallowed so cleanup does not fail a test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>一页的PDF，带 sigFields 个签名域</summary>
        private static byte[] Pdf(int sigFields)
        {
            // Fields are numbered from object 4, after the catalog (1), the pages node (2) and the
            // page (3); for sigFields 2 this gives "4 0 R 5 0 R", listed both as AcroForm fields
            // and as page annotations.
            string refs = string.Join(" ", Enumerable.Range(4, sigFields).Select(i => i + " 0 R"));
            List<string> objs = new List<string> {
                "<< /Type /Catalog /Pages 2 0 R" + (sigFields > 0 ? " /AcroForm << /Fields [" + refs + "] >>" : "") + " >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200]" + (sigFields > 0 ? " /Annots [" + refs + "]" : "") + " >>" };
            for (int i = 0; i < sigFields; i++)
                objs.Add("<< /Type /Annot /Subtype /Widget /FT /Sig /T (Sig" + i + ") /Rect [0 0 10 10] /P 3 0 R >>");
            StringBuilder sb = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                // The offset is taken before the object is appended; the text is ASCII, so the
                // StringBuilder length equals the byte offset the xref table needs.
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            // Entry 0 is the free-list head, so both the table and /Size count objs.Count + 1, and
            // each offset is padded to ten digits.
            sb.Append("xref\n0 ").Append(objs.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objs.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        private TreeView BindTree()
        {
            TreeView tree = new TreeView();
            // Binds from the current project.xml on every call, so node colours reflect files
            // attached since the last bind.
            bll.BindTBFileTree(tree, model.ProjectXmlPath, false, new NavBarGroup("投标文件"), model);
            return tree;
        }

        private static IEnumerable<TreeNode> Items(TreeView tree)
        {
            return tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>());
        }

        /// <summary>如点击投标文件树节点上传：复制到 TempDir\节点名</summary>
        private void AttachAll(TreeView tree)
        {
            foreach (TreeNode node in Items(tree))
            {
                // Node Name is a path relative to TempDir such as BiaoShu\投标函及投标函附录.pdf; nodes
                // whose name contains 投标函 get a PDF with two signature fields and the rest get
                // none.
                string pdfPath = Path.Combine(model.TempDir, node.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(pdfPath));
                File.WriteAllBytes(pdfPath, Pdf(node.Name.Contains("投标函") ? 2 : 0));
            }
        }

        private ArrayList[] Validate()
        {
            ArrayList n = new ArrayList(), u = new ArrayList(), e = new ArrayList(), t = new ArrayList(), c = new ArrayList();
            // ValidateCustomPage fills five lists by ref; the first, fourth and fifth are returned
            // as item name, level and message, which the tests pair up by index.
            bll.ValidateCustomPage(model, names, values, ref n, ref u, ref e, ref t, ref c, true, axPDF);
            return new[] { n, t, c };
        }

        [Fact]
        public void ValidateCustomPage_ListsMissingValueMissingPdfAndTooFewSignatures()
        {
            // From a fully attached project, the test introduces an empty value, two missing PDFs
            // (one reported as 错误, one as 警告) and a bid letter with one signature field instead of
            // two.
            AttachAll(BindTree());
            values[names.IndexOf("招标文件发售时间")] = "";
            File.Delete(Path.Combine(model.TempDir, "BiaoShu", "投标保证金.pdf"));
            File.Delete(Path.Combine(model.TempDir, "BiaoShu", "其他资料.pdf"));
            File.WriteAllBytes(Path.Combine(model.TempDir, "BiaoShu", "投标函及投标函附录.pdf"), Pdf(1));
            // An item without a pdf attribute has nothing to check.
            XmlDocument doc = new XmlDocument();
            // An item with only a name attribute is appended to the file tree; the expected list
            // has no entry for it.
            doc.Load(model.ProjectXmlPath);
            ((XmlElement)doc.SelectSingleNode("lantenia/filetree").AppendChild(doc.CreateElement("item"))).SetAttribute("name", "说明");
            doc.Save(model.ProjectXmlPath);

            ArrayList[] r = Validate();
            // Rows are joined as name|level|message; the value error comes first, then the
            // attachment entries in the tree's numbering 1, 5, 11.
            string[] entries = Enumerable.Range(0, r[0].Count).Select(i => r[0][i] + "|" + r[1][i] + "|" + r[2][i]).ToArray();
            Assert.Equal(new[] {
                "招标文件发售时间|错误|招标文件发售时间不能为空",
                "1．投标函及投标函附录|错误|必须包含单位公章和法人章！",
                "5．投标保证金|错误|未上传附件！",
                "11．其他资料|警告|未上传附件！" }, entries);

            // With no signature field at all, the message changes from the seal requirement to
            // 未进行签章！.
            File.WriteAllBytes(Path.Combine(model.TempDir, "BiaoShu", "投标函及投标函附录.pdf"), Pdf(0));
            Assert.Contains("未进行签章！", Validate()[2].Cast<string>());
        }

        [Fact]
        public void AttachedProject_ValidatesAndGeneratesSealedBidThatDecryptsToTheZipCopy()
        {
            TreeView tree = BindTree();
            // 未上传的节点须看得见（不透明）
            Assert.All(Items(tree), n => Assert.Equal(255, n.ForeColor.A));
            // Before attaching, every node is opaque and none is green; after attaching and
            // rebinding, all are green.
            Assert.DoesNotContain(Items(tree), n => n.ForeColor == System.Drawing.Color.Green);
            AttachAll(tree);
            tree = BindTree();
            Assert.All(Items(tree), n => Assert.Equal(System.Drawing.Color.Green, n.ForeColor));

            Assert.Empty(Validate()[0]);
            // An empty string means success; TB.xml then lies in TempDir with 11 TBFiles entries
            // and one TBFilesTech entry for this template.
            Assert.Equal("", bll.ValidateTBXml(names, values, model, new string[0], 0, axPDF));
            XmlDocument tbXml = new XmlDocument();
            tbXml.Load(Path.Combine(model.TempDir, "TB.xml"));
            Assert.Equal(11, tbXml.SelectNodes("XiangMuInfo/BiaoShu/TBFiles").Count);
            Assert.Equal(1, tbXml.SelectNodes("XiangMuInfo/BiaoShu/TBFilesTech").Count);
            // The plain zip lands as 一标段.QGCNNTF and the sealed XML as 一标段.QGCNTF in the folder of
            // the .YQTF.
            Assert.True(bll.generateTBFileNew(names, values, model, 0));

            byte[] zip = File.ReadAllBytes(Path.Combine(dir, "一标段.QGCNNTF"));
            XmlDocument tb = new XmlDocument();
            tb.Load(Path.Combine(dir, "一标段.QGCNTF"));
            XmlElement root = tb.DocumentElement;
            CryptoKitLib.CryptoAgent enc = UsbKeyBLL.GetEnCryptSC(0);
            // The digital envelope is opened with the agent from GetEnCryptSC(0) to get the 3DES
            // key info; decrypting the Cryptograph payload with it must give back the .QGCNNTF
            // bytes exactly.
            string keyInfo = enc.DecryptMsgCMSEnvelope(root["DigitalEnvelope"].InnerText);
            string cipher = Path.Combine(dir, "c.enc"), plain = Path.Combine(dir, "c.zip");
            File.WriteAllBytes(cipher, Convert.FromBase64String(root["Cryptograph"].InnerText));
            Assert.True(enc.SymDecryptFile(cipher, "3DES", keyInfo, plain));
            Assert.Equal(zip, File.ReadAllBytes(plain));

            // The signature is checked against the certificate embedded in TBRPublicKey, as an RSA
            // SHA1 signature over the zip bytes.
            var signCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(root["TBRPublicKey"].InnerText));
            var rsa = (System.Security.Cryptography.RSACryptoServiceProvider)signCert.PublicKey.Key;
            Assert.True(rsa.VerifyData(zip, "SHA1", Convert.FromBase64String(root["TBFileDigitalSignal"].InnerText)));
            Assert.Equal("BD-01", root["BiaoDuanNo"].InnerText);

            // Entry names are stored in GB2312, so the zip is read with that encoding for the
            // Chinese names to match; the names use forward slashes.
            using (Ionic.Zip.ZipFile z = Ionic.Zip.ZipFile.Read(new MemoryStream(zip), new Ionic.Zip.ReadOptions { Encoding = Encoding.GetEncoding("GB2312") }))
            {
                string[] entries = z.Entries.Select(en => en.FileName).ToArray();
                Assert.Contains("TB.xml", entries);
                Assert.Contains("BiaoShu/投标函及投标函附录.pdf", entries);
                Assert.Contains("BiaoShu/全过程工程咨询服务实施方案.pdf", entries);
            }
        }
        [Fact]
        public void Readers_AnswerFromTheProjectFolder()
        {
            File.WriteAllText(Path.Combine(model.TempDir, "PBZB.xml"), "<XiangMuInfo XiangMuMC=\"示例项目\" BiaoDuanBM=\"BD-01\"><BiaoShu><ZBInfo>"
                + "<ZBInfoMx BookMarkName=\"服务期\" MarkValue=\"365\" /><ZBInfoMx BookMarkName=\"其他\" MarkValue=\"x\" /></ZBInfo></BiaoShu></XiangMuInfo>");
            // Only the marks the reader keeps appear after the root attributes: 服务期 is listed, 其他
            // is not.
            Assert.Equal("[{\"Name\":\"项目名称\",\"Value\":\"示例项目\"},{\"Name\":\"标段编号\",\"Value\":\"BD-01\"},{\"Name\":\"服务期\",\"Value\":\"365\"}]",
                bll.GetZBBaseInfoJson(model.TempDir));

            // IsZBHasJJBFile turns true once a .enzf file exists under QDFile; QDFile is not
            // created here, so the project setup must already have made it.
            Assert.False(bll.IsZBHasJJBFile(model));
            File.WriteAllText(Path.Combine(model.TempDir, "QDFile", "zb.enzf"), "<JingJiBiao />");
            Assert.True(bll.IsZBHasJJBFile(model));
            File.WriteAllText(Path.Combine(model.TempDir, "QDFile", "tb.entf"), "<TouBiao><TouBiaoXx Tbzj=\"880000\" /></TouBiao>");
            // GetTBQdTbzj returns the Tbzj attribute of TouBiaoXx from the .entf file.
            Assert.Equal("880000", bll.GetTBQdTbzj(model));

            // Each selected row becomes a Rows element under root.
            Assert.Equal("甲", bll.DeserializeTBSelectedRow("[{\"Name\":\"甲\",\"isSelect\":\"true\"}]").SelectSingleNode("root/Rows/Name").InnerText);
            Assert.True(bll.IsOnlineVersion("1.0"));

            string pdf = Path.Combine(dir, "sign.pdf");
            File.WriteAllBytes(pdf, Pdf(2));
            int count = 0;
            // The field count comes back through the ref argument: the two-field PDF gives 2.
            Assert.True(bll.IsSignPDF(pdf, axPDF, ref count));
            Assert.Equal(2, count);
            Assert.True(PDFHelper.IsPdfFileOk(axPDF, pdf));
            File.WriteAllText(pdf, "not a pdf");
            Assert.False(PDFHelper.IsPdfFileOk(axPDF, pdf));

            // The returned string is handed to DecryptFile_3DES with the same passphrase, which
            // must restore identical bytes.
            string cipher = bll.RSAEncryptByEpointCa(model.ProjectXmlPath, "口令");
            Assert.True(new EpointCaDotNet.ComFunction().DecryptFile_3DES(cipher, Path.Combine(dir, "back.xml"), "口令"));
            Assert.Equal(File.ReadAllBytes(model.ProjectXmlPath), File.ReadAllBytes(Path.Combine(dir, "back.xml")));
        }

        [Fact]
        public void TreeHelpers_SelectColourAndRemoveNodes()
        {
            TreeView tree = BindTree();
            // The node is looked up by the key 投标保证金.html and selected; its visible text is
            // 5．投标保证金.
            bll.SetSelectNode(tree, "投标保证金.html");
            Assert.Equal("5．投标保证金", tree.SelectedNode.Text);

            // Only the listed top-level group is recoloured; 商务部分 stays black, and RemoveTreeNode
            // then drops the listed group by its text.
            bll.DisableTreeNode(tree, new List<string> { "技术部分" }, System.Drawing.Color.Gray);
            Assert.Equal(new[] { System.Drawing.Color.Black, System.Drawing.Color.Gray }, tree.Nodes.Cast<TreeNode>().Select(n => n.ForeColor));
            bll.RemoveTreeNode(tree, new List<string> { "技术部分" });
            Assert.Equal(new[] { "商务部分" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }
    }
}
