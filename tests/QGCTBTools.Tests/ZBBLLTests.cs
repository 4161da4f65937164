/*
 * Exercises the tender-side ZBBLL by feeding it parallel name/value ArrayLists built by Values,
 * then checking the outputs it produces: tree nodes, tender XML, DataTables, decoded query strings
 * and validation lists. Row and Grid build scoring-grid JSON in the {total, rows} shape, which the
 * XML and grid tests reuse. ZBProjectSummaryTests works on one summary file on disk at the path
 * from FileBLL. It deletes that file first and then runs add, update, open and delete in a fixed
 * order, so each step depends on the state left by the one before.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json.Linq;
using Xunit;
using ZBTools.BLL;
using ZBTools.Model;

namespace QGCTBTools.Tests
{
    /// <summary>Tender side (ZBBLL): file tree, tender XML, grids, query strings, checks.</summary>
    public class ZBBLLTests
    {
        /// <summary>
        /// Splits alternating name, value arguments into two index-aligned lists, so names[k]
        /// belongs to values[k]; an odd number of arguments throws at pairs[i + 1].
        /// </summary>
        internal static void Values(out ArrayList names, out ArrayList values, params string[] pairs)
        {
            names = new ArrayList();
            values = new ArrayList();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                names.Add(pairs[i]);
                values.Add(pairs[i + 1]);
            }
        }

        /// <summary>One scoring-grid row with all twenty fields; grades 10/8/6/3 and 9~10/7~8/5~6/0~4.</summary>
        static string Row(string xh, string sel, string psys, string maxdf, string method)
        {
            // A null sel leaves out the IsSelect key entirely rather than writing an empty value,
            // and Psbz becomes "标准" plus xh, which is where "标准1" in the detail test comes from.
            return "{\"Xh\":\"" + xh + "\"," + (sel == null ? "" : "\"IsSelect\":\"" + sel + "\",") + "\"Psys\":\"" + psys + "\",\"Psbz\":\"标准" + xh
                + "\",\"MaxDF\":\"" + maxdf + "\",\"MinDF\":\"0\",\"YouFen\":\"10\",\"LiangFen\":\"8\",\"ZhongFen\":\"6\",\"ChaFen\":\"3\""
                + ",\"YouMaxFen\":\"10\",\"YouMinFen\":\"9\",\"LiangMaxFen\":\"8\",\"LiangMinFen\":\"7\",\"ZhongMaxFen\":\"6\",\"ZhongMinFen\":\"5\""
                + ",\"ChaMaxFen\":\"4\",\"ChaMinFen\":\"0\",\"PingFenMethod\":\"" + method + "\",\"PingFenDescription\":\"\"}";
        }

        static string Grid(params string[] rows)
        {
            // total is set to the number of rows passed, so it always agrees with the rows array.
            return "{\"total\":" + rows.Length + ",\"rows\":[" + string.Join(",", rows) + "]}";
        }

        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Every call carries the deadline and sale-time pairs first, with the caller's pairs
        /// appended after them; the third argument to generateZBXML is an empty string.
        /// </summary>
        static XmlDocument Generate(int nDYType, params string[] pairs)
        {
            ArrayList names, values;
            Values(out names, out values, new[] { "投标截止时间", "2016-05-03 09:30", "招标文件发售时间", "2016-04-20 08:00" }.Concat(pairs).ToArray());
            return new ZBBLL().generateZBXML(ref names, ref values, "", nDYType);
        }

        static string Attr(XmlDocument doc, string xpath, string name)
        {
            // Asserting the node exists makes a wrong XPath fail as a test assertion; a missing
            // attribute would still throw on .Value.
            XmlNode node = doc.SelectSingleNode(xpath);
            Assert.NotNull(node);
            return node.Attributes[name].Value;
        }

        [Fact]
        public void ShippedTemplateBindsTenderTree_AndSelectsNodeByPage()
        {
            ArrayList names, values;
            Values(out names, out values, "第一章标题描述", "第一章 投标邀请书", "采用合同格式", "0", "投标保证金是否委托代收代退", "1");
            TreeView tree = new TreeView();
            ZBBLL bll = new ZBBLL();
            bll.BindZBFileTree(tree, ref names, ref values, 1);

            // With deposit delegation set to "1" and type 1, the tree has three roots; the next
            // test shows the opposite settings.
            Assert.Equal(new[] { "招标文件", "保证金委托书", "答疑说明文件" }, Texts(tree.Nodes));
            TreeNode doc = tree.Nodes[0];
            Assert.Equal("第一章 投标邀请书", doc.Nodes[0].Text);
            // With contract format "0", the tender file has six chapters, and chapter four expands
            // into three sub-nodes.
            Assert.Equal(6, doc.Nodes.Count);
            Assert.Equal(3, doc.Nodes[3].Nodes.Count);

            // SetSelectNode looks nodes up by page name: ZBWJ3.html lands on chapter three, and
            // DYSM.html lands on a root node, not a child.
            bll.SetSelectNode(tree, "ZBWJ3.html");
            Assert.Equal("第三章 评标办法", tree.SelectedNode.Text);
            bll.SetSelectNode(tree, "DYSM.html");
            Assert.Same(tree.Nodes[2], tree.SelectedNode);
        }

        [Fact]
        public void TenderTree_CustomContractOpensUploadPage_AndOptionalGroupsHide()
        {
            ArrayList names, values;
            Values(out names, out values, "采用合同格式", "1", "投标保证金是否委托代收代退", "0");
            TreeView tree = new TreeView();
            ZBBLL bll = new ZBBLL();
            // With contract format "1", deposit "0" and type 0, only the tender-file root remains.
            bll.BindZBFileTree(tree, ref names, ref values, 0);

            Assert.Equal(new[] { "招标文件" }, Texts(tree.Nodes));
            TreeNode chapter4 = tree.Nodes[0].Nodes[3];
            // A custom contract turns chapter four into a leaf named after the upload page instead
            // of three sub-nodes.
            Assert.Equal("upcontract.html", chapter4.Name);
            Assert.Empty(chapter4.Nodes);
            bll.SetSelectNode(tree, "upcontract.html");
            Assert.Same(chapter4, tree.SelectedNode);
        }

        [Fact]
        public void GenerateZBXML_WritesProjectInfoAndTenderItems()
        {
            XmlDocument doc = Generate(1, "项目名称", "某监理项目", "标段编号", "BD-01", "资格审查方式", "1",
                "投标保证金是否委托代收代退", "1", "投标保证金委托代收代退形式电汇", "1", "投标保证金委托代收代退形式汇票", "1",
                "评分标准监理方案评分标准", Grid(Row("1", "1", "方案", "5", "3"), Row("2", "0", "未选", "5", "2")));

            Assert.Equal("某监理项目", Attr(doc, "XiangMuInfo", "XiangMuMC"));
            Assert.Equal("BD-01", Attr(doc, "XiangMuInfo", "BiaoDuanBM"));
            // The deadline passed as "2016-05-03 09:30" comes back in ISO form with seconds.
            Assert.Equal("2016-05-03T09:30:00", Attr(doc, "//ZBInfoMx[@Xh='1']", "MarkValue"));
            Assert.Equal("20", Attr(doc, "//ZBInfoMx[@Xh='10']", "MarkValue"));
            Assert.Equal(3, doc.SelectNodes("//PFMethod/CBPS").Count);
            // The expected 10 equals the row's YouFen, not the MaxDF of 5 written in the grid, for
            // this row with method "3".
            Assert.Equal("10", Attr(doc, "//TechCS[@Xh='1.1']", "MaxDF"));
            // The grade text uses the 10/8/6/3 grade points with an empty lower bound before each
            // "~".
            Assert.Equal("优(~10);良(~8);中(~6);差(~3)", Attr(doc, "//TechCS[@Xh='1.1']", "PFDDangCi"));
            // Row 2 has IsSelect "0", so no 1.2 item is written.
            Assert.Null(doc.SelectSingleNode("//TechCS[@Xh='1.2']"));
            // The three ZBFile names follow the three tree roots, with the first one renamed for
            // the text part.
            Assert.Equal(new[] { "招标文件文字部分", "保证金委托书", "答疑说明文件" },
                doc.SelectNodes("//ZBFileTender/ZBFile").Cast<XmlElement>().Select(e => e.GetAttribute("FileName")));
        }

        [Fact]
        public void GenerateZBXML_ContractFormatReadsSameValueAsTree()
        {
            // Contract format "0" yields "1" and "1" yields "2" for item 26.
            Assert.Equal("1", Attr(Generate(0, "采用合同格式", "0"), "//ZBInfoMx[@Xh='26']", "MarkValue"));
            Assert.Equal("2", Attr(Generate(0, "采用合同格式", "1"), "//ZBInfoMx[@Xh='26']", "MarkValue"));
        }

        [Fact]
        public void GenerateZBXML_DefenceItemIsNumberedLikeItsRows()
        {
            // This row has no IsSelect key at all, yet it still appears as item 2.1 below.
            XmlDocument doc = Generate(0, "是否需要负责人答辩", "1", "评分标准负责人答辩评分标准", Grid(Row("1", null, "答辩", "4", "2")));
            // The defence item takes number 2 and its row takes 2.1, while item 1 stays the
            // supervision plan.
            Assert.Equal("负责人答辩", Attr(doc, "//TechCS[@Xh='2']", "Psys"));
            Assert.Equal("答辩", Attr(doc, "//TechCS[@Xh='2.1']", "Psys"));
            Assert.Equal("监理方案", Attr(doc, "//TechCS[@Xh='1']", "Psys"));
        }

        [Fact]
        public void GenerateZBXML_ScoreTotalWithDecimalPartKeepsItsItem()
        {
            // A total of "2.5" keeps its decimal part and becomes that item's MaxDF unchanged.
            XmlDocument doc = Generate(0, "评分标准商务部分监理设施与设备总分", "2.5");
            Assert.Equal("2.5", Attr(doc, "//EconomicCS[@Psys='监理设施与设备']", "MaxDF"));
        }

        [Fact]
        public void ProjectModel_PathsFollowProjectFile()
        {
            ZBBLL bll = new ZBBLL();
            ProjectModel model = bll.InitProjectModel();
            Assert.True(Guid.TryParse(model.strGuid, out _));
            string path = Path.Combine(Path.GetTempPath(), "zb", "标段A.YQZF");
            // The name is the file name without its extension, the directory is the file's folder,
            // and the temp dir is the folder plus the name plus "ydtbtmp~".
            bll.UpdateProjectModel(model, path);
            Assert.Equal("标段A", model.ProjectName);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "zb"), model.ProjectDir);
            Assert.Equal(Path.Combine(model.ProjectDir, "标段Aydtbtmp~"), model.TempDir);
        }

        [Fact]
        public void JsonGrids_SelectKeepOrRenumberRows()
        {
            ZBBLL bll = new ZBBLL();
            // Rows are numbered 7 to 10 with IsSelect "1", "0", "TRUE" and absent, to cover each
            // selection case.
            string json = Grid(Row("7", "1", "甲", "5", "2"), Row("8", "0", "乙", "5", "2"), Row("9", "TRUE", "丙", "5", "2"), Row("10", null, "丁", "5", "2"));

            // Only the "1" and "TRUE" rows survive, renumbered from 1, so 甲 becomes 1 and 丙
            // becomes 2; the row without IsSelect is dropped.
            DataTable selected = bll.GetJLFASelectDataTableFromJson(json);
            Assert.Equal(new[] { "1:甲", "2:丙" }, selected.Rows.Cast<DataRow>().Select(r => r["Xh"] + ":" + r["Psys"]));
            // Every row is kept whatever its IsSelect, and Xh is rewritten 1 to 4.
            DataTable all = bll.GetDataTableFromJson(json);
            Assert.Equal(new[] { "1:甲", "2:乙", "3:丙", "4:丁" }, all.Rows.Cast<DataRow>().Select(r => r["Xh"] + ":" + r["Psys"]));
            // An empty string still gives the twenty-column schema that Row fills.
            Assert.Equal(20, bll.GetDataTableFromJson("").Columns.Count);

            DataTable multi = bll.GetMultiRowDataTableFromJson("{\"rows\":[{\"Xh\":\"5\",\"TKName\":\"条款\",\"TKContent\":\"内容\"}]}");
            // The multi-row reader keeps Xh "5" as given, with no renumbering.
            Assert.Equal("5", multi.Rows[0]["Xh"]);
            Assert.Equal("内容", multi.Rows[0]["TKContent"]);

            string pay = "\"rows\":[{\"Xh\":\"1\",\"PayCount\":\"第1次\",\"PayTime\":\"竣工后\",\"PayScale\":\"30%\",\"PaySum\":\"3万\"}]}";
            DataTable contract = bll.GetContractRowDataTableFromJson("{\"total\":1," + pay);
            Assert.Equal("30%", contract.Rows[0]["PayScale"]);
            // The same row without a "total" key produces no rows at all.
            Assert.Empty(bll.GetContractRowDataTableFromJson("{" + pay).Rows.Cast<DataRow>());
        }

        [Fact]
        public void GetXXPSDetail_ListsCategoriesByMethod()
        {
            string zj = "{\"rows\":[{\"PingFenYinSu\":\"业绩A\",\"PingFenBiaoZhun\":\"标准A\",\"ZuiGaoFen\":\"10\",\"ZuiDiFen\":\"0\"},"
                + "{\"PingFenYinSu\":\"业绩B\",\"PingFenBiaoZhun\":\"标准B\",\"ZuiGaoFen\":\"5\",\"ZuiDiFen\":\"0\"}]}";
            // The grade rows reuse Row but rename Psys and Psbz to the keys that the
            // detailed-review grids use.
            string grade = "{\"rows\":[" + Row("1", null, "x", "0", "3").Replace("\"Psys\"", "\"PingFenYinSu\"").Replace("\"Psbz\"", "\"PingFenBiaoZhun\"") + "]}";
            ArrayList names, values;
            // The four categories carry method IDs 2, 3, 4 and 1; the service category, with ID 1,
            // is absent from the result below.
            Values(out names, out values, "详细评审业绩评分方法ID", "2", "详细评审业绩评分", zj,
                "详细评审财务状况评分方法ID", "3", "详细评审财务状况评分", grade,
                "详细评审信誉评分方法ID", "4", "详细评审信誉评分", grade,
                "详细评审服务评分方法ID", "1", "详细评审服务评分", zj);

            DataTable dt = new ZBBLL().GetXXPSDetail(ref names, ref values);
            // ID is a running number across all output rows, so the two merit rows take 1 and 2.
            Assert.Equal(new[] { "1业绩评分", "2业绩评分", "3财务状况评分", "4信誉评分" }, dt.Rows.Cast<DataRow>().Select(r => r["ID"] + "" + r["TYPE"]));
            // Method 2 appends the full mark taken from ZuiGaoFen; method 3 appends the grade
            // points, and method 4 appends the grade ranges.
            Assert.Equal("标准A\n（满分10分）", dt.Rows[0]["PSBZ"]);
            Assert.Equal("标准1\n（等级分：优(~10);良(~8);中(~6);差(~3)）", dt.Rows[2]["PSBZ"]);
            Assert.Equal("标准1\n（等级区间分：优(9~10);良(7~8);中(5~6);差(0~4)）", dt.Rows[3]["PSBZ"]);
        }

        [Fact]
        public void GetQueryString_DecodesUtf8AndGb2312()
        {
            // Keys are matched case-insensitively ("B" is read as "b"), a key with no "=" gives
            // null, only the first "=" splits so d is "x=y", and %E4%B8%AD is UTF-8.
            var q = new ZBBLL().GetQueryString("?a=1&B=%E4%B8%AD&c&d=x=y");
            Assert.Equal("1", q["a"]);
            Assert.Equal("中", q["b"]);
            Assert.Null(q["c"]);
            Assert.Equal("x=y", q["d"]);
            // The same character encoded as GB2312 bytes decodes when no encoding is passed.
            Assert.Equal("中", ZBBLL.MyUrlDeCode("%D6%D0", null));
        }

        [Fact]
        public void ValidateCustomPage_ReportsScoreTotalAndMissingContract()
        {
            // Each run uses a unique temp folder whose word subfolder starts empty.
            string dir = Path.Combine(Path.GetTempPath(), "zbval" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "word"));
            ArrayList names, values;
            Values(out names, out values, "评分标准技术部分总分", "60", "评分标准商务部分总分", "30", "采用合同格式", "1");
            ArrayList n = new ArrayList(), u = new ArrayList(), e = new ArrayList(), t = new ArrayList(), c = new ArrayList();
            ZBBLL bll = new ZBBLL();
            bll.ValidateCustomPage(dir, names, values, ref n, ref u, ref e, ref t, ref c);
            // Technical 60 plus business 30 flags the scoring chapter, and the missing custom
            // contract flags the upload page, giving two entries in c.
            Assert.Equal(new[] { "ZBWJ3.html", "upcontract.html" }, u.Cast<string>());
            Assert.Equal(2, c.Count);

            // values[1] is the technical total; only n and u are cleared, so e, t and c keep what
            // the first run added.
            values[1] = "40";
            File.WriteAllText(Path.Combine(dir, "word", "第四章合同条款及格式自拟.doc"), "x");
            n.Clear(); u.Clear();
            bll.ValidateCustomPage(dir, names, values, ref n, ref u, ref e, ref t, ref c);
            Assert.Empty(u);
            // The folder is removed only when every assertion above passes.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ComparePreProject_AppendsChangedItems()
        {
            ArrayList n = new ArrayList(), o = new ArrayList(), v = new ArrayList(), p = new ArrayList();
            // The lists start empty, and the changed items are appended to them.
            new ZBBLL().ComparePreProject(ref n, ref o, ref v, ref p);
            Assert.Equal(new[] { "招标内容", "付款条件" }, n.Cast<string>());
            Assert.Equal(2, p.Count);
            Assert.NotEqual(o[1], v[1]);
        }
    }

    /// <summary>The tender recent-project list beside the test assembly; only this class touches it.</summary>
    public class ZBProjectSummaryTests
    {
        [Fact]
        public void RecentList_AddUpdateOpenDelete()
        {
            // The file is shared and persists, so it is deleted to start from an empty list, for
            // which the JSON is "".
            string file = FileBLL.GetZBProjectSummaryXmlPath();
            File.Delete(file);
            ZBBLL bll = new ZBBLL();
            Assert.Equal("", bll.GetZBProjectSummaryJson());

            // A unique path keeps this entry apart from any other entries.
            string winPath = @"D:\招标\" + Guid.NewGuid().ToString("N") + ".YQZF";
            bll.AddZBProjectSummary(new ProjectModel { ProjectName = "甲", ProjectPath = winPath });
            JObject item = (JObject)JArray.Parse(bll.GetZBProjectSummaryJson())[0];
            Assert.Equal("甲", (string)item["ProjectName"]);
            // After parsing, the path still holds doubled backslashes, so the stored JSON text
            // escapes them twice.
            Assert.Equal(winPath.Replace("\\", "\\\\"), (string)item["ProjectPath"]);

            string xml = File.ReadAllText(file);
            // Rewriting the current year to "2000年" makes it possible to see whether the update
            // rewrote the entry's time.
            File.WriteAllText(file, xml.Replace(DateTime.Now.ToString("yyyy年"), "2000年"));
            Assert.True(bll.UpdateZBProjectSummary(new ProjectModel { ProjectPath = winPath }));
            Assert.DoesNotContain("2000年", File.ReadAllText(file));
            // A path with no entry is reported as not updated.
            Assert.False(bll.UpdateZBProjectSummary(new ProjectModel { ProjectPath = winPath + "x" }));

            string prj = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".YQZF");
            // A minimal project file with an XMMC field supplies the name that UpdateLastProject
            // records.
            File.WriteAllText(prj, "<yide><displayfield><item field=\"XMMC\" value=\"乙项目\"/></displayfield></yide>");
            bll.UpdateLastProject(prj);
            File.WriteAllText(prj, "<yide><displayfield><item field=\"XMMC\" value=\"乙项目改\"/></displayfield></yide>");
            bll.UpdateLastProject(prj);
            JArray list = JArray.Parse(bll.GetZBProjectSummaryJson());
            // The second open updates the same entry instead of adding a duplicate, and the latest
            // project is listed first.
            Assert.Equal(new[] { "乙项目改", "甲" }, list.Select(j => (string)j["ProjectName"]));
            // A missing project file yields an empty name.
            Assert.Equal("", bll.GetXMMC(prj + ".missing"));

            Assert.True(bll.DeleteZBProjectSummary(winPath));
            Assert.True(bll.DeleteZBProjectSummary(prj));
            // Deleting an entry that is already gone returns false.
            Assert.False(bll.DeleteZBProjectSummary(prj));
            Assert.Equal("", bll.GetZBProjectSummaryJson());
            File.Delete(prj);
        }
    }
}
