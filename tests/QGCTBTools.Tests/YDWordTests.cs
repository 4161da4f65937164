/*
 * Tests for the static methods of YDWord, which fill Word templates from parallel name and value
 * ArrayLists. Each test builds its template with Make, Para and Table. It then calls one YDWord
 * method to write a file under out, and reads the result back through Read, Text, Tab, Cell and
 * the merge and colour helpers. Structured values are JSON built by Scores, PayItems and PlusItems
 * in the shape the methods parse. Some tests instead load a Document, call a single step on it and
 * save it. Every test works in its own temporary folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Newtonsoft.Json;
using Xunit;
using ZBTools;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace QGCTBTools.Tests
{
    /// <summary>
    /// YDWord's jobs on templates made in code: .docx content under the program's .doc names, each
    /// paragraph split over two runs so that tokens span runs. Results are read back with OpenXml.
    /// The inputs stay off the paths that show a MessageBox, which would block a test run.
    /// </summary>
    public class YDWordTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own tpl and out
        /// folders, removed recursively in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ydword-" + Guid.NewGuid().ToString("N"));

        public YDWordTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "tpl"));
            Directory.CreateDirectory(Path.Combine(dir, "out"));
        }

        public void Dispose() { Directory.Delete(dir, true); }

        #region template and reading helpers
        private string P(string name) { return Path.Combine(dir, name); }

        /// <summary>Writes a Word file: a string item is a paragraph, a string[][] item a table.</summary>
        private static void Make(string path, params object[] items)
        {
            // The content is OpenXml .docx whatever the extension; SectionProperties is appended
            // after all paragraphs and tables.
            using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                var body = new W.Body(items.Select(i => i is string ? (OpenXmlElement)Para((string)i) : Table((string[][])i)));
                body.Append(new W.SectionProperties());
                doc.AddMainDocumentPart().Document = new W.Document(body);
            }
        }

        private static W.Paragraph Para(string text)
        {
            // Example "abcde": half is 2, giving runs "ab" and italic "cde"; the italic keeps the
            // two runs' formatting different, so a token such as {名称} is split across runs.
            int half = text.Length / 2;
            return new W.Paragraph(new W.Run(new W.Text(text.Substring(0, half))),
                new W.Run(new W.RunProperties(new W.Italic()), new W.Text(text.Substring(half))));
        }

        private static W.Table Table(string[][] rows)
        {
            // One grid column per cell of the first row, each 1200 wide; later rows are expected
            // to have the same number of cells.
            var table = new W.Table(new W.TableProperties(), new W.TableGrid(rows[0].Select(c => new W.GridColumn { Width = "1200" })));
            table.Append(rows.Select(r => new W.TableRow(r.Select(c => new W.TableCell(Para(c))))));
            return table;
        }

        /// <summary>count rows of the given width; column 0 holds "r" + the row index.</summary>
        private static string[][] Rows(int count, int columns)
        {
            // Rows(2, 3) gives {"r0","",""} and {"r1","",""}; the labels let tests find rows after
            // inserts or removals.
            return Enumerable.Range(0, count).Select(i => Enumerable.Range(0, columns).Select(c => c == 0 ? "r" + i : "").ToArray()).ToArray();
        }

        private static W.Body Read(string path)
        {
            using (var doc = WordprocessingDocument.Open(path, false))
                return (W.Body)doc.MainDocumentPart.Document.Body.CloneNode(true);
        }

        private static Dictionary<string, string> Links(string path)
        {
            using (var doc = WordprocessingDocument.Open(path, false))
                return doc.MainDocumentPart.HyperlinkRelationships.ToDictionary(r => r.Id, r => r.Uri.ToString());
        }

        /// <summary>Text with w:br as "\n" and paragraphs joined by "¶".</summary>
        private static string Text(OpenXmlElement el)
        {
            // For a cell or table, every nested paragraph counts; descendants are walked in
            // document order, and elements other than text and breaks add nothing. A cell holding
            // "a" and then an empty paragraph reads "a¶".
            var paras = el is W.Paragraph ? new[] { (W.Paragraph)el } : el.Descendants<W.Paragraph>().ToArray();
            return string.Join("¶", paras.Select(p => string.Concat(p.Descendants().Select(x => x is W.Text ? ((W.Text)x).Text : x is W.Break ? "\n" : ""))));
        }

        /// <summary>
        /// Only direct children of the body count, so paragraphs inside tables are left out.
        /// </summary>
        private static List<string> Paras(W.Body body) { return body.Elements<W.Paragraph>().Select(Text).ToList(); }

        /// <summary>
        /// The index runs over all tables in document order, nested ones included.
        /// </summary>
        private static W.Table Tab(W.Body body, int index) { return body.Descendants<W.Table>().ElementAt(index); }

        private static W.TableCell Cell(W.Table table, int row, int col)
        {
            return table.Elements<W.TableRow>().ElementAt(row).Elements<W.TableCell>().ElementAt(col);
        }

        private static string[] RowTexts(W.Table table, int row)
        {
            return table.Elements<W.TableRow>().ElementAt(row).Elements<W.TableCell>().Select(Text).ToArray();
        }

        /// <summary>"restart", "continue" or "" for no merge.</summary>
        private static string VMerge(W.TableCell cell)
        {
            var merge = cell.TableCellProperties == null ? null : cell.TableCellProperties.VerticalMerge;
            // In OOXML a vMerge without a value means continue, so a missing Val reads "continue".
            return merge == null ? "" : merge.Val == null ? "continue" : merge.Val.ToString();
        }

        private static string HMerge(W.TableCell cell)
        {
            var merge = cell.TableCellProperties == null ? null : cell.TableCellProperties.HorizontalMerge;
            return merge == null ? "" : merge.Val.ToString();
        }

        /// <summary>The properties of the run that holds the text.</summary>
        private static W.RunProperties RunOf(OpenXmlElement el, string text)
        {
            // The first run whose text contains the string is used, so "" picks the first run; a
            // run without properties yields an empty set, so checks on Color or Underline see null
            // instead of throwing.
            return el.Descendants<W.Run>().First(r => r.InnerText.Contains(text)).RunProperties ?? new W.RunProperties();
        }

        private static string ColorOf(OpenXmlElement el, string text)
        {
            var color = RunOf(el, text).Color;
            // Gives the hex value, such as "0000FF".
            return color == null ? "" : color.Val.Value;
        }

        private static ArrayList L(params string[] items) { return new ArrayList(items); }

        /// <summary>Scoring rows as the tender screens store them: every field present.</summary>
        private static string Scores(params string[] items)
        {
            string[] fields = { "MaxDF", "MinDF", "YouFen", "LiangFen", "ZhongFen", "ChaFen", "YouMaxFen", "YouMinFen", "LiangMaxFen",
                "LiangMinFen", "ZhongMaxFen", "ZhongMinFen", "ChaMaxFen", "ChaMinFen", "PingFenMethod" };
            var rows = items.Select((s, i) =>
            {
                // Every field starts as "" before the set ones; Scores("方案A") yields total 1 and a
                // row with Xh "1", Psys "方案A", Psbz "方案A标准" and PingFenDescription "方案A说明".
                var row = fields.ToDictionary(f => f, f => "");
                row["Xh"] = (i + 1).ToString();
                row["IsSelect"] = "true";
                row["Psys"] = s;
                row["Psbz"] = s + "标准";
                row["PingFenDescription"] = s + "说明";
                return row;
            });
            return JsonConvert.SerializeObject(new { total = items.Length, rows });
        }

        private static string PayItems(params string[] times)
        {
            // PaySum grows by 100 per item: PayItems("开工", "竣工") gives "100" and "200", PayCount
            // "1" and "2", and PayScale "50%" for each.
            var rows = times.Select((t, i) => new { Xh = (i + 1).ToString(), PayCount = (i + 1).ToString(), PayTime = t, PayScale = "50%", PaySum = (100 * (i + 1)).ToString() });
            return JsonConvert.SerializeObject(new { total = times.Length, rows });
        }

        private static string PlusItems(params string[] names)
        {
            var rows = names.Select((n, i) => new { Xh = (i + 1).ToString(), TKName = n, TKContent = n + "内容" });
            return JsonConvert.SerializeObject(new { total = names.Length, rows });
        }

        /// <summary>A tender template (shape A): tokens, table 0 with 3 columns, table 1 the scoring
        /// table of 27 rows whose last is blank, and the contract placeholder.</summary>
        private void MakeTenderTemplate(string path, params string[] paragraphs)
        {
            // After the given paragraphs come table 0 (header plus one blank row, three columns)
            // and table 1 (27 rows labelled r0 to r26). Then come the contract placeholder and a
            // closing "文件尾" used to check ordering.
            var items = paragraphs.Cast<object>().ToList();
            items.Add(new[] { new[] { "序号", "名称", "内容" }, new[] { "", "", "" } });
            items.Add(Rows(27, 4));
            items.Add("[CONTRACTCONTENTREPLACE]");
            items.Add("文件尾");
            Make(path, items.ToArray());
        }

        /// <summary>
        /// A header and two rows that must stay at the bottom after pay items are inserted.
        /// </summary>
        private static readonly string[][] PayTable =
        {
            new[] { "次数", "时间", "比例", "金额" }, new[] { "实际金额", "", "", "" }, new[] { "总监酬金发放方案", "", "", "" },
        };
        #endregion

        [Fact]
        public void GetZBDocFile_FillsTokensPlusItemsScoringAndInsertsFilledContract()
        {
            // The contract template sits beside the tender template; "采用合同格式" set to "0" selects
            // it.
            MakeTenderTemplate(P("tpl/招标文件.doc"), "项目：{招标项目名称}", "截止：{投标截止时间}", "范围：{监理范围}");
            Make(P("tpl/第四章合同范本.doc"), "合同：{招标项目名称}", new[] { new[] { "甲方" } }, PayTable, "合同尾");
            var names = L("招标项目名称", "投标截止时间", "监理范围", "第二章需要补充的其他内容", "采用合同格式", "支付酬金其他支付", "评分标准监理方案评分标准");
            // names and values are parallel: the value at an index belongs to the name at that
            // index.
            var values = L("某工程", "2024-03-05 09:07", "施工阶段\n保修<阶段>", PlusItems("补充"), "0", PayItems("开工"), Scores("方案A", "方案B"));

            string result = YDWord.GetZBDocFile(dir, P("tpl/招标文件.doc"), P("out/招标文件.doc"), ref names, ref values);

            Assert.Equal(P("out/招标文件.doc"), result);
            W.Body body = Read(result);
            List<string> paras = Paras(body);
            Assert.Contains("项目：某工程", paras);
            // 2024-03-05 09:07 is written without leading zeros.
            Assert.Contains("截止：2024年3月5日9时7分", paras);
            // The newline becomes a line break, the angle brackets stay as typed, and the
            // multi-line text is coloured blue.
            Assert.Contains("范围：施工阶段\n保修<阶段>", paras);
            Assert.Equal("0000FF", ColorOf(body, "保修<阶段>"));
            // Plus items: a note row merged over the three columns, then the item.
            W.Table plus = Tab(body, 0);
            Assert.Equal(new[] { "restart", "continue", "continue" }, Enumerable.Range(0, 3).Select(c => HMerge(Cell(plus, 2, c))));
            Assert.Equal(new[] { "1", "补充", "补充内容" }, RowTexts(plus, 3));
            // Scoring: the blank last row opens section 2.2.3, the second item merges into it.
            W.Table scoring = Tab(body, 1);
            // The first item takes row 25 as section 2.2.3; the second takes row 26 merged
            // vertically with it, and the next row is numbered 2.2.4.
            Assert.Equal(new[] { "2.2.3", "监理方案评分标准", "方案A", "方案A标准¶方案A说明¶" }, RowTexts(scoring, 25));
            Assert.Equal("restart", VMerge(Cell(scoring, 25, 0)));
            Assert.Equal("continue", VMerge(Cell(scoring, 26, 0)));
            Assert.Equal("方案B", Text(Cell(scoring, 26, 2)));
            Assert.Equal("2.2.4", Text(Cell(scoring, 27, 0)));
            // The filled contract replaces the placeholder paragraph and is written beside the output.
            Assert.DoesNotContain("[CONTRACTCONTENTREPLACE]", paras);
            int contract = paras.IndexOf("合同：某工程");
            // The contract text must start after the opening paragraphs and end before "文件尾", i.e.
            // it takes the placeholder's place.
            Assert.True(contract > 0 && contract < paras.IndexOf("合同尾") && paras.IndexOf("合同尾") < paras.IndexOf("文件尾"));
            // Tables 2 and 3 come from the contract; table 3 is the pay table filled with the "开工"
            // item.
            Assert.Contains("开工", Text(Tab(body, 3)));
            Assert.Contains("合同：某工程", Paras(Read(P("out/第四章合同范本.doc"))));
        }

        [Fact]
        public void GetDYDocFile_WritesClarifiedValuesInRedAndInsertsOwnContract()
        {
            MakeTenderTemplate(P("tpl/招标文件.doc"), "名称：{项目名称}，又称{项目名称}", "截止：{投标截止时间}");
            Directory.CreateDirectory(P("word"));
            // "采用合同格式" set to "1" selects this contract from the word folder under the base
            // folder.
            Make(P("word/第四章合同条款及格式自拟.doc"), "自拟合同条款");
            var names = L("项目名称", "采用合同格式");
            var values = L("旧名称", "1");
            // dyNames, dyOld and dyNew are parallel: the name, old value and clarified value of
            // each change.
            var dyNames = L("项目名称", "投标截止时间");
            var dyOld = L("旧名称", "");
            var dyNew = L("甲&乙", "2024-04-01 10:30");
            var docs = L("第一章", "第二章");

            string result = YDWord.GetDYDocFile(dir, P("tpl/招标文件.doc"), P("out/招标文件.doc"), ref names, ref values, ref dyNames, ref dyOld, ref dyNew, ref docs);

            W.Body body = Read(result);
            List<string> paras = Paras(body);
            // Every occurrence of a clarified token shows the new value, in red, markup characters as typed.
            Assert.Contains("名称：甲&乙，又称甲&乙", paras);
            // Every run holding the new value is red FF0000, unlike the blue used for plain
            // replacement.
            Assert.All(body.Descendants<W.Run>().Where(r => r.InnerText.Contains("甲")), r => Assert.Equal("FF0000", r.RunProperties.Color.Val.Value));
            Assert.Contains("截止：2024年4月1日10时30分", paras);
            Assert.Contains("自拟合同条款", paras);
        }

        [Fact]
        public void GetDYDescriptionFile_AddsOneRowPerChangeAndAppendsTheCustomFile()
        {
            // The table starts with only its header; each change adds a row.
            Make(P("tpl/答疑说明.doc"), "答疑说明", new[] { new[] { "序号", "修改项", "文档/章节", "原内容", "修改后内容" } }, "说明尾");
            Make(P("tpl/自定义.doc"), "补充说明内容");
            var names = L("项目名称", "投标截止时间");
            var olds = L("旧<br>名称", "2024-01-01");
            var news = L("新名称", "2024-02-01");
            var docs = L("第一章", "第二章");
            var paras = L("1.1", "2.1");

            YDWord.GetDYDescriptionFile(P("tpl/答疑说明.doc"), P("out/答疑说明.doc"), ref names, ref olds, ref news, ref docs, ref paras, P("tpl/自定义.doc"));

            W.Body body = Read(P("out/答疑说明.doc"));
            W.Table table = Tab(body, 0);
            // "<br>" in an old value becomes a line break, and the document and paragraph columns
            // are joined by a line break.
            Assert.Equal(new[] { "1", "项目名称", "第一章\n1.1", "旧\n名称", "新名称" }, RowTexts(table, 1));
            Assert.Equal(new[] { "2", "投标截止时间", "第二章\n2.1", "2024-01-01", "2024-02-01" }, RowTexts(table, 2));
            // Header plus one row per change, nothing more.
            Assert.Equal(3, table.Elements<W.TableRow>().Count());
            // The custom file's content follows the template's closing paragraph.
            Assert.Equal("补充说明内容", Paras(body).Last());
        }

        [Fact]
        public void GetBZJFile_ReplacesTokensAndLeavesTablesAlone()
        {
            Make(P("tpl/保证金委托书.doc"), "致：{招标人}", "金额：{投标保证金金额}元，{投标保证金金额}", new[] { new[] { "表" } });
            var names = L("招标人", "投标保证金金额", "第二章需要补充的其他内容");
            // The plus-items entry is present, yet the table keeps its single row: only tokens are
            // replaced.
            var values = L("某建设单位", "10000", PlusItems("补充"));

            YDWord.GetBZJFile(P("tpl/保证金委托书.doc"), P("out/保证金委托书.doc"), names, values);

            W.Body body = Read(P("out/保证金委托书.doc"));
            Assert.Equal(new[] { "致：某建设单位", "金额：10000元，10000" }, Paras(body).Take(2));
            Assert.Single(Tab(body, 0).Elements<W.TableRow>());
        }

        [Fact]
        public void GetPBMehtod_ClonesGroupPrototypesWithMergedLabelsAndDropsThem()
        {
            // Rows(29, 5) gives rows r0 to r28; rows 24 to 27 serve as the group prototypes.
            Make(P("tpl/详细评审.doc"), "报价：{详细评审报价评分}；响应：{详细评审响应性评分}", Rows(29, 5));
            Func<string[], string> items = n => JsonConvert.SerializeObject(new
            {
                rows = n.Select(s => new { PingFenYinSu = s, PingFenBiaoZhun = s + "标准", ZuiGaoFen = "10", ZuiDiFen = "0" })
            });
            var names = L("详细评审业绩评分方法ID", "详细评审业绩评分", "详细评审信誉评分方法ID", "详细评审信誉评分",
                "详细评审服务评分方法ID", "详细评审服务评分", "详细评审报价评分", "详细评审招标文件响应评分");
            // Each group gets method ID "2" and an item list, two items for 业绩 and one each for 信誉
            // and 服务; the last two values fill the paragraph tokens.
            var values = L("2", items(new[] { "业绩1", "业绩2" }), "2", items(new[] { "信誉1" }), "2", items(new[] { "服务1" }), "30分", "合格");

            YDWord.GetPBMehtod(P("tpl/详细评审.doc"), P("out/详细评审.doc"), ref names, ref values);

            W.Body body = Read(P("out/详细评审.doc"));
            Assert.Equal("报价：30分；响应：合格", Paras(body)[0]);
            W.Table table = Tab(body, 0);
            // Prototype rows 24-27 are gone; the 财务状况 group had no items and left no row.
            Assert.Equal(29, table.Elements<W.TableRow>().Count());
            // The item row keeps the prototype's label r24; the standard is followed by a break
            // and the maximum score from ZuiGaoFen.
            Assert.Equal(new[] { "r24", "", "", "业绩1", "业绩1标准\n（满分10分）" }, RowTexts(table, 24));
            Assert.Equal(new[] { "业绩2", "信誉1", "服务1", "r28" }, new[] { 3, 3, 3, 0 }.Select((c, i) => Text(Cell(table, 25 + i, c))));
            // Column 2 starts a merge for each group and continues within it; column 1 continues
            // over the first three rows and restarts at 服务1.
            Assert.Equal(new[] { "restart", "continue", "restart", "restart" }, Enumerable.Range(24, 4).Select(r => VMerge(Cell(table, r, 2))));
            Assert.Equal(new[] { "continue", "continue", "continue", "restart" }, Enumerable.Range(24, 4).Select(r => VMerge(Cell(table, r, 1))));
            Assert.Equal("0000FF", ColorOf(Cell(table, 24, 3), "业绩1"));
        }

        [Fact]
        public void GetTBFile_StaffListRowsLinksAndOneCardPerPerson()
        {
            // A 10-column list with a header and one blank row, then a 6x6 card table copied for
            // each person.
            Make(P("tpl/监理机构人员表.doc"), "人员表", new[] { Enumerable.Range(0, 10).Select(i => "列" + i).ToArray(), new string[10].Select(s => "").ToArray() },
                "人员简历", Rows(6, 6));
            string staff = JsonConvert.SerializeObject(new object[]
            {
                new { isSelect = "true", hyperlink = "http://example.com/ls.pdf", PeopleName = "李四", ZJGangwei = "监理员", Age = "30", ZJSex = "女" },
                new
                {
                    isSelect = "true", hyperlink = "http://example.com/zs.pdf", PeopleName = "张三", ZJGangwei = "总监", Age = "45", ZJSex = "男",
                    ZhiCheng = "高级工程师", isZongjian = "true", JLZigeZS = new[] { new { isSelect = "true", ZhengName = "注册监理工程师", ZhengNO = "J001" } },
                },
                new { isSelect = "false", hyperlink = "", PeopleName = "王五" },
            });
            // Not a consortium, with the manager from the lead unit; only 监理人员表 carries people.
            var names = L("投标人是否联合体", "投标单位个数", "项目经理来源", "是否零提供", "监理人员表");
            var values = L("0", "", "主体单位", "0", staff);

            YDWord.GetTBFile(P("tpl/监理机构人员表.doc"), P("out/监理机构人员表.doc"), ref names, ref values);

            W.Body body = Read(P("out/监理机构人员表.doc"));
            Dictionary<string, string> links = Links(P("out/监理机构人员表.doc"));
            W.Table list = Tab(body, 0);
            // The lead unit's 总监 comes first; unselected people are left out; a blank row stays last.
            Assert.Equal(new[] { "1", "张三", "总监", "45", "男", "高级工程师", "注册监理工程师（J001）", "", "", "" }, RowTexts(list, 1));
            Assert.Equal(new[] { "2", "李四", "监理员", "30", "女" }, RowTexts(list, 2).Take(5));
            // Header, two selected people and the blank row; the third person has isSelect
            // "false".
            Assert.Equal(4, list.Elements<W.TableRow>().Count());
            W.Hyperlink link = Cell(list, 1, 1).Descendants<W.Hyperlink>().Single();
            Assert.Equal("http://example.com/zs.pdf", links[link.Id]);
            // The name cell holds a single underlined hyperlink to the person's file.
            Assert.Equal(W.UnderlineValues.Single, link.Descendants<W.Run>().Single().RunProperties.Underline.Val.Value);
            // Cells after a link are not underlined.
            Assert.All(Enumerable.Range(2, 4).Select(c => RunOf(Cell(list, 1, c), "").Underline),
                u => Assert.True(u == null || u.Val.Value == W.UnderlineValues.None));
            // One card per selected person, after a page break, in list order.
            Assert.Equal(3, body.Descendants<W.Table>().Count());
            Assert.Equal(new[] { "总监", "张三", "男", "45" }, new[] { Cell(Tab(body, 1), 0, 1), Cell(Tab(body, 1), 1, 1), Cell(Tab(body, 1), 1, 3), Cell(Tab(body, 1), 1, 5) }.Select(Text));
            Assert.Equal("http://example.com/zs.pdf", links[Cell(Tab(body, 1), 1, 1).Descendants<W.Hyperlink>().Single().Id]);
            Assert.Equal("李四", Text(Cell(Tab(body, 2), 1, 1)));
            // The paragraph just before the second card carries the page break.
            Assert.Equal(W.BreakValues.Page, Tab(body, 2).PreviousSibling().Descendants<W.Break>().Single().Type.Value);
        }

        [Fact]
        public void GetTBFile_BasicInfoWithElectronicLicencesKeepsOnlyTheConsortiumMembersUsed()
        {
            var items = new List<object> { "投标人：{投标人名称}", Rows(15, 3) };
            // The lead table plus five member sections, each a heading paragraph and a 15-row
            // table.
            for (int i = 1; i <= 5; i++) { items.Add("联合体成员" + i); items.Add(Rows(15, 3)); }
            Make(P("tpl/投标人基本情况表.doc"), items.ToArray());
            string qualification = "[{\"isSelect\":\"true\",\"ZZZSH\":\"Z001\",\"ZSYXQ\":\"2026-12-31\",\"ZZMC\":{\"MC\":[{\"@isSelect\":\"true\",\"#text\":\"监理综合资质\"}]}}]";
            string credit = "[{\"isSelect\":\"true\",\"MANAGERNUMBER\":\"M01\",\"APPLYSTATUS\":\"2\",\"YEARFLAG\":\"2024\"}]";
            var names = L("投标人是否联合体", "投标单位个数", "项目经理来源", "是否零提供", "投标人名称", "组织机构代码链接", "注册号", "电子企业资质表",
                "电子信用分表", "企业简介", "联合体注册号", "联合体电子企业资质表", "联合体电子信用分表", "联合体企业简介");
            // Consortium "1" with unit count "2" means the lead unit plus one member.
            var values = L("1", "2", "主体单位", "1", "甲公司<br />乙分公司", "", "REG-A", qualification, credit, "主体简介", "REG-B", qualification, credit, "成员简介");

            YDWord.GetTBFile(P("tpl/投标人基本情况表.doc"), P("out/投标人基本情况表.doc"), ref names, ref values);

            W.Body body = Read(P("out/投标人基本情况表.doc"));
            List<string> paras = Paras(body);
            // Here "<br />" in the bidder name starts a new paragraph, not a line break inside
            // one.
            Assert.Equal(new[] { "投标人：甲公司", "乙分公司" }, paras.Take(2));
            // Member 1 is kept; members 2-5 go with the paragraphs before them.
            Assert.Equal(2, body.Descendants<W.Table>().Count());
            Assert.Contains("联合体成员1", paras);
            Assert.DoesNotContain("联合体成员2", paras);
            foreach (var expected in new[] { new[] { "REG-A", "主体简介" }, new[] { "REG-B", "成员简介" } })
            {
                W.Table table = Tab(body, expected[1] == "主体简介" ? 0 : 1);
                // Row 9 is removed, so rows 10, 11 and 13 move up by one.
                Assert.Equal(14, table.Elements<W.TableRow>().Count());
                Assert.Equal(new[] { "★营业执照", "", expected[0] }, new[] { Text(Cell(table, 8, 0)), Text(Cell(table, 8, 1)), Text(Cell(table, 8, 2)) });
                Assert.NotNull(RunOf(Cell(table, 8, 0), "★").Bold);
                Assert.Equal(new[] { "★企业资质", "监理综合资质（Z001），有效期：2026-12-31" }, new[] { Text(Cell(table, 9, 0)), Text(Cell(table, 9, 2)) });
                // Number, status and year go on separate lines; APPLYSTATUS "2" is expected to
                // read "在册".
                Assert.Equal("M01\n状态：在册\n年度：2024", Text(Cell(table, 10, 1)));
                Assert.Equal(expected[1], Text(Cell(table, 12, 1)));
            }
        }

        [Fact]
        public void SetTempletReplace_PlainDateAndMultiLineTokens()
        {
            Make(P("tpl/t.doc"), "{招标人}与{招标人}于{投标截止时间}", "{踏勘现场描述}", "{未给出}");
            var doc = new Document(P("tpl/t.doc"));

            // A token whose name is not in the list, such as {未给出}, stays as written.
            YDWord.SetTempletReplace(doc, L("招标人", "投标截止时间", "踏勘现场描述"), L("某单位", "2024-12-31 16:05", "<集合>&\r\n地点"), false);
            doc.Save(P("out/t.doc"));

            W.Body body = Read(P("out/t.doc"));
            // "\r\n" becomes a single line break; & and < stay as typed.
            Assert.Equal(new[] { "某单位与某单位于2024年12月31日16时5分", "<集合>&\n地点", "{未给出}" }, Paras(body));
            Assert.Equal("0000FF", ColorOf(body, "地点"));
        }

        [Fact]
        public void SetPlusItemsToWord_AddsMergedNoteRowThenOneBlueRowPerItem()
        {
            Make(P("tpl/t.doc"), "附表", new[] { new[] { "序号", "名称", "内容" } });
            var doc = new Document(P("tpl/t.doc"));

            YDWord.SetPlusItemsToWord(doc, PlusItems("甲", "乙"));
            doc.Save(P("out/t.doc"));

            W.Table table = Tab(Read(P("out/t.doc")), 0);
            // Row 1 is the note merged over all three columns; items start at row 2.
            Assert.StartsWith("注：本表下列内容为招标人需要补充的其它内容", Text(Cell(table, 1, 0)));
            Assert.Equal(new[] { "restart", "continue", "continue" }, Enumerable.Range(0, 3).Select(c => HMerge(Cell(table, 1, c))));
            Assert.Equal(new[] { "1", "甲", "甲内容" }, RowTexts(table, 2));
            Assert.Equal(new[] { "2", "乙", "乙内容" }, RowTexts(table, 3));
            // In item rows each cell starts its own merge, so the cells stay separate.
            Assert.All(Enumerable.Range(0, 3), c => Assert.Equal("restart", HMerge(Cell(table, 3, c))));
            Assert.Equal("0000FF", ColorOf(Cell(table, 3, 2), "乙内容"));
        }

        [Fact]
        public void SetContractPayItemsToWord_InsertsItemsInOrderAboveTheTwoFixedBottomRows()
        {
            Make(P("tpl/t.doc"), new[] { new[] { "甲方" } }, PayTable);
            var doc = new Document(P("tpl/t.doc"));

            YDWord.SetContractPayItemsToWord(doc, PayItems("开工", "竣工"));
            doc.Save(P("out/t.doc"));

            W.Table table = Tab(Read(P("out/t.doc")), 1);
            // The items go in order between the header and the two fixed rows.
            Assert.Equal(new[] { "次数", "1", "2", "实际金额", "总监酬金发放方案" }, table.Elements<W.TableRow>().Select(r => Text(r.Elements<W.TableCell>().First())));
            Assert.Equal(new[] { "2", "竣工", "50%", "200" }, RowTexts(table, 2));
            // The amount cell is right-aligned.
            Assert.Equal(W.JustificationValues.Right, Cell(table, 2, 3).Descendants<W.Justification>().Single().Val.Value);
        }

        [Fact]
        public void InitAsposePDFChange_ConvertsTheTestDocumentWhenPresent()
        {
            // An empty path and a folder without initPDFChange.doc both return false.
            Assert.False(YDWord.InitAsposePDFChange(""));
            Assert.False(YDWord.InitAsposePDFChange(P("out")));
            Make(P("out/initPDFChange.doc"), "转换测试");

            Assert.True(YDWord.InitAsposePDFChange(P("out")));
            // The PDF is written beside the source under the same name; only its header and
            // trailer markers are checked.
            string pdf = File.ReadAllText(P("out/initPDFChange.pdf"));
            Assert.StartsWith("%PDF-", pdf);
            Assert.EndsWith("%%EOF\n", pdf);
        }

        [Fact]
        public void TextHelpers_FormatDatesAndJoinSelectedItems()
        {
            // Type 0 drops leading zeros, 1 keeps the date only, 2 pads and adds seconds; type 3
            // and an empty input both give "".
            Assert.Equal(new[] { "2024年3月5日9时7分", "2024年3月5日", "2024年03月05日 09时07分08秒", "", "" },
                new[] { 0, 1, 2, 3 }.Select(t => YDWord.GetChineseDate("2024-03-05 09:07:08", t)).Concat(new[] { YDWord.GetChineseDate("", 0) }));
            Assert.Equal("2024年05月06日", YDWord.getAPPROVALDATE("2024-05-06 08:00:00"));
            // A date without a time comes back unchanged.
            Assert.Equal("2024-05-06", YDWord.getAPPROVALDATE("2024-05-06"));
            Assert.Equal("房建<br />市政", YDWord.GetZizhiLevelContents(
                "[{\"isSelect\":\"true\",\"ShowZY\":\"房建\"},{\"isSelect\":\"false\",\"ShowZY\":\"水利\"},{\"isSelect\":\"true\",\"ShowZY\":\"市政\"}]"));
            string quals = "[{\"isSelect\":\"true\",\"ZZMC\":{\"MC\":[{\"@isSelect\":\"true\",\"#text\":\"甲\"},{\"@isSelect\":\"false\",\"#text\":\"乙\"},{\"@isSelect\":\"true\",\"#text\":\"丙\"}]}},"
                + "{\"isSelect\":\"false\",\"ZZMC\":{\"MC\":[{\"@isSelect\":\"true\",\"#text\":\"丁\"}]}},{\"isSelect\":\"true\",\"ZZMC\":{\"MC\":{\"@isSelect\":\"true\",\"#text\":\"戊\"}}}]";
            // Selected names inside a selected qualification join with ",", and qualifications
            // with ";". MC may be a list or a single object, as for 戊. The count covers 甲, 丙 and
            // 戊, giving 3.
            Assert.Equal("甲,丙;戊", YDWord.GetDzQyzzContentsToTBXml(quals));
            Assert.Equal(3, YDWord.GetDzQyzzSelCount(quals));
        }

        [Fact]
        public void MissingTemplate_GivesItsMessage()
        {
            var names = L("采用合同格式");
            var values = L("0");
            // Assert.Throws matches the exact type, so a missing template must raise a plain
            // Exception carrying this message.
            var ex = Assert.Throws<Exception>(() => YDWord.GetZBDocFile(dir, P("tpl/无此模板.doc"), P("out/招标文件.doc"), ref names, ref values));
            Assert.Equal("模板文件不存在或者没有访问权限！", ex.Message);
        }

        [Fact]
        public void BinaryDocTemplate_FailsWithAClearMessage()
        {
            // A 512-byte file made of the given eight bytes followed by zeros, which the call must
            // refuse.
            File.WriteAllBytes(P("tpl/保证金委托书.doc"), new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }.Concat(new byte[504]).ToArray());
            var ex = Assert.Throws<NotSupportedException>(() => YDWord.GetBZJFile(P("tpl/保证金委托书.doc"), P("out/保证金委托书.doc"), L("招标人"), L("某单位")));
            Assert.Contains("binary Word 97-2003 .doc", ex.Message);
        }

        [Fact]
        public void UnparsableDeadline_Throws()
        {
            Make(P("tpl/t.doc"), "{投标截止时间}");
            var doc = new Document(P("tpl/t.doc"));
            // A deadline that does not parse as a date throws FormatException instead of being
            // inserted as text.
            Assert.Throws<FormatException>(() => YDWord.SetTempletReplace(doc, L("投标截止时间"), L("下周一"), false));
        }
    }
}
