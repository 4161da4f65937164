/*
 * Turns a flat list of tender answers into the navigation tree of the tender pages and into an XML
 * description of the tender, with its check sets and scoring items built element by element.
 * Callers pass two parallel ArrayLists of answer names and values. BindZBFileTree, generateZBXML
 * and GetXXPSDetail each copy those lists into g_ArrName and g_ArrValue before doing anything
 * else, and the builders then read answers through GetBiaoShuValue, so the lists must be loaded
 * before any builder runs. Scoring tables arrive as JSON strings inside the answers and become
 * DataTables or XML rows through JsonConvert.DeserializeXmlNode. Other methods keep a
 * recent-projects XML file current by matching its ProjectPath attribute, split and decode query
 * strings, and check score totals and an uploaded contract file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using XmlTools;
using System.Xml;
using System.Windows.Forms;
using ZBTools.Model;
using System.Collections;
using System.IO;
using System.Collections.Specialized;
using System.Drawing;
using ZBTools.BLL;
using System.Data;
using DevExpress.XtraNavBar;
using ZBTools;
using Newtonsoft.Json;

namespace ZBTools.BLL
{
    /// <summary>
    /// 招标文件生成
    /// </summary>
    class ZBBLL
    {
        bool g_IsContainsBill = false;  //是否包含清单文件
        bool g_IsZHPG = false;//是否综合评估
        /// <summary>
        /// Set only by generateZBXML and read only by getZBFileTender, which lists the Q&amp;A file
        /// when the value is above zero. BindZBFileTree takes the same kind of value as a parameter
        /// and does not touch this field, so building the tree does not change what the next file
        /// list shows.
        /// </summary>
        int g_nDYType = 0;//答疑文件类型
        //标书name，value对
        ArrayList g_ArrName = new ArrayList();
        /// <summary>
        /// Parallel lists: the value at index i belongs to the name at index i. They are cleared
        /// and refilled at the start of BindZBFileTree, generateZBXML and GetXXPSDetail, so
        /// whichever of those ran last decides what GetBiaoShuValue returns for every later lookup.
        /// </summary>
        ArrayList g_ArrValue = new ArrayList();
        /// <summary>
        /// Linear search of g_ArrName with string.Compare, which is case-sensitive and
        /// culture-aware. The first matching name wins, so with names [A, B, A] and values [1, 2,
        /// 3] a lookup of A returns "1" and the later pair is never seen. A name that is absent
        /// gives string.Empty.
        /// </summary>
        private string GetBiaoShuValue(string strItemName)
        {      
            string strRet = string.Empty;
            
            for (int index = 0; index < g_ArrName.Count; index++)
            {
                if (0 == string.Compare(strItemName, g_ArrName[index].ToString()))
                {
                    // The value is read at the matching index of the second list, so g_ArrValue
                    // must have at least as many entries as g_ArrName up to that position.
                    strRet = g_ArrValue[index].ToString();
                    break;
                }
            }
            // Returning string.Empty rather than null on a miss is what lets the builders call
            // CompareTo, EndsWith and Replace straight on the result. Many checks below treat that
            // empty result differently from an explicit "0", so an unanswered question does not
            // behave like a "no".
            return strRet;
        }

        /// <summary>
        /// 绑定招标文件树
        /// </summary>
        /// <param name="zbTree"></param>
        /// <param name="ArrName"></param>
        /// <param name="ArrValue"></param>
        public void BindZBFileTree(TreeView zbTree, ref ArrayList ArrName, ref ArrayList ArrValue, int nDYType)
        {
            // The answers are loaded first because the group filters here and the node rules in
            // BindNodeFromXML call GetBiaoShuValue. ArrName and ArrValue are only read, though
            // passed by ref; their contents are copied, so later changes by the caller do not
            // reach this object until the next load.
            g_ArrName.Clear();
            g_ArrValue.Clear();
            g_ArrName.AddRange(ArrName);
            g_ArrValue.AddRange(ArrValue);
            // The template path comes from FileBLL. Its yide/filetree/group elements become the
            // top-level nodes in the order they appear in the file.
            string strFile = FileBLL.GetZBXmlTemplatePath();            

            //加载文件树树
            XmlDataDocument xmldoc = new XmlDataDocument();
            xmldoc.Load(strFile);
            XmlNodeList xmlNodeList = xmldoc.SelectNodes("yide/filetree/group");
            // With no group elements the method returns before the tree is cleared, so whatever
            // the TreeView already showed stays in place.
            if (xmlNodeList == null || xmlNodeList.Count == 0) return;
            zbTree.Nodes.Clear();
            // group holds the last group built, and the next element is compared with it by
            // display text.
            TreeNode group = null;
            // A new TreeNode is made only when the name differs from the previous group's text. An
            // element whose name equals the group just built is therefore skipped together with
            // all its children; only a change of name starts a new group.
            foreach (XmlNode node in xmlNodeList)
            {
                // bAdd is reset for each group element and decides only whether the finished group
                // reaches the tree. Its children are bound whether or not it is added.
                bool bAdd = true;
                if (node.Attributes["name"] == null) continue;
                if (String.IsNullOrEmpty(node.Attributes["name"].Value)) continue;
                if (group == null || group.Text != node.Attributes["name"].Value)
                {
                    // This constructor sets ImageIndex 2 and SelectedImageIndex 3. The url
                    // attribute goes into Name, which SetSelectNode later matches against, and the
                    // bookmark attribute into Tag.
                    group = new TreeNode(node.Attributes["name"].Value, 2, 3);
                    if (node.Attributes["url"] != null) group.Name = node.Attributes["url"].Value;
                    if (node.Attributes["bookmark"] != null) group.Tag = node.Attributes["bookmark"].Value;
                    group.Expand();
                    //是否需要保证金文件
                    if (group.Text == "保证金委托书")
                    {
                        // Only an exact "0" hides the deposit authorisation group; an empty or
                        // absent answer keeps it. getZBFileTender lists that file only for an
                        // exact "1", so an empty answer shows the page in the tree but leaves it
                        // out of the generated file list.
                        if (GetBiaoShuValue("投标保证金是否委托代收代退") == "0")
                            bAdd = false;
                    }
                    //答疑文件
                    if (group.Text == "答疑说明文件")
                    {
                        // An nDYType of 1 or more shows the Q&A group and 0 or less hides it, the
                        // same split as the g_nDYType > 0 test in getZBFileTender.
                        if (nDYType < 1)
                            bAdd = false;
                    }
                    // Children are bound before the add decision, so a hidden group is fully built
                    // and then dropped.
                    BindNodeFromXML(group, node.ChildNodes);
                    if (bAdd) zbTree.Nodes.Add(group);
                }
            }
            zbTree.TabStop = false;
        }
        /// <summary>
        /// 绑定节点树
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xnlst"></param>
        private void BindNodeFromXML(TreeNode parentNode, XmlNodeList xnlst)
        {
            
            // Recursive: each qualifying child element becomes a TreeNode under parentNode, and
            // its own children are bound the same way. Only elements with a non-empty name and a
            // type of exactly "tree" qualify; an element of any other type is skipped together
            // with its whole subtree, even when that subtree holds tree elements further down.
            foreach (XmlNode xmlChild in xnlst)
            {
                bool bAddNode = true;
                // Starts true and is cleared only by the own-contract case below, where it stops
                // the template's children from being bound under chapter four.
                bool bIsEmpty = true;//节点是否有子节点
                if (xmlChild.Attributes["name"] == null) continue;
                if (String.IsNullOrEmpty(xmlChild.Attributes["name"].Value)) continue;
                if (xmlChild.Attributes["type"] == null) continue;//type节点如node、tree
                if (xmlChild.Attributes["type"].Value != "tree") continue;//目前只取树节点
                TreeNode node = new TreeNode();
                node.Text = xmlChild.Attributes["name"].Value;
                if (xmlChild.Attributes["bookmark"] != null) node.Tag = xmlChild.Attributes["bookmark"].Value;
                // Both image attributes are optional. When present and non-empty they go through
                // Convert.ToInt32, which throws on text that is not a whole number, so the
                // template must hold plain integers there.
                if (xmlChild.Attributes["imageindex"] != null && !String.IsNullOrEmpty(xmlChild.Attributes["imageindex"].Value)) node.ImageIndex = Convert.ToInt32(xmlChild.Attributes["imageindex"].Value);
                if (xmlChild.Attributes["selectedimageindex"] != null && !String.IsNullOrEmpty(xmlChild.Attributes["selectedimageindex"].Value)) node.SelectedImageIndex = Convert.ToInt32(xmlChild.Attributes["selectedimageindex"].Value);
                // Name carries the page file from the url attribute; SetSelectNode compares it
                // after stripping the extension.
                if (xmlChild.Attributes["url"] != null) node.Name = xmlChild.Attributes["url"].Value;
                if (xmlChild.Attributes["name"].Value.Contains("第一章"))
                {
                    // Any node whose template name contains 第一章 takes its display text from the
                    // 第一章标题描述 answer instead. An absent answer leaves that node with empty text.
                    node.Text = GetBiaoShuValue("第一章标题描述");
                }
                if (xmlChild.Attributes["name"].Value.Contains("第四章"))
                {
                    // Chapter four depends on 采用合同格式. Exactly "0" leaves the template node
                    // unchanged with its children. Any other value, an empty one included, turns
                    // the node into a single leaf pointing at upcontract.html, drawn in blue on a
                    // light yellow background, with an empty Tag. ValidateCustomPage checks the
                    // uploaded file only for an exact "1".
                    if (0 == GetBiaoShuValue("采用合同格式").CompareTo("0"))//范本格式
                    {
                    }
                    else//自拟文本
                    {
                        node.Name  = "upcontract.html";
                        node.ForeColor = System.Drawing.Color.Blue;
                        node.BackColor = System.Drawing.Color.LemonChiffon;
                        node.Tag = "";
                        // Clearing bIsEmpty keeps the template's chapter-four children out of the
                        // tree, since the upload page stands in their place.
                        bIsEmpty = false;
                    }
                }

                // The subtree is built before this node is collapsed and added to its parent.
                if (xmlChild.HasChildNodes && bIsEmpty) BindNodeFromXML(node, xmlChild.ChildNodes);
                node.Collapse();
                if (bAddNode) parentNode.Nodes.Add(node);
            }
        }
        /// <summary>
        /// 如指定的网页文件
        /// </summary>
        /// <param name="zbTree"></param>
        /// <param name="url"></param>
        public void SetSelectNode(TreeView zbTree, string url)
        {
            // Both sides are compared as file names without directory or extension, and
            // containment in either direction counts. For url "pages/ZBWJ3.html" the key is
            // "ZBWJ3", which matches nodes named "ZBWJ3.html", "ZBWJ31.html" or "ZBWJ.html". The
            // first match in tree order is selected and the method returns at once.
            url = Path.GetFileNameWithoutExtension(url);
            // Only two levels are searched. A group with children is represented by its direct
            // children only, its own Name is never checked, and grandchildren are never reached. A
            // childless group is matched by its own Name. With no match the current selection
            // stays as it was.
            foreach (TreeNode group in zbTree.Nodes)
            {
                if (group.Nodes.Count > 0)
                {
                    foreach (TreeNode node in group.Nodes)
                    {
                        string strUrl = Path.GetFileNameWithoutExtension(node.Name);
                        // Nodes with an empty name are skipped so they cannot match every key. An
                        // empty url key, however, is contained in every name and selects the first
                        // named node.
                        if (!String.IsNullOrEmpty(strUrl) && (strUrl.IndexOf(url) >= 0 || url.IndexOf(strUrl) >= 0))
                        {
                            zbTree.SelectedNode = node;
                            return;
                        }
                    }
                }
                else
                {
                  string strUrl = Path.GetFileNameWithoutExtension(group.Name);
                  if (!String.IsNullOrEmpty(strUrl) && (strUrl.IndexOf(url) >= 0 || url.IndexOf(strUrl) >= 0))
                  {
                      zbTree.SelectedNode = group;
                      return;
                  }
                }
            }
        }

        /// <summary>
        /// 生成监理招标XML文件
        /// </summary>
        public XmlDocument generateZBXML(ref ArrayList ArrName, ref ArrayList ArrValue, string strBillPDFPath, int nDYType)
        {
            // Answers and the Q&A type are loaded before any element is built, since the section
            // builders read them. The result is XiangMuInfo holding JingJiBiao and BiaoShu, and
            // BiaoShu holds ZBInfo, PFMethod, NetFile and ZBFileTender in that order.
            g_ArrName.Clear();
            g_ArrValue.Clear();
            g_ArrName.AddRange(ArrName);
            g_ArrValue.AddRange(ArrValue);
            // This is the only place g_nDYType is set, so getZBFileTender sees the caller's value
            // only when it runs inside this method.
            g_nDYType = nDYType;
            XmlDocument xmldoc = new XmlDocument();
            XmlDeclaration xmldecl;
            // The declaration names UTF-8, which XmlDocument.Save uses as the output encoding.
            xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmldoc.AppendChild(xmldecl);

            //创建根节点
            XmlElement xiangMuInfo = xmldoc.CreateElement("", "XiangMuInfo", "");
            // Root attributes come straight from the answers; an absent answer writes an empty
            // attribute rather than leaving it out.
            xiangMuInfo.SetAttribute("XiangMuMC", GetBiaoShuValue("项目名称"));
            xiangMuInfo.SetAttribute("BiaoDuanBM", GetBiaoShuValue("标段编号"));
            xiangMuInfo.SetAttribute("BiaoDuanMC", GetBiaoShuValue("标段名称"));
            xiangMuInfo.SetAttribute("ZhaoBiaoDL", GetBiaoShuValue("招标代理机构名称")); 
            xiangMuInfo.SetAttribute("JianSheDW", GetBiaoShuValue("招标人名称"));
            // These five attributes are literal values written the same for every document.
            xiangMuInfo.SetAttribute("AreaName", "南京");
            xiangMuInfo.SetAttribute("UseZBTempCode", "NJJL");
            xiangMuInfo.SetAttribute("UseZBTempName", "南京监理");
            xiangMuInfo.SetAttribute("ProjectType", "0205");
            xiangMuInfo.SetAttribute("Version", "4.0");
            xmldoc.AppendChild(xiangMuInfo);

            //电子标书文件XML结构节点
            XmlElement JingJiBiao = xmldoc.CreateElement("", "JingJiBiao", "");
            // JingJiBiao is appended empty, before BiaoShu.
            xiangMuInfo.AppendChild(JingJiBiao);
            XmlElement BiaoShuElement = xmldoc.CreateElement("", "BiaoShu", "");//标书生成信息
            xiangMuInfo.AppendChild(BiaoShuElement);
            //ZBInfo
            BiaoShuElement.AppendChild(getZBInfoElement(xmldoc));
            //价格规则
            XmlElement PFMethodElement = xmldoc.CreateElement("", "PFMethod", "");
            // PFMethod is attached to BiaoShu before it is filled; children appended to it
            // afterwards still land in the document, since the element is the same node.
            BiaoShuElement.AppendChild(PFMethodElement);
            // PFMethod starts with PBBFSet; the check sets, XXPS and FBTK follow in that order.
            PFMethodElement.AppendChild(getPBBFSetElement(xmldoc));
            //资格预审
            if (0 == GetBiaoShuValue("资格审查方式").CompareTo("0"))//预审
            {
                // Only an exact "0" for 资格审查方式 selects the pre-qualification pair, the form check
                // (PSType 4) and the response check (PSType 6). Any other value, an empty one
                // included, selects the post-qualification trio, which adds the qualification
                // check (PSType 5) between those two.
                PFMethodElement.AppendChild(GetYSXingShiCheckElement(xmldoc));
                PFMethodElement.AppendChild(getYSXiangYingXingCheckElement(xmldoc));
            }
            else
            {
                PFMethodElement.AppendChild(GetHSXingShiCheckElement(xmldoc));
                PFMethodElement.AppendChild(GetHSZiGeCheckElement(xmldoc));
                PFMethodElement.AppendChild(getHSXiangYingXingCheckElement(xmldoc));
            }
            // XXPS and FBTK are appended after the check sets in both branches.
            PFMethodElement.AppendChild(getXXPSElement(xmldoc));
            PFMethodElement.AppendChild(getFBTKElement(xmldoc));
            //NetFile
            BiaoShuElement.AppendChild(getNetFileElement(xmldoc));
            //ZBFile
            BiaoShuElement.AppendChild(getZBFileTender(xmldoc));
            return xmldoc;
        }


        /// <summary>
        /// 相关标书信息
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getZBInfoElement(XmlDocument pDoc)
        {
            // Builds 32 ZBInfoMx rows numbered Xh 1 to 32 in order, each pairing a BookMarkName
            // with a MarkValue. Most values are answers copied as they stand; the rest are times
            // reformatted by FormatTimeString, codes mapped from text, a bit sum, a joined list,
            // or literal values. A fresh element is created for each row before its attributes are
            // set, and the variable is then reused for the next row.
            XmlElement zbInfo = pDoc.CreateElement("", "ZBInfo", "");
            //标段栏目内容
            XmlElement zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "1");
            zbInfoMx.SetAttribute("BookMarkName", "开标时间");
            // FormatTimeString parses with Convert.ToDateTime, so 投标截止时间 must hold a readable date
            // and time. An empty answer throws FormatException, which stops the whole document
            // from being built.
            zbInfoMx.SetAttribute("MarkValue", FormatTimeString(GetBiaoShuValue("投标截止时间")));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "2");
            zbInfoMx.SetAttribute("BookMarkName", "解密投标文件时间");
            // Unlike rows 1 and 7, the decryption time is copied without reformatting.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("解密投标文件时间"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "3");
            zbInfoMx.SetAttribute("BookMarkName", "工程资金性质");
            // The default "3" covers both an explicit 其他 and any other or absent answer. Only the
            // exact texts 政府 and 国有非政府 map to "1" and "2".
            string strGCZJXZ = "3";// 3-其他
            switch (GetBiaoShuValue("建设资金性质"))
            {
                case "政府":
                    strGCZJXZ = "1"; //1-政府
                    break;
                case "国有非政府":
                    strGCZJXZ = "2"; //2-国有非政府
                    break;
                case "其他":
                    strGCZJXZ = "3"; // 3-其他
                    break;
            }
            // Example: 国有非政府 writes "2", while 国有 or an empty answer writes "3".
            zbInfoMx.SetAttribute("MarkValue", strGCZJXZ);
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "4");
            zbInfoMx.SetAttribute("BookMarkName", "是否联合体投标");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("是否接受联合体投标"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "5");
            zbInfoMx.SetAttribute("BookMarkName", "计划工期");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("计划工期"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "6");
            zbInfoMx.SetAttribute("BookMarkName", "质量要求");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("质量要求"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "7");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件发售时间");
            // Second reformatted time; the same parse rule as row 1 applies, so an empty sale time
            // also throws.
            zbInfoMx.SetAttribute("MarkValue", FormatTimeString(GetBiaoShuValue("招标文件发售时间")));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "8");
            zbInfoMx.SetAttribute("BookMarkName", "保证金是否委托中心收取");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("投标保证金是否委托代收代退"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "9");
            zbInfoMx.SetAttribute("BookMarkName", "需要缴纳的保证金");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("投标保证金的金额"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "10");
            zbInfoMx.SetAttribute("BookMarkName", "保证金允许缴纳的方式");
            // Allowed deposit payment forms are summed as bit flags, one per form whose answer is
            // exactly "1". With wire transfer and guarantee ticked and the others "0" or empty,
            // the sum is 16 + 32 = 48; nothing ticked gives 0. Each flag is a distinct power of
            // two, so every combination of forms gives a different sum.
            int nDianHuiValue = 16;//16-电汇
            int nZhuanZhiValue = 8;//8-支票转账
            int nHuiPiaoValue = 4;//4-汇票
            int nBaoHanValue = 32;//32->保函
            int nTotalValue = 0;
            if(GetBiaoShuValue("投标保证金委托代收代退形式电汇")=="1")
                 nTotalValue += nDianHuiValue;
             if(GetBiaoShuValue("投标保证金委托代收代退形式转账支票")=="1")
                 nTotalValue += nZhuanZhiValue;
             if(GetBiaoShuValue("投标保证金委托代收代退形式汇票")=="1")
                 nTotalValue += nHuiPiaoValue;
             if (GetBiaoShuValue("投标保证金委托代收代退形式保函") == "1")
                 nTotalValue += nBaoHanValue;
            zbInfoMx.SetAttribute("MarkValue", nTotalValue.ToString());
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "11");
            zbInfoMx.SetAttribute("BookMarkName", "答疑时间");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("答疑时间"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "12");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件的编制人姓名");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("招标文件编制人姓名"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "13");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件的编制人职称");
            // Rows 13 and 14 take the answers stored under names ending in ID, so MarkValue is
            // whatever those ID answers hold.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("招标文件编制人职称ID"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "14");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件的编制人注册资格");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("招标文件编制人注册资格ID"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "15");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件的编制人的上岗证号");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("招标文件编制人上岗证书"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "16");
            zbInfoMx.SetAttribute("BookMarkName", "招标文件费用");
            // The document fee is always written as the literal "300", whatever the answers say.
            zbInfoMx.SetAttribute("MarkValue", "300");
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "17");
            zbInfoMx.SetAttribute("BookMarkName", "是否本市各级政府投资工程建设项目");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("是否本市各级政府投资工程建设项目"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "18");
            zbInfoMx.SetAttribute("BookMarkName", "是否市和区（县）财政全额投资项目");
            // BookMarkName and the answer name differ: the bookmark has full-width brackets around
            // 县, while the answer is looked up without them.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("是否市和区县财政全额投资项目"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "19");
            zbInfoMx.SetAttribute("BookMarkName", "是否采用远程评标");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("是否采用远程评标"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "20");
            zbInfoMx.SetAttribute("BookMarkName", "投标有效期");
            // The validity period is copied as it stands here; the post-qualification response
            // check appends 天 to the same answer when it lacks one.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("投标有效期"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "21");
            zbInfoMx.SetAttribute("BookMarkName", "答疑结束时间");
            // 答疑结束时间 is filled from the deadline for bidder questions, copied without
            // reformatting.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("投标人提出疑问或澄清的截止时间"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "22");
            zbInfoMx.SetAttribute("BookMarkName", "是否需要项目经理答辩");
            // The same answer decides in getTechCSElement whether the defence scoring item is
            // emitted; there only an exact "1" turns it on.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("是否需要负责人答辩"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "23");
            zbInfoMx.SetAttribute("BookMarkName", "需要人员到场类型");
            // Two checkbox answers become one code. The 法定代表人 test runs second, so when both are
            // "1" the result is "1"; only the 委托代理人 box ticked gives "0"; neither ticked leaves
            // MarkValue empty.
            string strWTRType = "";// "0"委托代理人 "1"法定代表人
            if(0==GetBiaoShuValue("投标人参加开标会人员委托代理人").CompareTo("1"))
                strWTRType="0";
            if (0 == GetBiaoShuValue("投标人参加开标会人员法定代表人").CompareTo("1"))
                strWTRType = "1";
            zbInfoMx.SetAttribute("MarkValue", strWTRType);
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "24");
            zbInfoMx.SetAttribute("BookMarkName", "招标方式");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("招标方式"));
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "25");
            zbInfoMx.SetAttribute("BookMarkName", "评标办法");
            // The evaluation method row is always the literal "1".
            zbInfoMx.SetAttribute("MarkValue", "1");
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            string strHTGSType = "1";

            // Reads "采用合同格式": exactly "0" gives "1", and anything else, a missing key included,
            // gives "2".
            if (0 == GetBiaoShuValue("采用合同格式").CompareTo("0"))//范本格式
            {
                strHTGSType = "1";
            }
            else//自拟文本
            {
                strHTGSType = "2";
            }
            // The row element was created before the contract-format branch; its Xh and bookmark
            // are set only now, which gives the same output as setting them first.
            zbInfoMx.SetAttribute("Xh", "26");
            zbInfoMx.SetAttribute("BookMarkName", "采用的合同范本格式");
            zbInfoMx.SetAttribute("MarkValue", strHTGSType);
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "27");
            zbInfoMx.SetAttribute("BookMarkName", "是否推荐中标人");
            // Only the exact text 是 gives "1"; "1", 否 or an empty answer all give "0".
            string strTJZBRType = "1";//1 投标文件中字明授标人排序 0 评委会推荐排序
            if (0 == GetBiaoShuValue("是否授权评标委员会确定中标人").CompareTo("是"))
            {
                strTJZBRType = "1";//1 投标文件中字明授标人排序
            }
            else
            {
                strTJZBRType = "0";//0 评委会推荐排序
            }
            zbInfoMx.SetAttribute("MarkValue", strTJZBRType);
            zbInfo.AppendChild(zbInfoMx);
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "28");
            zbInfoMx.SetAttribute("BookMarkName", "投标文件的组成");
            // Item numbers are joined with the full-width comma "，". Items 1, 2, 4, 5, 6, 10 and
            // 11 are always present; 3, 7, 8 and 9 are added unless their answer is exactly "0",
            // so an empty answer includes them. All four answers "0" give "1，2，4，5，6，10，11"; all
            // four "1" give "1，2，3，4，5，6，7，8，9，10，11".
            string strWJZC_Result = string.Empty;
            strWJZC_Result = "1，2";
            if (0 == GetBiaoShuValue("投标文件组成联合体协议书").CompareTo("0"))
            { }
            else { strWJZC_Result += "，3"; }
            strWJZC_Result += "，4，5，6";
            if (0 == GetBiaoShuValue("投标文件组成类似业绩资料及附件").CompareTo("0"))
            { }
            else { strWJZC_Result += "，7"; }
            if (0 == GetBiaoShuValue("投标文件组成信誉资料及附件").CompareTo("0"))
            { }
            else { strWJZC_Result += "，8"; }
            if (0 == GetBiaoShuValue("投标文件组成拟投入现场的设备检测仪器").CompareTo("0"))
            { }
            else { strWJZC_Result += "，9"; }
            strWJZC_Result += "，10，11";
            zbInfoMx.SetAttribute("MarkValue", strWJZC_Result);
            zbInfo.AppendChild(zbInfoMx);
            //大纲文件是否采用横向暗标
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "29");
            zbInfoMx.SetAttribute("BookMarkName", "大纲文件是否采用横向打分");
            // The same answer feeds PBBFSet's TechAB attribute, so row 29 and TechAB always carry
            // the same text.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("大纲文件是否采用横向暗标评审"));
            zbInfo.AppendChild(zbInfoMx);
            //投标报价最高限价
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "30");
            zbInfoMx.SetAttribute("BookMarkName", "最高投标限价");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("投标报价最高限价"));
            zbInfo.AppendChild(zbInfoMx);
            //监理服务期
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "31");
            zbInfoMx.SetAttribute("BookMarkName", "监理服务期");
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("监理服务期"));
            zbInfo.AppendChild(zbInfoMx); 
            //资格审查方式
            zbInfoMx = pDoc.CreateElement("", "ZBInfoMx", "");
            zbInfoMx.SetAttribute("Xh", "32");
            zbInfoMx.SetAttribute("BookMarkName", "资格审查方式");
            // The raw answer is written here; generateZBXML tests the same answer for "0" and
            // PBBFSet writes it again as IsAllowZGYS.
            zbInfoMx.SetAttribute("MarkValue", GetBiaoShuValue("资格审查方式"));
            zbInfo.AppendChild(zbInfoMx);
             
            return zbInfo;
        }

        /// <summary>
        /// 生成价格信息（含价格评估方式）
        /// </summary>
        /// <param name="pDoc"></param>
        private XmlElement getPBBFSetElement(XmlDocument pDoc)
        {
            // Writes the scoring-method header as a single PBBFSet element. Only IsAllowZGYS and
            // TechAB come from answers; PBBFCode, the four PFLX types, the PWS counts, the pass
            // rates and points and the remaining flags are literal strings written the same for
            // every document.
            XmlElement PBBFSetElement = pDoc.CreateElement("", "PBBFSet", "");
            string strTechnologyHX = GetBiaoShuValue("技术标是否暗标");
            PBBFSetElement.SetAttribute("PBBFCode", "NJJL[F]");
            PBBFSetElement.SetAttribute("IsAllowZGYS", GetBiaoShuValue("资格审查方式"));
            PBBFSetElement.SetAttribute("TechAB", GetBiaoShuValue("大纲文件是否采用横向暗标评审"));//大纲文件是否采用暗标 0明标 1暗标
            PBBFSetElement.SetAttribute("EconPFLX", "3");
            PBBFSetElement.SetAttribute("TechPFLX", "1");
            PBBFSetElement.SetAttribute("ZHPFLX", "1");
            PBBFSetElement.SetAttribute("QTPFLX", "1");
            PBBFSetElement.SetAttribute("PWS", "0");
            PBBFSetElement.SetAttribute("EconomicPWS", "0");
            PBBFSetElement.SetAttribute("ZhPWS", "0");
            PBBFSetElement.SetAttribute("QTPWS", "0");
            PBBFSetElement.SetAttribute("TechPassRate", "0");//技术通过比例
            PBBFSetElement.SetAttribute("TechAllPassRate", "0");    //技术总分通过比例
            PBBFSetElement.SetAttribute("TechPassPoint", "0");//技术通过分数
            PBBFSetElement.SetAttribute("ZiGeYsPassPoint", "0");//资格预审文件通过分
            PBBFSetElement.SetAttribute("IsDaFenPanDingPass", "0");

            PBBFSetElement.SetAttribute("bIsNeedShuangXinFeng", "0");//是否使用双信封电子开评标系统
            PBBFSetElement.SetAttribute("Remark", "0");//备注
            return PBBFSetElement;
        }

        /// <summary>
        /// 生成资格预审-投标人资质条件-形式评审XML节点  0019 预审
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement GetYSXingShiCheckElement(XmlDocument pDoc)
        {
            // Pre-qualification form check: a CBPS set with PSType "4" holding six CBPSMX rows.
            // Every row is must-pass (IsMustPass "1") with PingFenMethod "1" and literal factor
            // and standard texts. xuhao numbers the rows 1 to 6 in the order they are appended, so
            // inserting or removing a row renumbers every row after it.
            XmlElement CbpsElement = pDoc.CreateElement("", "CBPS", "");
            CbpsElement.SetAttribute("PSType", "4");
            int xuhao = 1;
            //投标人名称
            XmlElement ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标人名称");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "与营业执照、资质证书一致" );
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            // PFDMapUrl is a literal key per row; several rows share "1.1", and the blind-bid row
            // leaves it empty.
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标文件的数据电文
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标文件的数据电文");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "“e路阳光”可接受的数据电文格式，数字证书认证符合要求");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "SJDW");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //联合体投标人
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "联合体投标人 ");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "提交联合体协议书，并明确联合体牵头人");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.3");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);

            //暗标
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "暗标");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合招标文件第二章有关暗标的编制要求");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //项目监理机构人员配置
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "项目监理机构人员配置");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "与资格预审时一致");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.6");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //报价唯一   
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "报价唯一");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "只能有一个投标文件及有效报价（招标文件要求提交备选投标的除外）");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            return CbpsElement;
        }


        /// <summary>
        /// 生成资格预审-投标人资质条件-响应性评审XML节点  0020 预审
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getYSXiangYingXingCheckElement(XmlDocument pDoc)
        {
            // Pre-qualification response check: a CBPS set with PSType "6" and eight must-pass
            // rows numbered 1 to 8. Only the scope, service period and quality rows take text from
            // answers; the other five carry literal standards.
            XmlElement CbpsElement = pDoc.CreateElement("", "CBPS", "");
            CbpsElement.SetAttribute("PSType", "6");
            int xuhao = 1;
            //监理及相关服务的范围
            XmlElement ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "监理及相关服务的范围");
            // The marker "&#xA;" is stored as six literal characters, not a line feed; on save the
            // writer escapes its ampersand, so a reader of the file gets the marker text back
            // after unescaping. Empty scope answers leave the labels with nothing after them.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "监理范围包括："+GetBiaoShuValue("监理范围")+"&#xA;其他阶段相关服务的范围包括："+GetBiaoShuValue("监理其他阶段服务范围"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //监理服务期限
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "监理服务期限");
            // Four answers go into one standard, separated by the same marker. Example: 计划工期
            // "365日历天" with the other three empty gives
            // "计划工期：365日历天&#xA;计划开工日期：&#xA;计划竣工日期：&#xA;监理服务期：".
            ZiGeCBPSMXElement.SetAttribute("PSBZ", string.Format("计划工期：{0}&#xA;计划开工日期：{1}&#xA;计划竣工日期：{2}&#xA;监理服务期：{3}", 
                GetBiaoShuValue("计划工期"),GetBiaoShuValue("计划开工日期"),GetBiaoShuValue("计划竣工日期"),GetBiaoShuValue("监理服务期") ));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //质量要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "质量要求");
            // Here an empty 质量要求 answer gives an empty standard; the post-qualification response
            // check writes a single space instead.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", GetBiaoShuValue("质量要求"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标报价
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标报价");
            // The literal standard puts the marker between its two numbered conditions.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "1、不低于成本；&#xA;2、不高于招标文件设定的最高投标限价。");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标保证金
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标保证金");    
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合第二章“投标人须知”第3.4.1项规定");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);

            //其他
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "其他");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "无本章“评标办法”第3.2.2条所列情形");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "QT");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标有效期
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标有效期");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合第一章“投标人须知”第3.3.1项规定 ");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //权利义务
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "权利义务");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合第四章“合同条款及格式”规定");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            return CbpsElement;
        }

        /// <summary>
        /// 生成资格后审-投标人资质条件-形式评审XML节点  0007 后审
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement GetHSXingShiCheckElement(XmlDocument pDoc)
        {
            // Post-qualification form check: PSType "4", like the pre-qualification set, but with
            // five must-pass rows numbered 1 to 5. The staffing-configuration row is absent, and
            // the unique-bid row carries a shorter standard.
            XmlElement CbpsElement = pDoc.CreateElement("", "CBPS", "");
            CbpsElement.SetAttribute("PSType", "4");
            int xuhao = 1;
            //投标人名称
            XmlElement ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标人名称");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "与营业执照、资质证书一致");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标文件的数据电文
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标文件的数据电文");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "“e路阳光”可接受的数据电文格式，数字证书认证符合要求");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "SJDW");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //联合体投标人
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "联合体投标人 ");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "提交联合体协议书，并明确联合体牵头人");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.3");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //暗标
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "暗标");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合招标文件第二章有关暗标的编制要求");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //报价唯一
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "报价唯一");
            // This unique-bid standard is the short form; the pre-qualification version adds the
            // exception for requested alternative bids.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "只能有一个有效报价");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            return CbpsElement;
        }
        /// <summary>
        /// 生成资格后审-投标人资质条件-资格评审XML节点  0008 后审
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement GetHSZiGeCheckElement(XmlDocument pDoc)
        {
            // Post-qualification qualification check: PSType "5", seven must-pass rows numbered 1
            // to 7. Rows 2 and 3 wrap answers in literal text, rows 4 and 5 turn <br/> markers
            // into line-break markers, and rows 6 and 7 fall back to a single space when the
            // answer is empty.
            XmlElement CbpsElement = pDoc.CreateElement("", "CBPS", "");
            CbpsElement.SetAttribute("PSType", "5");
            int xuhao = 1;
            //营业执照
            XmlElement ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "营业执照");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "具备有效的营业执照");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.5");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //资质等级
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "资质等级");
            // Example: 证书专业 "房屋建筑工程" and 证书等级 "甲" give "具备建设行政主管部门颁发的房屋建筑工程专业甲级及以上或监理综合资质证书".
            // Empty answers leave the literal parts joined with nothing between them.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "具备建设行政主管部门颁发的" + GetBiaoShuValue("投标人资质条件证书专业") + "专业" + GetBiaoShuValue("投标人资质条件证书等级") + "级及以上或监理综合资质证书");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.5");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //总监理工程师
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "总监理工程师");
            // The chief engineer row puts the qualification answer between 具备 and 监理工程师资格.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "具备" + GetBiaoShuValue("投标人资质条件总监理工程师资格") + "监理工程师资格");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.6");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //联合体投标人
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "联合体投标人");
            // Line breaks entered as <br/> or <br /> are turned into "&#xA;" by
            // GetXMLMultiLineString.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", GetXMLMultiLineString(GetBiaoShuValue("联合体投标描述")));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.3");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //业绩要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "业绩要求");
            // Same <br/> conversion as the consortium row above.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", GetXMLMultiLineString(GetBiaoShuValue("投标人资质条件业绩要求描述")));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.7");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //信誉要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "信誉要求");
            // An empty 信誉要求 answer becomes a single space, so the standard attribute is never the
            // empty string. The answer is looked up twice, once to test and once to write.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", String.IsNullOrEmpty(GetBiaoShuValue("投标人资质条件业绩要求信誉要求")) ? " " : GetBiaoShuValue("投标人资质条件业绩要求信誉要求"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.8");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //其他要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "其他要求");
            // Same single-space fallback as the reputation row.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", String.IsNullOrEmpty(GetBiaoShuValue("投标人资质条件业绩要求其他要求")) ? " " : GetBiaoShuValue("投标人资质条件业绩要求其他要求"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            return CbpsElement;
        }

        /// <summary>
        /// 生成资格后审-投标人资质条件-响应性评审XML节点 0009 后审
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getHSXiangYingXingCheckElement(XmlDocument pDoc)
        {
            // Post-qualification response check: PSType "6", nine must-pass rows numbered 1 to 9.
            // Compared with the pre-qualification set it drops the 其他 row, adds the chief engineer
            // representative and staffing rows, and pads empty answers with a single space.
            XmlElement CbpsElement = pDoc.CreateElement("", "CBPS", "");
            CbpsElement.SetAttribute("PSType", "6");
            int xuhao = 1;
            //监理及相关服务的范围
            XmlElement ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "监理及相关服务的范围");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "监理范围包括：" + GetBiaoShuValue("监理范围") + "&#xA;其他阶段相关服务的范围包括：" + GetBiaoShuValue("监理其他阶段服务范围"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //监理及相关服务的服务期
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "监理及相关服务的服务期");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", string.Format("计划工期：{0}&#xA;计划开工日期：{1}&#xA;计划竣工日期：{2}&#xA;监理服务期：{3}",
                GetBiaoShuValue("计划工期"), GetBiaoShuValue("计划开工日期"), GetBiaoShuValue("计划竣工日期"), GetBiaoShuValue("监理服务期")));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //质量要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "质量要求");
            // Here an empty quality answer becomes a single space, unlike the pre-qualification
            // response check.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", String.IsNullOrEmpty(GetBiaoShuValue("质量要求")) ? " " : GetBiaoShuValue("质量要求"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标报价
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标报价");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "1、不低于成本；&#xA;2、不高于招标文件设定的最高投标限价。");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //总监理工程师代表资格条件
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "总监理工程师代表资格条件");
            // The representative's conditions and, next, the staffing requirements use the same
            // single-space fallback.
            ZiGeCBPSMXElement.SetAttribute("PSBZ", String.IsNullOrEmpty(GetBiaoShuValue("总监理工程师代表资格条件")) ? " " : GetBiaoShuValue("总监理工程师代表资格条件"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.6");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //监理人员配套及持证上岗要求
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "监理人员配套及持证上岗要求");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", String.IsNullOrEmpty(GetBiaoShuValue("监理机构人员专业配套及持证上岗要求")) ? " " : GetBiaoShuValue("监理机构人员专业配套及持证上岗要求"));
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.6");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标有效期
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标有效期");
            // The validity period gets 天 appended unless the answer already ends with it: "90"
            // becomes "90天", "90天" stays, and an empty answer becomes "天".
            ZiGeCBPSMXElement.SetAttribute("PSBZ", GetBiaoShuValue("投标有效期").EndsWith("天") ? GetBiaoShuValue("投标有效期") : GetBiaoShuValue("投标有效期") + "天");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //投标保证金
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "投标保证金");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合第二章“投标人须知”第3.4.1项规定");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);
            //权利义务
            ZiGeCBPSMXElement = pDoc.CreateElement("", "CBPSMX", "");
            ZiGeCBPSMXElement.SetAttribute("Xh", xuhao.ToString());
            ZiGeCBPSMXElement.SetAttribute("PSYS", "权利义务");
            ZiGeCBPSMXElement.SetAttribute("PSBZ", "符合第四章“合同条款及格式”规定");
            ZiGeCBPSMXElement.SetAttribute("PingFenMethod", "1");
            ZiGeCBPSMXElement.SetAttribute("IsMustPass", "1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapUrl", "1.1");
            ZiGeCBPSMXElement.SetAttribute("PFDMapDesp", "");
            xuhao++;
            CbpsElement.AppendChild(ZiGeCBPSMXElement);

            return CbpsElement;
        }

        /// <summary>
        /// 替换换行为XML换行特殊符号
        /// </summary>
        /// <param name="strHtml"></param>
        /// <returns></returns>
        private string GetXMLMultiLineString(string strHtml)
        {
            // Only the exact lowercase forms <br/> and <br /> are replaced; <br>, <BR/> and other
            // tags pass through. Example: "甲<br/>乙<br />丙" becomes "甲&#xA;乙&#xA;丙". A null
            // argument would throw, but GetBiaoShuValue never returns null.
            return strHtml.Replace("<br/>", "&#xA;").Replace("<br />", "&#xA;");
        }

        /// <summary>
        /// 详细评审节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getXXPSElement(XmlDocument pDoc)
        {
            // The detailed evaluation element holds five children in this order: the score totals
            // (ZFSet), the business items (EconomicPS), the technical items (TechPS), and the
            // empty Zhps and Qtps elements.
            XmlElement XXPS = pDoc.CreateElement("", "XXPS", "");
            //评分 暂时默认为常规
            XXPS.AppendChild(getZFSetElement(pDoc));
            //经济评审得分标准
            XXPS.AppendChild(getEconomicPSElement(pDoc));
            //技术标得分标准
            XXPS.AppendChild(getTechPSElement(pDoc));
            //综合评分
            XXPS.AppendChild(getZhpsElement(pDoc));
            //其他评分
            XXPS.AppendChild(getQtpsESElement(pDoc));
            return XXPS;
        }
        /// <summary>
        /// 生成评分设置
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getZFSetElement(XmlDocument pDoc)
        {
            // The technical total comes first and the business total second; both rows carry Xh
            // "1" and are told apart by ZfLx.
            XmlElement ZFSetElement = pDoc.CreateElement("", "ZFSet", "");
            //技术分（100分）
            ZFSetElement.AppendChild(GetTechPingFengElement(pDoc));
            //商务分（100分）
            ZFSetElement.AppendChild(GetEcomicPingFengElement(pDoc));
            return ZFSetElement;
        }
        /// <summary>
        /// 生成技术部分评分总分
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement GetTechPingFengElement(XmlDocument pDoc)
        {
            // An empty technical total becomes "0"; any other text is written as it stands.
            // ValidateCustomPage is where the two totals are required to add up to 100.
            string strFZ = String.IsNullOrEmpty(GetBiaoShuValue("评分标准技术部分总分")) ? "0" : GetBiaoShuValue("评分标准技术部分总分");
            XmlElement ZFMXElement = pDoc.CreateElement("", "ZFMX", "");
            ZFMXElement.SetAttribute("Xh", "1");
            ZFMXElement.SetAttribute("ZfName", "技术部分总分");//评分名称
            // ZfLx "2" marks the technical total here, and "1" marks the business total in the
            // next method.
            ZFMXElement.SetAttribute("ZfLx", "2");//评分类型
            ZFMXElement.SetAttribute("Fz", strFZ);
            return ZFMXElement;
        }
        /// <summary>
        /// 生成商务部分评分总分
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement GetEcomicPingFengElement(XmlDocument pDoc)
        {
            // Same as the technical total but reads 评分标准商务部分总分 and writes ZfLx "1".
            string strFZ = String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分总分")) ? "0" : GetBiaoShuValue("评分标准商务部分总分");
            XmlElement ZFMXElement = pDoc.CreateElement("", "ZFMX", "");
            ZFMXElement.SetAttribute("Xh", "1");
            ZFMXElement.SetAttribute("ZfName", "商务部分总分");//评分名称
            ZFMXElement.SetAttribute("ZfLx", "1");//评分类型
            ZFMXElement.SetAttribute("Fz", strFZ);
            return ZFMXElement;
        }
        private XmlElement getEconomicPSElement(XmlDocument pDoc)
        {
            // getEconomicCSElement fills this element in place; its return value is not needed
            // because the same element is passed in.
            XmlElement EconomicPS = pDoc.CreateElement("", "EconomicPS", "");
            getEconomicCSElement(pDoc, ref EconomicPS);
            return EconomicPS;
        }
        /// <summary>
        /// 生成商务评审-子节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="pEconomicPS"></param>
        /// <returns></returns>
        private XmlElement getEconomicCSElement(XmlDocument pDoc, ref XmlElement pEconomicPS)
        {
            // Emits business scoring items as a flat list under pEconomicPS. Each item is a header
            // EconomicCS with a whole-number Xh, followed directly by its detail rows with Xh such
            // as "1.1" and "1.2", as siblings rather than children. Items 1 and 2 (staff) and 3
            // (bid price) are always written; items 4 to 6 only when their total is non-empty and
            // not zero. Detail rows come from JSON answers through GetDataTableFromJson, which
            // keeps every row.
            string strJson = string.Empty;
            DataTable dt = new DataTable("json");
            #region 监理单位拟本工程监理人员总监分
            // Header for the chief engineer staff item: Xh "1", manual scoring, empty formulas,
            // and a single-space standard.
            XmlElement EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
            EconomicCS.SetAttribute("Xh", "1");
            EconomicCS.SetAttribute("Psys", "监理机构人员（总监）");//评审因素
            EconomicCS.SetAttribute("IsZJF", "0"); //0否1是
            EconomicCS.SetAttribute("AutoCalc", "0");//0手工评分 1自动计算
            EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
            EconomicCS.SetAttribute("MinDF", "0");//最低分
            // MaxDF is the item total, or "0" when that answer is empty.
            EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分监理机构人员总监总分")) ? "0" : GetBiaoShuValue("评分标准商务部分监理机构人员总监总分"));//最高分
            EconomicCS.SetAttribute("JZZGS", "");//计值式公式
            EconomicCS.SetAttribute("JZZGSParams", "");
            EconomicCS.SetAttribute("GS", "");//公式
            EconomicCS.SetAttribute("GSParams", "");
            EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
            EconomicCS.SetAttribute("ZHDJParams", "");
            EconomicCS.SetAttribute("Psbz", " ");//评审标准
            // EconomicPWS "-3" and PingFenMethod "2" are shared by every manually scored header;
            // only the bid-price header uses PingFenMethod "0" and AutoCalc "1".
            EconomicCS.SetAttribute("EconomicPWS", "-3");
            EconomicCS.SetAttribute("PingFenMethod", "2");
            EconomicCS.SetAttribute("IsMustPass", "0");
            EconomicCS.SetAttribute("PFDMapUrl", "");
            EconomicCS.SetAttribute("PFDDangCi", "0");
            EconomicCS.SetAttribute("PFDMapDesp", "");
            pEconomicPS.AppendChild(EconomicCS);
             // The chief engineer rows are numbered 1.n and mapped to "监理机构人员表_表2". An empty
             // answer gives a table with no rows, so only the header is written.
             strJson = GetBiaoShuValue("评分标准监理机构人员总监评分标准");
             dt = GetDataTableFromJson(strJson);
             GetEcomicCSElement(pDoc, ref pEconomicPS, dt, "1", "监理机构人员表_表2");
            #endregion
            #region 监理单位拟本工程监理人员其他人员分
            // Second staff item, built the same way with Xh "2" and its own total.
            EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
            EconomicCS.SetAttribute("Xh", "2");
            EconomicCS.SetAttribute("Psys", "监理机构人员（其他人员）");//评审因素
            EconomicCS.SetAttribute("IsZJF", "0"); //0否1是
            EconomicCS.SetAttribute("AutoCalc", "0");//0手工评分 1自动计算
            EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
            EconomicCS.SetAttribute("MinDF", "0");//最低分
            EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分监理机构人员其他人总分")) ? "0" : GetBiaoShuValue("评分标准商务部分监理机构人员其他人总分"));//最高分
            EconomicCS.SetAttribute("JZZGS", "");//计值式公式
            EconomicCS.SetAttribute("JZZGSParams", "");
            EconomicCS.SetAttribute("GS", "");//公式
            EconomicCS.SetAttribute("GSParams", "");
            EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
            EconomicCS.SetAttribute("ZHDJParams", "");
            EconomicCS.SetAttribute("Psbz", " ");//评审标准
            EconomicCS.SetAttribute("EconomicPWS", "-3");
            EconomicCS.SetAttribute("PingFenMethod", "2");
            EconomicCS.SetAttribute("IsMustPass", "0");
            EconomicCS.SetAttribute("PFDMapUrl", "");
            EconomicCS.SetAttribute("PFDDangCi", "0");
            EconomicCS.SetAttribute("PFDMapDesp", "");
            pEconomicPS.AppendChild(EconomicCS);
            strJson = GetBiaoShuValue("评分标准监理机构人员其他人员评分标准");
            dt = GetDataTableFromJson(strJson);
            // Other-staff rows are numbered 2.n and mapped to "监理机构人员表_表1".
            GetEcomicCSElement(pDoc, ref pEconomicPS, dt, "2", "监理机构人员表_表1");
            #endregion
            #region 监理评标基准价
            // The four base-price method flags are tested in order, and each exact "1" overwrites
            // what came before, so when several are ticked method four wins. With none ticked the
            // formula, parameters and description all stay empty.
            string strJZJFormula = string.Empty;
            string strJZJParam = string.Empty;
            string strJZJsm = string.Empty;
            if (0 == GetBiaoShuValue("评分标准评标基准价计算方法一").CompareTo("1"))
            {
                // Methods one and two set no parameters, so strJZJParam stays empty for them.
                strJZJFormula = "least";
                strJZJsm = "以有效投标文件的最低投标报价为评标基准价。";
            }
            if (0 == GetBiaoShuValue("评分标准评标基准价计算方法二").CompareTo("1"))
            {
                strJZJFormula = "cd";
                strJZJsm = "以有效投标文件的次低投标报价为评标基准价。";
            }
            if (0 == GetBiaoShuValue("评分标准评标基准价计算方法三").CompareTo("1"))
            {
                strJZJFormula = "avg3([num1],[RemoveMin1],[RemoveMax1],[num2],[RemoveMin2],[RemoveMax2])";
                // Methods three and four share these six values, filling the formula placeholders
                // in order: num1 10, RemoveMin1 2, RemoveMax1 2, num2 7, RemoveMin2 1, RemoveMax2
                // 1. The description text states the same rule: drop two highest and two lowest
                // bids at ten or more bidders, one of each from seven to nine.
                strJZJParam = "[10],[2],[2],[7],[1],[1]";
                // Only the description depends on 是否采用远程开标. "1" says the tenderer draws K in the
                // online bid-opening hall; anything else says a representative chosen by the
                // bidders draws it. The formula and parameters are the same either way.
                if (0 == GetBiaoShuValue("是否采用远程开标").CompareTo("1"))
                {
                    strJZJsm = "当有效投标单位家数 ≥ 10 家，去掉其中的 2 个最高价和 2 个最低价；当 7 家≤有效投标单位＜ 10 家， 去掉其中的 1 个最高价和 1 个最低价）的算术平均值A。评标基准价 =A×K，K 值在开标前由招标人在网上开标大厅中随机抽取确定";
                }
                else
                {
                    strJZJsm = "当有效投标单位家数 ≥ 10 家，去掉其中的 2 个最高价和 2 个最低价；当 7 家≤有效投标单位＜ 10 家， 去掉其中的 1 个最高价和 1 个最低价）的算术平均值A。评标基准价 =A×K，K 值在开标前由投标人推选的代表随机抽取确定";
                }
            }
            if (0 == GetBiaoShuValue("评分标准评标基准价计算方法四").CompareTo("1"))
            {
                strJZJFormula = "avg4([num1],[RemoveMin1],[RemoveMax1],[num2],[RemoveMin2],[RemoveMax2])";
                strJZJParam = "[10],[2],[2],[7],[1],[1]";
                if (0 == GetBiaoShuValue("是否采用远程开标").CompareTo("1"))
                {
                    strJZJsm = "当有效投标单位家数 ≥ 10 家，去掉其中的 2 个最高价和 2 个最低价；当 7 家≤有效投标单位＜ 10 家， 去掉其中的 1 个最高价和 1 个最低价）的算术平均值A。最高投标限价为B，则:评标基准价 C=A×Q1+B×Q2，Q2=1-Q1；Q1的取值范围为10%,15%,20%,25%,30%; Q1值在开标前由招标人在网上开标大厅中随机抽取确定";
                }
                else
                {
                    strJZJsm = "当有效投标单位家数 ≥ 10 家，去掉其中的 2 个最高价和 2 个最低价；当 7 家≤有效投标单位＜ 10 家， 去掉其中的 1 个最高价和 1 个最低价）的算术平均值A。最高投标限价为B，则:评标基准价 C=A×Q1+B×Q2，Q2=1-Q1；Q1的取值范围为10%,15%,20%,25%,30%; Q1值在开标前由投标人推选的代表随机抽取确定";
                }
            }
            // The bid-price header is created after the method choice so that JZZGS, JZZGSParams
            // and Psbz can take the chosen values.
            EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
            EconomicCS.SetAttribute("Xh", "3");
            EconomicCS.SetAttribute("Psys", "投标报价");//评审因素
            EconomicCS.SetAttribute("IsZJF", "1"); //0否1是
            // The bid-price header is the only item with IsZJF "1" and AutoCalc "1", which the
            // inline codes mark as automatically calculated rather than scored by hand.
            EconomicCS.SetAttribute("AutoCalc", "1");//0手工评分 1自动计算
            EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
            EconomicCS.SetAttribute("MinDF", "0");//最低分
            EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分投标报价总分")) ? "0" : GetBiaoShuValue("评分标准商务部分投标报价总分"));//最高分
            EconomicCS.SetAttribute("JZZGS", strJZJFormula);//计值式公式
            EconomicCS.SetAttribute("JZZGSParams", strJZJParam);
            EconomicCS.SetAttribute("GS", "if([A1],[A2])");//公式
            // The low-side and high-side deduction answers are packed as "[low],[high]" for the
            // if([A1],[A2]) formula. Example: deductions "1" below and "2" above give "[1],[2]";
            // empty answers give "[0],[0]".
            EconomicCS.SetAttribute("GSParams", string.Format("[{0}],[{1}]", String.IsNullOrEmpty(GetBiaoShuValue("评分标准投标报价低于基准价扣分标准")) ? "0" : GetBiaoShuValue("评分标准投标报价低于基准价扣分标准"),
                                                                            String.IsNullOrEmpty(GetBiaoShuValue("评分标准投标报价高于基准价扣分标准")) ? "0" : GetBiaoShuValue("评分标准投标报价高于基准价扣分标准")));
            EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
            EconomicCS.SetAttribute("ZHDJParams", "");
            EconomicCS.SetAttribute("Psbz", strJZJsm);//评审标准
            EconomicCS.SetAttribute("EconomicPWS", "-3");
            EconomicCS.SetAttribute("PingFenMethod", "0");
            EconomicCS.SetAttribute("IsMustPass", "0");
            // The bid-price item has no detail rows and maps to the key "A1".
            EconomicCS.SetAttribute("PFDMapUrl", "A1");
            EconomicCS.SetAttribute("PFDDangCi", "0");
            EconomicCS.SetAttribute("PFDMapDesp", "");
            pEconomicPS.AppendChild(EconomicCS);
            #endregion
            #region 监理设施与设备
            // Items 4 to 6 share one rule: hidden when the total answer is empty, otherwise parsed
            // with decimal.Parse. Parsing uses the current culture and throws on text that is not
            // a number, which stops the whole document from being built.
            bool bShowJLSS = true;
            
            if (String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分监理设施与设备总分")))
            {
                bShowJLSS = false;
            }
            else
            {
                // A total of "0" hides the item; the same holds for the two checks below.
                if (decimal.Parse(GetBiaoShuValue("评分标准商务部分监理设施与设备总分")) == 0)
                {
                    bShowJLSS = false;
                }
            }
            if (bShowJLSS)
            {
                // Only a shown item appends anything; a hidden one contributes neither a header
                // nor detail rows.
                EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
                EconomicCS.SetAttribute("Xh", "4");
                EconomicCS.SetAttribute("Psys", "监理设施与设备");//评审因素
                EconomicCS.SetAttribute("IsZJF", "0"); //0否1是
                EconomicCS.SetAttribute("AutoCalc", "0");//0手工评分 1自动计算
                EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
                EconomicCS.SetAttribute("MinDF", "0");//最低分
                EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分监理设施与设备总分")) ? "0" : GetBiaoShuValue("评分标准商务部分监理设施与设备总分"));//最高分
                EconomicCS.SetAttribute("JZZGS", "");//计值式公式
                EconomicCS.SetAttribute("JZZGSParams", "");
                EconomicCS.SetAttribute("GS", "");//公式
                EconomicCS.SetAttribute("GSParams", "");
                EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
                EconomicCS.SetAttribute("ZHDJParams", "");
                EconomicCS.SetAttribute("Psbz", " ");//评审标准
                EconomicCS.SetAttribute("EconomicPWS", "-3");
                EconomicCS.SetAttribute("PingFenMethod", "2");
                EconomicCS.SetAttribute("IsMustPass", "0");
                EconomicCS.SetAttribute("PFDMapUrl", "");
                EconomicCS.SetAttribute("PFDDangCi", "0");
                EconomicCS.SetAttribute("PFDMapDesp", "");
                pEconomicPS.AppendChild(EconomicCS);
                strJson = GetBiaoShuValue("评分标准监理设施与设备评分标准");
                dt = GetDataTableFromJson(strJson);
                // Facility rows are numbered 4.n and mapped to "1.9".
                GetEcomicCSElement(pDoc, ref pEconomicPS, dt, "4", "1.9");
            }
            #endregion
            #region 监理单位完成企业监理业绩
            bool bShowQY = true;
            if (String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分企业业绩总分")))
            {
                bShowQY = false;
            }
            else
            {
                // Same zero test as item 4; "0.00" also counts as zero, since decimal equality
                // ignores trailing zeros.
                if (decimal.Parse(GetBiaoShuValue("评分标准商务部分企业业绩总分")) == 0)
                {
                    bShowQY = false;
                }
            }
            if (bShowQY)
            {
                EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
                EconomicCS.SetAttribute("Xh", "5");
                EconomicCS.SetAttribute("Psys", "企业业绩");//评审因素
                EconomicCS.SetAttribute("IsZJF", "0"); //0否1是
                EconomicCS.SetAttribute("AutoCalc", "0");//0手工评分 1自动计算
                EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
                EconomicCS.SetAttribute("MinDF", "0");//最低分
                EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分企业业绩总分")) ? "0" : GetBiaoShuValue("评分标准商务部分企业业绩总分"));//最高分
                EconomicCS.SetAttribute("JZZGS", "");//计值式公式
                EconomicCS.SetAttribute("JZZGSParams", "");
                EconomicCS.SetAttribute("GS", "");//公式
                EconomicCS.SetAttribute("GSParams", "");
                EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
                EconomicCS.SetAttribute("ZHDJParams", "");
                EconomicCS.SetAttribute("Psbz", " ");//评审标准
                EconomicCS.SetAttribute("EconomicPWS", "-3");
                EconomicCS.SetAttribute("PingFenMethod", "2");
                EconomicCS.SetAttribute("IsMustPass", "0");
                EconomicCS.SetAttribute("PFDMapUrl", "");
                EconomicCS.SetAttribute("PFDDangCi", "0");
                EconomicCS.SetAttribute("PFDMapDesp", "");
                pEconomicPS.AppendChild(EconomicCS);
                strJson = GetBiaoShuValue("评分标准企业业绩评分标准");
                dt = GetDataTableFromJson(strJson);
                // Company performance rows are numbered 5.n and mapped to "1.7".
                GetEcomicCSElement(pDoc, ref pEconomicPS, dt, "5", "1.7");
            }
            #endregion
            #region 监理单位完成项目负责人监理业绩
            bool bShowZJ = true;
            if (String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分总监业绩总分")))
            {
                bShowZJ = false;
            }
            else
            {
                if (decimal.Parse(GetBiaoShuValue("评分标准商务部分总监业绩总分")) == 0)
                {
                    bShowZJ = false;
                }
            }
            if (bShowZJ)
            {
                EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
                EconomicCS.SetAttribute("Xh", "6");
                EconomicCS.SetAttribute("Psys", "总监业绩");//评审因素
                EconomicCS.SetAttribute("IsZJF", "0"); //0否1是
                EconomicCS.SetAttribute("AutoCalc", "0");//0手工评分 1自动计算
                EconomicCS.SetAttribute("DFFS", "1");//1直接赋分 2其他
                EconomicCS.SetAttribute("MinDF", "0");//最低分
                EconomicCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准商务部分总监业绩总分")) ? "0" : GetBiaoShuValue("评分标准商务部分总监业绩总分"));//最高分
                EconomicCS.SetAttribute("JZZGS", "");//计值式公式
                EconomicCS.SetAttribute("JZZGSParams", "");
                EconomicCS.SetAttribute("GS", "");//公式
                EconomicCS.SetAttribute("GSParams", "");
                EconomicCS.SetAttribute("ZHDJGS", "");//综合等级公式
                EconomicCS.SetAttribute("ZHDJParams", "");
                EconomicCS.SetAttribute("Psbz", " ");//评审标准
                EconomicCS.SetAttribute("EconomicPWS", "-3");
                EconomicCS.SetAttribute("PingFenMethod", "2");
                EconomicCS.SetAttribute("IsMustPass", "0");
                EconomicCS.SetAttribute("PFDMapUrl", "");
                EconomicCS.SetAttribute("PFDDangCi", "0");
                EconomicCS.SetAttribute("PFDMapDesp", "");
                pEconomicPS.AppendChild(EconomicCS);
                strJson = GetBiaoShuValue("评分标准总监业绩评分标准");
                dt = GetDataTableFromJson(strJson);
                // Chief engineer performance rows are numbered 6.n and share the key "1.7" with
                // item 5. Because each item's Xh is a literal, hiding item 4 leaves a gap, and the
                // headers then run 1, 2, 3, 5, 6.
                GetEcomicCSElement(pDoc, ref pEconomicPS, dt, "6", "1.7");
            }
            #endregion

            return pEconomicPS;
        }
        private XmlElement getTechPSElement(XmlDocument pDoc)
        {
            // getTechCSElement fills this element in place, the same arrangement as EconomicPS.
            XmlElement TechPS = pDoc.CreateElement("", "TechPS", "");
            getTechCSElement(pDoc, ref TechPS);
            return TechPS;
        }
        /// <summary>
        /// 生成技术评审-子节点 TechCS
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="pTechPS"></param>
        /// <returns></returns>
        private XmlElement getTechCSElement(XmlDocument pDoc, ref XmlElement pTechPS)
        {
            // Emits technical scoring items under pTechPS in the same header-then-rows layout as
            // the business section. Item 1, the supervision plan, is always written; item 2, the
            // defence, only when 是否需要负责人答辩 is exactly "1".
            string strJson = "";
            DataTable dt = new DataTable("json");
            // The plan header uses PingFenMethod "0" and an empty PFDDangCi; grade text appears
            // only on detail rows.
            XmlElement TechCS = pDoc.CreateElement("", "TechCS", "");
            TechCS.SetAttribute("Xh", "1");
            TechCS.SetAttribute("Psys", "监理方案");
            TechCS.SetAttribute("Psbz", " ");
            TechCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准技术部分监理方案总分")) ? "0" : GetBiaoShuValue("评分标准技术部分监理方案总分"));
            TechCS.SetAttribute("MinDF", "0");
            TechCS.SetAttribute("TechPWS", "0");
            TechCS.SetAttribute("PingFenMethod", "0");
            TechCS.SetAttribute("PFDMapUrl", "");
            TechCS.SetAttribute("IsMustPass", "0");
            TechCS.SetAttribute("PFDDangCi", "");
            TechCS.SetAttribute("PFDMapDesp", "");
            pTechPS.AppendChild(TechCS);
            strJson = GetBiaoShuValue("评分标准监理方案评分标准");
            // The plan rows go through GetJLFASelectDataTableFromJson, which keeps only selected
            // rows and renumbers them, so the output holds 1.1, 1.2 and so on for the chosen
            // criteria only. Their PFDMapUrl is empty.
            dt = GetJLFASelectDataTableFromJson(strJson);
            GetTechCSElement(pDoc, ref pTechPS, dt, "1", "");

            bool bShowFZRDB = false;
            // Any answer other than "1", 是 or an empty one included, leaves the defence item out;
            // ZBInfo row 22 copies the same answer unchanged.
            if (0 == GetBiaoShuValue("是否需要负责人答辩").CompareTo("1")) bShowFZRDB = true;
            if (bShowFZRDB)
            {
                TechCS = pDoc.CreateElement("", "TechCS", "");
                TechCS.SetAttribute("Xh", "2");
                TechCS.SetAttribute("Psys", "负责人答辩");
                TechCS.SetAttribute("Psbz", " ");
                TechCS.SetAttribute("MaxDF", String.IsNullOrEmpty(GetBiaoShuValue("评分标准技术部分负责人答辩总分")) ? "0" : GetBiaoShuValue("评分标准技术部分负责人答辩总分"));
                TechCS.SetAttribute("MinDF", "0");
                TechCS.SetAttribute("TechPWS", "0");
                TechCS.SetAttribute("PingFenMethod", "0");
                TechCS.SetAttribute("PFDMapUrl", "");
                TechCS.SetAttribute("IsMustPass", "0");
                TechCS.SetAttribute("PFDDangCi", "");
                TechCS.SetAttribute("PFDMapDesp", "");
                pTechPS.AppendChild(TechCS);
                strJson = GetBiaoShuValue("评分标准负责人答辩评分标准");
                // Defence rows use GetDataTableFromJson, which keeps every row, numbered 2.n.
                dt = GetDataTableFromJson(strJson);
                GetTechCSElement(pDoc, ref pTechPS, dt, "2", "");
            }
            return pTechPS;
        }
        /// <summary>
        /// 生成商务评审xmlde 子节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="pEcomicPS"></param>
        /// <param name="dt"></param>
        /// <param name="strZXH"></param>
        /// <param name="strPFDMapUrl"></param>
        private void GetEcomicCSElement(XmlDocument pDoc, ref XmlElement pEcomicPS, DataTable dt, string strZXH, string strPFDMapUrl)
        {
            // Turns each table row into an EconomicCS sibling appended after the rows already
            // present, so the detail rows follow their header. Xh joins the item number and the
            // 1-based row position: item "4" with three rows gives "4.1", "4.2" and "4.3". Only
            // Psys, Psbz and MaxDF come from the row; the other attributes are literals. An empty
            // table appends nothing.
            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                int nZXH = rowIndex + 1;
                string strXH = string.Format("{0}.{1}", strZXH, nZXH.ToString());
                // DataRow[column] throws for a column the table lacks; the tables built by the
                // JSON helpers always define these three.
                string strPSYS = dt.Rows[rowIndex]["Psys"].ToString();
                string strPSBZ = dt.Rows[rowIndex]["Psbz"].ToString();
                string strMaxDf = dt.Rows[rowIndex]["MaxDF"].ToString();

                XmlElement EconomicCS = pDoc.CreateElement("", "EconomicCS", "");
                EconomicCS.SetAttribute("Xh", strXH);
                EconomicCS.SetAttribute("Psys", strPSYS);
                EconomicCS.SetAttribute("IsZJF", "0");
                EconomicCS.SetAttribute("AutoCalc", "0");
                EconomicCS.SetAttribute("DFFS", "1");
                EconomicCS.SetAttribute("MinDF", "0");
                EconomicCS.SetAttribute("MaxDF", strMaxDf);
                EconomicCS.SetAttribute("JZZGS", "");
                EconomicCS.SetAttribute("JZZGSParams", "");
                EconomicCS.SetAttribute("GS", "");
                EconomicCS.SetAttribute("GSParams", "");
                EconomicCS.SetAttribute("ZHDJGS", "");
                EconomicCS.SetAttribute("ZHDJParams", "");
                EconomicCS.SetAttribute("Psbz", strPSBZ);
                EconomicCS.SetAttribute("EconomicPWS", "-3");
                EconomicCS.SetAttribute("PingFenMethod", "2");
                EconomicCS.SetAttribute("IsMustPass", "0");
                EconomicCS.SetAttribute("PFDMapUrl", strPFDMapUrl );
                EconomicCS.SetAttribute("PFDDangCi", "0");
                EconomicCS.SetAttribute("PFDMapDesp", "");
                pEcomicPS.AppendChild(EconomicCS);
            }
        }

        /// <summary>
        /// 生成技术评分xmlde 子节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="pTechPS"></param>
        /// <param name="dt"></param>
        /// <param name="strZXH"></param>
        /// <param name="strPFDMapUrl"></param>
        private void GetTechCSElement(XmlDocument pDoc, ref XmlElement pTechPS, DataTable dt, string strZXH, string strPFDMapUrl)
        {
            // Like GetEcomicCSElement, but the row's PingFenMethod decides MaxDF and the grade
            // text PFDDangCi. "3" sets MaxDF to the excellent score and lists the top mark of each
            // grade. "4" sets MaxDF to the excellent maximum and lists min~max per grade. "2" and
            // any other value keep the row's MaxDF and leave the grade text empty.
            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                int nZXH = rowIndex + 1;
                string strXH = string.Format("{0}.{1}", strZXH, nZXH.ToString());
                string strPSYS = dt.Rows[rowIndex]["Psys"].ToString();
                string strPSBZ = dt.Rows[rowIndex]["Psbz"].ToString();
                string strMaxDf = dt.Rows[rowIndex]["MaxDF"].ToString();
                string strMinDf = dt.Rows[rowIndex]["MinDF"].ToString();
                string strPingFenMethod = dt.Rows[rowIndex]["PingFenMethod"].ToString();
                // Stays empty unless one of the grade methods fills it.
                string strDangCi = "";
                switch (strPingFenMethod)
                {
                    case "2": break;//直接判定
                    case "3":
                        // Empty grade cells become "0". Example: YouFen 10, LiangFen 8, ZhongFen 6
                        // and an empty ChaFen give MaxDF "10" and "优(~10);良(~8);中(~6);差(~0)".
                        string strYouFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["YouFen"].ToString()) ? "0" : dt.Rows[rowIndex]["YouFen"].ToString();
                        string strLiangFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["LiangFen"].ToString()) ? "0" : dt.Rows[rowIndex]["LiangFen"].ToString();
                        string strZhongFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ZhongFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ZhongFen"].ToString();
                        string strChaFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ChaFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ChaFen"].ToString();
                        strMaxDf = strYouFen;
                        strDangCi = string.Format("优(~{0});良(~{1});中(~{2});差(~{3})", strYouFen, strLiangFen, strZhongFen, strChaFen);
                        break;//分值等级判定
                    case "4":
                        // Example: 优 9 to 10, 良 7 to 8, 中 5 to 6 and 差 0 to 4 give MaxDF "10" and
                        // "优(9~10);良(7~8);中(5~6);差(0~4)", minimum first in each pair.
                        string strYouMaxFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["YouMaxFen"].ToString()) ? "0" : dt.Rows[rowIndex]["YouMaxFen"].ToString();
                        string strYouMinFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["YouMinFen"].ToString()) ? "0" : dt.Rows[rowIndex]["YouMinFen"].ToString();
                        string strLiangMaxFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["LiangMaxFen"].ToString()) ? "0" : dt.Rows[rowIndex]["LiangMaxFen"].ToString();
                        string strLiangMinFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["LiangMinFen"].ToString()) ? "0" : dt.Rows[rowIndex]["LiangMinFen"].ToString();
                        string strZhongMaxFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ZhongMaxFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ZhongMaxFen"].ToString();
                        string strZhongMinFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ZhongMinFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ZhongMinFen"].ToString();
                        string strChaMaxFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ChaMaxFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ChaMaxFen"].ToString();
                        string strChaMinFen = String.IsNullOrEmpty(dt.Rows[rowIndex]["ChaMinFen"].ToString()) ? "0" : dt.Rows[rowIndex]["ChaMinFen"].ToString();
                        strMaxDf = strYouMaxFen;
                        strDangCi = string.Format("优({0}~{1});良({2}~{3});中({4}~{5});差({6}~{7})", strYouMinFen, strYouMaxFen, strLiangMinFen, strLiangMaxFen, strZhongMinFen, strZhongMaxFen, strChaMinFen, strChaMaxFen);
                        break;//分值区间等级判定
                    default: break;//组织评审
                }
                XmlElement TechCS = pDoc.CreateElement("", "TechCS", "");
                TechCS.SetAttribute("Xh", strXH);
                TechCS.SetAttribute("Psys", strPSYS);
                TechCS.SetAttribute("Psbz", strPSBZ);
                TechCS.SetAttribute("MaxDF", strMaxDf);
                // MinDF is copied from the row for every method; only MaxDF is overridden by the
                // grade cases.
                TechCS.SetAttribute("MinDF", strMinDf);
                TechCS.SetAttribute("TechPWS", "0");
                TechCS.SetAttribute("PingFenMethod", strPingFenMethod);
                TechCS.SetAttribute("PFDMapUrl", strPFDMapUrl);
                TechCS.SetAttribute("IsMustPass", "0");
                TechCS.SetAttribute("PFDDangCi", strDangCi);
                TechCS.SetAttribute("PFDMapDesp", "");
                pTechPS.AppendChild(TechCS);
            }
        }
        private void getZJPFTechCSElement(XmlDocument pDoc, ref XmlElement pEsElement, string strJson)
        {
            // Reads the JSON as XML directly instead of through a DataTable. DeserializeXmlNode
            // wraps the object in a root element, and each entry of a JSON "rows" array becomes
            // its own rows element, so each loop pass handles one row. Every row must hold xuhao,
            // PingFenYinSu, PingFenBiaoZhun, ZuiGaoFen and ZuiDiFen; if one is absent
            // SelectSingleNode returns null and reading InnerText throws.
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode Nxuhao = row.SelectSingleNode("xuhao");
                // Xh gets the prefix "1.", so xuhao 3 becomes "1.3". Every row uses the key "1.22"
                // and PingFenMethod "2".
                string nXuhao = string.Format("1.{0}", Nxuhao.InnerText);
                XmlNode NPingFenYinSu = row.SelectSingleNode("PingFenYinSu");
                string nPingFenYinSu = NPingFenYinSu.InnerText;
                XmlNode NPingFenBiaoZhun = row.SelectSingleNode("PingFenBiaoZhun");
                string nPingFenBiaoZhun = NPingFenBiaoZhun.InnerText;
                XmlNode NZuiGaoFen = row.SelectSingleNode("ZuiGaoFen");
                string nZuiGaoFen = NZuiGaoFen.InnerText;
                XmlNode NZuiDiFen = row.SelectSingleNode("ZuiDiFen");
                string nZuiDiFen = NZuiDiFen.InnerText;
                XmlElement TechCS = pDoc.CreateElement("", "TechCS", "");
                TechCS.SetAttribute("Xh", nXuhao);
                TechCS.SetAttribute("Psys", nPingFenYinSu);
                TechCS.SetAttribute("Psbz", nPingFenBiaoZhun);
                TechCS.SetAttribute("MaxDF", nZuiGaoFen);
                TechCS.SetAttribute("MinDF", nZuiDiFen);
                TechCS.SetAttribute("TechPWS", "0");
                TechCS.SetAttribute("PingFenMethod", "2");
                TechCS.SetAttribute("PFDMapUrl", "1.22");
                TechCS.SetAttribute("IsMustPass", "0");
                TechCS.SetAttribute("PFDDangCi", " ");
                TechCS.SetAttribute("PFDMapDesp", "");
                pEsElement.AppendChild(TechCS);
            }
        }


        private XmlElement getZhpsElement(XmlDocument pDoc)
        {
            // Returns a Zhps element with no attributes or children.
            return pDoc.CreateElement("", "Zhps", "");
        }

        private XmlElement getQtpsESElement(XmlDocument pDoc)
        {
            // Returns an empty Qtps element, which XXPS places after Zhps.
            return pDoc.CreateElement("", "Qtps", "");
        }

        /// <summary>
        /// 生成非标偏离条款节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getFBTKElement(XmlDocument pDoc)
        {
            // FBTK is written empty; no FBTKMX row is appended to it here.
            return pDoc.CreateElement("", "FBTK", "");
        }
        /// <summary>
        /// 生成非标偏离条款节点 子节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getFBTKMXElement(XmlDocument pDoc)
        {
            // Builds one FBTKMX row with Xh "1" and FBNR set to a single space.
            XmlElement FBTKMX = pDoc.CreateElement("", "FBTKMX", "");
            FBTKMX.SetAttribute("Xh", "1");
            FBTKMX.SetAttribute("FBNR", " ");
            return FBTKMX;
        }

        /// <summary>
        /// 生成相关招标文件节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getNetFileElement(XmlDocument pDoc)
        {
            // NetFile is written as an empty element.
            return pDoc.CreateElement("", "NetFile", "");
        }
        /// <summary>
        /// 生成所有招标文件节点子节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <returns></returns>
        private XmlElement getZBFileTender(XmlDocument pDoc)
        {
            // Lists the tender's files, numbering Xh with nXH so entries stay consecutive
            // whichever optional ones appear. The text part is always first with TenderLx "1"; the
            // deposit authorisation (TenderLx "7") follows only when 投标保证金是否委托代收代退 is exactly "1";
            // the Q&A file (TenderLx "8") follows only when g_nDYType is above zero. Example:
            // deposit "0" and g_nDYType 2 give Xh 1 for the text and Xh 2 for the Q&A file.
            int nXH = 1;
            XmlElement ZBFile = pDoc.CreateElement("", "ZBFileTender", "");
            //招标文件-文
            XmlElement ZBFileMX = pDoc.CreateElement("", "ZBFile", "");
            ZBFileMX.SetAttribute("Xh", nXH.ToString());
            ZBFileMX.SetAttribute("FileName", "招标文件文字部分");
            ZBFileMX.SetAttribute("FileLx", "1");
            ZBFileMX.SetAttribute("TenderLx", "1");
            ZBFileMX.SetAttribute("TenderName", "招标文件文字部分.pdf");
            ZBFile.AppendChild(ZBFileMX);
            nXH += 1;
            //保证金委托书
            if(0==GetBiaoShuValue("投标保证金是否委托代收代退").CompareTo("1"))
            {
                 ZBFileMX = pDoc.CreateElement("", "ZBFile", "");
                ZBFileMX.SetAttribute("Xh", nXH.ToString());
                ZBFileMX.SetAttribute("FileName", "保证金委托书");
                ZBFileMX.SetAttribute("FileLx", "1");
                ZBFileMX.SetAttribute("TenderLx", "7");
                ZBFileMX.SetAttribute("TenderName", "保证金委托书.pdf");
                ZBFile.AppendChild(ZBFileMX);
                nXH += 1;
            }
            //答疑说明文件
            if (g_nDYType > 0)
            {
                // g_nDYType is set by generateZBXML; called on its own, this builder would see the
                // value from the previous generation, or 0 on a new object.
                ZBFileMX = pDoc.CreateElement("", "ZBFile", "");
                ZBFileMX.SetAttribute("Xh", nXH.ToString());
                ZBFileMX.SetAttribute("FileName", "答疑说明文件");
                ZBFileMX.SetAttribute("FileLx", "1");
                ZBFileMX.SetAttribute("TenderLx", "8");
                ZBFileMX.SetAttribute("TenderName", "答疑说明文件.pdf");
                ZBFile.AppendChild(ZBFileMX);
                nXH += 1;
            }
            return ZBFile;
        }




        
        /// <summary>
        /// 自动选择导航节点
        /// </summary>
        public string SetNavNodeSelect(NavBarControl xnb, string strUrl)
        {
            return "";
        }
        /// <summary>
        /// 格式化时间字符串
        /// </summary>
        /// <param name="strTime"></param>
        /// <returns></returns>
        public string FormatTimeString(string strTime)
        {
            // Convert.ToDateTime parses with the current culture. The output is a four-digit year,
            // two-digit month and day, a literal T, then 24-hour hours, minutes and seconds, with
            // no time zone. A null input formats DateTime.MinValue; an empty or unreadable string
            // throws FormatException.
            return Convert.ToDateTime(strTime).ToString("yyyy-MM-ddTHH:mm:ss");
        }

        /// <summary>
        /// 获取浏览招标项目Json
        /// </summary>
        /// <returns></returns>
        public string GetZBProjectSummaryJson()
        {
            // Reads the recent-projects file and returns its ITEM entries as a JSON array of flat
            // objects. SerializeXmlNode writes an ITEM as
            // {"ITEM":{"@ProjectName":...,"@ProjectPath":...,"@LastTime":...}}; the wrapper key
            // and its closing brace are cut off and the @ prefixes removed, leaving
            // {"ProjectName":...}. With no ITEM children the result is an empty string, not "[]".
            string strFile = FileBLL.GetZBProjectSummaryXmlPath();            
            //最近项目
            XmlDataDocument xmldoc = new XmlDataDocument();
            // There is no try block here, so a missing or malformed summary file throws to the
            // caller.
            xmldoc.Load(strFile);
            XmlNode xn = xmldoc.DocumentElement;
            string strJson = "";
            // Only direct ITEM children of the document element are read.
            XmlNodeList xmlNodeList = xn.SelectNodes("ITEM");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                List<string> list = new List<string>();
                foreach (XmlNode node in xmlNodeList)
                {
                    string strItemJson = JsonConvert.SerializeXmlNode(node);
                    // Strings of ten characters or fewer skip the trimming and are added as they
                    // are.
                    if (strItemJson.Length > 10)
                    {
                        strItemJson = strItemJson.Replace("{\"ITEM\":", "");
                        // Drops the last character, the closing brace of the wrapper object whose
                        // key was removed above.
                        strItemJson = strItemJson.Substring(0, strItemJson.Length - 1);
                        // Attribute names serialize with an "@" prefix; replacing each
                        // quote-then-@ pair removes it so the keys read as plain names.
                        strItemJson = strItemJson.Replace("\"@", "\"");
                    }
                    list.Add(strItemJson);
                }
                // Entries keep file order, which puts the newest first, because
                // AddZBProjectSummary and UpdateLastProject insert at the front.
                strJson = "[" +  string.Join(",", list.ToArray()) + "]";
            }
            return strJson;

        }

        /// <summary>
        /// 删除招标项目浏览节点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool DeleteZBProjectSummary(string path)
        {
            // Finds the ITEM whose ProjectPath equals path, removes it and saves. The lookup is
            // tried with the path as given and then with every backslash doubled, because
            // AddZBProjectSummary stores paths doubled while UpdateLastProject stores them as
            // given; for a\b the second try looks for a\\b. Returns true only after a removal and
            // save; no match or any exception gives false.
            bool bRet = false;
            try
            {
                string strFile = FileBLL.GetZBProjectSummaryXmlPath();

                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.Load(strFile);
                XmlNode xn = xmldoc.DocumentElement;
                XmlNode node = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + path + "\"]");
                if (node == null) node = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + path.Replace("\\", "\\\\") + "\"]");
                if (node != null)
                {
                    xn.RemoveChild(node);
                    // The file is saved at once, so the removal is on disk before the method
                    // returns.
                    xmldoc.Save(strFile);
                    return true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 增加招标项目浏览节点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool AddZBProjectSummary(ProjectModel model)
        {
            // Inserts a new ITEM at the front, so it becomes the first entry listed. Existing
            // entries are not checked: adding the same path twice leaves two entries. ProjectPath
            // is stored with every backslash doubled, which is why lookups elsewhere try both
            // forms. LastTime uses the pattern yyyy年MM月dd日HH:mm:ss. Any exception, a null model
            // included, gives false.
            bool bRet = false;
            try
            {
                string strFile = FileBLL.GetZBProjectSummaryXmlPath();

                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.Load(strFile);
                XmlNode xn = xmldoc.DocumentElement;
                XmlElement xe = xmldoc.CreateElement("ITEM");
                xe.SetAttribute("ProjectName", model.ProjectName);
                xe.SetAttribute("ProjectPath", model.ProjectPath.Replace("\\", "\\\\"));
                xe.SetAttribute("LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));
                xmldoc.DocumentElement.PrependChild(xe);   //插入到当前节点的首部
                xmldoc.Save(strFile);
                bRet = true;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 更新招标项目浏览节点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool UpdateZBProjectSummary(ProjectModel model)
        {
            // Refreshes only LastTime on the entry matching model.ProjectPath, trying the path as
            // given and then doubled, as DeleteZBProjectSummary does. The entry keeps its place in
            // the file, so GetZBProjectSummaryJson still lists it where it was. No match or any
            // exception gives false.
            bool bRet = false;
            try
            {
                string strFile = FileBLL.GetZBProjectSummaryXmlPath();

                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.Load(strFile);
                XmlNode xn = xmldoc.DocumentElement;
                string strProjectPath = model.ProjectPath;
                XmlNode xnCurrent = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + strProjectPath + "\"]");
                if (xnCurrent == null) xnCurrent = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + strProjectPath.Replace("\\", "\\\\") + "\"]");
                if (xnCurrent != null)
                {
                    // An ITEM[...] step selects only elements, so the cast holds for any node
                    // found.
                    XmlElement xe = (XmlElement)xnCurrent;    //将节点转换为元素，便于操作                    
                    xe.SetAttribute("LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));
                    xmldoc.Save(strFile);
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// 更新最新打开项目（如果没有则创建）
        /// </summary>
        /// <param name="strPrjPath"></param>
        public void UpdateLastProject(string strPrjPath)
        {
            // Records a project as just opened. An existing entry, found by the path as given or
            // with doubled backslashes, gets its ProjectName re-read from the project file and a
            // new LastTime in place; otherwise a new ITEM is inserted at the front. Exceptions are
            // caught and dropped, so the caller gets no sign when the file was not updated.
            try
            {
                string strFile = FileBLL.GetZBProjectSummaryXmlPath();
                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.Load(strFile);
                XmlNode xn = xmldoc.DocumentElement;
                XmlNode xnCurrent = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + strPrjPath + "\"]");
                if (xnCurrent == null) xnCurrent = xn.SelectSingleNode("ITEM[@ProjectPath=\"" + strPrjPath.Replace("\\", "\\\\") + "\"]");
                if (xnCurrent != null)
                {
                    // GetXMMC opens the project file itself, so the name reflects what is on disk
                    // now, and it is empty when that file cannot be read.
                    XmlTools.XmlHelper.SetAttributeInnerTxt(xnCurrent, "ProjectName", GetXMMC(strPrjPath));
                    XmlTools.XmlHelper.SetAttributeInnerTxt(xnCurrent, "LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));
                    xmldoc.Save(strFile);
                }
                else
                {
                    XmlElement xe = xmldoc.CreateElement("ITEM");
                    xe.SetAttribute("ProjectName", GetXMMC(strPrjPath));
                    // Unlike AddZBProjectSummary, this path is stored without doubling its
                    // backslashes.
                    xe.SetAttribute("ProjectPath", strPrjPath);
                    xe.SetAttribute("LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));
                    xmldoc.DocumentElement.PrependChild(xe);   //插入到当前节点的首部
                    xmldoc.Save(strFile);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取项目名称
        /// </summary>
        /// <param name="strPrjPath"></param>
        /// <returns></returns>
        public string GetXMMC(string strPrjPath)
        {
            // Loads the project file as XML and returns the value attribute of the
            // yide/displayfield item whose field is "XMMC", read through
            // XmlHelper.GetAttributeInnerTxt. An absent file, unreadable XML or an absent item all
            // give an empty string.
            string strXMMC = string.Empty;
            try
            {
                XmlDocument originalXML = new XmlDocument();
                originalXML.Load(strPrjPath);
                XmlNode NdisplayNode = originalXML.SelectSingleNode("yide/displayfield/item[@field='XMMC']");
                if (null != NdisplayNode)
                {
                    strXMMC = XmlTools.XmlHelper.GetAttributeInnerTxt(NdisplayNode, "value");
                }
            }
            catch (Exception)
            {
            }
            return strXMMC;
        }


        /// <summary>
        /// 初始化项目的结构信息
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        public ProjectModel InitProjectModel()
        {
            // Only the identity and creation time are set; the path fields stay unset until
            // UpdateProjectModel is given a project file path.
            ProjectModel model = new ProjectModel();
            //唯一ID
            model.strGuid = System.Guid.NewGuid().ToString();
            // CreateTime is local time from DateTime.Now.
            model.CreateTime = System.DateTime.Now;
            return model;
        }
        /// <summary>
        /// 更新标段信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="projectPath"></param>
        public void UpdateProjectModel(ProjectModel model, string projectPath)
        {
           
            //完整路径名
            model.ProjectPath = projectPath;
            //标段名
            model.ProjectName = Path.GetFileNameWithoutExtension(projectPath);
            //标段路径
            model.ProjectDir = Path.GetDirectoryName(projectPath);
            //临时目录
            model.TempDir = Path.Combine(model.ProjectDir, model.ProjectName + "ydtbtmp~");
        }

        /// <summary>
        /// 招标书项目对比
        /// </summary>
        /// <param name="ArrName">项目名称</param>
        /// <param name="ArrOldValue">项目原来的值</param>
        /// <param name="ArrNewValue">项目新的值</param>
        /// <param name="ArrPageName">页面名称</param>
        public void ComparePreProject(ref ArrayList ArrName, ref ArrayList ArrOldValue, ref ArrayList ArrNewValue, ref ArrayList ArrPageName)
        {
            // Appends two literal comparison entries to the four lists in lockstep, so index i in
            // each list describes the same item: name, old value, new value and page file. The
            // entries do not depend on what the lists already hold, and each call appends them
            // again.
            ArrName.Add("招标内容");
            ArrOldValue.Add("2015—2017年南京市城镇职工和居民大病保险服务");
            ArrNewValue.Add("2015—2017年南京市城镇职工和居民大病保险服务");
            ArrPageName.Add("2.html");

            //添加付款条件改变
            ArrName.Add("付款条件");
            // In the second entry the old and new texts differ only in the quarterly transfer
            // percentage; the first entry has the same old and new text.
            ArrOldValue.Add("自合同签订之日起，采购人每季度前15个工作日向中标供应商划转大病保险保费总额的25%。每个保险年度结束后，按当年年末实际参保人数清算。");
            ArrNewValue.Add("自合同签订之日起，采购人每季度前15个工作日向中标供应商划转大病保险保费总额的20%。每个保险年度结束后，按当年年末实际参保人数清算。");
            ArrPageName.Add("5.html");
        }

        /// <summary>
        /// 获取详细评审信息 表格
        /// </summary>
        /// <param name="ArrName"></param>
        /// <param name="ArrNewValue"></param>
        /// <returns></returns>
        public DataTable GetXXPSDetail(ref ArrayList ArrName, ref ArrayList ArrNewValue)
        {
            // Loads the answers, then builds a four-column table of detailed evaluation criteria.
            // Four categories are handled in this order: performance, financial status,
            // reputation, service. For each, a method ID answer picks the formatter, "2" for
            // totals, "3" for grades and "4" for grade ranges, and a JSON answer supplies the
            // rows.
            g_ArrName.Clear();
            g_ArrValue.Clear();
            g_ArrName.AddRange(ArrName);
            g_ArrValue.AddRange(ArrNewValue);

            // The columns default to string type, so the numeric IDs assigned later are stored as
            // text.
            DataTable dtJudge = new DataTable();
            dtJudge.Columns.Add("ID");
            dtJudge.Columns.Add("TYPE");
            dtJudge.Columns.Add("PSYS");
            dtJudge.Columns.Add("PSBZ");
            string strJson = string.Empty;
            //业绩评分及计算方法
            string strPSYJFF = GetBiaoShuValue("详细评审业绩评分方法ID");
            // An ID other than "2", "3" or "4", an empty one included, skips the category whatever
            // its JSON holds.
            strJson = GetBiaoShuValue("详细评审业绩评分");
            switch (strPSYJFF)
            {
                case "2"://综合计分法
                    GetZJPFMS(ref dtJudge, "业绩评分", strJson);
                    break;
                case "3"://等级计分法
                    GetDJPFMS(ref dtJudge, "业绩评分", strJson);
                    break;
                case "4"://等级综合计分法
                    GetDJZJPFMS(ref dtJudge, "业绩评分", strJson);
                    break;
            }

            string strPSCWZKFF = GetBiaoShuValue("详细评审财务状况评分方法ID");
            strJson = GetBiaoShuValue("详细评审财务状况评分");
            switch (strPSCWZKFF)
            {
                case "2"://综合计分法
                    GetZJPFMS(ref dtJudge, "财务状况评分", strJson);
                    break;
                case "3"://等级计分法
                    GetDJPFMS(ref dtJudge, "财务状况评分", strJson);
                    break;
                case "4"://等级综合计分法
                    GetDJZJPFMS(ref dtJudge, "财务状况评分", strJson);
                    break;
            }

            string strPSXYFF = GetBiaoShuValue("详细评审信誉评分方法ID");
            strJson = GetBiaoShuValue("详细评审信誉评分");
            switch (strPSXYFF)
            {
                case "2"://综合计分法
                    GetZJPFMS(ref dtJudge, "信誉评分", strJson);
                    break;
                case "3"://等级计分法
                    GetDJPFMS(ref dtJudge, "信誉评分", strJson);
                    break;
                case "4"://等级综合计分法
                    GetDJZJPFMS(ref dtJudge, "信誉评分", strJson);
                    break;
            }

            string strPSFWFF = GetBiaoShuValue("详细评审服务评分方法ID");
            strJson = GetBiaoShuValue("详细评审服务评分");
            switch (strPSFWFF)
            {
                case "2"://综合计分法
                    GetZJPFMS(ref dtJudge, "服务评分", strJson);
                    break;
                case "3"://等级计分法
                    GetDJPFMS(ref dtJudge, "服务评分", strJson);
                    break;
                case "4"://等级综合计分法
                    GetDJZJPFMS(ref dtJudge, "服务评分", strJson);
                    break;
            }
            return dtJudge;
        }
        /// <summary>
        /// 获取综合计分法信息填入表格
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strJson"></param>
        private void GetZJPFMS(ref DataTable dt, string strType, string strJson)
        {
            // Adds one row per JSON rows entry, with TYPE set to the category. ID continues from
            // the table's current row count, so numbering runs across categories: two performance
            // rows then one financial row get 1, 2, 3. PSBZ is the standard with the maximum on a
            // new line: "按项目计分" and ZuiGaoFen 5 give "按项目计分\n（满分5分）". Each row must hold all four
            // fields read here, or InnerText throws.
            if (string.IsNullOrEmpty(strJson)) return;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NPingFenYinSu = row.SelectSingleNode("PingFenYinSu");
                string nPingFenYinSu = NPingFenYinSu.InnerText;
                XmlNode NPingFenBiaoZhun = row.SelectSingleNode("PingFenBiaoZhun");
                string nPingFenBiaoZhun = NPingFenBiaoZhun.InnerText;
                XmlNode NZuiGaoFen = row.SelectSingleNode("ZuiGaoFen");
                string nZuiGaoFen = NZuiGaoFen.InnerText;
                XmlNode NZuiDiFen = row.SelectSingleNode("ZuiDiFen");
                string nZuiDiFen = NZuiDiFen.InnerText;
                nPingFenBiaoZhun = string.Format("{0}\n（满分{1}分）", nPingFenBiaoZhun, nZuiGaoFen);

                DataRow dr = dt.NewRow();
                dr["ID"] = dt.Rows.Count + 1;
                dr["TYPE"] = strType;
                dr["PSYS"] = nPingFenYinSu;
                dr["PSBZ"] = nPingFenBiaoZhun;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// 获取等级计分法信息填入表格
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strJson"></param>
        private void GetDJPFMS(ref DataTable dt, string strType, string strJson)
        {
            // Same row layout as GetZJPFMS, but the appended line lists the top mark of each
            // grade. YouFen 10, LiangFen 8, ZhongFen 6 and ChaFen 4 give
            // "\n（等级分：优(~10);良(~8);中(~6);差(~4)）" after the standard. Empty grade fields are
            // written as empty here, while GetTechCSElement turns them into "0".
            if (string.IsNullOrEmpty(strJson)) return;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NPingFenYinSu = row.SelectSingleNode("PingFenYinSu");
                string nPingFenYinSu = NPingFenYinSu.InnerText;
                XmlNode NPingFenBiaoZhun = row.SelectSingleNode("PingFenBiaoZhun");
                string nPingFenBiaoZhun = NPingFenBiaoZhun.InnerText;

                XmlNode NYouFen = row.SelectSingleNode("YouFen");
                string nYouFen = NYouFen.InnerText;
                XmlNode NLiangFen = row.SelectSingleNode("LiangFen");
                string nLiangFen = NLiangFen.InnerText;
                XmlNode NZhongFen = row.SelectSingleNode("ZhongFen");
                string nZhongFen = NZhongFen.InnerText;
                XmlNode NChaFen = row.SelectSingleNode("ChaFen");
                string nChaFen = NChaFen.InnerText;

                string strGradeVal = string.Format("优(~{0});良(~{1});中(~{2});差(~{3})", nYouFen, nLiangFen, nZhongFen, nChaFen);
                nPingFenBiaoZhun = string.Format("{0}\n（等级分：{1}）", nPingFenBiaoZhun, strGradeVal);

                DataRow dr = dt.NewRow();
                dr["ID"] = dt.Rows.Count + 1;
                dr["TYPE"] = strType;
                dr["PSYS"] = nPingFenYinSu;
                dr["PSBZ"] = nPingFenBiaoZhun;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// 获取等级综合计分法信息填入表格
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strJson"></param>
        private void GetDJZJPFMS(ref DataTable dt, string strType, string strJson)
        {
            // Same layout with min~max per grade, minimum first: 优 9 to 10 and 良 7 to 8 start the
            // list as "优(9~10);良(7~8)". All eight grade fields must be present in every row.
            if (string.IsNullOrEmpty(strJson)) return;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NPingFenYinSu = row.SelectSingleNode("PingFenYinSu");
                string nPingFenYinSu = NPingFenYinSu.InnerText;
                XmlNode NPingFenBiaoZhun = row.SelectSingleNode("PingFenBiaoZhun");
                string nPingFenBiaoZhun = NPingFenBiaoZhun.InnerText;

                XmlNode NYouFenMax = row.SelectSingleNode("YouMaxFen");
                string nYouFenMax = NYouFenMax.InnerText;
                XmlNode NYouFenMin = row.SelectSingleNode("YouMinFen");
                string nYouFenMin = NYouFenMin.InnerText;
                XmlNode NLiangFenMax = row.SelectSingleNode("LiangMaxFen");
                string nLiangFenMax = NLiangFenMax.InnerText;
                XmlNode NLiangFenMin = row.SelectSingleNode("LiangMinFen");
                string nLiangFenMin = NLiangFenMin.InnerText;
                XmlNode NZhongFenMax = row.SelectSingleNode("ZhongMaxFen");
                string nZhongFenMax = NZhongFenMax.InnerText;
                XmlNode NZhongFenMin = row.SelectSingleNode("ZhongMinFen");
                string nZhongFenMin = NZhongFenMin.InnerText;
                XmlNode NChaFenMax = row.SelectSingleNode("ChaMaxFen");
                string nChaFenMax = NChaFenMax.InnerText;
                XmlNode NChaFenMin = row.SelectSingleNode("ChaMinFen");
                string nChaFenMin = NChaFenMin.InnerText;
                string strGradeVal = string.Format("优({0}~{1});良({2}~{3});中({4}~{5});差({6}~{7})", nYouFenMin , nYouFenMax, nLiangFenMin , nLiangFenMax, nZhongFenMin , nZhongFenMax , nChaFenMin , nChaFenMax );
                nPingFenBiaoZhun = string.Format("{0}\n（等级区间分：{1}）", nPingFenBiaoZhun, strGradeVal);

                DataRow dr = dt.NewRow();
                dr["ID"] = dt.Rows.Count + 1;
                dr["TYPE"] = strType;
                dr["PSYS"] = nPingFenYinSu;
                dr["PSBZ"] = nPingFenBiaoZhun;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// 为解决map level问题创建文件
        /// </summary>
        /// <param name="model"></param>
        private void CreateZBtempDir(ProjectModel model)
        {
            // Creates the model's temporary folder only when needed: nothing happens when TempDir
            // is empty, when a file already sits at that path, or when the folder exists.
            // Directory.CreateDirectory also creates any absent parent folders.
            if (string.IsNullOrEmpty(model.TempDir) || File.Exists(model.TempDir))
                return;
            //为节约打开项目时间，默认不创建文件夹，在其他操作时动态创建
            string strMapDataPath = model.TempDir;
            if (Directory.Exists(strMapDataPath)) return ;
            //创建目录
            Directory.CreateDirectory(strMapDataPath);
        }


        /// <summary>
        /// 解析查询字符串
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        public NameValueCollection GetQueryString(string queryString)
        {
            // Treats the string as URL-encoded and passes no encoding, so MyUrlDeCode picks UTF-8
            // or GB2312 separately for each key and value.
            return GetQueryString(queryString, null, true);
        }



        /// <summary>
        /// 解析查询字符串
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="encoding"></param>
        /// <param name="isEncoded"></param>
        /// <returns></returns>
        public NameValueCollection GetQueryString(string queryString, Encoding encoding, bool isEncoded)
        {
            // Removes every "?" in the string, not only a leading one, so a "?" inside a value
            // disappears as well.
            queryString = queryString.Replace("?", "");
            // Keys compare case-insensitively, so "Name" and "name" share one entry; assigning
            // through the indexer replaces an earlier value rather than adding a second one.
            NameValueCollection result = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrEmpty(queryString))
            {
                int count = queryString.Length;
                // Each outer pass reads one segment up to the next '&' or the end. The inner loop
                // stops with i on that '&', and the for loop's i++ steps past it. Example:
                // "a=1&b=2=3&c" gives a "1", b "2=3" and c with a null value.
                for (int i = 0; i < count; i++)
                {
                    int startIndex = i;
                    // Only the first '=' of a segment is recorded; later ones stay inside the
                    // value.
                    int equalsIndex = -1;
                    while (i < count)
                    {
                        char ch = queryString[i];
                        if (ch == '=')
                        {
                            if (equalsIndex < 0)
                            {
                                equalsIndex = i;
                            }
                        }
                        else if (ch == '&')
                        {
                            break;
                        }
                        i++;
                    }
                    string key = null;
                    string value = null;
                    if (equalsIndex >= 0)
                    {
                        // The value runs from just after the first '=' up to i, exclusive. In
                        // "a=1&b=2=3&c" the b segment has startIndex 4, equalsIndex 5 and i 9, so
                        // Substring(6, 3) gives "2=3".
                        key = queryString.Substring(startIndex, equalsIndex - startIndex);
                        value = queryString.Substring(equalsIndex + 1, (i - equalsIndex) - 1);
                    }
                    else
                    {
                        // A segment without '=' becomes a key with a null value; an empty segment,
                        // as between the two '&' in "a=1&&b=2", gives the empty key.
                        key = queryString.Substring(startIndex, i - startIndex);
                    }
                    if (isEncoded)
                    {
                        // Decoding happens after splitting, so an encoded "%26" or "%3D" stays
                        // inside its key or value instead of acting as a separator.
                        result[MyUrlDeCode(key, encoding)] = MyUrlDeCode(value, encoding);
                    }
                    else
                    {
                        // Without decoding, keys and values are stored exactly as split, '+' and
                        // percent escapes included.
                        result[key] = value;
                    }
                    // A trailing '&' adds an empty entry under the null key.
                    if ((i == (count - 1)) && (queryString[i] == '&'))
                    {
                        result[null] = string.Empty;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// url解码
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string MyUrlDeCode(string str, Encoding encoding)
        {
            // Null returns null, which GetQueryString relies on for keys that have no value.
            if (str == null) return null;
            // With no encoding given, the charset is guessed by a round trip. The input is
            // upper-cased, decoded as UTF-8, re-encoded and upper-cased again. UTF-8 is chosen
            // only if that reproduces the upper-cased input; otherwise GB2312 is used.
            if (encoding == null)
            {
                Encoding utf8 = Encoding.UTF8;
                //首先用utf-8进行解码                     
                string decoded = System.Web.HttpUtility.UrlDecode(str.ToUpper(), utf8);
                //将已经解码的字符再次进行编码.    
                string reEncoded = System.Web.HttpUtility.UrlEncode(decoded, utf8).ToUpper();
                // The comparison is against the upper-cased input, so hex digits of either case match.
                // "%E4%B8%AD", "%e4%b8%ad" and plain "abc" round-trip and decode as UTF-8; bytes
                // that are not valid UTF-8 such as "%D6%D0" fall through to GB2312.
                if (str.ToUpper() == reEncoded)
                    encoding = Encoding.UTF8;
                else
                    encoding = Encoding.GetEncoding("gb2312");
            }
            // The final decode uses the string as passed in, not the upper-cased copy, so letters
            // outside escapes keep their case. Example: "%20" decodes to a space, which UrlEncode
            // writes back as "+", so the round trip does not match and GB2312 is chosen; a space
            // decodes the same either way, so the result is unchanged.
            return System.Web.HttpUtility.UrlDecode(str, encoding);
        }


        #region 以json返回各个表格的数据
        /// <summary>
        /// 获取LeftRightGrid
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public DataTable GetJLFASelectDataTableFromJson(string strJson)
        {
            // Builds the shared 20-column scoring table and keeps only selected rows. IsSelect is
            // matched case-insensitively against "true", "yes" and "1"; an absent IsSelect counts
            // as "0" and drops the row. Kept rows get Xh 1, 2 and so on in order, whatever the
            // JSON's Xh says: rows flagged 1, 0 and True become Xh 1 and 2. Every field except
            // IsSelect must be present in each row, or reading InnerText throws.
            DataTable dt = new DataTable();
            dt.Columns.Add("Xh");
            dt.Columns.Add("IsSelect");
            dt.Columns.Add("Psys");
            dt.Columns.Add("Psbz");
            dt.Columns.Add("MaxDF");
            dt.Columns.Add("MinDF");
            dt.Columns.Add("YouFen");
            dt.Columns.Add("LiangFen");
            dt.Columns.Add("ZhongFen");
            dt.Columns.Add("ChaFen");
            dt.Columns.Add("YouMaxFen");
            dt.Columns.Add("YouMinFen");
            dt.Columns.Add("LiangMaxFen");
            dt.Columns.Add("LiangMinFen");
            dt.Columns.Add("ZhongMaxFen");
            dt.Columns.Add("ZhongMinFen");
            dt.Columns.Add("ChaMaxFen");
            dt.Columns.Add("ChaMinFen");
            dt.Columns.Add("PingFenMethod");
            dt.Columns.Add("PingFenDescription");
            // Null or empty JSON returns the columns with no rows, which the builders write as a
            // header without detail rows.
            if (string.IsNullOrEmpty(strJson)) return dt;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NXH = row.SelectSingleNode("Xh");
                string strXH = NXH.InnerText;
                XmlNode NIsSelect = row.SelectSingleNode("IsSelect");
                string strIsSelect = "0";
                if (NIsSelect != null)
                {
                    strIsSelect = NIsSelect.InnerText;
                }
                
                XmlNode NPSYS = row.SelectSingleNode("Psys");
                string strPSYS = NPSYS.InnerText;
                XmlNode NPSBZ = row.SelectSingleNode("Psbz");
                string strPSBZ = NPSBZ.InnerText;
                XmlNode NMaxDF = row.SelectSingleNode("MaxDF");
                string strMaxDF = NMaxDF.InnerText;
                XmlNode NMinDF = row.SelectSingleNode("MinDF");
                string strMinDF = NMinDF.InnerText;
                XmlNode NYouFen = row.SelectSingleNode("YouFen");
                string strYouFen = NYouFen.InnerText;
                XmlNode NLiangFen = row.SelectSingleNode("LiangFen");
                string strLiangFen = NLiangFen.InnerText;
                XmlNode NZhongFen = row.SelectSingleNode("ZhongFen");
                string strZhongFen = NZhongFen.InnerText;
                XmlNode NChaFen = row.SelectSingleNode("ChaFen");
                string strChaFen = NChaFen.InnerText;
                XmlNode NYouMaxFen = row.SelectSingleNode("YouMaxFen");
                string strYouMaxFen = NYouMaxFen.InnerText;
                XmlNode NYouMinFen = row.SelectSingleNode("YouMinFen");
                string strYouMinFen = NYouMinFen.InnerText;
                XmlNode NLiangMaxFen = row.SelectSingleNode("LiangMaxFen");
                string strLiangMaxFen = NLiangMaxFen.InnerText;
                XmlNode NLiangMinFen = row.SelectSingleNode("LiangMinFen");
                string strLiangMinFen = NLiangMinFen.InnerText;
                XmlNode NZhongMaxFen = row.SelectSingleNode("ZhongMaxFen");
                string strZhongMaxFen = NZhongMaxFen.InnerText;
                XmlNode NZhongMinFen = row.SelectSingleNode("ZhongMinFen");
                string strZhongMinFen = NZhongMinFen.InnerText;
                XmlNode NChaMaxFen = row.SelectSingleNode("ChaMaxFen");
                string strChaMaxFen = NChaMaxFen.InnerText;
                XmlNode NChaMinFen = row.SelectSingleNode("ChaMinFen");
                string strChaMinFen = NChaMinFen.InnerText;
                
                XmlNode NPFMethod = row.SelectSingleNode("PingFenMethod");
                string strPFMethod = NPFMethod.InnerText;
                XmlNode NPFDescription = row.SelectSingleNode("PingFenDescription");
                string strPFDescription = NPFDescription.InnerText;
               
                switch (strIsSelect.ToLower())
                {
                    case "true":
                    case "yes":
                    case "1":
                        {
                            //逐行写入datatable
                            DataRow dr = dt.NewRow();
                            dr["Xh"] = dt.Rows.Count + 1;
                            // IsSelect keeps its text as given, so a kept row may hold "true",
                            // "True", "yes" or "1".
                            dr["IsSelect"] = strIsSelect;
                            dr["Psys"] = strPSYS;
                            dr["Psbz"] = strPSBZ;
                            dr["MaxDF"] = strMaxDF;
                            dr["MinDF"] = strMinDF;
                            dr["YouFen"] = strYouFen;
                            dr["LiangFen"] = strLiangFen;
                            dr["ZhongFen"] = strZhongFen;
                            dr["ChaFen"] = strChaFen;
                            dr["YouMaxFen"] = strYouMaxFen;
                            dr["YouMinFen"] = strYouMinFen;
                            dr["LiangMaxFen"] = strLiangMaxFen;
                            dr["LiangMinFen"] = strLiangMinFen;
                            dr["ZhongMaxFen"] = strZhongMaxFen;
                            dr["ZhongMinFen"] = strZhongMinFen;
                            dr["ChaMaxFen"] = strChaMaxFen;
                            dr["ChaMinFen"] = strChaMinFen;
                            dr["PingFenMethod"] = strPFMethod;
                            dr["PingFenDescription"] = strPFDescription;
                            dt.Rows.Add(dr);
                            break;
                        }
                    default:
                        break;
                }
                
            }
            return dt;
        }

        /// <summary>
        /// 获取LeftRightGrid
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public DataTable GetDataTableFromJson(string strJson)
        {
            // Same 20 columns and field rules as GetJLFASelectDataTableFromJson, but every row is
            // kept and IsSelect is always "0". Xh is again renumbered from 1 whatever the JSON
            // holds.
            DataTable dt = new DataTable();
            dt.Columns.Add("Xh");
            dt.Columns.Add("IsSelect");
            dt.Columns.Add("Psys");
            dt.Columns.Add("Psbz");
            dt.Columns.Add("MaxDF");
            dt.Columns.Add("MinDF");
            dt.Columns.Add("YouFen");
            dt.Columns.Add("LiangFen");
            dt.Columns.Add("ZhongFen");
            dt.Columns.Add("ChaFen");
            dt.Columns.Add("YouMaxFen");
            dt.Columns.Add("YouMinFen");
            dt.Columns.Add("LiangMaxFen");
            dt.Columns.Add("LiangMinFen");
            dt.Columns.Add("ZhongMaxFen");
            dt.Columns.Add("ZhongMinFen");
            dt.Columns.Add("ChaMaxFen");
            dt.Columns.Add("ChaMinFen");
            dt.Columns.Add("PingFenMethod");
            dt.Columns.Add("PingFenDescription");
            if (string.IsNullOrEmpty(strJson)) return dt;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NXH = row.SelectSingleNode("Xh");
                string strXH = NXH.InnerText;
                string strIsSelect = "0";
                XmlNode NPSYS = row.SelectSingleNode("Psys");
                string strPSYS = NPSYS.InnerText;
                XmlNode NPSBZ = row.SelectSingleNode("Psbz");
                string strPSBZ = NPSBZ.InnerText;
                XmlNode NMaxDF = row.SelectSingleNode("MaxDF");
                string strMaxDF = NMaxDF.InnerText;
                XmlNode NMinDF = row.SelectSingleNode("MinDF");
                string strMinDF = NMinDF.InnerText;
                XmlNode NYouFen = row.SelectSingleNode("YouFen");
                string strYouFen = NYouFen.InnerText;
                XmlNode NLiangFen = row.SelectSingleNode("LiangFen");
                string strLiangFen = NLiangFen.InnerText;
                XmlNode NZhongFen = row.SelectSingleNode("ZhongFen");
                string strZhongFen = NZhongFen.InnerText;
                XmlNode NChaFen = row.SelectSingleNode("ChaFen");
                string strChaFen = NChaFen.InnerText;
                XmlNode NYouMaxFen = row.SelectSingleNode("YouMaxFen");
                string strYouMaxFen = NYouMaxFen.InnerText;
                XmlNode NYouMinFen = row.SelectSingleNode("YouMinFen");
                string strYouMinFen = NYouMinFen.InnerText;
                XmlNode NLiangMaxFen = row.SelectSingleNode("LiangMaxFen");
                string strLiangMaxFen = NLiangMaxFen.InnerText;
                XmlNode NLiangMinFen = row.SelectSingleNode("LiangMinFen");
                string strLiangMinFen = NLiangMinFen.InnerText;
                XmlNode NZhongMaxFen = row.SelectSingleNode("ZhongMaxFen");
                string strZhongMaxFen = NZhongMaxFen.InnerText;
                XmlNode NZhongMinFen = row.SelectSingleNode("ZhongMinFen");
                string strZhongMinFen = NZhongMinFen.InnerText;
                XmlNode NChaMaxFen = row.SelectSingleNode("ChaMaxFen");
                string strChaMaxFen = NChaMaxFen.InnerText;
                XmlNode NChaMinFen = row.SelectSingleNode("ChaMinFen");
                string strChaMinFen = NChaMinFen.InnerText;
                XmlNode NPFMethod = row.SelectSingleNode("PingFenMethod");
                string strPFMethod = NPFMethod.InnerText;
                XmlNode NPFDescription = row.SelectSingleNode("PingFenDescription");
                string strPFDescription = NPFDescription.InnerText;
                //逐行写入datatable
                DataRow dr = dt.NewRow();
                dr["Xh"] = dt.Rows.Count + 1;
                dr["IsSelect"] = strIsSelect;
                dr["Psys"] = strPSYS;
                dr["Psbz"] = strPSBZ;
                dr["MaxDF"] = strMaxDF;
                dr["MinDF"] = strMinDF;
                dr["YouFen"] = strYouFen;
                dr["LiangFen"] = strLiangFen;
                dr["ZhongFen"] = strZhongFen;
                dr["ChaFen"] = strChaFen;
                dr["YouMaxFen"] = strYouMaxFen;
                dr["YouMinFen"] = strYouMinFen;
                dr["LiangMaxFen"] = strLiangMaxFen;
                dr["LiangMinFen"] = strLiangMinFen;
                dr["ZhongMaxFen"] = strZhongMaxFen;
                dr["ZhongMinFen"] = strZhongMinFen;
                dr["ChaMaxFen"] = strChaMaxFen;
                dr["ChaMinFen"] = strChaMinFen;
                dr["PingFenMethod"] = strPFMethod;
                dr["PingFenDescription"] = strPFDescription;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 界面上多行文本框内容
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public DataTable GetMultiRowDataTableFromJson(string strJson)
        {
            // Three-column table of multi-line text entries. Unlike the scoring tables, Xh is
            // copied from the JSON rather than renumbered, so gaps and repeats in the source carry
            // through. Empty JSON gives an empty table; every row needs Xh, TKName and TKContent.
            DataTable dt = new DataTable();
            dt.Columns.Add("Xh");
            dt.Columns.Add("TKName");
            dt.Columns.Add("TKContent");
            if (string.IsNullOrEmpty(strJson)) return dt;

            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NXH = row.SelectSingleNode("Xh");
                string strXH = NXH.InnerText;
                XmlNode NTKName = row.SelectSingleNode("TKName");
                string strTKName = NTKName.InnerText;
                XmlNode NTKContent = row.SelectSingleNode("TKContent");
                string strTKContent = NTKContent.InnerText;

                //逐行写入datatable
                DataRow dr = dt.NewRow();
                dr["Xh"] = strXH;
                dr["TKName"] = strTKName;
                dr["TKContent"] = strTKContent;
                dt.Rows.Add(dr);
            }
            return dt;
        }


        /// <summary>
        /// 解析合同价款支付节点
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public DataTable GetContractRowDataTableFromJson(string strJson)
        {
            // Five-column payment table. Besides empty JSON, any text that does not contain
            // "total" anywhere gives an empty table; the test is on the raw text, so "total"
            // inside a value also passes it. Xh is copied from the JSON, and every row must carry
            // all five fields.
            DataTable dt = new DataTable();
            dt.Columns.Add("Xh");
            dt.Columns.Add("PayCount");
            dt.Columns.Add("PayTime");
            dt.Columns.Add("PayScale");
            dt.Columns.Add("PaySum");
            if (string.IsNullOrEmpty(strJson)) return dt;
            if (!strJson.Contains("total")) return dt;
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(strJson, "root");
            XmlNode elementRoot = xmlDoc.SelectSingleNode("root");
            XmlNodeList rows = elementRoot.SelectNodes("rows");
            foreach (XmlNode row in rows)
            {
                XmlNode NXH = row.SelectSingleNode("Xh");
                string strXH = NXH.InnerText;
                XmlNode NPayCount = row.SelectSingleNode("PayCount");
                string strPayCount = NPayCount.InnerText;
                XmlNode NPayTime = row.SelectSingleNode("PayTime");
                string strPayTime = NPayTime.InnerText;
                XmlNode NPayScale = row.SelectSingleNode("PayScale");
                string strPayScale = NPayScale.InnerText;
                XmlNode NPaySum = row.SelectSingleNode("PaySum");
                string strPaySum = NPaySum.InnerText;

                //逐行写入datatable
                DataRow dr = dt.NewRow();
                dr["Xh"] = strXH;
                dr["PayCount"] = strPayCount;
                dr["PayTime"] = strPayTime;
                dr["PayScale"] = strPayScale;
                dr["PaySum"] = strPaySum;
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion

        /// <summary>
        /// 验证“其他页面”的合法性
        /// </summary>
        /// <param name="strprjPath"></param>
        /// <param name="arrNameTotal"></param>
        /// <param name="arrValueTotal"></param>
        /// <param name="ArrName"></param>
        /// <param name="ArrUrl"></param>
        /// <param name="ArrError"></param>
        /// <param name="ArrType"></param>
        /// <param name="ArrContent"></param>
        public void ValidateCustomPage(string strprjPath, ArrayList arrNameTotal, ArrayList arrValueTotal, ref ArrayList ArrName, ref ArrayList ArrUrl, ref ArrayList ArrError, ref ArrayList ArrType, ref ArrayList ArrContent)
        {
            //验证评分总分
            string strTechV = String.IsNullOrEmpty(CommonBLL.GetValue(arrNameTotal, arrValueTotal, "评分标准技术部分总分")) ? "0" : CommonBLL.GetValue(arrNameTotal, arrValueTotal, "评分标准技术部分总分");
            // Checks the score totals and the uploaded contract, appending each problem to the
            // five output lists in lockstep: page name, page file, error flag "1", type 错误 and
            // message. Empty totals count as 0, and the two must sum to exactly 100: 60 and 40
            // pass, while 60 and 30, or 60 with an empty business total, add the 第三章 error.
            // decimal.Parse throws on text that is not a number.
            string strEconV = String.IsNullOrEmpty(CommonBLL.GetValue(arrNameTotal, arrValueTotal, "评分标准商务部分总分")) ? "0" : CommonBLL.GetValue(arrNameTotal, arrValueTotal, "评分标准商务部分总分");
            decimal dTechV = decimal.Parse(strTechV);
            decimal dEconV = decimal.Parse(strEconV);
            if (dTechV + dEconV != 100)
            {
                ArrName.Add("第三章 评标办法");
                ArrUrl.Add("ZBWJ3.html");
                ArrError.Add("1");
                ArrType.Add("错误");
                ArrContent.Add("技术部分和商务部分总分不等于100分！");
            }
            //验证自拟合同文件是否已上传
            string strHetong = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "采用合同格式");
            // Only an exact "1" triggers the upload check, while BindZBFileTree switches chapter
            // four to the upload page for any value other than "0".
            if (0 == strHetong.CompareTo("1"))//自拟文本
            {
                //word文件是否存在
                string strItemPath = Path.Combine(strprjPath, @"word\第四章合同条款及格式自拟.doc");
                // The Word file must be at word\第四章合同条款及格式自拟.doc under strprjPath. When it is
                // absent, the error points at upcontract.html, the page the tree shows for a
                // self-drafted contract.
                if (!File.Exists(strItemPath))
                {
                    ArrName.Add("第四章 合同条款及格式-自拟文本");
                    ArrUrl.Add("upcontract.html");
                    ArrError.Add("1");
                    ArrType.Add("错误");
                    ArrContent.Add("未上传WORD文档！");
                }
            }

        }
    }
}
