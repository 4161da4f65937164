/*
 * Checks the company data lookups of TBBLL and of the main window TBFrm against a
 * StubServer.Server on port 18080 that reads Data/companies.xml from the test output folder. xUnit
 * creates one StubServerFixture for the whole class through IClassFixture, and the test
 * constructor restarts it on the default data file each time, so a test that swaps the data or
 * stops the server does not affect the next one. The window tests build a temporary project, open
 * it in TBFrm and fire tree node clicks through reflection. After the using block ends, they read
 * the values back from the .YQTF file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZBTools;
using ZBTools.BLL;

namespace QGCTBTools.Tests
{
    /// <summary>Runs the stand-in server (stubs/Server) on 127.0.0.1:18080, the port of src/app.config.</summary>
    public class StubServerFixture : IDisposable
    {
        /// <summary>
        /// Resolved from the AppDomain base directory, so companies.xml must be copied to a Data
        /// folder in the test output; tests needing other data save an edited copy elsewhere and
        /// pass that path to Restart.
        /// </summary>
        public static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "companies.xml");
        /// <summary>
        /// Null while stopped, which lets Stop run twice, or Dispose run after a test has already
        /// stopped the server, without touching a dead instance.
        /// </summary>
        private StubServer.Server server;

        public StubServerFixture()
        {
            Restart(DataFile);
        }

        public void Restart(string dataFile)
        {
            // The old server is stopped before a new one is built on the same port, since two
            // listeners cannot both bind 18080.
            Stop();
            server = new StubServer.Server(18080, dataFile);
            server.Start();
        }

        public void Stop()
        {
            if (server != null) server.Stop();
            server = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }

    public class CompanyDataTests : IClassFixture<StubServerFixture>
    {
        private readonly StubServerFixture fixture;

        public CompanyDataTests(StubServerFixture fixture)
        {
            this.fixture = fixture;
            // The fixture object is shared by every test but this constructor runs once per test,
            // so each test starts with the default data and a running server even after the error
            // test swapped the file and stopped it.
            fixture.Restart(StubServerFixture.DataFile);
        }

        /// <summary>A project of a 监理企业 with the electronic nodes (是否零提供=1), opened in the main window.</summary>
        private static TBFrm OpenProject(out string yqtf)
        {
            // A GUID-named folder keeps runs apart; the working folder is the project's base name
            // plus ydtbtmp~ and gets the shipped template as project.xml.
            string dir = Path.Combine(Path.GetTempPath(), "company-" + Guid.NewGuid().ToString("N"));
            yqtf = Path.Combine(dir, "示例工程.YQTF");
            Directory.CreateDirectory(Path.Combine(dir, "示例工程ydtbtmp~"));
            File.Copy(FileBLL.GetTBXmlTemplatePath(), Path.Combine(dir, "示例工程ydtbtmp~", "project.xml"));
            // The .YQTF is a flat list of item elements with name and value attributes; Saved
            // reads the same shape to find what the form stored.
            new XElement("TBProject",
                new XElement("item", new XAttribute("name", "单位类型"), new XAttribute("value", "监理企业")),
                new XElement("item", new XAttribute("name", "是否零提供"), new XAttribute("value", "1"))).Save(yqtf);
            TBFrm frm = new TBFrm();
            frm.OpenProject(yqtf);
            return frm;
        }

        private static void Click(TBFrm frm, string tag)
        {
            // The private tree and its NodeMouseClick handler are reached by reflection and the
            // handler is called directly with a single left click, so no window has to be shown;
            // only top-level nodes are searched, by Tag, and First throws if none matches.
            TreeView tree = (TreeView)typeof(TBFrm).GetField("tvwQyInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
            TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => (string)n.Tag == tag);
            typeof(TBFrm).GetMethod("tvwQyInfo_NodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(frm, new object[] { tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        private static string Saved(string yqtf, string name)
        {
            // Gives null when the name is absent; SingleOrDefault throws on a duplicate item, so a
            // value saved twice fails the test.
            return XElement.Load(yqtf).Elements("item").Where(i => (string)i.Attribute("name") == name)
                .Select(i => (string)i.Attribute("value")).SingleOrDefault();
        }

        [Fact]
        public void ClickingCompanyInfo_FillsAndSavesTheKeysCompanyFromTheCreditLibrary()
        {
            string yqtf;
            using (TBFrm frm = OpenProject(out yqtf))
            {
                Click(frm, "企业信息.html");
            }
            Assert.Equal("示例监理咨询有限公司", Saved(yqtf, "投标人名称"));
            Assert.Equal("张建国", Saved(yqtf, "法定代表人姓名"));
            Assert.Equal("91310000MA1K4X2Y3Q", Saved(yqtf, "投标人统一社会信用代码"));
            JArray staff = JArray.Parse(Saved(yqtf, "监理人员表"));
            Assert.Equal(new[] { "李明", "王芳" }, staff.Select(p => (string)p["PeopleName"]));
            Assert.Equal("注册监理工程师", (string)staff[0]["JLZigeZS"]["ZhengName"]);
            // Each staff row carries a nested certificate object and a link into the
            // JianLiWebservice pages.
            Assert.Contains("/JianLiWebservice/ShowZiLiao.aspx?D1=41", (string)staff[0]["hyperlink"]);
        }

        [Fact]
        public void ReloadingCompanyValues_KeepsTheEarlierSelection()
        {
            // VaildateCertUnit hands back the raw service XML through its out parameter, and
            // GetCertUnitValues reads one value per name from it; the third argument carries the
            // earlier JSON for each name.
            TBBLL bll = new TBBLL();
            string xml;
            Assert.True(bll.VaildateCertUnit("监理企业", out xml));
            string[] names = { "监理人员表", "业绩资料表" };
            string[] first = bll.GetCertUnitValues(names, xml, new[] { "", "" }, 0, "监理企业");
            JArray staff = JArray.Parse(first[0]);
            staff[1]["isSelect"] = "true";
            staff[1]["ZJGangwei"] = "总监理工程师";
            JArray yeji = JArray.Parse(first[1]);
            yeji[0]["isSelect"] = "true";
            yeji[0]["remark"] = "同类工程";

            // On reload, staff row 1 (王芳), marked with isSelect and given a post, is expected at
            // index 0 with its edits kept, and the other row's isSelect is expected to be empty.
            string[] again = bll.GetCertUnitValues(names, xml, new[] { staff.ToString(), yeji.ToString() }, 0, "监理企业");

            JArray staff2 = JArray.Parse(again[0]);
            Assert.Equal("王芳", (string)staff2[0]["PeopleName"]);
            Assert.Equal("true", (string)staff2[0]["isSelect"]);
            Assert.Equal("总监理工程师", (string)staff2[0]["ZJGangwei"]);
            Assert.Equal("", (string)staff2[1]["isSelect"]);
            JArray yeji2 = JArray.Parse(again[1]);
            Assert.Equal("true", (string)yeji2[0]["isSelect"]);
            Assert.Equal("同类工程", (string)yeji2[0]["remark"]);
        }

        [Fact]
        public void ClickingTheElectronicNodes_FillsLicenceQualificationAndCreditTables()
        {
            string yqtf;
            using (TBFrm frm = OpenProject(out yqtf))
            {
                // 企业信息 is clicked before the three electronic nodes; each of those fills its own
                // table, saved as a JSON array.
                Click(frm, "企业信息.html");
                Click(frm, "电子营业执照.html");
                Click(frm, "电子企业资质.html");
                Click(frm, "电子信用分.html");
            }
            JArray yyzz = JArray.Parse(Saved(yqtf, "电子营业执照表"));
            Assert.Equal("存续", (string)yyzz.Single()["REGIST_STATUS"]);
            JArray qyzz = JArray.Parse(Saved(yqtf, "电子企业资质表"));
            Assert.Equal("E131000001-4/1", (string)qyzz.Single()["ZZZSH"]);
            // ZZMC is an array of objects whose MC value sits under a #text member, so the path
            // steps through that member.
            Assert.Equal("市政公用工程监理甲级", (string)qyzz[0]["ZZMC"][1]["MC"]["#text"]);
            JArray xyf = JArray.Parse(Saved(yqtf, "电子信用分表"));
            Assert.Equal("XYF2024000123", (string)xyf.Single()["MANAGERNUMBER"]);
        }

        [Fact]
        public void UpdateRecordSel_IsAcceptedByTheRecordService()
        {
            // Only the boolean answer is checked; a new GUID is sent on every run.
            Assert.True(new TBBLL().UpdateRecordSel(Guid.NewGuid().ToString(), "BD-2024-001", "电子营业执照"));
        }

        [Fact]
        public void SurveyCompanies_AreReadThroughTheHttpPostService()
        {
            TBBLL bll = new TBBLL();
            string xml;
            Assert.True(bll.VaildateCertUnit("勘察检测", out xml));
            string[] values = bll.GetCertUnitValues(new[] { "法定代表人姓名", "企业资质链接" }, xml, new[] { "", "" }, 0, "勘察检测");
            Assert.Equal("张建国", values[0]);
            // For 勘察检测 the link points into the SJKCEpointWebService pages rather than
            // JianLiWebservice.
            Assert.EndsWith("/SJKCEpointWebService/ShowZiLiao.aspx?C0=12", values[1]);
        }

        [Fact]
        public void CreditLibraryErrors_GiveFalseAndTheServersMessage()
        {
            TBBLL bll = new TBBLL();
            string xml;
            // Wrong validation code: the service's answer is a plain message.
            Assert.Equal("验证码错误！", new ZBTools.SOLBERO.Service().GetJLQyAllInFo("WRONG", "obbefen", UsbKeyBLL.GetSelCertOperNo(), ""));

            // Company unknown to the credit library.
            XElement data = XElement.Load(StubServerFixture.DataFile);
            // Removing the entry with orgCode MA1K4X2Y3 from a copy of the data makes the service
            // answer with its not-found text, which VaildateCertUnit returns through the out
            // parameter while returning false.
            data.Elements("company").Where(c => (string)c.Attribute("orgCode") == "MA1K4X2Y3").Remove();
            string other = Path.Combine(Path.GetTempPath(), "companies-" + Guid.NewGuid().ToString("N") + ".xml");
            data.Save(other);
            fixture.Restart(other);
            Assert.False(bll.VaildateCertUnit("监理企业", out xml));
            Assert.Equal("诚信库中未找到组织机构代码为MA1K4X2Y3的企业！", xml);

            // Server down: the SOAP call fails, the HTTP POST fallback returns "".
            fixture.Stop();
            Assert.False(bll.VaildateCertUnit("监理企业", out xml));
            // The out value is an empty XML document rather than an empty string.
            Assert.Equal("<xml></xml>", xml);
        }
    }
}
