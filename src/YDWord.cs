/*
 * Fills Word templates through Aspose.Words and saves the results: each entry point copies a
 * template to the destination path, opens the copy, edits it in memory and saves it over the copy.
 * Values arrive as parallel ArrayLists of names and values. Each name is turned into a "{name}"
 * token, replaced in the text, and in some cases expanded into table rows by cloning existing
 * rows. For bid files, JSON arrays are wrapped and turned into XML with Json.NET, then only their
 * selected items are written into fixed cells or appended rows. The static fields m_ReplaceValue
 * and m_ContractPath hand values to the replacing callbacks, so each must be set right before the
 * Range.Replace call that reads it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Aspose.Words;
using Aspose.Words.Replacing;
using Aspose.Words.Tables;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections.Generic;

using System.Xml;
using Newtonsoft.Json;
using ZBTools.BLL;

namespace ZBTools
{
    /// <summary>
    /// Only static members, so the shared fields below act as one global state for every document
    /// built in the process.
    /// </summary>
    public class YDWord
    {
        private static string m_PBXZPath = string.Empty;
        /// <summary>
        /// Read by InsertDocumentAtReplaceHandler on every contract-marker match. GetZBDocFile and
        /// GetDYDocFile assign it just before they run that replacement.
        /// </summary>
        private static string m_ContractPath = string.Empty;
        /// <summary>
        /// Input for ReplaceWithHtmlEvaluator and ReplaceWithHtmlBREvaluator, which get no
        /// constructor argument. Callers store the value here and then call Range.Replace with one
        /// of those callbacks.
        /// </summary>
        private static string m_ReplaceValue = string.Empty;

        /// <summary>
        /// Replacing callback used by GetTBFile for ordinary placeholders. Unlike the HTML
        /// evaluators, it writes the value as plain runs through DocumentBuilder, so no markup is
        /// parsed. The only markup it reads is the "&lt;br /&gt;" marker.
        /// </summary>
        public class ReplaceHtml : IReplacingCallback
        {
            string replaceText;
            /// <summary>
            /// Keeps the text to write; one instance serves every match of one Range.Replace call.
            /// </summary>
            public ReplaceHtml(string _replaceText)
            {
                replaceText = _replaceText;
            }

            /// <summary>
            /// Runs once per match. A new DocumentBuilder is positioned at the matched node so the
            /// written text lands where the token is. The return value then lets Aspose replace the
            /// matched text itself.
            /// </summary>
            public ReplaceAction Replacing(ReplacingArgs e)
            {
                Node currentNode = e.MatchNode;
                Document doc = currentNode.Document as Document;
                DocumentBuilder builder = new DocumentBuilder(doc);

                // Positions the cursor at the run that holds the match; without this the builder
                // would start at the document start.
                builder.MoveTo(currentNode);

                // The marker is matched case-sensitively and exactly, so "<br>" or "<BR>" in the
                // value is written as literal text.
                if (replaceText.Contains("<br />"))
                {
                    // RemoveEmptyEntries drops empty pieces, so "a<br /><br />b" yields two pieces
                    // and leading or trailing markers vanish.
                    string[] txtArr = replaceText.Split(new string[] { "<br />" }, StringSplitOptions.RemoveEmptyEntries);
                    // One piece left means the marker sat only before or after the text. For "<br
                    // />x" or "x<br />", the builder starts a new paragraph and then writes "x" on
                    // it.
                    if(txtArr.Length==1){
                        builder.Writeln();
                        builder.Write(txtArr[0]);
                    }
                    else{
                        // Several pieces each end with a paragraph break. "a<br />b" becomes
                        // paragraph "a", paragraph "b", and the run that followed the token
                        // continues on a fresh paragraph.
                        foreach (string str in txtArr)
                        {
                            builder.Writeln(str);
                        }
                    }
                   
                }
                else
                {
                    // Values without the marker are written as one run, including any raw newline
                    // characters they contain.
                    builder.Write(replaceText);
                }

                // Replace tells Aspose to go on and substitute the matched token, so the token
                // text does not remain next to the inserted value.
                return ReplaceAction.Replace;
            }
        }


        /// <summary>
        /// Handles the [CONTRACTCONTENTREPLACE] marker. It splices the body of the contract
        /// document named by m_ContractPath in after the marker's paragraph and then deletes that
        /// paragraph. Any other text in that paragraph is deleted with it.
        /// </summary>
        private class InsertDocumentAtReplaceHandler : IReplacingCallback
        {
            ReplaceAction IReplacingCallback.Replacing(ReplacingArgs e)
            {
                // The contract file is opened anew for each match. If the file is missing or
                // unreadable, the exception leaves Range.Replace and reaches the caller of
                // GetZBDocFile or GetDYDocFile before the save.
                Aspose.Words.Document srcDoc = new Document(YDWord.m_ContractPath);
                // The marker's run is assumed to sit directly in a paragraph; that paragraph is
                // the anchor that InsertDocument needs.
                Paragraph para = (Paragraph)e.MatchNode.ParentNode;
                YDWord.InsertDocument(para, srcDoc);

                // Removal comes after insertion because InsertDocument uses this paragraph as its
                // first anchor.
                para.Remove();
                    
                // Skip, because the node holding the match has already been detached, so Aspose
                // must not edit it.
                return ReplaceAction.Skip;
            }
        }

        /// <summary>
        /// Used by GetDYDocFile to write changed values in red before the general replacement pass.
        /// The value is passed as HTML so that the font tag carries the colour.
        /// </summary>
        private class ReplaceWithHtmlEvaluator : IReplacingCallback
        {
            ReplaceAction IReplacingCallback.Replacing(ReplacingArgs e)
            {
                // The builder is bound to the document of the matched node, so the same callback
                // works for any document passed to Range.Replace.
                DocumentBuilder builder = new DocumentBuilder((Document)e.MatchNode.Document);
                builder.MoveTo(e.MatchNode);

                // Encoding shows markup characters in the value as literal text inside the red
                // font tag. The encoded copy is local, so every match gets the value encoded once.
                string value = HttpUtility.HtmlEncode(m_ReplaceValue);
                // InsertHtml parses the string, so only the font tag acts as markup; the value
                // itself was encoded just before.
                builder.InsertHtml(String.Format("<font color='red'>{0}</font>", value));

                // An empty replacement removes the token text, leaving only the inserted HTML in
                // its place.
                e.Replacement = "";
                return ReplaceAction.Replace;
            }
        }

        /// <summary>
        /// Used through SetReplaceWithNewLine for placeholders whose values may span several lines.
        /// Line breaks in the value become HTML breaks inside a blue font tag.
        /// </summary>
        private class ReplaceWithHtmlBREvaluator : IReplacingCallback
        {
            ReplaceAction IReplacingCallback.Replacing(ReplacingArgs e)
            {
                DocumentBuilder builder = new DocumentBuilder((Document)e.MatchNode.Document);
                builder.MoveTo(e.MatchNode);

                // Encoding must come before the break replacements. Otherwise the inserted "<br
                // />" tags would themselves be encoded into visible text.
                m_ReplaceValue= HttpUtility.HtmlEncode(m_ReplaceValue);
                // CRLF is replaced before a lone LF, so "a\r\nb" becomes "a<br />b" with one
                // break. In the opposite order a stray carriage return would remain.
                m_ReplaceValue = m_ReplaceValue.Replace("\r\n", "<br />");
                m_ReplaceValue = m_ReplaceValue.Replace("\n", "<br />");
                m_ReplaceValue = m_ReplaceValue.Replace("&#xA;", "<br />");
                // InsertHtml turns each "<br />" into a line break inside the blue run.
                builder.InsertHtml(String.Format("<font color='blue'>{0}</font>", m_ReplaceValue));

                e.Replacement = "";
                // The shared value is emptied after the first match. Any later match of the same
                // token in the same Replace call inserts an empty blue tag.
                m_ReplaceValue = "";
                return ReplaceAction.Replace;
            }
        }

        /// <summary>
        /// 获得答疑文件路径
        /// </summary>
        /// <param name="strTempletPath">模板文件路径</param>
        /// <param name="strDestPath">目标文件路径</param>
        /// <param name="ArrName">变量名</param>
        /// <param name="ArrDYOldValue">原始值</param>
        /// <param name="ArrDYNewValue">答疑时使用的值</param>
        /// <returns>Word文件路径</returns>
        public static string GetDYDescriptionFile(string strTempletPath,
           string strDestPath, ref ArrayList ArrName, ref ArrayList ArrDYOldValue,
        ref ArrayList ArrDYNewValue, ref ArrayList ArrDocumentName, ref ArrayList ArrParaName,
        string strCusWordPath)
        {
            //加入判断逻辑
            bool bNext = true;
            // The prompt appears only when there are no change rows and no extra Word file exists.
            // File.Exists returns false for a null or empty path, so a blank strCusWordPath also
            // counts as missing.
            if (ArrName.Count < 1&&!File.Exists(strCusWordPath))
            {
                DialogResult dr= MessageBox.Show("答疑说明文件没有内容，确认制作空白的答疑说明PDF文件吗？", "提示",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);
                // OK continues and builds a document that holds only the template, and the extra
                // file when present. Cancel ends the method below.
                if (DialogResult.OK == dr)
                {
                    bNext = true;
                }
                else
                {
                    bNext = false;
                }
            }

            // Cancel returns an empty string before any directory or file is created, so callers
            // must treat "" as no document.
            if (!bNext)
                return "";

            

            string strDestDir = Path.GetDirectoryName(strDestPath);
            // CreateDirectory is needed because File.Copy does not create missing folders.
            if (!Directory.Exists(strDestDir))
                Directory.CreateDirectory(strDestDir);

            // Overwrites any earlier output; all edits are made on this copy, never on the
            // template.
            File.Copy(strTempletPath, strDestPath,true);
            Document aDoc = new Document(strDestPath);
            DocumentBuilder builder = new DocumentBuilder(aDoc);
            // The change list is always written into the first table of the template.
            Table tBody = (Table)aDoc.GetChild(NodeType.Table, 0, true);

            try
            {
                // The five ArrayLists are read in parallel by index. If one is shorter than
                // ArrName, indexing throws and the catch below handles it.
                for (int i = 0; i < ArrName.Count; i++)
                {

                    // Row 0 holds the table heading, so entry i goes to row i+1 and is numbered
                    // i+1. With two entries, rows 1 and 2 receive the numbers "1" and "2".
                    int index = i + 1;
                    string arrname = ArrName[i].ToString();
                    // HTML break tags are turned into newline characters, because the cell text is
                    // written with builder.Write rather than parsed as HTML.
                    string oldValue = ReplaceBRToWriteLine( ArrDYOldValue[i].ToString());
                    string newValue = ReplaceBRToWriteLine(ArrDYNewValue[i].ToString());
                    // The chapter cell shows the document name and the paragraph name on two
                    // lines.
                    string chapName = String.Format("{0}\n{1}", ArrDocumentName[i].ToString(),ArrParaName[i].ToString());

                    // A cleared copy of the current last row is appended first, so row index i+1
                    // always exists when the cell writer moves there.
                    AddTableRow(tBody);
                    // The sequence number is passed both as the row index and as the text of
                    // column 0.
                    AddDYDescriptionCell(builder, index, index.ToString(),
                        chapName, arrname, oldValue, newValue);
                }
                builder.MoveToDocumentEnd();

                // The extra file is appended as new sections after the table part, keeping its own
                // formatting.
                if (!String.IsNullOrEmpty(strCusWordPath))
                {
                    
                    if (File.Exists(strCusWordPath))
                        aDoc.AppendDocument(new Document(strCusWordPath), ImportFormatMode.KeepSourceFormatting);
                }

                // Saved over the copied template; the save is skipped when anything inside the try
                // block fails.
                aDoc.Save(strDestPath);
                
            }
            catch (Exception ex)
            {
                // Errors are only shown in a message box. The method still returns strDestPath,
                // which then points to the unmodified template copy.
                MessageBox.Show(ex.Message);
            }

            return strDestPath;
        }


      

        /// <summary>
        /// 获得投标(报价)文件路径
        /// </summary>
        /// <param name="strProjectDir">项目(文件路径)</param>
        /// <param name="strTempletPath">模板文件路径</param>
        /// <param name="strDestPath">目标文件路径</param>
        /// <param name="ArrName">变量名集合</param>
        /// <param name="ArrValue">变量值集合</param>
        /// <returns>投标(报价)文件路径</returns>
        public static string GetZBDocFile(string strProjectDir, string strTempletPath,
         string strDestPath, ref ArrayList ArrName, ref ArrayList ArrValue)
        {
            // The template folder supplies the standard contract template, and the destination
            // folder receives its filled copy.
            string strTempletDir = Path.GetDirectoryName(strTempletPath);
            string strDestDir = Path.GetDirectoryName(strDestPath);

            try
            {
                // Copying first lets every later step work on the destination file alone.
                File.Copy(strTempletPath, strDestPath, true);
            }
            catch (Exception)
            {
                // Any copy failure becomes an exception with a fixed message; the original
                // exception is not attached.
                throw new Exception("模板文件不存在或者没有访问权限！");
            }

            // This check runs after the copy, so on failure the destination already holds the raw
            // template copy while the method returns "".
            if (!CheckHasContractFile(ArrName, ArrValue, strProjectDir))
            {
                MessageBox.Show("未上传第四章合同自拟文本！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }


            // Order matters. Placeholders are filled first, then the scoring table (table 1) is
            // built, then the contract is spliced in. The spliced contract is therefore not
            // touched by this document's placeholder pass.
            Document aDoc = new Document(strDestPath);
            // true lets SetTempletReplace also write the supplementary item rows into table 0 of
            // this document.
            SetTempletReplace(aDoc, ArrName, ArrValue,true);
            SetPFMethodToWord(aDoc, ArrName, ArrValue);

            string strContractTempletPath=string.Empty;
            string strContractPath=string.Empty;

            // Only the exact value "0" selects the standard contract template. Any other value,
            // including "" when the name is absent, uses the self-drafted contract in the
            // project's word folder.
            if (0 == GetBiaoShuValue("采用合同格式", ArrName, ArrValue).CompareTo("0"))
            {
                strContractTempletPath = Path.Combine(strTempletDir, "第四章合同范本.doc");
                strContractPath = Path.Combine(strDestDir, "第四章合同范本.doc");

                // Builds and saves the filled contract copy, which m_ContractPath then points to.
                GetContactTempletFile(strContractTempletPath, strContractPath, ArrName, ArrValue);
            }
            else
            {
                strContractPath = Path.Combine(strProjectDir, "word\\第四章合同条款及格式自拟.doc");
            }

           
            // Must be set before the Replace call, because the handler reads the path from this
            // shared field during matching.
            m_ContractPath = strContractPath;
            // The brackets are escaped so the pattern matches the literal marker. The final false
            // makes Aspose process matches from the document end backwards, which keeps earlier
            // matches unaffected by nodes inserted or removed at later ones.
            aDoc.Range.Replace(new Regex("\\[CONTRACTCONTENTREPLACE\\]"), new InsertDocumentAtReplaceHandler(), false);  
            
            // Saved after all steps; on the path that builds the standard contract, that contract
            // is saved separately.
            aDoc.Save(strDestPath);
            return strDestPath;
        }

        /// <summary>
        /// 判断是否存在合同文件
        /// </summary>
        /// <param name="ArrName"></param>
        /// <param name="ArrValue"></param>
        /// <param name="strPrjDir"></param>
        /// <returns></returns>
        public static bool CheckHasContractFile(ArrayList ArrName, ArrayList ArrValue, string strPrjDir)
        {
            string strContractFile=string.Empty;

            // Only the value "1" requires the self-drafted file. With any other value, including a
            // missing name, the method returns true without looking at the disk.
            if (0 == GetBiaoShuValue("采用合同格式", ArrName, ArrValue).CompareTo("1"))
            {
                strContractFile = Path.Combine(strPrjDir, "word\\第四章合同条款及格式自拟.doc");
                // False here makes both document builders show an error and return "".
                if (File.Exists(strContractFile))
                    return true;
                return false;
            }
            else
                return true;
        }


        /// <summary>
        /// 获得保证金文件路径
        /// </summary>
        /// <param name="strTempletPath">模板文件路径</param>
        /// <param name="strDestPath">目标文件路径</param>
        /// <param name="ArrName">变量名集合</param>
        /// <param name="ArrValue">变量值集合</param>
        public static string GetBZJFile(string strTempletPath,
          string strDestPath, ArrayList ArrName, ArrayList ArrValue)
        {
            // Same copy-open-replace-save sequence as the other builders, but with no table work.
            File.Copy(strTempletPath, strDestPath, true);
            Document aDoc = new Document(strDestPath);
            // false keeps SetTempletReplace from writing supplementary rows into the first table
            // of this template.
            SetTempletReplace(aDoc, ArrName, ArrValue,false);

            aDoc.Save(strDestPath);
            return strDestPath;
        }


      
        /// <summary>
        /// 获得合同文件路径
        /// </summary>
        /// <param name="strTempletPath">模板文件路径</param>
        /// <param name="strDestPath">目标文件路径</param>
        /// <param name="ArrName">变量名集合</param>
        /// <param name="ArrValue">变量值集合</param>
        /// <returns>合同文件路径</returns>
        private static string GetContactTempletFile(string strTempletPath,
            string strDestPath, ArrayList ArrName, ArrayList ArrValue)
        {
            // The destination is overwritten, so each build of the tender document regenerates the
            // contract copy.
            File.Copy(strTempletPath, strDestPath, true);

            Document aDoc = new Document(strDestPath);
            // No supplementary table work here; the contract's own second table is filled below.
            SetTempletReplace(aDoc, ArrName, ArrValue,false);

            // The payment items are a JSON string stored under one parameter name; an absent name
            // yields "".
            string strPayItems = GetBiaoShuValue("支付酬金其他支付", ArrName, ArrValue);
            // Rows are inserted into table 1 of the contract before it is saved, so the tender
            // document later imports the filled version.
            SetContractPayItemsToWord(aDoc, strPayItems);

            aDoc.Save(strDestPath);
            return strDestPath;
        }


        /// <summary>
        /// 插入指定的文档节点到另一个文档中的指定位置
        /// </summary>
        /// <param name="insertAfterNode"></param>
        /// <param name="srcDoc"></param>
        private static void InsertDocument(Node insertAfterNode, Document srcDoc)
        {
            // Only a paragraph or a table can serve as the insertion anchor, because imported body
            // nodes must be siblings of it.
            if (!insertAfterNode.NodeType.Equals(NodeType.Paragraph) &
                !insertAfterNode.NodeType.Equals(NodeType.Table))
                throw new ArgumentException("定义的插入节点有误！");

            // Imported nodes become siblings of the anchor, inside the same story.
            CompositeNode dstStory = insertAfterNode.ParentNode;

            // One importer is reused for all nodes so styles and lists from the source are mapped
            // into the destination consistently. KeepSourceFormatting keeps the source's look.
            NodeImporter importer = new NodeImporter(
                srcDoc, insertAfterNode.Document, ImportFormatMode.KeepSourceFormatting);
            
            // Only body children are imported. Section breaks, headers and footers of the source
            // are not carried over, so all source sections flow into the anchor's section.
            foreach (Section srcSection in srcDoc.Sections)
            {
                foreach (Node srcNode in srcSection.Body)
                {
                    if (srcNode.NodeType.Equals(NodeType.Paragraph))
                    {
                        Paragraph para = (Paragraph)srcNode;
                        // The empty closing paragraph of each source section is skipped, so no
                        // blank paragraph is added per section.
                        if (para.IsEndOfSection && !para.HasChildNodes)
                        {
                            continue;
                        }
                    }
                    // Deep import copies the node with all its children into the destination
                    // document.
                    Node newNode = importer.ImportNode(srcNode, true);

                    dstStory.InsertAfter(newNode, insertAfterNode);
                    // The anchor moves to the node just inserted, which keeps source order. Source
                    // nodes A, B, C after paragraph P end up as P, A, B, C rather than P, C, B, A.
                    insertAfterNode = newNode;
                }
            }
        }

        /// <summary>
        /// 获得标书参数值
        /// </summary>
        /// <param name="strItemName">参数名</param>
        /// <param name="ArrName">参数名列表</param>
        /// <param name="ArrValue">参数值列表</param>
        /// <returns>参数值</returns>
        private static string GetBiaoShuValue(string strItemName, ArrayList ArrName, ArrayList ArrValue)
        {
            // An empty string is the result when the name is not present.
            string strValue = string.Empty;
            // Linear scan of the parallel lists; with duplicate names the first occurrence wins
            // because of the break.
            for (int i = 0; i < ArrName.Count; i++)
            {
                // The two-argument string.Compare is case-sensitive and uses the current culture.
                if (0 == string.Compare(strItemName, ArrName[i].ToString()))
                {
                    strValue = ArrValue[i].ToString();
                    break;
                }
            }
            return strValue;
        }

        /// <summary>
        /// 获得答疑后的招标文件路径，答疑修改的内容以红色标出
        /// </summary>
        /// <param name="strProjectDir">项目(文件路径)</param>
        /// <param name="strTempletPath">模板文件路径</param>
        /// <param name="strDestPath">目标文件路径</param>
        /// <param name="ArrName">变量名集合</param>
        /// <param name="ArrValue">变量值集合</param>
        /// <param name="ArrDYName">答疑变量名集合</param>
        /// <param name="ArrDYOldValue">原始值集合</param>
        /// <param name="ArrDYNewValue">答疑时使用的值集合</param>
        /// <param name="ArrDocumentName">文档名集合</param>
        /// <returns>招标文件路径</returns>
        public static string GetDYDocFile(string strProjectDir, string strTempletPath,
         string strDestPath, ref ArrayList ArrName, ref ArrayList ArrValue,
         ref ArrayList ArrDYName, ref ArrayList ArrDYOldValue, ref ArrayList ArrDYNewValue,
         ref ArrayList ArrDocumentName)
        {
            string strTempletDir = Path.GetDirectoryName(strTempletPath);
            string strDestDir = Path.GetDirectoryName(strDestPath);

            try
            {
                File.Copy(strTempletPath, strDestPath, true);
            }
            catch (Exception)
            {
                throw new Exception("模板文件不存在或者没有访问权限！");
            }

            if (!CheckHasContractFile(ArrName, ArrValue, strProjectDir))
            {
                MessageBox.Show("未上传第四章合同自拟文本！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }

            Document aDoc = new Document(strDestPath);

            //答疑修改的内容先以红色写入
            for (int i = 0; i < ArrDYName.Count; i++)
            {
                // The token is used as a regular expression as it stands. Braces around ordinary
                // text match literally, but a name holding pattern characters such as "." or "("
                // would act as pattern syntax.
                string strTokenText = "{" + ArrDYName[i].ToString() + "}";
                string strNewValue = ArrDYNewValue[i].ToString();

                // Both date names are formatted with GetChineseDate type 0. Text that
                // DateTime.Parse cannot read throws out of this method.
                if (0 == strTokenText.CompareTo("{投标人提出疑问或澄清的截止时间}"))
                {
                    strNewValue = GetChineseDate(strNewValue, 0);
                }
                if (0 == strTokenText.CompareTo("{投标截止时间}"))
                {
                    strNewValue = GetChineseDate(strNewValue, 0);
                }

                // Set immediately before the Replace call that reads it, once per changed name.
                m_ReplaceValue = strNewValue;
                // Changed values are written in red before the general pass. By the time
                // SetTempletReplace runs, these tokens are gone and only the unchanged ones are
                // filled in.
                aDoc.Range.Replace(new Regex(strTokenText), new ReplaceWithHtmlEvaluator(), false);
            }

            // The general pass fills every remaining token in the default style. Tokens already
            // replaced above are simply not found.
            SetTempletReplace(aDoc, ArrName, ArrValue, true);
            SetPFMethodToWord(aDoc, ArrName, ArrValue);

            string strContractTempletPath = string.Empty;
            string strContractPath = string.Empty;

            // Same contract choice as GetZBDocFile: only "0" builds the standard contract copy.
            if (0 == GetBiaoShuValue("采用合同格式", ArrName, ArrValue).CompareTo("0"))
            {
                strContractTempletPath = Path.Combine(strTempletDir, "第四章合同范本.doc");
                strContractPath = Path.Combine(strDestDir, "第四章合同范本.doc");

                GetContactTempletFile(strContractTempletPath, strContractPath, ArrName, ArrValue);
            }
            else
            {
                strContractPath = Path.Combine(strProjectDir, "word\\第四章合同条款及格式自拟.doc");
            }

            // The handler reads this shared field during matching, so it is assigned right before
            // the Replace call.
            m_ContractPath = strContractPath;
            // Backward matching, as in GetZBDocFile, so the inserted contract does not disturb the
            // search.
            aDoc.Range.Replace(new Regex("\\[CONTRACTCONTENTREPLACE\\]"), new InsertDocumentAtReplaceHandler(), false);

            aDoc.Save(strDestPath);
            return strDestPath;
        }

        /// <summary>
        /// 更改需要替换的内容
        /// </summary>
        /// <param name="adoc">Word文档</param>
        /// <param name="ArrName">变量名</param>
        /// <param name="ArrValue">变量值</param>
        /// <param name="bHasTable">是否有表格</param>
        public static void SetTempletReplace(Document adoc, 
            ArrayList ArrName, ArrayList ArrValue,bool bHasTable)
        {
            // ArrName and ArrValue are read in parallel; each name becomes a "{name}" token, and
            // that token's value is either written plainly or through the blue multi-line path.
            for (int i = 0; i < ArrName.Count; i++)
            {
                string strTokenText = "{" + ArrName[i].ToString() + "}";
                // ToString on the ArrayList element; a null element would throw here.
                string strReplaceText = ArrValue[i].ToString();

                //添加换行符替换
                bool bNewLineReplace = false;
                // The following checks mark the names whose values may contain line breaks. Only
                // these go through SetReplaceWithNewLine, which turns breaks into HTML breaks in
                // blue; all other names use plain text replacement.
                if (0 == strTokenText.CompareTo("{投标人资质条件业绩要求描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{联合体投标描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{踏勘现场描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0== strTokenText.CompareTo("{投标保证金形式描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{投标保证金具体描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{大纲文件是否采用暗标评审描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{大纲文件横向暗标评审编制要求}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{投标人参加开标会人员要求描述}"))
                {
                    bNewLineReplace = true;
                }

                if (0 == strTokenText.CompareTo("{第三章联合体投标描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{评标基准价计算方法描述}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{第三章投标人资质条件业绩要求描述}"))
                {
                    bNewLineReplace = true;
                }

                //监理大纲添加监理任务
                if (0 == strTokenText.CompareTo("{监理任务大纲施工阶段的工程监理}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理任务大纲其他阶段的相关服务}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理任务大纲勘察阶段}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理任务大纲设计阶段}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理任务大纲保修阶段}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理任务大纲其他}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{监理规范}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{工程专业规范}"))
                {
                    bNewLineReplace = true;
                }

                if (0 == strTokenText.CompareTo("{技术规范内容}"))
                {
                    bNewLineReplace = true;
                }

                //增加监理范围数据提取
                if (0 == strTokenText.CompareTo("{监理范围}"))
                {
                    bNewLineReplace = true;
                }

                //第二章特有的
                if (0 == strTokenText.CompareTo("{监理其他阶段服务范围}"))
                {
                    bNewLineReplace = true;
                }
                //第三章特有的
                if (0 == strTokenText.CompareTo("{第三章监理范围}"))
                {
                    bNewLineReplace = true;
                }
                if (0 == strTokenText.CompareTo("{第三章监理其他阶段服务范围}"))
                {
                    bNewLineReplace = true;
                }
               

        

                // Only callers that pass true get the supplementary table. GetBZJFile and
                // GetContactTempletFile pass false so their templates' first tables stay
                // untouched.
                if (bHasTable)
                {
                    //投标补充
                    if (0 == strTokenText.CompareTo("{第二章需要补充的其他内容}"))
                    {
                        // The JSON value is written as rows in table 0. This runs in addition to
                        // the token replacement below, not instead of it.
                        SetPlusItemsToWord(adoc, strReplaceText);
                    }
                }

                //添加日期格式化
                if (0 == strTokenText.CompareTo("{投标人提出疑问或澄清的截止时间}"))
                {
                    // The raw value is reformatted with GetChineseDate type 0 before it is
                    // substituted; empty values stay empty.
                    strReplaceText = GetChineseDate(strReplaceText, 0);
                }
                if (0 == strTokenText.CompareTo("{投标截止时间}"))
                {
                    strReplaceText = GetChineseDate(strReplaceText, 0);
                }
               
                if (bNewLineReplace)
                {
                    // Goes through the HTML callback so line breaks survive as real breaks and the
                    // value appears in blue.
                    SetReplaceWithNewLine(adoc, strTokenText, strReplaceText);
                }
                else
                {
                    // Plain replacement. The first false makes matching case-insensitive and the
                    // second allows matches inside longer words; the value is inserted as literal
                    // text.
                    adoc.Range.Replace(strTokenText, strReplaceText, false, false);
                }
                
                
                
            }
        }

        /// <summary>
        /// 设定blue文本
        /// </summary>
        /// <param name="adoc"></param>
        /// <param name="strReplaceRegex"></param>
        /// <param name="strReplaceValue"></param>
        private static void SetReplaceWithNewLine(Document adoc,string strReplaceRegex, string strReplaceValue)
        {
            // Stored in the shared field first, because the callback takes no argument and reads
            // the value from there.
            m_ReplaceValue = strReplaceValue;
            // The token is used as a regular expression and searched backwards (false).
            adoc.Range.Replace(new Regex(strReplaceRegex), new ReplaceWithHtmlBREvaluator(), false);  

        }


        /// <summary>
        /// 更改补充内容Json类型的数据
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="strJson"></param>
        public static void SetPlusItemsToWord(Document aDoc, string strJson)
        {
            // The supplementary rows always go into the first table of the document.
            Table docTb = (Table)aDoc.GetChild(NodeType.Table, 0, true);
            DocumentBuilder builder = new DocumentBuilder(aDoc);
            // JSON parsing into a DataTable is delegated to the business layer; the columns read
            // below are Xh, TKName and TKContent.
            ZBBLL bll = new ZBBLL();

            DataTable dt = bll.GetMultiRowDataTableFromJson(strJson);

            // The row count before any insertion is the index the next appended row will get. A
            // table of 5 rows gets its new row at index 5.
            int currentRow = docTb.Rows.Count;

            // Appends a cleared copy of the last row; the explanatory note row below is always
            // added, even when the JSON holds no rows.
            AddTableRow(docTb);
            // The note spans three columns: column 0 starts a horizontal merge (First) and columns
            // 1 and 2 join it (Previous).
            AddTableCellText(builder, 0, currentRow, 0, "注：本表下列内容为招标人需要补充的其它内容，不做为评标依据和评标标准使用。", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First);
            AddTableCellText(builder, 0, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.Previous);
            AddTableCellText(builder, 0, currentRow, 2, "", "", ParagraphAlignment.Left, false, System.Drawing.Color.Black, CellMerge.Previous); 

            // Data rows start right under the note row.
            currentRow++;

            // No data rows: only the note row is added.
            if (dt.Rows.Count < 1)
                return;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each appended row clones the merged note row or the previous data row, so the
                // merge state comes along with the copy.
                AddTableRow(docTb);
                // Setting First on each of the three cells starts a separate range per cell, which
                // undoes the merge inherited from the note row. Data text is blue.
                AddTableCellText(builder, 0, currentRow + i, 0, dt.Rows[i]["Xh"].ToString(), "", ParagraphAlignment.Center, false, System.Drawing.Color.Blue, CellMerge.First);
                AddTableCellText(builder, 0, currentRow + i, 1, dt.Rows[i]["TKName"].ToString(), "", ParagraphAlignment.Center, false, System.Drawing.Color.Blue, CellMerge.First);
                AddTableCellText(builder, 0, currentRow + i, 2, dt.Rows[i]["TKContent"].ToString(), "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First); 
            }
        }

        /// <summary>
        /// 插入计费标准明细
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="strJson"></param>
        public static void SetContractPayItemsToWord(Document aDoc, string strJson)
        {
            // Pay items go into the second table (index 1) of the contract document.
            Table docTb = (Table)aDoc.GetChild(NodeType.Table, 1, true);
            DocumentBuilder builder = new DocumentBuilder(aDoc);
            ZBBLL bll = new ZBBLL();

            // Columns read below are PayCount, PayTime, PayScale and PaySum.
            DataTable dt = bll.GetContractRowDataTableFromJson(strJson);

            // The insertion point is three rows above the end, so the table must have at least
            // three rows. A 6-row table gives an insertion after row 3.
            int currentRow = docTb.Rows.Count;

            //最后两行为实际金额，监理机构工作人员酬金；及总监酬金发放方案
            //第一行为标题

            int insertRow = currentRow - 3;
            // Nothing changes when the JSON gives no rows.
            if (dt.Rows.Count < 1)
                return;

            // Rows are processed from last to first and each is inserted at the same index, so
            // earlier items push later ones down. For items A, B, C with insertRow 3: C goes to
            // row 4, then B to row 4, then A to row 4, giving A, B, C in rows 4 to 6.
            for (int i = dt.Rows.Count - 1; i > -1; i--)
            {
                // Each new row is a cleared copy of the row at count - 3 and goes directly after
                // it. The table's row count is read once, before any insertion, so insertRow stays
                // fixed.
                AddTableRow(docTb, insertRow);
                // Every write targets insertRow + 1, the row just inserted in this iteration.
                // Column alignments differ per field and the text is blue.
                AddTableCellText(builder, 1, insertRow + 1, 0, dt.Rows[i]["PayCount"].ToString(), "", ParagraphAlignment.Center, false, System.Drawing.Color.Blue, CellMerge.First);
                AddTableCellText(builder, 1, insertRow + 1, 1, dt.Rows[i]["PayTime"].ToString(), "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First);
                AddTableCellText(builder, 1, insertRow + 1, 2, dt.Rows[i]["PayScale"].ToString(), "", ParagraphAlignment.Center, false, System.Drawing.Color.Blue, CellMerge.First);
                AddTableCellText(builder, 1, insertRow + 1, 3, dt.Rows[i]["PaySum"].ToString(), "", ParagraphAlignment.Right, false, System.Drawing.Color.Blue, CellMerge.First);
            }
        }

        /// <summary>
        /// 设备评分方法到文档中
        /// </summary>
        /// <param name="aDoc"></param>
        /// <param name="ArrName"></param>
        /// <param name="ArrValue"></param>
        private static void SetPFMethodToWord(Document aDoc, ArrayList ArrName, ArrayList ArrValue)
        {
            // The scoring table is the second table (index 1) of the tender document.
            Table docTb = (Table)aDoc.GetChild(NodeType.Table, 1, true);
            DocumentBuilder builder = new DocumentBuilder(aDoc);
            ZBBLL bll=new ZBBLL();

            // Only "1" counts as yes; any other or missing value means no defence part.
            bool bIfInclude = (0 == GetBiaoShuValue("是否需要负责人答辩", ArrName, ArrValue).CompareTo("1"));

            // Without the defence part, one template row is deleted. Its index is 25, or 16 when
            // "资格审查方式" is "0". The deletion happens before currentRow is read, so later indices
            // already reflect it.
            int removedRowIndex = 25;
            if (!bIfInclude)
            {
                if (0 == GetBiaoShuValue("资格审查方式", ArrName, ArrValue).CompareTo("0"))
                {
                    removedRowIndex = 16;
                }

                docTb.Rows.RemoveAt(removedRowIndex);  
            }

            //监理方案
            string strValue = string.Empty;
            // Every group below follows the same pattern. The first data item is written into the
            // group's first row together with the group label, each later item gets a newly
            // appended row, and column 2 receives Psys while column 3 receives Psbz and
            // PingFenDescription separated by a break marker.
            DataTable dt=new DataTable();
            strValue=GetBiaoShuValue("评分标准监理方案评分标准", ArrName, ArrValue);
            dt = bll.GetJLFASelectDataTableFromJson(strValue);


            //添加行
           
            int currentRow = docTb.Rows.Count-1;
              // psys and pszb stay empty when the JSON has no rows, so the group's first row still
              // shows its label with empty score cells.
              string psys = "";
                    string pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                // The "<br />" between the two parts is split by AddTableCellText into two
                // paragraphs in the cell.
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(),dt.Rows[0]["PingFenDescription"].ToString());
            }

                  // The first group writes into the table's existing last row; no row is appended
                  // for it. Column 0 holds the section number and starts a vertical merge (First).
                  AddTableCellText(builder, 1, currentRow, 0, "2.2.3", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 1, "监理方案评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                
            // Loops start at 1 because item 0 went into the group's first row.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                // AddTableRow appends after the last row, so incrementing currentRow keeps it
                // equal to the index of the row just added.
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                // Columns 0 and 1 are left empty and set to Previous, so they merge vertically
                // with the cells above. Column 1 shows one label for all rows of the group.
                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3,pszb,"", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
               
            }

            // The defence group is written only when the answer above was "1"; its row was removed
            // earlier otherwise.
            if (bIfInclude)
            {
                //负责人答辩
                strValue = GetBiaoShuValue("评分标准负责人答辩评分标准", ArrName, ArrValue);
                // Here and in the groups below, the JSON goes through GetDataTableFromJson; only
                // the first group uses the JLFA variant.
                dt=bll.GetDataTableFromJson(strValue);

                //添加行
                AddTableRow(docTb);
                currentRow ++;

                           psys = "";
                pszb = "";
                if (dt.Rows.Count > 0)
                {
                    psys = dt.Rows[0]["Psys"].ToString();
                    pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
                }

                // Column 0 is Previous even on the group's first row, so the "2.2.3" cell keeps
                // merging down across this group. Column 1 starts a new range with its label.
                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "负责人答辩评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                          
                for (int i = 1; i < dt.Rows.Count; i++)
                {
                    AddTableRow(docTb);
                    currentRow++;

                    psys = dt.Rows[i]["Psys"].ToString();
                    pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                    AddTableCellText(builder,1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                    AddTableCellText(builder,1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                    AddTableCellText(builder,1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                    AddTableCellText(builder,1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                  
                }
            }

            //监理机构人员总监
            strValue = GetBiaoShuValue("评分标准监理机构人员总监评分标准", ArrName, ArrValue);
            // Each later group reuses dt, psys and pszb; they are reset before use so values from
            // the previous group do not leak in.
            dt = bll.GetDataTableFromJson(strValue);
                      psys = "";
                    pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
            }

                                    // From this group on, every group starts with an appended row.
                                    AddTableRow(docTb);
                currentRow ++;
                  // Column 0 starts a new vertical range with "2.2.4"; all later groups keep
                  // Previous in column 0 and so merge under it.
                  AddTableCellText(builder, 1, currentRow, 0, "2.2.4", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 1, "监理机构人员（总监）评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                  AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false,System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
              
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First,CellMerge.First);
               
            }

            //监理机构人员其他人员
            strValue = GetBiaoShuValue("评分标准监理机构人员其他人员评分标准", ArrName, ArrValue);
            dt = bll.GetDataTableFromJson(strValue);
                     psys = "";
                    pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
            }

                        AddTableRow(docTb);
                currentRow ++;

                // Column 0 continues the "2.2.4" range while column 1 starts this group's label.
                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "监理机构人员（其他人员）评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
              
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                AddTableCellText(builder,1, currentRow, 0, "", "", ParagraphAlignment.Center,false,System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder,1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder,1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
                AddTableCellText(builder,1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue,CellMerge.First,CellMerge.First);
               
            }

            //投标报价与评分
            pszb=string.Format("投标报价等于评标基准价的得满分；偏离评标基准价的，投标报价每高于评标基准价1%扣{0}分，投标报价每低于评标基准价1%扣{1}分，偏离不足1%的，用插入法计算。",
                GetBiaoShuValue("评分标准投标报价高于基准价扣分标准", ArrName, ArrValue),
                GetBiaoShuValue("评分标准投标报价低于基准价扣分标准", ArrName, ArrValue));
                       // The price row takes its text from two deduction values, not from JSON, so
                       // it is always exactly one row.
                       AddTableRow(docTb);
                currentRow ++;

               

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black,CellMerge.First,CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "投标报价与评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.First);
                // Column 2 holds a fixed black label here instead of Psys.
                AddTableCellText(builder, 1, currentRow, 2, "投标报价", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.First);
                // The two deduction values are inserted unchecked; a missing name leaves an empty
                // gap in the sentence.
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
              
            //设施与设备
            strValue = GetBiaoShuValue("评分标准监理设施与设备评分标准", ArrName, ArrValue);
            // The equipment, company-performance and director-performance groups below repeat the
            // same first-row-plus-appended-rows scheme.
            dt = bll.GetDataTableFromJson(strValue);

            //添加行
               psys = "";
                    pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
            }

                        AddTableRow(docTb);
                currentRow ++;

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "监理设施与设备评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
             
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
             
            }

            //企业业绩
            strValue = GetBiaoShuValue("评分标准企业业绩评分标准", ArrName, ArrValue);
            dt = bll.GetDataTableFromJson(strValue);

            //添加行
                      psys = "";
                    pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
            }

                                    AddTableRow(docTb);
                currentRow ++;

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "企业业绩评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
             
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
             
            }

            //总监业绩
            strValue = GetBiaoShuValue("评分标准总监业绩评分标准", ArrName, ArrValue);
            dt = bll.GetDataTableFromJson(strValue);

            //添加行
                      psys = "";
                    pszb = "";
            if (dt.Rows.Count > 0)
            {
                psys = dt.Rows[0]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[0]["Psbz"].ToString(), dt.Rows[0]["PingFenDescription"].ToString());
            }

                                    AddTableRow(docTb);
                currentRow ++;

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1,  currentRow, 1,"总监业绩评分标准", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
             
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                AddTableRow(docTb);
                currentRow ++;

                psys = dt.Rows[i]["Psys"].ToString();
                pszb = string.Format("{0}<br />{1}", dt.Rows[i]["Psbz"].ToString(), dt.Rows[i]["PingFenDescription"].ToString());

                AddTableCellText(builder, 1, currentRow, 0, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 1, "", "", ParagraphAlignment.Center, false, System.Drawing.Color.Black, CellMerge.First, CellMerge.Previous);
                AddTableCellText(builder, 1, currentRow, 2, psys, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
                AddTableCellText(builder, 1, currentRow, 3, pszb, "", ParagraphAlignment.Left, false, System.Drawing.Color.Blue, CellMerge.First, CellMerge.First);
            
            }

        }

        /// <summary>
        /// 定标算法
        /// </summary>
        /// <param name="strTempletPath"></param>
        /// <param name="strDestPath"></param>
        /// <param name="ArrName"></param>
        /// <param name="ArrValue"></param>
        /// <returns></returns>
        public static string GetPBMehtod(string strTempletPath,
           string strDestPath, ref ArrayList ArrName, ref ArrayList ArrValue)
        {
            ZBBLL bll = new ZBBLL();
            DataTable dt = new DataTable();
            // The rows come from the business layer and are read by their TYPE, PSYS and PSBZ
            // columns.
            dt = bll.GetXXPSDetail(ref ArrName, ref ArrValue);

            // As elsewhere, the template is copied and then opened from the copy.
            File.Copy(strTempletPath, strDestPath, true);
            Document aDoc = new Document(strDestPath);
            Table tbody = (Table)aDoc.GetChild(NodeType.Table, 0, true);

            DocumentBuilder builder = new DocumentBuilder(aDoc);

            // Each group has one template row in table 0, and the first of them is at index 24.
            // The other three follow directly after the clones of the group before, and every
            // template row is removed at the end.
            int currentRow = 24;

            int yejiNum = currentRow;
            // The template row is kept as a node reference so it can be removed after the indices
            // have shifted.
            Row yejiRow = tbody.Rows[currentRow];

            // DataTable.Select filters on the TYPE value; rows keep the order Select returns.
            DataRow[] drYeji = dt.Select("TYPE='业绩评分'");

            foreach (DataRow rBus in drYeji)
            {
                // A deep clone keeps the template row's formatting and content; AddPBMethodCell
                // adds text to cells 3 and 4 without clearing them first.
                Row newRow = (Row)yejiRow.Clone(true);
                currentRow++;
                // Each clone goes directly after the previous one, so the group's rows follow
                // source order. With two items, yejiNum is 24 and the clones sit at 25 and 26.
                tbody.Rows.Insert(currentRow, newRow);

                AddPBMethodCell(builder, currentRow, rBus["PSYS"].ToString(), rBus["PSBZ"].ToString());
            }

            // After the clones, the next row is the next group's template. Continuing the example,
            // the row at 27 becomes caiwuRow and caiwuNum is 27.
            currentRow++;
            int caiwuNum = currentRow;
            Row caiwuRow = tbody.Rows[currentRow];

            DataRow[] drCaiwu = dt.Select("TYPE='财务状况评分'");

            foreach (DataRow rBus in drCaiwu)
            {
                Row newRow = (Row)caiwuRow.Clone(true);
                currentRow++;
                tbody.Rows.Insert(currentRow, newRow);

                AddPBMethodCell(builder, currentRow, rBus["PSYS"].ToString(), rBus["PSBZ"].ToString());
            }

            currentRow++;
            int xinyuNum = currentRow;
            Row xinyuRow = tbody.Rows[currentRow];

            DataRow[] drXinyu = dt.Select("TYPE='信誉评分'");

            foreach (DataRow rBus in drXinyu)
            {
                Row newRow = (Row)xinyuRow.Clone(true);
                currentRow++;
                tbody.Rows.Insert(currentRow, newRow);

                AddPBMethodCell(builder, currentRow, rBus["PSYS"].ToString(), rBus["PSBZ"].ToString());
            }

            currentRow++;
            int fuwuNum = currentRow;
            Row fuwuRow = tbody.Rows[currentRow];

            DataRow[] drFuwu = dt.Select("TYPE='服务评分'");

            foreach (DataRow rBus in drFuwu)
            {
                Row newRow = (Row)fuwuRow.Clone(true);
                currentRow++;
                tbody.Rows.Insert(currentRow, newRow);

                AddPBMethodCell(builder, currentRow, rBus["PSYS"].ToString(), rBus["PSBZ"].ToString());
            }

            // The merge starts are set only after all groups are inserted. AddPBMethodCell marks
            // every clone, the first included, as Previous. Row <group>Num + 1 is the first
            // clone of each group, and this resets it to First so each group gets its own merged
            // range.
            builder.MoveToCell(0, yejiNum + 1, 2, 0);
            // Column 2 of the first clone restarts the merge. Column 1 keeps Previous for the
            // first three groups, so it continues the range from the row above.
            builder.CellFormat.VerticalMerge = CellMerge.First;
            builder.MoveToCell(0, caiwuNum + 1, 2, 0);
            builder.CellFormat.VerticalMerge = CellMerge.First;
            builder.MoveToCell(0, xinyuNum + 1, 2, 0);
            builder.CellFormat.VerticalMerge = CellMerge.First;
            // Only the last group also restarts column 1, giving it its own merged range in both
            // columns.
            builder.MoveToCell(0, fuwuNum + 1, 1, 0);
            builder.CellFormat.VerticalMerge = CellMerge.First;
            builder.MoveToCell(0, fuwuNum + 1, 2, 0);
            builder.CellFormat.VerticalMerge = CellMerge.First;

            // The template rows are removed only after all merge fixes, because those fixes use
            // indices computed with the template rows still in place.
            tbody.Rows.Remove(yejiRow);
            tbody.Rows.Remove(caiwuRow);
            tbody.Rows.Remove(xinyuRow);
            tbody.Rows.Remove(fuwuRow);

            string priceValue = string.Empty;
            string xiangYingScoreValue = string.Empty;
            // Unlike GetBiaoShuValue there is no break here, so with duplicate names the last
            // value wins.
            for (int i = 0; i < ArrName.Count; i++)
            {
                if (ArrName[i].ToString() == "详细评审报价评分")
                    priceValue = ArrValue[i].ToString();

                // The value stored as "详细评审招标文件响应评分" fills the token "{详细评审响应性评分}" below, so the
                // array name and the token differ.
                if (ArrName[i].ToString() == "详细评审招标文件响应评分")
                    xiangYingScoreValue = ArrValue[i].ToString();
            }


            // Plain case-insensitive text replacement of the two score tokens.
            aDoc.Range.Replace("{详细评审报价评分}", priceValue, false, false);
            aDoc.Range.Replace("{详细评审响应性评分}", xiangYingScoreValue, false, false);

            aDoc.Save(strDestPath);
            return strDestPath;
        }

        /// <summary>
        /// Always works on table 0. Columns 1 and 2 of the row are set to continue the vertical
        /// merge from above, and columns 3 and 4 receive blue, top-aligned, left-aligned text.
        /// GetPBMehtod later resets the first row of each group to First.
        /// </summary>
        private static void AddPBMethodCell(DocumentBuilder builder, int nIndex, string strpsys, string strpsbz)
        {
            builder.MoveToCell(0, nIndex, 1, 0);
            builder.CellFormat.VerticalMerge = CellMerge.Previous;
            builder.MoveToCell(0, nIndex, 2, 0);
            builder.CellFormat.VerticalMerge = CellMerge.Previous;

            builder.MoveToCell(0, nIndex, 3, 0);
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            // The font colour stays on the builder after this call and applies to whatever it
            // writes next.
            builder.Font.Color = System.Drawing.Color.Blue;
            builder.Write(strpsys);

            builder.MoveToCell(0, nIndex, 4, 0);
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            builder.Font.Color = System.Drawing.Color.Blue;
            builder.Write(strpsbz);
        }

        /// <summary>
        /// 添加表格的一个单元格
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="nIndex"></param>
        /// <param name="strxh"></param>
        /// <param name="strchapname"></param>
        /// <param name="strarrname"></param>
        /// <param name="stroldvalue"></param>
        /// <param name="strnewvalue"></param>
        private static void AddDYDescriptionCell(DocumentBuilder builder, int nIndex, string strxh,
        string strchapname,string strarrname,string stroldvalue,string strnewvalue)
        {
            // Writes into table 0 without clearing cells; the rows come from AddTableRow, which
            // empties them. Column order is number, name, chapter, old value, new value, which
            // differs from the parameter order.
            builder.MoveToCell(0, nIndex, 0, 0);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            builder.Write(strxh);

            builder.MoveToCell(0, nIndex, 1, 0);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            builder.Write(strarrname);

            builder.MoveToCell(0, nIndex, 2, 0);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            builder.Write(strchapname);

            builder.MoveToCell(0, nIndex, 3, 0);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            builder.Write(stroldvalue);
            
            builder.MoveToCell(0, nIndex, 4, 0);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            builder.Write(strnewvalue);

        }

        /// <summary>
        /// 将时间字符串格式化为中文
        /// </summary>
        /// <param name="strdate">时间字符串</param>
        /// <param name="type">输出类型</param>
        /// <returns>格式化的字符串</returns>
        /// <remarks>
        /// type=0，YYYY年MM月dd日 HH时mm分
        /// type=1，YYYY年MM月dd日
        /// type=2，YYYY年MM月dd日 HH时mm分ss秒
        /// </remarks>
        public static string GetChineseDate(string strdate, int type)
        {
            string strRes = string.Empty;
            // Null or empty input gives "" for every type, so optional dates need no check at the
            // caller.
            if (string.IsNullOrEmpty(strdate))
                return strRes;

            // DateTime.Parse uses the current culture and throws FormatException on unreadable
            // text; no caller in this file catches it locally.
            DateTime dt = DateTime.Parse(strdate);

            switch (type)
            {
                case 0:
                    // Type 0 uses the raw integer parts, so month, day, hour and minute are not
                    // zero-padded (month 3 prints as "3") and no space separates date and time.
                    strRes = string.Format("{0}年{1}月{2}日{3}时{4}分", dt.Year.ToString(), dt.Month.ToString(), dt.Day.ToString(), dt.Hour.ToString(), dt.Minute.ToString());
                    break;
                case 1:
                    strRes = string.Format("{0}年{1}月{2}日", dt.Year.ToString(), dt.Month.ToString(), dt.Day.ToString());
                    break;
                case 2:
                    // Type 2 uses a format pattern, so every part is zero-padded and a space
                    // separates date and time.
                    strRes = dt.ToString("yyyy年MM月dd日 HH时mm分ss秒");
                    break;
            }

            // Any type other than 0, 1 or 2 returns an empty string.
            return strRes;
        }

        //投标文件生成
        public static void GetTBFile(string strSrcWord, string strDstWord, ref ArrayList ArrName, ref ArrayList ArrValue)
        {
            #region 从数组设置词典
            // A dictionary keyed by "{name}" gives direct token lookups; with duplicate names the
            // last value wins because the indexer overwrites.
            Dictionary<string, string> dicData = new Dictionary<string, string>();
            for (int i = 0; i < ArrName.Count; i++)
            {
                dicData["{" + ArrName[i].ToString() + "}"] = ArrValue[i].ToString();
            }
            #endregion
            // The outer try covers loading, the lookups and the save. Any failure there shows a
            // message box and no file is saved.
            try
            {
                //打开模板文件
                Document aDoc = new Document(strSrcWord);
                // One builder serves every table write in this document; its formatting settings
                // carry from one write to the next.
                DocumentBuilder builder = new DocumentBuilder(aDoc);
                //处理表格数据
                string stristltyNeed = dicData["{投标人是否联合体}"];//是否需要联合体
                // The indexer throws KeyNotFoundException for an absent name, which the outer
                // catch turns into a message box.
                string stristltyNum = dicData["{投标单位个数}"];//联合体单位数量
                string xmjlly = dicData["{项目经理来源}"];//项目经理来源
                // An empty count defaults to 2 units for a consortium and 1 otherwise.
                if (stristltyNum == "")
                {
                    if (stristltyNeed == "1") stristltyNum = "2"; else stristltyNum = "1";
                }

                // A non-numeric count makes Convert.ToInt32 throw, which ends the method through
                // the outer catch.
                int countTBDW = System.Convert.ToInt32(stristltyNum);


                string ifForbidGWArea = dicData["{是否零提供}"];//是否禁止在表上写专家姓名、单位

                // Every key is visited, and each branch decides from the template path and the key
                // how that value is used.
                foreach (string key in dicData.Keys)
                {
                    // The inner try lets a failing key show a message while the loop goes on with
                    // the next key.
                    try
                    {
                        // The template is recognised by a name fragment in its path. IndexOf > 0
                        // requires the fragment after the first character, which a path with a
                        // folder part always satisfies.
                        if (strSrcWord.IndexOf("监理机构人员表") > 0 && key == "{监理人员表}" ||
                            strSrcWord.IndexOf("完税证明表") > 0 && key == "{完税证明表}" ||
                            strSrcWord.IndexOf("业绩资料表") > 0 && key == "{业绩资料表}" ||
                            strSrcWord.IndexOf("信誉资料表") > 0 && key == "{获奖情况表}" ||
                            strSrcWord.IndexOf("拟投入的监理设施与设备表") > 0 && key == "{拟投入的设施与设备表}" ||
                            strSrcWord.IndexOf("资质证明表") > 0 && key == "{资质证明表}" ||
                            strSrcWord.IndexOf("其他证明文件表") > 0 && key == "{其他证明文件表}" ||
                            strSrcWord.IndexOf("供应商认为需要提供的其他资格证明文件和商务资料") > 0 && key == "{供应商认为需要提供的其他资格证明文件和商务资料表}" ||
                            strSrcWord.IndexOf("供应商根据编制投标文件需要提供的其他相关文件") > 0 && key == "{供应商根据编制投标文件需要提供的其他相关文件表}" ||
                            strSrcWord.IndexOf("投标函及投标函附录") > 0 && key == "{投标函附录表}")
                        {
                            //获取Word中的第一个表格
                            Table tb = (Table)aDoc.GetChild(NodeType.Table, 0, true);
                            // Appends one numbered row to the first table for each selected JSON
                            // item; the member units' lists are added for keys that have them.
                            WordTableAddRows(builder, tb, key, dicData[key], 0, 0, dicData, countTBDW);

                            //判断是否是监理机构人员或者业绩资料
                            if (strSrcWord.IndexOf("业绩资料表") > 0 && key == "{业绩资料表}" ||
                                strSrcWord.IndexOf("监理机构人员表") > 0 && key == "{监理人员表}")
                            {
                                // Person and performance templates also get one cloned form table
                                // per selected item, starting after table index 1.
                                AddNewWordTable(aDoc, builder, 1, key, dicData[key], dicData);
                            }
                            //是否是信誉资料，如果是信誉资料，表格1加行
                            if (strSrcWord.IndexOf("信誉资料表") > 0 && key == "{获奖情况表}")
                            {
                                // The credit template has a second table, filled from the
                                // "{信誉情况表}" value with table index 1.
                                tb = (Table)aDoc.GetChild(NodeType.Table, 1, true);
                                WordTableAddRows(builder, tb, "{信誉情况表}", dicData["{信誉情况表}"], 1, 0, dicData, countTBDW);
                            }
                            // The break ends the key loop. In these templates the keys that follow
                            // this one in the dictionary are not processed, including their text
                            // tokens.
                            break;
                        }
                        else if (strSrcWord.IndexOf("商务条款偏离表") > 0 && key == "{商务条款偏离表}" ||
                            strSrcWord.IndexOf("技术条款偏离表") > 0 && key == "{技术条款偏离表}" ||
                            strSrcWord.IndexOf("开标一览表") > 0 && key == "{开标一览表}" ||
                            strSrcWord.IndexOf("分项报价表") > 0 && key == "{分项报价表}")
                        {
                            // These templates have no break, so the loop continues and the
                            // remaining tokens are still replaced.
                            Table tb = (Table)aDoc.GetChild(NodeType.Table, 0, true);
                            WordTableAddRows(builder, tb, key, dicData[key], 0, 0, dicData, countTBDW);
                        }
                        else if (strSrcWord.IndexOf("投标人基本情况表") > 0 && key == "{组织机构代码链接}")
                        {
                            // The basic information table is edited at fixed row and cell
                            // positions, so the template's row layout must match these indices.
                            Table tbInfo = (Table)aDoc.GetChild(NodeType.Table, 0, true);
                            if (ifForbidGWArea == "1")
                            {
                                //如果选择"企业简介需要填写专家姓名、单位"
                                //国税、营业执照合并
                                tbInfo.Rows[8].Cells[0].RemoveAllChildren();
                                // Cell text is cleared before writing, because the cell writer
                                // only appends.
                                AddTableCellText(builder, 0, 8, 0, "★营业执照", "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                tbInfo.Rows[8].Cells[2].RemoveAllChildren();
                                AddTableCellText(builder, 0, 8, 2, dicData["{注册号}"], "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                // The qualification JSON is turned into text lines; an empty
                                // result shows a warning and writes a fixed fallback text instead.
                                string stryyzzdzzlhcs = GetDzQyzzContents(dicData["{电子企业资质表}"]);
                                if (stryyzzdzzlhcs == "")
                                {
                                    MessageBox.Show("未获取到电子企业资质，如您认为从国家及各类政务信息系统获取企业营业执照、资质证书信息有误的，请在‘投标人基本情况表扫描件’处上传相应证照原件扫描件。请检查PDF文件中的内容是否正确！");
                                    stryyzzdzzlhcs = "详见扫描件";
                                }
                                //企业资质
                                tbInfo.Rows[10].Cells[0].RemoveAllChildren();
                                AddTableCellText(builder, 0, 10, 0, "★企业资质", "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                tbInfo.Rows[10].Cells[2].RemoveAllChildren();
                                AddTableCellText(builder, 0, 10, 2, stryyzzdzzlhcs, "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                string strqyxydzzlhcs = GetDzXyfContents(dicData["{电子信用分表}"]);
                                if (strqyxydzzlhcs == "")
                                {
                                    MessageBox.Show("未获取到南京市建筑业企业信用管理档案，请检查PDF文件中的内容是否正确！");
                                    strqyxydzzlhcs = "详见扫描件";
                                }
                                tbInfo.Rows[11].Cells[1].RemoveAllChildren();
                                AddTableCellText(builder, 0, 11, 1, strqyxydzzlhcs, "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                tbInfo.Rows[13].Cells[1].RemoveAllChildren();
                                AddTableCellText(builder, 0, 13, 1, dicData["{企业简介}"], "", ParagraphAlignment.Left, false);
                                // Row 9 is removed last, after rows 10, 11 and 13 have been
                                // written, because removing it earlier would shift those rows up
                                // by one.
                                tbInfo.Rows[9].Remove();
                            }
                            else
                            {
                                // Without the flag the profile goes into row 14 of the untouched
                                // table.
                                tbInfo.Rows[14].Cells[1].RemoveAllChildren();
                                AddTableCellText(builder, 0, 14, 1, dicData["{企业简介}"], "", ParagraphAlignment.Left, false);
                            }
                            if (stristltyNeed == "1")
                            {
                                //联合体写入第二个基本情况表
                                tbInfo = (Table)aDoc.GetChild(NodeType.Table, 1, true);
                                // Member tables 1 to 5 are visited from the highest index down.
                                // Removing a table therefore never shifts the index of a table
                                // still to be visited.
                                for (int i = 5; i >= 1; i--)
                                {
                                    tbInfo = (Table)aDoc.GetChild(NodeType.Table, i, true);
                                    // Table i is kept only when i < countTBDW. With countTBDW 3,
                                    // tables 1 and 2 are filled and tables 3, 4 and 5 are removed.
                                    if (i < countTBDW)//联合体页面，按照单位数量显示
                                    {
                                        // The first member's keys have no suffix and later members
                                        // use their number, e.g. "{联合体注册号}" for member 1 and
                                        // "{联合体注册号2}" for member 2.
                                        string keySuffix = i == 1 ? "" : i.ToString();
                                        if (ifForbidGWArea == "1")
                                        {
                                            tbInfo.Rows[8].Cells[0].RemoveAllChildren();
                                            AddTableCellText(builder, i, 8, 0, "★营业执照", "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                            tbInfo.Rows[8].Cells[2].RemoveAllChildren();
                                            AddTableCellText(builder, i, 8, 2, dicData["{联合体注册号" + keySuffix + "}"], "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                            string stryyzzdzzlhcs = GetDzQyzzContents(dicData["{联合体电子企业资质表" + keySuffix + "}"]);
                                            if (stryyzzdzzlhcs == "")
                                            {
                                                MessageBox.Show("未获取到联合体电子企业资质，如您认为从国家及各类政务信息系统获取企业营业执照、资质证书信息有误的，请在‘投标人基本情况表扫描件’处上传相应证照原件扫描件。请检查PDF文件中的内容是否正确！");
                                                stryyzzdzzlhcs = "详见扫描件";
                                            }
                                            tbInfo.Rows[10].Cells[0].RemoveAllChildren();
                                            AddTableCellText(builder, i, 10, 0, "★企业资质", "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                            tbInfo.Rows[10].Cells[2].RemoveAllChildren();
                                            AddTableCellText(builder, i, 10, 2, stryyzzdzzlhcs, "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                            string strqyxydzzlhcs = GetDzXyfContents(dicData["{联合体电子信用分表" + keySuffix + "}"]);
                                            if (strqyxydzzlhcs == "")
                                            {
                                                MessageBox.Show("未获取到南京市建筑业企业信用管理档案，请检查PDF文件中的内容是否正确！");
                                                strqyxydzzlhcs = "详见扫描件";
                                            }
                                            tbInfo.Rows[11].Cells[1].RemoveAllChildren();
                                            AddTableCellText(builder, i, 11, 1, strqyxydzzlhcs, "", ParagraphAlignment.Center, true, System.Drawing.Color.Black, CellMerge.None);
                                            tbInfo.Rows[13].Cells[1].RemoveAllChildren();
                                            AddTableCellText(builder, i, 13, 1, dicData["{联合体企业简介" + keySuffix + "}"], "", ParagraphAlignment.Left, false);

                                            // As for the lead unit, row 9 is removed only after
                                            // the rows below it are written.
                                            tbInfo.Rows[9].Remove();
                                        }
                                        else
                                        {
                                            tbInfo.Rows[14].Cells[1].RemoveAllChildren();
                                            AddTableCellText(builder, i, 14, 1, dicData["{联合体企业简介" + keySuffix + "}"], "", ParagraphAlignment.Left, false);
                                        }
                                    }
                                    else
                                    {
                                        //不需要的单位，则删除占位符和表格
                                        if (tbInfo.PreviousSibling.NodeType == NodeType.Paragraph)
                                        {
                                            // The paragraph right before an unused member table is
                                            // removed with it, so no empty placeholder line
                                            // remains.
                                            tbInfo.PreviousSibling.Remove();
                                        }
                                        tbInfo.Remove();
                                    }
                                }
                            }
                        }
                        else if (key == "{监理人员表}" || key == "{业绩资料表}" || key == "{获奖情况表}" || key == "{信誉情况表}" || key == "{拟投入的设施与设备表}" || key == "{投标人基本情况表}" || key == "{招标人公钥}" || key == "{招标基本信息}" || key == "{加密锁信息}")
                        { }
                        else
                        {
                            //替换Word上的字符串
                            Regex reg = new Regex(key);
                            // The key is used as a regular expression and the value is written by
                            // ReplaceHtml. The false runs the search backwards.
                            aDoc.Range.Replace(reg, new ReplaceHtml(dicData[key]), false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors for one key are reported and skipped, so one bad value does not
                        // stop the other replacements.
                        MessageBox.Show("转换Word出错！" + ex.Message);

                    }
                }
                //保存文件
                if (File.Exists(strDstWord)) File.Delete(strDstWord);
                // The existing output is deleted first and the document is then saved to the
                // destination; the template file itself is never written.
                aDoc.Save(strDstWord);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);


            }
        }

        /// <summary>
        /// 根据联合体选中项目为数据添加 单位行（需要分开排列）
        /// </summary>
        /// <param name="json"></param>
        /// <param name="li"></param>
        /// <param name="xmjlly"></param>
        /// <returns></returns>
        private static List<System.Xml.XmlNode> GetLhtRenyuan(string json, List<System.Xml.XmlNode> li, string xmjlly)
        {
            // Works on a copy, so the caller's list is not changed; the result is the input list
            // plus this member's selected items.
            List<System.Xml.XmlNode> liReturn = new List<System.Xml.XmlNode>(li);

            // Empty, "null" and "[]" add nothing and return the copy unchanged.
            if (string.IsNullOrEmpty(json) || json == "null" || json == "[]")
                return liReturn;

            // The JSON array is wrapped in an object so Json.NET can produce a single XML root.
            // Each array item then becomes one TotalRows element.
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return liReturn;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return liReturn;

            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                // GetSingleNodeText returns "" for a missing element, so only an explicit "true"
                // selects an item.
                if (selected == null || selected != "true")
                    continue;

                // Only when the project manager source starts with "联合体单位" are flagged persons put
                // first. Each flagged person is inserted at index 0, so a later flagged person
                // ends up before an earlier one.
                if (xmjlly.IndexOf("联合体单位") == 0)
                {
                    if (GetSingleNodeText(node, "isZongjian") == "true")
                    {
                        liReturn.Insert(0, node);
                    }
                    else
                    {
                        liReturn.Add(node);
                    }
                }
                else
                {
                    liReturn.Add(node);
                }


                
            }

            return liReturn;
        }

        /// <summary>
        /// 添加监理机构人员和业绩资料表格
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="builder">构造器</param>
        /// <param name="key">表格键名</param>
        /// <param name="afterTableIndex">在哪个表格后面创建</param>
        /// <param name="json">基本情况json</param>
        /// <param name="dicData">数据词典</param>
        /// <returns>插入的表格索引</returns>
        public static int AddNewWordTable(Document doc, DocumentBuilder builder, int afterTableIndex, string key,
            string json, Dictionary<string, string> dicData)
        {
            // The consortium count is derived again exactly as in GetTBFile, from the same
            // dictionary.
            string stristltyNeed = dicData["{投标人是否联合体}"];//是否需要联合体
            string stristltyNum = dicData["{投标单位个数}"];//联合体单位数量
            if (stristltyNum == "")
            {
                if (stristltyNeed == "1") stristltyNum = "2"; else stristltyNum = "1";
            }

            int countTBDW = System.Convert.ToInt32(stristltyNum);
            string xmjlly = dicData["{项目经理来源}"];//项目经理来源

            //监理机构人员需要特别处理
            int insertedCount = 0;
            int lhtcount = 0;
            // For a consortium, the selected items in the member lists are counted first, so
            // enough form tables can be cloned for lead and members together.
            if (stristltyNeed == "1")
            {
                for (int i = 1; i < countTBDW; i++)
                {
                    // Member 1 uses the key without a suffix and member 2 onwards uses its number.
                    string strUseKey = i == 1 ? "" : i.ToString();
                    if (key == "{监理人员表}")
                    {
                        strUseKey = "{联合体监理人员表" + strUseKey + "}";
                    }
                    if (key == "{业绩资料表}")
                    {
                        strUseKey = "{联合体业绩资料表" + strUseKey + "}";
                    }
                    if (strUseKey != "")
                    {
                        string memberJson = dicData[strUseKey];
                        // A member with no value counts as an empty list, so an empty string never
                        // reaches the XML conversion.
                        if (string.IsNullOrEmpty(memberJson))
                            memberJson = "[]";

                        memberJson = "{\"root\":{\"TotalRows\":" + memberJson + "}}";
                        XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(memberJson);
                        XmlNode rootnode = xmldoc.DocumentElement;
                        if (rootnode != null)
                        {
                            // The XPath counts items whose isSelect element has the text "true";
                            // other items are not counted.
                            XmlNodeList nodes = rootnode.SelectNodes("TotalRows/isSelect[text()='true']");
                            if (nodes != null)
                                lhtcount += nodes.Count;
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument leadXmlDoc = JsonConvert.DeserializeXmlNode(json);
            XmlNode leadRoot = leadXmlDoc.DocumentElement;
            if (leadRoot == null) return insertedCount;
            // Only selected lead items count toward the number of tables to clone.
            XmlNodeList nodelist = leadRoot.SelectNodes("TotalRows/isSelect[text()='true']");
            if (nodelist == null) return insertedCount;

            int startTableIndex = 0;//总计插入
            // When cloning after table 1, the existing table 1 serves as the first form, so one
            // clone fewer is made. With 3 selected items, i runs over 1 and 2, giving two clones.
            if (afterTableIndex == 1)//从第二个表格插入
            {
                startTableIndex = 1;
            }
            //插入空白的表格
            for (int i = startTableIndex; i < nodelist.Count + lhtcount; i++)
            {
                // Each pass clones the table at afterTableIndex, which stays the same node, and
                // places the clone directly after it. All copies are thus copies of that one form.
                Table tb = (Table)doc.GetChild(NodeType.Table, afterTableIndex, true);
                Table nexttb = (Table)tb.Clone(true);
                tb.ParentNode.InsertAfter(nexttb, tb);
                Paragraph para = new Paragraph(doc);
                // The new paragraph goes between the form and its clone and carries a page break,
                // so each form starts on a new page.
                tb.ParentNode.InsertAfter(para, tb);
                builder.MoveTo(para);
                builder.InsertBreak(BreakType.PageBreak);
                // The return value counts the clones made.
                insertedCount++;
            }

            // All lead items are read again, unfiltered, so they can be ordered; the selection is
            // checked while filling.
            nodelist = leadRoot.SelectNodes("TotalRows");
            if (nodelist == null) return insertedCount;

            //最终需填写的节点列表
            List<XmlNode> li = new List<XmlNode>();

            //从数组复制到li列表中，主体放在开头，方便来回切换
            foreach (XmlNode node in nodelist)
            {
                // For person tables with the manager from the lead unit ("主体单位"), a flagged lead
                // person is moved to the front so it fills the first form.
                if (key == "{监理人员表}" && xmjlly == "主体单位" && GetSingleNodeText(node, "isZongjian") == "true")
                {
                    li.Insert(0, node);
                }
                else
                {
                    li.Add(node);
                }
            }

            if (stristltyNeed == "1")
            {
                for (int i = 1; i < countTBDW; i++)
                {
                    string keySuffix = i == 1 ? "" : i.ToString();
                    if (key == "{监理人员表}")
                    {
                        // Member persons are added through GetLhtRenyuan, which may put flagged
                        // members first when the manager comes from a member unit.
                        li = GetLhtRenyuan(dicData["{联合体监理人员表" + keySuffix + "}"], li, xmjlly);
                    }
                    if (key == "{业绩资料表}")
                    {
                        li = GetLhtSelected(dicData["{联合体业绩资料表" + keySuffix + "}"], li);
                    }
                }
            }

            //然后循环所有的选择项目
            int currenttableIndex = afterTableIndex == 1 ? 0 : afterTableIndex;
            // The forms are filled in list order; lead items come before member items unless a
            // flagged person was moved to the front.
            foreach (XmlNode node in li)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected == null || selected != "true")
                    continue;

                // The index is increased before writing, so the first form filled is table 1 when
                // afterTableIndex is 1, and table afterTableIndex + 1 otherwise.
                currenttableIndex++;
                switch (key)
                {
                    case "{业绩资料表}":
                        // The form has fixed positions: field values go into column 1 of rows 0 to
                        // 11, in the order of the template's rows.
                        AddTableCellText(builder, currenttableIndex, 0, 1, GetSingleNodeText(node, "BiaoDuanName"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 1, 1, GetSingleNodeText(node, "xiangmuArea"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 2, 1, GetSingleNodeText(node, "JianSheDanWeiName"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 3, 1, GetSingleNodeText(node, "fabaorenAddress"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 4, 1, GetSingleNodeText(node, "fabaorenPhone"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 5, 1, GetSingleNodeText(node, "TouziGuimo"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 6, 1, GetSingleNodeText(node, "KaiJungongDT"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 7, 1, GetSingleNodeText(node, "MainWork"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 8, 1, GetSingleNodeText(node, "xmQA"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 9, 1, GetSingleNodeText(node, "PName"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 10, 1, GetSingleNodeText(node, "XiangmuMiaoshu"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 11, 1, GetSingleNodeText(node, "XiangmuRemark"), "", ParagraphAlignment.Left, false);
                        break;
                    case "{监理人员表}":
                        AddTableCellText(builder, currenttableIndex, 0, 1, GetSingleNodeText(node, "ZJGangwei"), "", ParagraphAlignment.Left, false);

                        string hyperlink = GetSingleNodeText(node, "hyperlink");
                        // An empty link only produces a warning; the name is still written, as
                        // plain text without a link.
                        if (hyperlink == "")
                        {
                            MessageBox.Show("监理人员出现空链接，请检查PDF文件中的链接是否正确！");
                        }
                        AddTableCellText(builder, currenttableIndex, 1, 1, GetSingleNodeText(node, "PeopleName"), hyperlink, ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 1, 3, GetSingleNodeText(node, "ZJSex"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 1, 5, GetSingleNodeText(node, "Age"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 2, 1, GetSingleNodeText(node, "ZhiCheng"), "", ParagraphAlignment.Left, false);

                        AddTableCellText(builder, currenttableIndex, 2, 3, GetSingleNodeText(node, "ZhuceZhuanye"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 2, 5, GetSingleNodeText(node, "StudyZy"), "", ParagraphAlignment.Left, false);

                        //特殊处理职业资格 证书编号显示
                        AddTableCellText(builder, currenttableIndex, 3, 1, GetZhenghsu(node, "JLZigeZS"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 4, 1, GetZhenghsu(node, "QTZhiYeInFo"), "", ParagraphAlignment.Left, false);
                        AddTableCellText(builder, currenttableIndex, 5, 1, GetZhenghsu(node, "GangweiZS"), "", ParagraphAlignment.Left, false);
                        break;
                }
            }
            // Returns the number of cloned tables, not the number of forms filled.
            return insertedCount;
        }

        /// <summary>
        /// Same shape as GetLhtRenyuan without any reordering: the selected member items are
        /// appended after the existing list in their JSON order.
        /// </summary>
        private static List<XmlNode> GetLhtSelected(string json, List<XmlNode> li)
        {
            List<XmlNode> liReturn = new List<XmlNode>(li);

            if (string.IsNullOrEmpty(json) || json == "null" || json == "[]")
                return liReturn;

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return liReturn;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return liReturn;

            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected == null || selected != "true")
                    continue;

                liReturn.Add(node);
            }

            return liReturn;
        }

        /// <summary>
        /// 根据json数据为表格添加行并填写内容
        /// </summary>
        /// <param name="json">json格式的数组</param>
        /// <returns>最后填写的行索引</returns>
        /// <remarks>使用XmlDocument转换，和以前方法一致</remarks>
        public static int WordTableAddRows(DocumentBuilder builder, Table table, string key, string json,
            int tableIndex, int defaultRowIndex, Dictionary<string, string> dicData, int tbdwCount)
        {
            //过滤json字符串类型
            if (string.IsNullOrEmpty(json) || json == "null" || json == "[]")
                return 0;
            // Wrapping gives one TotalRows element per JSON array item, as in the other readers.
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            //转换到XML
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return 0;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return 0;
            // currentRow holds the number written in column 0 and rowIndex the table row. Both
            // start equal and rise together, so each item's number equals its row index.
            int currentRow = defaultRowIndex;

            int rowIndex = defaultRowIndex;//序号
            if (key == "{投标函附录表}")
            {
                // The appendix table starts at 5 for both. Its first item goes to row 6 with the
                // number "6".
                rowIndex = currentRow = 5;
            }

            string xmjlly = dicData["{项目经理来源}"];//项目经理来源

            List<System.Xml.XmlNode> li = new List<XmlNode>();
            foreach (XmlNode node in nodelist)
            {
                if (key == "{监理人员表}")
                {
                    // A flagged lead person is put first only when the manager comes from the lead
                    // unit.
                    if (xmjlly == "主体单位" && GetSingleNodeText(node, "isZongjian") == "true")
                    {
                        li.Insert(0, node);
                    }
                    else
                    {
                        li.Add(node);
                    }
                }
                else
                {
                    li.Add(node);
                }
            }
            //是否是联合体
            if (dicData["{投标人是否联合体}"] == "1")
            {
                // For a consortium, the lists of members 1 to tbdwCount-1 are appended after the
                // lead's own items, table by table. The other keys get no member data.
                if (key == "{拟投入的设施与设备表}")
                {
                    for (int i = 1; i < tbdwCount; i++)
                    {
                        string strKey = "联合体拟投入的设施与设备表";
                        if (i > 1)
                            strKey += i.ToString();
                        // Member 1 uses the key without a suffix and member 2 onwards uses its
                        // number; an absent dictionary key throws.
                        li = GetLhtSelected(dicData["{" + strKey + "}"], li);
                    }
                }
                if (key == "{获奖情况表}")
                {
                    for (int i = 1; i < tbdwCount; i++)
                    {
                        string strKey = "联合体获奖情况表";
                        if (i > 1)
                            strKey += i.ToString();
                        li = GetLhtSelected(dicData["{" + strKey + "}"], li);
                    }
                }
                if (key == "{信誉情况表}")
                {
                    for (int i = 1; i < tbdwCount; i++)
                    {
                        string strKey = "联合体信誉情况表";
                        if (i > 1)
                            strKey += i.ToString();
                        li = GetLhtSelected(dicData["{" + strKey + "}"], li);
                    }
                }
                if (key == "{业绩资料表}")
                {
                    for (int i = 1; i < tbdwCount; i++)
                    {
                        string strKey = "联合体业绩资料表";
                        if (i > 1)
                            strKey += i.ToString();
                        li = GetLhtSelected(dicData["{" + strKey + "}"], li);
                    }
                }
                if (key == "{监理人员表}")
                {
                    for (int i = 1; i < tbdwCount; i++)
                    {
                        string strKey = "联合体监理人员表";
                        if (i > 1)
                            strKey += i.ToString();
                        li = GetLhtRenyuan(dicData["{" + strKey + "}"], li, xmjlly);
                    }
                }
            }
            foreach (XmlNode node in li)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                // Only selected items get a row.
                if (selected != null && selected == "true")
                {
                    currentRow++;
                    rowIndex++;
                    // A cleared copy of the last row is appended before writing. With one heading
                    // row and defaultRowIndex 0, the first item goes to row 1, the second to row
                    // 2, and so on.
                    AddTableRow(table);
                    // Column 0 gets the running number, centred and blue, through the short
                    // overload.
                    AddTableCellText(builder, tableIndex, rowIndex, 0, currentRow.ToString());
                    string NodeUrl = GetSingleNodeText(node, "hyperlink");
                    // The key decides which JSON fields fill columns 1 onwards. Keys without a
                    // case keep only the number in column 0.
                    switch (key)
                    {
                        case "{监理人员表}":
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("人员出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            // The name is written as a hyperlink when a link exists and as plain
                            // text otherwise.
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "PeopleName"), NodeUrl);
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "ZJGangwei"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "Age"));
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetSingleNodeText(node, "ZJSex"));
                            AddTableCellText(builder, tableIndex, rowIndex, 5, GetSingleNodeText(node, "ZhiCheng"));
                            AddTableCellText(builder, tableIndex, rowIndex, 6, GetZhenghsu(node, "JLZigeZS"));
                            AddTableCellText(builder, tableIndex, rowIndex, 7, GetZhenghsu(node, "QTZhiYeInFo"));
                            AddTableCellText(builder, tableIndex, rowIndex, 8, GetZhenghsu(node, "GangweiZS"));
                            AddTableCellText(builder, tableIndex, rowIndex, 9, GetSingleNodeText(node, "remark"));



                            break;
                        case "{业绩资料表}":
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("业绩资料出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "BiaoDuanName"), NodeUrl);
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "JianSheDanWeiName"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "TouziGuimo"));
                            // Dates are formatted with GetChineseDate type 1, date only; an empty
                            // value stays empty.
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetChineseDate(GetSingleNodeText(node, "ZhongBiaoDate"), 1));
                            AddTableCellText(builder, tableIndex, rowIndex, 5, GetSingleNodeText(node, "PName"));
                            AddTableCellText(builder, tableIndex, rowIndex, 6, GetSingleNodeText(node, "remark"));

                            break;
                        case "{获奖情况表}":
                            // Award levels are stored as codes and turned into text by
                            // GetAwardGrade.
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetAwardGrade(GetSingleNodeText(node, "AwardGrade")));
                            //添加超链接
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("获奖情况出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "AwardName"), NodeUrl);

                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "AwardProject"));
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetSingleNodeText(node, "AwardDepartment"));
                            AddTableCellText(builder, tableIndex, rowIndex, 5, GetChineseDate(GetSingleNodeText(node, "AwardDate"), 1));
                            AddTableCellText(builder, tableIndex, rowIndex, 6, GetSingleNodeText(node, "WenJianNo"));
                            AddTableCellText(builder, tableIndex, rowIndex, 7, GetSingleNodeText(node, "remark"));
                            break;
                        case "{信誉情况表}":
                            //添加超链接
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("信誉情况出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "AwardName"), NodeUrl);

                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "AwardDepartment"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetChineseDate(GetSingleNodeText(node, "AwardDate"), 1));
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetSingleNodeText(node, "remark"));
                            break;
                        case "{财务情况表}":

                            if (NodeUrl == "")
                            {
                                MessageBox.Show("财务情况出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "MaterialName"), NodeUrl);
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "CWYear"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "ShenJiDanWeiName"));
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetSingleNodeText(node, "remark"));
                            break;
                        case "{拟投入的设施与设备表}":
                            //添加超链接
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("设施与设备出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "EquipName"), NodeUrl);
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "EquipBrand"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "EquipGuiGe"));
                            AddTableCellText(builder, tableIndex, rowIndex, 4, GetSingleNodeText(node, "EquipArea"));
                            AddTableCellText(builder, tableIndex, rowIndex, 5, GetSingleNodeText(node, "Amount"));
                            AddTableCellText(builder, tableIndex, rowIndex, 6, GetChineseDate(GetSingleNodeText(node, "EquipBuyDate"), 1));
                            AddTableCellText(builder, tableIndex, rowIndex, 7, GetSingleNodeText(node, "remark"));
                            //添加超链接
                            NodeUrl = GetSingleNodeText(node, "fphzlhtUrl");
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("设备发票或租赁合同出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            // The two attachment columns show fixed link text, each pointing to
                            // its own URL field.
                            AddTableCellText(builder, tableIndex, rowIndex, 8, "查看附件", NodeUrl);
                            //添加超链接
                            NodeUrl = GetSingleNodeText(node, "jdggqkUrl");
                            if (NodeUrl == "")
                            {
                                MessageBox.Show("设备检定合格情况出现空链接，请检查PDF文件中的链接是否正确！");
                            }
                            AddTableCellText(builder, tableIndex, rowIndex, 9, "查看附件", NodeUrl);
                            break;
                        case "{资质证明表}":
                            AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "ZhengShuNo"));
                            AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "ShowZY"));
                            AddTableCellText(builder, tableIndex, rowIndex, 3, GetChineseDate(GetSingleNodeText(node, "DeadlineDate"), 1));

                            break;
                    }
                }
                // For the appendix table every item is written, whether selected or not, with its
                // three fields left-aligned.
                if (key == "{投标函附录表}")
                {
                    currentRow++;
                    rowIndex++;
                    AddTableRow(table);
                    AddTableCellText(builder, tableIndex, rowIndex, 0, currentRow.ToString());
                    AddTableCellText(builder, tableIndex, rowIndex, 1, GetSingleNodeText(node, "TKName"), "", ParagraphAlignment.Left, false);
                    AddTableCellText(builder, tableIndex, rowIndex, 2, GetSingleNodeText(node, "TKContents"), "", ParagraphAlignment.Left, false);
                    AddTableCellText(builder, tableIndex, rowIndex, 3, GetSingleNodeText(node, "remark"), "", ParagraphAlignment.Left, false);
                }
            }
            // Returns the last row written, or defaultRowIndex (5 for the appendix table) when
            // nothing was written.
            return rowIndex;
        }

        /// <summary>
        /// 给表格插入一行
        /// </summary>
        /// <param name="table"></param>
        private static void AddTableRow(Table table)
        {
            // Appends after the current last row by cloning that last row.
            AddTableRow(table, table.Rows.Count - 1);
        }

        /// <summary>
        /// The new row is a deep clone of the row at rowIndex, so widths, borders and merge flags
        /// are copied, and it is inserted at rowIndex + 1.
        /// </summary>
        private static void AddTableRow(Table table, int rowIndex)
        {
            // A missing rowIndex makes the Rows indexer fail, so the table must already hold that
            // row.
            Row newRow = (Row)table.Rows[rowIndex].Clone(true);
            foreach (Cell cell in newRow.Cells)
            {
                //删除克隆的单元格中从源行复制的内容
                cell.RemoveAllChildren();
            }
            //添加克隆的行到表格
            table.Rows.Insert(rowIndex + 1, newRow);
        }

        #region 添加单元格文本
        /// <summary>
        /// 设置表格单元格内容并设置格式
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="tableIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="cellText"></param>
        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex, string cellText)
        {
            // Short form: centred, not bold, no link, blue text through the main overload.
            AddTableCellText(builder, tableIndex, rowIndex, columnIndex, cellText, "", ParagraphAlignment.Center, false);
        }
        /// <summary>
        /// Adds a link target; an empty URL writes plain text.
        /// </summary>
        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex, string cellText, string cellUrl)
        {
            AddTableCellText(builder, tableIndex, rowIndex, columnIndex, cellText, cellUrl, ParagraphAlignment.Center, false);
        }

        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex,
            string cellText, string cellUrl, bool isBold)
        {
            AddTableCellText(builder, tableIndex, rowIndex, columnIndex, cellText, cellUrl, ParagraphAlignment.Center, isBold);
        }

        /// <summary>
        /// Main writer for table cells. The table is looked up by index in the whole document, the
        /// cell is emptied, the builder moves into it and sets blue text with the given alignment
        /// and weight. Then it writes a hyperlink, several paragraphs split at "&lt;br /&gt;", or
        /// one run.
        /// </summary>
        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex,
            string cellText, string cellUrl, ParagraphAlignment align, bool isBold)
        {
            // The table index counts every table in the document in order, so removing or
            // inserting tables earlier in the document shifts which table an index refers to.
            Table tb = (Table)builder.Document.GetChild(NodeType.Table, tableIndex, true);
            // Emptying first makes the write replace the cell's content instead of appending to
            // it.
            tb.Rows[rowIndex].Cells[columnIndex].RemoveAllChildren();
            builder.MoveToCell(tableIndex, rowIndex, columnIndex, 0);
            //设置样式
            builder.Font.Color = System.Drawing.Color.Blue;
            // Format settings stay on the builder between calls, so every setting used here is
            // assigned anew each time.
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.ParagraphFormat.Alignment = align;
            builder.Font.Bold = isBold;
            // Underline is reset before the link check so plain text never inherits the underline
            // of an earlier link.
            builder.Font.Underline = Underline.None;
            if (!string.IsNullOrEmpty(cellUrl))
            {
                builder.Font.Underline = Underline.Single;
                // false means cellUrl is an address, not a bookmark name; cellText is the visible
                // link text.
                builder.InsertHyperlink(cellText, cellUrl, false);
            }
            else
            {
                // Each piece ends with a paragraph break, so "a<br />b" gives paragraphs "a" and
                // "b" followed by an empty closing paragraph in the cell.
                if (cellText.Contains("<br />"))
                {
                    string[] allstr = cellText.Split(new string[]{"<br />"}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str in allstr)
                    {
                        builder.Writeln(str);
                    }
                }
                else
                {
                    builder.Write(cellText);
                }
            }
        }

        /// <summary>
        /// Same as the main writer plus a font colour, the font "宋体" and a horizontal merge flag
        /// for the cell.
        /// </summary>
        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex,
            string cellText, string cellUrl, ParagraphAlignment align, bool isBold, System.Drawing.Color fontColor, CellMerge cHorizontalMerge)
        {
            Table tb = (Table)builder.Document.GetChild(NodeType.Table, tableIndex, true);
            tb.Rows[rowIndex].Cells[columnIndex].RemoveAllChildren();
            builder.MoveToCell(tableIndex, rowIndex, columnIndex, 0);
            //设置样式
            builder.CellFormat.HorizontalMerge = cHorizontalMerge;
            builder.Font.Name = "宋体";
            builder.Font.Color = fontColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.ParagraphFormat.Alignment = align;
            builder.Font.Bold = isBold;
            builder.Font.Underline = Underline.None;
            if (!string.IsNullOrEmpty(cellUrl))
            {
                builder.Font.Underline = Underline.Single;
                builder.InsertHyperlink(cellText, cellUrl, false);
            }
            else
            {
                if (cellText.Contains("<br />"))
                {
                    string[] allstr = cellText.Split(new string[] { "<br />" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str in allstr)
                    {
                        builder.Writeln(str);
                    }
                }
                else
                {
                    builder.Write(cellText);
                }
            }
        }

        /// <summary>
        /// Adds a vertical merge flag as well. SetPFMethodToWord uses it to join label cells of
        /// consecutive rows (First starts a range, Previous continues it).
        /// </summary>
        private static void AddTableCellText(DocumentBuilder builder, int tableIndex, int rowIndex, int columnIndex,
            string cellText, string cellUrl, ParagraphAlignment align, bool isBold, System.Drawing.Color fontColor,
            CellMerge cHorizontalMerge, CellMerge cVerticalMerge)
        {
            Table tb = (Table)builder.Document.GetChild(NodeType.Table, tableIndex, true);
            tb.Rows[rowIndex].Cells[columnIndex].RemoveAllChildren();
            // The merge flags are applied after the move, so they affect the cell the builder has
            // just entered.
            builder.MoveToCell(tableIndex, rowIndex, columnIndex, 0);
            //设置样式
            builder.CellFormat.VerticalMerge = cVerticalMerge;
            builder.CellFormat.HorizontalMerge = cHorizontalMerge;
            builder.Font.Name = "宋体";
            builder.Font.Color = fontColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.ParagraphFormat.Alignment = align;
            builder.Font.Bold = isBold;
            builder.Font.Underline = Underline.None;
            if (!string.IsNullOrEmpty(cellUrl))
            {
                builder.Font.Underline = Underline.Single;
                builder.InsertHyperlink(cellText, cellUrl, false);
            }
            else
            {
                if (cellText.Contains("<br />"))
                {
                    string[] allstr = cellText.Split(new string[] { "<br />" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str in allstr)
                    {
                        builder.Writeln(str);
                    }
                }
                else
                {
                    builder.Write(cellText);
                }
            }
        }
        #endregion

        #region 业绩资料


        #region 获奖情况表
        /// <summary>
        /// 获奖情况类型
        /// </summary>
        /// <param name="strType"></param>
        /// <returns></returns>
        private static string GetAwardGrade(string strType)
        {
            // Codes other than 1, 2, 4 and 6 are returned as they are, so an empty code stays
            // empty.
            string strReturn = "";
            switch (strType)
            {
                case "1":
                    strReturn = "国家级";
                    break;
                case "2":
                    strReturn = "省部级";
                    break;
                case "4":
                    strReturn = "地市级";
                    break;
                case "6":
                    strReturn = "其他";
                    break;
                default:
                    strReturn = strType;
                    break;
            }
            return strReturn;
        }
        #endregion

        /// <summary>
        /// 监理资信等级
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string GetZizhiLevelContents(string json)
        {
            string strResult = "";
            // Null or empty input is treated as an empty array.
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return strResult;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return strResult;
            // Starting at -1 puts a break marker before every selected item except the first; two
            // items give "A<br />B".
            int existNum = -1;
            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    existNum++;
                    if (existNum > 0)
                    {
                        strResult += "<br />";
                    }
                    strResult += GetSingleNodeText(node, "ShowZY");
                }
            }
            return strResult;
        }
        /// <summary>
        /// Collects the selected certificates under one element name. Each becomes the name
        /// followed by its number in full-width brackets, joined with "&lt;br /&gt;", e.g.
        /// "A（1）&lt;br /&gt;B（2）".
        /// </summary>
        private static string GetZhenghsu(XmlNode node, string certElement)
        {
            string strResult = "";
            // A relative XPath, so only the certificate elements of this person are read.
            XmlNodeList nodelist = node.SelectNodes(certElement);
            if (nodelist == null || nodelist.Count == 0) return strResult;
            foreach (XmlNode certNode in nodelist)
            {
                try
                {
                    // Only certificates whose isSelect text is "true" are listed.
                    string selected = GetSingleNodeText(certNode, "isSelect");
                    if (selected != null && selected == "true")
                    {
                        if (strResult != "") strResult += "<br />";
                        //监理资格证书站点和别的不一样 特殊处理
                        if (certElement == "JLZigeZS")
                        {
                            strResult += GetSingleNodeText(certNode, "ZhengName");
                        }
                        else
                        {
                            strResult += GetSingleNodeText(certNode, "ShowZy");
                        }
                        strResult += "（" + GetSingleNodeText(certNode, "ZhengNO") + "）";
                    }
                }
                catch (Exception)
                {
                }
            }
            return strResult;
        }
        /// <summary>
        /// Returns "" when the XPath finds nothing, so callers compare with "true" or "" and never
        /// receive null.
        /// </summary>
        private static string GetSingleNodeText(XmlNode parentNode, string xpath)
        {
            XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null) return "";
            return node.InnerText;
        }

        #endregion

        /// <summary>
        /// 将HTML换行标记替换为换行符
        /// </summary>
        /// <param name="strTxt"></param>
        /// <returns></returns>
        private static string ReplaceBRToWriteLine(string strTxt)
        {
            // Four spellings of the break tag are converted, each matched case-sensitively, so a
            // form such as "<Br>" stays as it is.
            if (strTxt.Contains("<BR>"))
                strTxt = strTxt.Replace("<BR>", "\n");
            if (strTxt.Contains("<br>"))
                strTxt = strTxt.Replace("<br>", "\n");
            if (strTxt.Contains("<br/>"))
                strTxt = strTxt.Replace("<br/>", "\n");
            if (strTxt.Contains("<br />"))
                strTxt = strTxt.Replace("<br />", "\n");
            return strTxt;
        }

        /// <summary>
        /// 调用Word2Pdf转换文件
        /// </summary>
        /// <param name="strPath"></param>
        public static bool InitAsposePDFChange(string strPath)
        {
            // Converts a fixed document "initPDFChange.doc" in the given folder into
            // "initPDFChange.pdf" in the same folder.
            if (string.IsNullOrEmpty(strPath))
                return false;

            string strWordFile = Path.Combine(strPath, "initPDFChange.doc");
            string strPDFFile = Path.Combine(strPath, "initPDFChange.pdf");
            // Returns false without calling the converter when the path is empty or the document
            // is missing.
            if (!File.Exists(strWordFile))
                return false;
            // The result is whatever PDFHelper.MSWord2PDF reports.
            return PDFHelper.MSWord2PDF(strWordFile, strPDFFile);
        }

        /// <summary>
        /// 电子企业资质
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static string GetDzQyzzContents(string json)
        {
            // Builds one line per selected row: the selected qualification names, the certificate
            // number in full-width brackets, then the validity date. The lines are joined with
            // Environment.NewLine, and no selection gives "".
            string strResult = "";
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return strResult;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return strResult;
            strResult = "";
            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    if (strResult != "")
                    {
                        strResult += Environment.NewLine;
                    }
                    // The validity date goes through getAPPROVALDATE, which reformats only values
                    // longer than ten characters.
                    strResult += GetZZMCContents(node) + "（" + GetSingleNodeText(node, "ZZZSH") + "），有效期：" + getAPPROVALDATE(GetSingleNodeText(node, "ZSYXQ"));//企业资质
                }
            }
            return strResult;
        }

        private static string GetZZMCContents(XmlNode node)
        {
            string strResult = "";
            XmlNodeList nodelist = node.SelectNodes("ZZMC/MC[@isSelect='true']");
            if ((nodelist != null) && (nodelist.Count > 0))
            {
                foreach (XmlNode i_node in nodelist)
                {
                    if (strResult != "") strResult += ",";
                    strResult += i_node.InnerText;
                }
            }
            return strResult;
        }

        /// <summary>
        /// 营业执照
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static string GetDzYyzzContents(string json, string tyshxydm)
        {
            string strResult = "";
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return strResult;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return strResult;
            strResult = tyshxydm;

            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    if (strResult != "")
                    {
                        strResult += Environment.NewLine;
                    }
                    strResult += GetSingleNodeText(node, "REGIST_STATUS");//营业执照状态
                    break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// 电子信用分
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static string GetDzXyfContents(string json)
        {
            // Uses only the first selected row (note the break). It writes its number, then a
            // status line and a year line, each on its own line.
            string strResult = "";
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return strResult;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return strResult;

            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    if (strResult != "")
                    {
                        strResult += Environment.NewLine;
                    }
                    // The status code is turned into text by getAPPLYSTATUS; unknown codes produce
                    // that method's fallback text.
                    strResult += GetSingleNodeText(node, "MANAGERNUMBER") + Environment.NewLine + "状态：" + getAPPLYSTATUS(GetSingleNodeText(node, "APPLYSTATUS")) + Environment.NewLine + "年度：" + GetSingleNodeText(node, "YEARFLAG");
                    break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// 电子企业资质Json转Xml 并转字符串
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string GetDzQyzzContentsToTBXml(string json)
        {
            // Produces a single line: the names of each selected row are joined with commas by
            // GetZZMCContents, and the rows are separated by semicolons.
            string strResult = "";
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return strResult;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return strResult;
            strResult = "";
            // Starting at -1 puts a semicolon only before the second and later selected rows.
            int numExist = -1;
            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    numExist++;
                    if (numExist > 0)
                    {
                        strResult += ";";//资质之间添加分号隔开
                    }
                    strResult += GetZZMCContents(node);
                }
            }
            return strResult;
        }

        /// <summary>
        /// yyyy-MM-dd 转yyyy年MM月dd日
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string getAPPROVALDATE(string value)
        {
            // Only values longer than ten characters are converted, such as a date followed by a
            // time. A bare ten-character date is returned unchanged.
            string result = value;
            if (result != "" && result.Length > 10)
            {
                // Convert.ToDateTime uses the current culture and throws on unreadable text.
                result = Convert.ToDateTime(result).ToString("yyyy年MM月dd日");
            }
            return result;
        }

        /// <summary>
        /// Counts the selected qualification names over all selected rows. Two selected rows with
        /// two and three selected names give 5.
        /// </summary>
        public static int GetDzQyzzSelCount(string json)
        {
            int nCount = 0;
            if (string.IsNullOrEmpty(json))
                json = "[]";

            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument xmldoc = JsonConvert.DeserializeXmlNode(json);
            System.Xml.XmlNode rootnode = xmldoc.DocumentElement;
            if (rootnode == null) return nCount;
            XmlNodeList nodelist = rootnode.SelectNodes("TotalRows");
            if (nodelist == null) return nCount;

            foreach (XmlNode node in nodelist)
            {
                string selected = GetSingleNodeText(node, "isSelect");
                if (selected != null && selected == "true")
                {
                    XmlNodeList nodelist1 = node.SelectNodes("ZZMC/MC[@isSelect='true']");
                    if ((nodelist1 != null) && (nodelist1.Count > 0))
                    {
                        nCount += nodelist1.Count;
                    }
                }
            }

            return nCount;
        }

        /// <summary>
        /// 根据数字指向类型输出中文
        /// </summary>
        /// <param name="value">数字</param>
        /// <returns>状态的中文描述</returns>
        private static string getAPPLYSTATUS(string value)
        {
            // Maps status codes to text. Any code not listed, including "3" and an empty value,
            // yields the fallback message.
            string result = "";
            switch (value)
            {
                case "0":
                    result = "待审核";
                    break;
                case "1":
                    result = "已退回";
                    break;
                case "2":
                    result = "在册";
                    break;
                case "4":
                    result = "已核销（针对单项）";
                    break;
                case "5":
                    result = "未核验";
                    break;
                case "6":
                    result = "休眠";
                    break;
                case "7":
                    result = "注销";
                    break;
                case "8":
                    result = "在册（跨年度）";
                    break;
                case "9":
                    result = "保存";
                    break;
                case "10":
                    result = "删除";
                    break;
                default:
                    result = "状态错误，请联系客服解决！";
                    break;
            }
            return result;
        }
    }

}
