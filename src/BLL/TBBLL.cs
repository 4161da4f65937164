/*
 * Backs a Windows Forms bid-preparation tool. It fills the enterprise-information and bid-document
 * trees, keeps a summary XML of recent projects, converts enterprise data from remote services
 * into JSON row arrays, and builds, signs, encrypts and verifies the bid package. loadZBFile and
 * loadDYFile fill parallel name/value ArrayLists that later feed generateTBXML, ValidateCustomPage
 * and generateTBFileNew through CommonBLL.GetValue. Saved JSON is passed back into the converters
 * so that each row's isSelect flag and edits survive a refresh; GetIsSelect does the matching.
 * TB.xml, written by ValidateTBXml, is what generateTBFileNew zips, encrypts and then decrypts
 * again to check the round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net;
using ZBTools.Model;
using System.Drawing;
using DevExpress.XtraNavBar;
using AxiWebPDF;
using CryptoKitLib;
using EpointCaDotNet;

namespace ZBTools.BLL
{
    public class TBBLL
    {
        #region 投标项目树
        /// <summary>
        /// 绑定投标企业录入文件树
        /// </summary>
        /// <param name="tvwQyInfo"></param>
        /// <param name="navBarGroupQyInfo"></param>
        /// <param name="isLhtTB"></param>
        public void BindQyInfoTree(TreeView tvwQyInfo, NavBarGroup navBarGroupQyInfo, bool isLhtTB, string ztUsbkeyNo, string lhtUsbkeyNo, string lhtUsbkeyNo2, string lhtUsbkeyNo3, string lhtUsbkeyNo4, string lhtUsbkeyNo5, string xmjlSource, int tbdwCount,bool isLingtigong)
        {
            // Rebuilds the enterprise-information tree from scratch. For a single bid (isLhtTB
            // false) every page node sits at the top level. For a joint bid, pages are grouped
            // under a main-unit folder and up to five member folders. A folder is attached only
            // when its recorded key number equals the inserted USB key's operator number, so each
            // key holder sees only their own unit's pages. qyNodeCount tallies every node created,
            // including ones that are never attached, and sizes the nav bar group.
            tvwQyInfo.Nodes.Clear();
            // The count starts at 1, not 0, so the height always includes one row beyond the
            // counted nodes. Example for a single bid with isLingtigong false: 企业信息 makes it 2,
            // the main-unit folder 3 and 企业基本信息 4, giving GroupClientHeight 4 × 17 = 68.
            int qyNodeCount = 1;

            TreeNode currentNode = new TreeNode();

            //初始化企业信息
            currentNode = new TreeNode();
            // 企业信息 is always the first top-level node, whatever the mode.
            currentNode.Text = "企业信息";
            currentNode.Tag = "企业信息.html";
            // In this method, leaf pages use image 1 (selected 0) and folders use image 2
            // (selected 3). The group parents that BindTBFileTree creates use the same folder
            // indexes.
            currentNode.ImageIndex = 1;
            currentNode.SelectedImageIndex = 0;
            qyNodeCount++;
            tvwQyInfo.Nodes.Add(currentNode);

            //初始化主体单位资料
            TreeNode ztTreeNode = new TreeNode();//主体单位
            // The main-unit folder is always counted. It is attached only in a joint bid, and only
            // when the selected key equals ztUsbkeyNo.
            ztTreeNode.Text = "主体单位";
            ztTreeNode.Tag = "";
            ztTreeNode.ImageIndex = 2;
            ztTreeNode.SelectedImageIndex = 3;
            qyNodeCount++;

            // The three electronic-credential pages exist only when isLingtigong is set. They come
            // right after 企业信息 and before the basic-information page.
            if (isLingtigong)
            {
                currentNode = new TreeNode();
                currentNode.Text = "电子营业执照";
                currentNode.Tag = "电子营业执照.html";
                currentNode.ImageIndex = 1;
                currentNode.SelectedImageIndex = 0;
                qyNodeCount++;

                // isLhtTB picks the parent: the main-unit folder, which may never be attached, or
                // the tree root.
                if (isLhtTB)
                {
                    ztTreeNode.Nodes.Add(currentNode);
                }
                else
                {
                    tvwQyInfo.Nodes.Add(currentNode);
                }

                currentNode = new TreeNode();
                currentNode.Text = "电子企业资质";
                currentNode.Tag = "电子企业资质.html";
                currentNode.ImageIndex = 1;
                currentNode.SelectedImageIndex = 0;
                qyNodeCount++;

                if (isLhtTB)
                {
                    ztTreeNode.Nodes.Add(currentNode);
                }
                else
                {
                    tvwQyInfo.Nodes.Add(currentNode);
                }

                currentNode = new TreeNode();
                currentNode.Text = "电子信用分";
                currentNode.Tag = "电子信用分.html";
                currentNode.ImageIndex = 1;
                currentNode.SelectedImageIndex = 0;
                qyNodeCount++;

                if (isLhtTB)
                {
                    ztTreeNode.Nodes.Add(currentNode);
                }
                else
                {
                    tvwQyInfo.Nodes.Add(currentNode);
                }
            }

            //初始化联合体信息
            TreeNode lhtTreeNode = null;
            TreeNode lht2TreeNode = null;
            TreeNode lht3TreeNode = null;
            TreeNode lht4TreeNode = null;
            TreeNode lht5TreeNode = null;

            //判断是否为联合体投标
            if (isLhtTB)
            {
                // i runs from 1 to tbdwCount − 1 because the main unit is one of the tbdwCount
                // bidders; tbdwCount 3 builds member folders 1 and 2. Values of i above 5 match no
                // branch, so at most five member folders are built. A tbdwCount of 1 or less
                // builds none.
                for (int i = 1; i < tbdwCount; i++)
                {
                    if (i == 1)
                    {
                        lhtTreeNode = new TreeNode();//联合体单位
                        lhtTreeNode.Text = "联合体单位1";
                        lhtTreeNode.Tag = "";
                        lhtTreeNode.ImageIndex = 2;
                        lhtTreeNode.SelectedImageIndex = 3;
                        qyNodeCount++;

                        if (isLingtigong)
                        {
                            currentNode = new TreeNode();
                            currentNode.Text = "电子营业执照";
                            // Member pages reuse the same texts but point to their own page files.
                            // Member 1 uses the bare 联合体 prefix and members 2–5 add their number
                            // as a suffix. ValidateCustomPage builds 联合体电子企业资质 page names the same
                            // way.
                            currentNode.Tag = "联合体电子营业执照.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lhtTreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子企业资质";
                            currentNode.Tag = "联合体电子企业资质.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lhtTreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子信用分";
                            currentNode.Tag = "联合体电子信用分.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lhtTreeNode.Nodes.Add(currentNode);
                        }
                    }
                    else if (i == 2)
                    {
                        // Same layout as member 1 with suffix 2; members 3 to 5 repeat it with
                        // their own suffixes.
                        lht2TreeNode = new TreeNode();//联合体单位
                        lht2TreeNode.Text = "联合体单位2";
                        lht2TreeNode.Tag = "";
                        lht2TreeNode.ImageIndex = 2;
                        lht2TreeNode.SelectedImageIndex = 3;
                        qyNodeCount++;

                        if (isLingtigong)
                        {
                            currentNode = new TreeNode();
                            currentNode.Text = "电子营业执照";
                            currentNode.Tag = "联合体电子营业执照2.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht2TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子企业资质";
                            currentNode.Tag = "联合体电子企业资质2.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht2TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子信用分";
                            currentNode.Tag = "联合体电子信用分2.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht2TreeNode.Nodes.Add(currentNode);
                        }
                    }
                    else if (i == 3)
                    {
                        lht3TreeNode = new TreeNode();//联合体单位
                        lht3TreeNode.Text = "联合体单位3";
                        lht3TreeNode.Tag = "";
                        lht3TreeNode.ImageIndex = 2;
                        lht3TreeNode.SelectedImageIndex = 3;
                        qyNodeCount++;

                        if (isLingtigong)
                        {
                            currentNode = new TreeNode();
                            currentNode.Text = "电子营业执照";
                            currentNode.Tag = "联合体电子营业执照3.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht3TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子企业资质";
                            currentNode.Tag = "联合体电子企业资质3.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht3TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子信用分";
                            currentNode.Tag = "联合体电子信用分3.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht3TreeNode.Nodes.Add(currentNode);
                        }
                    }
                    else if (i == 4)
                    {
                        lht4TreeNode = new TreeNode();//联合体单位
                        lht4TreeNode.Text = "联合体单位4";
                        lht4TreeNode.Tag = "";
                        lht4TreeNode.ImageIndex = 2;
                        lht4TreeNode.SelectedImageIndex = 3;
                        qyNodeCount++;

                        if (isLingtigong)
                        {
                            currentNode = new TreeNode();
                            currentNode.Text = "电子营业执照";
                            currentNode.Tag = "联合体电子营业执照4.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht4TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子企业资质";
                            currentNode.Tag = "联合体电子企业资质4.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht4TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子信用分";
                            currentNode.Tag = "联合体电子信用分4.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht4TreeNode.Nodes.Add(currentNode);
                        }
                    }
                    else if (i == 5)
                    {
                        lht5TreeNode = new TreeNode();//联合体单位
                        lht5TreeNode.Text = "联合体单位5";
                        lht5TreeNode.Tag = "";
                        lht5TreeNode.ImageIndex = 2;
                        lht5TreeNode.SelectedImageIndex = 3;
                        qyNodeCount++;

                        if (isLingtigong)
                        {
                            currentNode = new TreeNode();
                            currentNode.Text = "电子营业执照";
                            currentNode.Tag = "联合体电子营业执照5.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht5TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子企业资质";
                            currentNode.Tag = "联合体电子企业资质5.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht5TreeNode.Nodes.Add(currentNode);

                            currentNode = new TreeNode();
                            currentNode.Text = "电子信用分";
                            currentNode.Tag = "联合体电子信用分5.html";
                            currentNode.ImageIndex = 1;
                            currentNode.SelectedImageIndex = 0;
                            qyNodeCount++;
                            lht5TreeNode.Nodes.Add(currentNode);
                        }
                    }
                }
            }

            // Each unit's basic-information page is added last, so it follows the credential
            // pages. In a joint bid the main unit's page goes into its folder; otherwise it goes
            // to the top level.
            currentNode = new TreeNode();
            currentNode.Text = "企业基本信息";
            currentNode.Tag = "基本信息.html";
            currentNode.ImageIndex = 1;
            currentNode.SelectedImageIndex = 0;
            qyNodeCount++;
            if (isLhtTB)
            {
                ztTreeNode.Nodes.Add(currentNode);
            }
            else
            {
                tvwQyInfo.Nodes.Add(currentNode);
            }


            //初始化联合体数据
            String selCertOperNo = UsbKeyBLL.GetSelCertOperNo();
            // selCertOperNo identifies the USB key currently selected. Comparing it with each
            // unit's recorded key number decides which member gets a basic-information page and
            // which folder is shown.
            if (isLhtTB)
            {
                // A member's basic-information page is created only for that member's own key
                // holder. Other members' folders keep only credential pages and are not attached
                // either.
                if (lhtTreeNode != null && selCertOperNo == lhtUsbkeyNo)
                {
                    currentNode = new TreeNode();
                    currentNode.Text = "企业基本信息";
                    currentNode.Tag = "联合体基本信息.html";
                    currentNode.ImageIndex = 1;
                    currentNode.SelectedImageIndex = 0;
                    qyNodeCount++;
                    lhtTreeNode.Nodes.Add(currentNode);
                }
                if (lht2TreeNode != null && selCertOperNo == lhtUsbkeyNo2)
                {
                    currentNode = new TreeNode();
                    currentNode.Text = "企业基本信息";
                    currentNode.Tag = "联合体基本信息2.html";
                    currentNode.ImageIndex = 1;
                    currentNode.SelectedImageIndex = 0;
                    qyNodeCount++;
                    lht2TreeNode.Nodes.Add(currentNode);
                }
                if (lht3TreeNode != null && selCertOperNo == lhtUsbkeyNo3)
                {
                    currentNode = new TreeNode();
                    currentNode.Text = "企业基本信息";
                    currentNode.Tag = "联合体基本信息3.html";
                    currentNode.ImageIndex = 1;
                    currentNode.SelectedImageIndex = 0;
                    qyNodeCount++;
                    lht3TreeNode.Nodes.Add(currentNode);
                }
                if (lht4TreeNode != null && selCertOperNo == lhtUsbkeyNo4)
                {
                    currentNode = new TreeNode();
                    currentNode.Text = "企业基本信息";
                    currentNode.Tag = "联合体基本信息4.html";
                    currentNode.ImageIndex = 1;
                    currentNode.SelectedImageIndex = 0;
                    qyNodeCount++;
                    lht4TreeNode.Nodes.Add(currentNode);
                }
                if (lht5TreeNode != null && selCertOperNo == lhtUsbkeyNo5)
                {
                    currentNode = new TreeNode();
                    currentNode.Text = "企业基本信息";
                    currentNode.Tag = "联合体基本信息5.html";
                    currentNode.ImageIndex = 1;
                    currentNode.SelectedImageIndex = 0;
                    qyNodeCount++;
                    lht5TreeNode.Nodes.Add(currentNode);
                }
            }

            if (isLhtTB)
            {
                // The main-unit folder is attached only for its own key, so a member's key sees no
                // main-unit pages. Folders are expanded before being added so their pages are
                // visible at once.
                if (selCertOperNo == ztUsbkeyNo)
                {
                    ztTreeNode.Expand();
                    tvwQyInfo.Nodes.Add(ztTreeNode);
                }

                // Empty key numbers are excluded explicitly. A member with no recorded key is
                // never shown, even when selCertOperNo is also empty.
                if (!string.IsNullOrEmpty(lhtUsbkeyNo) && selCertOperNo == lhtUsbkeyNo && lhtTreeNode != null)
                {
                    lhtTreeNode.Expand();
                    tvwQyInfo.Nodes.Add(lhtTreeNode);
                }

                if (!string.IsNullOrEmpty(lhtUsbkeyNo2) && selCertOperNo == lhtUsbkeyNo2 && lht2TreeNode != null)
                {
                    lht2TreeNode.Expand();
                    tvwQyInfo.Nodes.Add(lht2TreeNode);
                }

                if (!string.IsNullOrEmpty(lhtUsbkeyNo3) && selCertOperNo == lhtUsbkeyNo3 && lht3TreeNode != null)
                {
                    lht3TreeNode.Expand();
                    tvwQyInfo.Nodes.Add(lht3TreeNode);
                }

                if (!string.IsNullOrEmpty(lhtUsbkeyNo4) && selCertOperNo == lhtUsbkeyNo4 && lht4TreeNode != null)
                {
                    lht4TreeNode.Expand();
                    tvwQyInfo.Nodes.Add(lht4TreeNode);
                }

                if (!string.IsNullOrEmpty(lhtUsbkeyNo5) && selCertOperNo == lhtUsbkeyNo5 && lht5TreeNode != null)
                {
                    lht5TreeNode.Expand();
                    tvwQyInfo.Nodes.Add(lht5TreeNode);
                }
            }

            // TabStop off takes the tree out of the keyboard tab order. The group height is 17 per
            // counted node, replacing any earlier value.
            tvwQyInfo.TabStop = false;
            navBarGroupQyInfo.GroupClientHeight = qyNodeCount * 17;
        }

        /// <summary>
        /// 绑定投标项目文件树
        /// </summary>
        /// <param name="tbTree"></param>
        /// <param name="xmlTemplatePath"></param>
        /// <param name="isLianheti"></param>
        /// <param name="navBarGroupTBFile"></param>
        /// <param name="currentProject"></param>
        public void BindTBFileTree(TreeView tbTree, String xmlTemplatePath, bool isLianheti, NavBarGroup navBarGroupTBFile, ProjectModel currentProject)
        {
            //载入树节点XML文件
            XmlDataDocument xmlTemplate = new XmlDataDocument();
            // Builds the bid-document tree from the item elements under lantenia/filetree in the
            // template. Each item becomes a node: Text from name, Tag from url, Name from pdf (a
            // path relative to the project temp directory), with a color showing whether its
            // upload exists. Items with a group attribute go under a folder node. Load throws if
            // the template is missing or is not XML.
            xmlTemplate.Load(xmlTemplatePath);

            //获取XML数据
            XmlNodeList leaflist;
            leaflist = xmlTemplate.SelectNodes("lantenia/filetree/item");
            // With no items the method returns before clearing, so the existing tree stays as it
            // was.
            if (leaflist == null || leaflist.Count == 0) return;

            tbTree.Nodes.Clear();


            TreeNode parent = null;
            int hasGroupCount = 0;


            TreeNode node;
            string absPath;
            foreach (XmlNode leaf in leaflist)
            {
                // The joint-bid agreement item is dropped entirely for a single bidder. The test
                // compares the exact relative path, so an item spelling that path differently is
                // kept.
                if (leaf.Attributes["pdf"] != null && leaf.Attributes["pdf"].Value == "BiaoShu\\联合体协议书.pdf" && !isLianheti)
                    continue;

                // Every remaining item becomes a node even without name or url attributes; Text
                // and Tag then keep their defaults.
                node = new TreeNode();
                if (leaf.Attributes["name"] != null)
                    node.Text = leaf.Attributes["name"].Value;
                if (leaf.Attributes["url"] != null)
                    node.Tag = leaf.Attributes["url"].Value;

                // Image indexes are optional. When one is absent or empty the node keeps the
                // TreeView default; Convert.ToInt32 throws on a non-numeric value.
                if (leaf.Attributes["imageindex"] != null && !string.IsNullOrEmpty(leaf.Attributes["imageindex"].Value))
                    node.ImageIndex = Convert.ToInt32(leaf.Attributes["imageindex"].Value);

                if (leaf.Attributes["selectedimageindex"] != null && !string.IsNullOrEmpty(leaf.Attributes["selectedimageindex"].Value))
                    node.SelectedImageIndex = Convert.ToInt32(leaf.Attributes["selectedimageindex"].Value);

                if (leaf.Attributes["pdf"] != null)
                {
                    node.Name = leaf.Attributes["pdf"].Value;
                    // Only items flagged up="1" are colored. They turn green when the uploaded
                    // file exists under TempDir. If it is missing, the optional joint-bid
                    // agreement turns blue and any other item gets a fixed warning color.
                    // ValidateCustomPage uses the same up flag to report missing uploads.
                    if (leaf.Attributes["up"] != null && leaf.Attributes["up"].Value == "1")
                    {
                        absPath = Path.Combine(currentProject.TempDir, leaf.Attributes["pdf"].Value);
                        if (File.Exists(absPath))
                        {
                            node.ForeColor = Color.Green;
                        }
                        else
                        {
                            if (node.Text == "4．联合体协议书（如有）")
                            {
                                node.ForeColor = Color.Blue;
                            }
                            else
                            {
                                node.ForeColor = Color.FromArgb(255, Color.FromArgb(0xfc9157));
                            }
                        }
                    }
                }

                // The basic-information node gets a Name even without a pdf attribute, so
                // SetSelectNode can match it against the 基本信息.html page url.
                if (node.Text == "基本信息")
                    node.Name = "基本信息.html";

                // A new folder starts whenever the group text differs from the current folder's,
                // so grouping assumes the template lists a group's items together. Groups A, A, B,
                // A produce three folders: A, B, A. Each grouped item adds 17 to the nav group
                // height below.
                if (leaf.Attributes["group"] != null && !string.IsNullOrEmpty(leaf.Attributes["group"].Value))
                {
                    hasGroupCount++;
                    if (parent == null || parent.Text != leaf.Attributes["group"].Value)
                    {
                        if (parent != null)
                            parent.Expand();
                        // Folders use images 2/3 and an empty Tag. They are expanded on creation,
                        // so grouped items show without a click.
                        parent = new TreeNode(leaf.Attributes["group"].Value, 2, 3);
                        parent.Tag = "";
                        parent.Expand();
                        tbTree.Nodes.Add(parent);
                    }
                    parent.Nodes.Add(node);
                }
                else
                {
                    tbTree.Nodes.Add(node);
                }
            }
            if (parent != null)
                parent.Expand();

            tbTree.TabStop = false;
            // Unlike BindQyInfoTree, this adds to the current height instead of replacing it: 17
            // per grouped item plus 100. Example: 6 grouped items on a group already 200 high
            // gives 200 + 102 + 100 = 402.
            navBarGroupTBFile.GroupClientHeight = navBarGroupTBFile.GroupClientHeight + hasGroupCount * 17 + 100;
        }

        /// <summary>
        /// 高亮显示不合格项
        /// </summary>
        /// <param name="tbTree"></param>
        /// <param name="disableItemList"></param>
        /// <param name="disabledNodeColor"></param>
        public void DisableTreeNode(TreeView tbTree, List<String> disableItemList, Color disabledNodeColor)
        {
            // Recolors only top-level nodes. Names found in disableItemList get disabledNodeColor
            // and every other top-level node is reset to black, replacing any color BindTBFileTree
            // set. Children of group folders are not visited.
            foreach (TreeNode treeNode in tbTree.Nodes)
            {
                if (disableItemList.Contains(treeNode.Text))
                {
                    treeNode.ForeColor = disabledNodeColor;
                }
                else
                {
                    treeNode.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// 删除树中节点
        /// </summary>
        /// <param name="tbTree"></param>
        /// <param name="disableItemList"></param>
        public void RemoveTreeNode(TreeView tbTree, List<String> disableItemList)
        {
            // Walks backwards so that removing a node does not shift the indexes of nodes still to
            // be visited. Only top-level nodes are matched, by their Text.
            for (int i = tbTree.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode treeNode = tbTree.Nodes[i];
                if (disableItemList.Contains(treeNode.Text))
                {
                    treeNode.Remove();
                }
            }
        }

        /// <summary>
        /// 设置网页对应的树节点为选中状态
        /// </summary>
        /// <param name="tbTree">文件树</param>
        /// <param name="url">网页地址</param>
        public void SetSelectNode(TreeView tbTree, string url)
        {
            // Compares file names without extension, by substring in both directions, so 联合体基本信息2
            // and 基本信息 match each other. The first hit in tree order wins, even over a more exact
            // match further down. An empty url matches the first node with a non-empty Name,
            // because IndexOf of an empty string returns 0.
            url = Path.GetFileNameWithoutExtension(url);
            string name;
            string text;
            foreach (TreeNode tn in tbTree.Nodes)
            {
                // Folder nodes are never matched themselves. Only their direct children are
                // checked, and only by Name.
                if (tn.Nodes.Count > 0)
                {
                    foreach (TreeNode tnSub in tn.Nodes)
                    {
                        name = Path.GetFileNameWithoutExtension(tnSub.Name);
                        if (!string.IsNullOrEmpty(name) && (name.IndexOf(url) >= 0 || url.IndexOf(name) >= 0))
                        {
                            tbTree.SelectedNode = tnSub;
                            return;
                        }
                    }
                }
                else
                {
                    name = Path.GetFileNameWithoutExtension(tn.Name);
                    text = tn.Text;
                    // Top-level leaves also match when the url contains the node's Text, but only
                    // if the node has a non-empty Name.
                    if (!string.IsNullOrEmpty(name) && (name.IndexOf(url) >= 0 || url.IndexOf(name) >= 0 || url.IndexOf(text) >= 0))
                    {
                        tbTree.SelectedNode = tn;
                        return;
                    }
                }
            }
        }

        #endregion

        #region 投标项目处理
        /// <summary>
        /// 获取投标项目总价列表
        /// </summary>
        /// <returns></returns>
        public String GetTBProjectSummaryJson()
        {
            // Returns the recent-project summary as a JSON array of flat objects, one per ITEM
            // element. The result is an empty string when the summary file is missing or has no
            // items.
            String tbSummaryPath = FileBLL.GetTBProjectSummaryXmlPath();
            if (!File.Exists(tbSummaryPath))
                return "";
            XmlDataDocument tbSummaryXml = new XmlDataDocument();
            tbSummaryXml.Load(tbSummaryPath);
            XmlNode root = tbSummaryXml.DocumentElement;
            String rstJson = "";
            // Items are read in document order, and AddTBProjectSummary keeps the newest first.
            XmlNodeList itemList = root.SelectNodes("ITEM");
            if (itemList != null && itemList.Count > 0)
            {
                string json;
                List<string> jsonList = new List<string>();
                foreach (XmlNode node in itemList)
                {
                    // Json.NET wraps the element as {"ITEM":{...}} and prefixes attributes with @.
                    // The steps below strip the {"ITEM": prefix, drop the final brace and remove
                    // the @ markers. Example: {"ITEM":{"@ProjectName":"A"}} becomes
                    // {"ProjectName":"A"}. Output of 10 characters or fewer is passed through
                    // unchanged.
                    json = Newtonsoft.Json.JsonConvert.SerializeXmlNode(node);
                    if (json.Length > 10)
                    {
                        json = json.Replace("{\"ITEM\":", "");
                        json = json.Substring(0, json.Length - 1);
                        json = json.Replace("\"@", "\"");
                    }
                    jsonList.Add(json);
                }
                // The per-item objects are joined with commas and bracketed into one array string.
                rstJson = "[" + String.Join(",", jsonList.ToArray()) + "]";
            }
            return rstJson;
        }

        /// <summary>
        /// 删除项目总价记录
        /// </summary>
        /// <param name="pathAndTime"></param>
        /// <returns></returns>
        public bool DeleteTBProjectSummary(string pathAndTime)
        {
            bool result = false;
            try
            {
                // The argument holds the project path and LastTime joined by the form-feed
                // character (char 12). A string without that separator throws on strInfo[1], and
                // the catch turns that into false.
                string[] strInfo = pathAndTime.Split((char)12);
                string projectPath = strInfo[0];
                string lastTime = strInfo[1];
                string summaryPath = FileBLL.GetTBProjectSummaryXmlPath();
                XmlDataDocument tbSummaryXml = new XmlDataDocument();
                tbSummaryXml.Load(summaryPath);
                XmlNode root = tbSummaryXml.DocumentElement;
                // Looks the path up as given first. It then retries with each backslash doubled,
                // because AddTBProjectSummary stores ProjectPath in that doubled form.
                XmlNode itemNode = root.SelectSingleNode("ITEM[@ProjectPath=\"" + projectPath + "\" and @LastTime='" + lastTime + "']");
                if (itemNode == null)
                {
                    itemNode = root.SelectSingleNode("ITEM[@ProjectPath=\"" + projectPath.Replace("\\", "\\\\") + "\" and @LastTime='" + lastTime + "']");
                }
                // Only the first ITEM matching both path and time is removed. The result is true
                // once the file is saved, and false when nothing matched or anything threw.
                if (itemNode != null)
                {
                    root.RemoveChild(itemNode);
                    tbSummaryXml.Save(summaryPath);
                    return true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 增加投标项目总价
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddTBProjectSummary(ProjectModel model)
        {
            bool result = false;
            try
            {
                String summaryPath = FileBLL.GetTBProjectSummaryXmlPath();
                // Creates the summary file through FileBLL when it is absent, so Load below has a
                // document element to prepend to.
                if (!File.Exists(summaryPath))
                {
                    FileBLL.AddTBProjectSummaryXmlPath();
                }

                XmlDataDocument tbSummaryXml = new XmlDataDocument();
                tbSummaryXml.Load(summaryPath);

                XmlElement itemElt = tbSummaryXml.CreateElement("ITEM");
                itemElt.SetAttribute("ProjectName", model.ProjectName);
                // Backslashes are stored doubled; DeleteTBProjectSummary and
                // UpdateTBProjectSummary retry their lookups in this form.
                itemElt.SetAttribute("ProjectPath", model.ProjectPath.Replace("\\", "\\\\"));
                itemElt.SetAttribute("LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));

                // Prepending keeps the newest entry first in GetTBProjectSummaryJson's output.
                // Entries for the same path are not merged here.
                tbSummaryXml.DocumentElement.PrependChild(itemElt);
                tbSummaryXml.Save(summaryPath);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 修改投标项目总价
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateTBProjectSummary(ProjectModel model)
        {
            bool result = false;
            try
            {
                String summaryPath = FileBLL.GetTBProjectSummaryXmlPath();
                XmlDataDocument tbSummaryXml = new XmlDataDocument();
                tbSummaryXml.Load(summaryPath);

                XmlNode root = tbSummaryXml.DocumentElement;
                string projectPath = model.ProjectPath;
                // Matches by path only, trying the raw form and then doubled backslashes. Only the
                // first match gets a fresh LastTime. A missing file makes Load throw, which
                // returns false, as does finding no match.
                XmlNode itemNode = root.SelectSingleNode("ITEM[@ProjectPath=\"" + projectPath + "\"]");
                if (itemNode == null)
                {
                    itemNode = root.SelectSingleNode("ITEM[@ProjectPath=\"" + projectPath.Replace("\\", "\\\\") + "\"]");
                }
                if (itemNode != null)
                {
                    XmlElement itemElt = (XmlElement)itemNode;
                    // LastTime uses the same Chinese date format as AddTBProjectSummary, so
                    // DeleteTBProjectSummary can match on the exact text.
                    itemElt.SetAttribute("LastTime", System.DateTime.Now.ToString("yyyy年MM月dd日HH:mm:ss"));

                    tbSummaryXml.Save(summaryPath);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        #endregion

        #region 数据录入方法
        /// <summary>
        /// 从信用服务中心获取企业资料
        /// </summary>
        /// <param name="m_qyServiceXML"></param>
        /// <returns></returns>
        public bool VaildateCertUnit(string qylx, out string m_qyServiceXML)
        {
            // Fetches the enterprise XML for the given enterprise type. It counts as valid only if
            // the reply contains '<' and its document element has children. The raw reply is
            // returned through the out parameter even when the result is false. LoadXml throws on
            // a reply that contains '<' but is not well-formed.
            m_qyServiceXML = WebService.QyService.GetQyXML(qylx);
            if (!m_qyServiceXML.Contains("<"))
            {
                return false;
            }

            XmlDataDocument xmlDoc = new XmlDataDocument();
            xmlDoc.LoadXml(m_qyServiceXML);

            XmlNode root = xmlDoc.DocumentElement;
            if (root == null || root.ChildNodes.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取投标人数据
        /// </summary>
        /// <param name="names"></param>
        /// <param name="m_qyServiceXML"></param>
        /// <param name="oldValues"></param>
        /// <returns></returns>
        public String[] GetCertUnitValues(String[] names, String m_qyServiceXML, String[] oldValues, Int64 handle, string qylx)
        {
            // Maps each requested field name to a value from the enterprise XML or from the USB
            // key. names and oldValues are parallel arrays, and oldValues must be at least as long
            // as names. Every field family has a main-bidder name and five 联合体 variants that
            // resolve the same way, so the caller picks the unit by the XML and key handle it
            // passes.
            XmlDataDocument xmlDoc = new XmlDataDocument();
            xmlDoc.LoadXml(m_qyServiceXML);
            XmlNode root = xmlDoc.DocumentElement;

            String[] newValues = new String[names.Length];
            // qyInfoNode is resolved once. The single-value fields below read its children
            // directly and throw if the node or a child is missing.
            XmlNode qyInfoNode = root.SelectSingleNode("NewDataSet/QYInfoList");
            for (int i = 0; i < names.Length; i++)
            {
                // oldValues[i] is the JSON the page saved for this field; the table builders use
                // it to carry selections over.
                string oldValue = oldValues[i];

                switch (names[i])
                {
                    case "投标人基本情况表":
                    case "联合体投标人基本情况表":
                    case "联合体投标人基本情况表2":
                    case "联合体投标人基本情况表3":
                    case "联合体投标人基本情况表4":
                    case "联合体投标人基本情况表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QYInfoList", oldValue, qylx);
                        break;
                    case "资质等级表":
                    case "联合体资质等级表":
                    case "联合体资质等级表2":
                    case "联合体资质等级表3":
                    case "联合体资质等级表4":
                    case "联合体资质等级表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QyZiZhiList", oldValue, qylx);
                        break;
                    case "企业资质链接":
                    case "联合体企业资质链接":
                    case "联合体企业资质链接2":
                    case "联合体企业资质链接3":
                    case "联合体企业资质链接4":
                    case "联合体企业资质链接5":
                        // Qualification attachment links depend on the enterprise type. For any
                        // other type the entry stays null rather than an empty string, unlike
                        // names that hit the default branch.
                        if (qylx == "监理企业")
                        {
                            newValues[i] = getNodeLink(root, "NewDataSet/QYInfoList/QyZiZhiAttach", new string[] { "C009" }, qylx);
                        }
                        else if (qylx == "勘察检测" || qylx == "设计企业")
                        {
                            newValues[i] = getNodeLink(root, "NewDataSet/QYInfoList/QyZiZhiAttach", new string[] { "C004" }, qylx);
                        }
                        break;
                    case "业绩资料表":
                    case "联合体业绩资料表":
                    case "联合体业绩资料表2":
                    case "联合体业绩资料表3":
                    case "联合体业绩资料表4":
                    case "联合体业绩资料表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QyYejiList", oldValue, qylx);
                        break;
                    case "获奖情况表":
                    case "联合体获奖情况表":
                    case "联合体获奖情况表2":
                    case "联合体获奖情况表3":
                    case "联合体获奖情况表4":
                    case "联合体获奖情况表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QyHuoJiangList", oldValue, qylx);
                        break;
                    case "信誉情况表":
                    case "联合体信誉情况表":
                    case "联合体信誉情况表2":
                    case "联合体信誉情况表3":
                    case "联合体信誉情况表4":
                    case "联合体信誉情况表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QyXinYuInfoList", oldValue, qylx);
                        break;
                    case "拟投入的设施与设备表":
                    case "联合体拟投入的设施与设备表":
                    case "联合体拟投入的设施与设备表2":
                    case "联合体拟投入的设施与设备表3":
                    case "联合体拟投入的设施与设备表4":
                    case "联合体拟投入的设施与设备表5":
                        newValues[i] = GetJSON(root, "NewDataSet", "QySheBeiInfoList", oldValue, qylx);
                        break;
                    case "监理人员表":
                    case "联合体监理人员表":
                    case "联合体监理人员表2":
                    case "联合体监理人员表3":
                    case "联合体监理人员表4":
                    case "联合体监理人员表5":
                        // Supervision staff come from two source lists and need slot ordering, so
                        // they go through GetJianliJSON instead of GetJSON.
                        newValues[i] = GetJianliJSON(root, "NewDataSet", oldValue, qylx);
                        break;
                    case "投标人名称":
                    case "联合体投标人名称":
                    case "联合体投标人名称2":
                    case "联合体投标人名称3":
                    case "联合体投标人名称4":
                    case "联合体投标人名称5":
                        // Bidder name, key number and credit code come from the USB key rather
                        // than the service XML. The 诚信库 name below reads the service's UnitName
                        // instead.
                        newValues[i] = UsbKeyBLL.GetCertUnitName(handle);
                        break;
                    case "诚信库投标人名称":
                    case "联合体诚信库投标人名称":
                    case "联合体诚信库投标人名称2":
                    case "联合体诚信库投标人名称3":
                    case "联合体诚信库投标人名称4":
                    case "联合体诚信库投标人名称5":
                        newValues[i] = qyInfoNode.SelectSingleNode("UnitName").InnerText;
                        break;
                    case "加密锁锁号":
                    case "联合体加密锁锁号":
                    case "联合体加密锁锁号2":
                    case "联合体加密锁锁号3":
                    case "联合体加密锁锁号4":
                    case "联合体加密锁锁号5":
                        newValues[i] = UsbKeyBLL.GetSelCertOperNo();
                        break;
                    case "投标人地址":
                    case "联合体投标人地址":
                    case "联合体投标人地址2":
                    case "联合体投标人地址3":
                    case "联合体投标人地址4":
                    case "联合体投标人地址5":
                        newValues[i] = qyInfoNode.SelectSingleNode("Address").InnerText;
                        break;
                    case "法定代表人姓名":
                    case "联合体法定代表人姓名":
                    case "联合体法定代表人姓名2":
                    case "联合体法定代表人姓名3":
                    case "联合体法定代表人姓名4":
                    case "联合体法定代表人姓名5":
                        newValues[i] = qyInfoNode.SelectSingleNode("FaRen").InnerText;
                        break;
                    case "开户银行":
                    case "联合体开户银行":
                    case "联合体开户银行2":
                    case "联合体开户银行3":
                    case "联合体开户银行4":
                    case "联合体开户银行5":
                        newValues[i] = qyInfoNode.SelectSingleNode("BaoZhengJinBank").InnerText;
                        break;
                    case "银行账号":
                    case "联合体银行账号":
                    case "联合体银行账号2":
                    case "联合体银行账号3":
                    case "联合体银行账号4":
                    case "联合体银行账号5":
                        newValues[i] = qyInfoNode.SelectSingleNode("BaoZhengJinCount").InnerText;
                        break;
                    case "投标人Guid":
                    case "联合体投标人Guid":
                    case "联合体投标人Guid2":
                    case "联合体投标人Guid3":
                    case "联合体投标人Guid4":
                    case "联合体投标人Guid5":
                        newValues[i] = qyInfoNode.SelectSingleNode("DanWeiGuid").InnerText;
                        break;
                    case "投标人统一社会信用代码":
                    case "联合体投标人统一社会信用代码":
                    case "联合体投标人统一社会信用代码2":
                    case "联合体投标人统一社会信用代码3":
                    case "联合体投标人统一社会信用代码4":
                    case "联合体投标人统一社会信用代码5":
                        newValues[i] = UsbKeyBLL.GetUscc(handle);
                        break;
                    default:
                        // Unknown names yield an empty string, keeping newValues aligned position
                        // by position with names.
                        newValues[i] = "";
                        break;
                }
            }
            return newValues;
        }

        /// <summary>
        /// 解析监理人员为json格式数据
        /// </summary>
        /// <param name="root"></param>
        /// <param name="oldValueJson">原值</param>
        /// <param name="qylx"></param>
        /// <returns></returns>
        private String GetJianliJSON(XmlNode root, String xpath, String oldValueJson, String qylx)
        {
            // Builds the supervision-staff array. Each person under xpath/ZJListInfo and
            // xpath/JLListInfo becomes a JSON object with selection state, computed age, title
            // text, attachment links, attachment rows and certificate rows. People selected
            // earlier come first, ordered by their saved selIndex; all unselected people follow in
            // source order. oldTbryLength counts the selected rows in the old JSON.
            int oldTbryLength = 0;
            XmlNodeList oldValueNodeList = null;
            if (oldValueJson != "" && oldValueJson != "[]")
            {
                // Wrapping the old array as {"root":{"TotalRows":[...]}} makes Json.NET create one
                // TotalRows element per old row under a single root, so the rows can be queried
                // with XPath.
                String json = "{\"root\":{\"TotalRows\":" + oldValueJson + "}}";
                XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);

                XmlNode nd = doc.DocumentElement;
                oldValueNodeList = nd.SelectNodes("TotalRows");
                foreach (XmlNode oldJsonNode in oldValueNodeList)
                {
                    //是否已选择人员
                    if (GetSingleNodeText(oldJsonNode, "isSelect") == "true")
                    {
                        oldTbryLength++;
                    }
                }
            }

            List<string> strList = new List<string>();
            List<string> oldTbryList = new List<string>(oldTbryLength);
            // Creates one empty slot per person selected earlier. A slot that stays empty, because
            // that person is gone from the service data, is skipped when the output is assembled.
            for (int i = 0; i < oldTbryLength; i++)
            {
                oldTbryList.Add("");
            }
            // New row elements are created through the service document only as scratch nodes for
            // serialization; they are never appended to it.
            XmlDocument pDoc = root.OwnerDocument;
            string[] itemNames = {"ZJListInfo","JLListInfo"};
            foreach (String itemName in itemNames)
            {
                XmlNodeList itemNodeList = root.SelectNodes(xpath + "/" + itemName);
                if (itemNodeList != null && itemNodeList.Count > 0)
                {
                    foreach (XmlNode node in itemNodeList)
                    {
                        List<string> oldJsonType = new List<string>();
                        List<string> oldJsonValue = new List<string>();

                        XmlNode oldJsonNode;
                        // Matches the person against old rows by RowGuid. When the person was
                        // selected, the saved remark, position, registered speciality and selIndex
                        // come back through the two parallel lists.
                        bool isSelect = GetIsSelect(itemName, node, oldValueNodeList, ref oldJsonType, ref oldJsonValue,out oldJsonNode);
                        int selIndex = 0;
                        string remark="";
                        string gangwei="";
                        string zhuanye="";

                        if (isSelect)
                        {
                            remark = GetJsonValueByType("remark", oldJsonType, oldJsonValue);
                            gangwei = GetJsonValueByType("ZJGangwei", oldJsonType, oldJsonValue);
                            zhuanye = GetJsonValueByType("ZhuceZhuanye", oldJsonType, oldJsonValue);
                            string selIndexStr = GetJsonValueByType("selIndex", oldJsonType, oldJsonValue);
                            if (!string.IsNullOrEmpty(selIndexStr))
                            {
                                // selIndex is the saved position among selected people;
                                // Convert.ToInt32 throws on a non-numeric value.
                                selIndex = Convert.ToInt32(selIndexStr);
                            }
                        }
                        string isSelectJson = isSelect ? "true" : "";
                        // The chief-supervisor flag is taken from the matched old row whether or
                        // not the person is still selected.
                        string isZongjian = GetIsZongjian(node, oldJsonNode) ? "true" : "";
                        // The two source lists name fields differently. Chief entries use ZJName
                        // and have StudyZy; the others use PeopleName and get an empty StudyZy.
                        // Their attachments are ZJAttach and JLAttach respectively.
                        string peopleName = itemName == "ZJListInfo" ? GetSingleNodeText(node, "ZJName") : GetSingleNodeText(node, "PeopleName");
                        string studyZy = itemName == "ZJListInfo" ? GetSingleNodeText(node, "StudyZy") : "";
                        string attachName = itemName == "ZJListInfo" ? "ZJAttach" : "JLAttach";
                        // getNodeLink groups every attachment of the person by the first two
                        // characters of its type, so the long code list only sets which prefixes
                        // come first.
                        string links = getNodeLink(node, attachName, new string[] { "D101", "D102", "D103", "D104", "D105",
                            "D107","D108","D120","D121",
                            "D804","D805","D806",
                            "D802","D999",
                            "D807" }, qylx);
                        XmlNodeList attachNodeList = node.SelectNodes(attachName);

                        // Child elements are appended in a fixed order that becomes the JSON
                        // property order. As Json.NET does for repeated siblings, repeated
                        // JLAttach and certificate elements become a JSON array when there are
                        // several and a single object when there is one.
                        XmlElement rowElt = pDoc.CreateElement("", itemName, "");

                        XmlElement detailElt = pDoc.CreateElement("", "isSelect", "");
                        detailElt.InnerText = isSelectJson;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "type", "");
                        detailElt.InnerText = itemName;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "PeopleName", "");
                        detailElt.InnerText = peopleName;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "Age", "");
                        // Age is computed at build time from Birthday, so it moves with the
                        // current date. An empty birthday gives an empty age.
                        detailElt.InnerText = GetAge(GetSingleNodeText(node, "Birthday"));
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "ZJSex", "");
                        detailElt.InnerText = GetSingleNodeText(node, "ZJSex");
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "ZhiCheng", "");
                        // ZhiCheng arrives as a code and is written as a title name through
                        // GetZhicheng.
                        detailElt.InnerText = GetZhicheng(GetSingleNodeText(node, "ZhiCheng"));
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "StudyZy", "");
                        detailElt.InnerText = studyZy;
                        rowElt.AppendChild(detailElt);


                        detailElt = pDoc.CreateElement("", "RowGuid", "");
                        detailElt.InnerText = GetSingleNodeText(node, "RowGuid");
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "isHide", "");
                        detailElt.InnerText = "";
                        rowElt.AppendChild(detailElt);

                        // Freshly built rows always get sortNum 0 and an empty isHide.
                        detailElt = pDoc.CreateElement("", "sortNum", "");
                        detailElt.InnerText = "0";
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "selIndex", "");
                        detailElt.InnerText = selIndex.ToString();
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "isZongjian", "");
                        detailElt.InnerText = isZongjian;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "remark", "");
                        detailElt.InnerText = remark;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "ZJGangwei", "");
                        detailElt.InnerText = gangwei;
                        rowElt.AppendChild(detailElt);

                        detailElt = pDoc.CreateElement("", "ZhuceZhuanye", "");
                        detailElt.InnerText = zhuanye;
                        rowElt.AppendChild(detailElt);


                        detailElt = pDoc.CreateElement("", "hyperlink", "");
                        detailElt.InnerText = links;
                        rowElt.AppendChild(detailElt);

                        if (attachNodeList != null && attachNodeList.Count > 0)
                        {
                            foreach (XmlNode attachNode in attachNodeList)
                            {
                                // Attachment rows are always written as JLAttach, even for chief
                                // entries whose source element is ZJAttach.
                                detailElt = pDoc.CreateElement("", "JLAttach", "");
                                XmlElement tmpElt = pDoc.CreateElement("", "Row_ID", "");//记录行号
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "Row_ID");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "JSGC_FileType", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "JSGC_FileType");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "FileGuid", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "FileGuid");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "FileName", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "FileName");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "OutGuid", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "OutGuid");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "OperateDate", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "OperateDate");
                                detailElt.AppendChild(tmpElt);

                                tmpElt = pDoc.CreateElement("", "URL", "");
                                tmpElt.InnerText = GetSingleNodeText(attachNode, "URL");
                                detailElt.AppendChild(tmpElt);

                                rowElt.AppendChild(detailElt);
                            }
                        }

                        //专业资格证书内容增加
                        string[] zhengType;
                        // Certificate sources differ per list. Each source is written under one of
                        // three output names (JLZigeZS, QTZhiYeInFo, GangweiZS), the names that
                        // GetIsZhengshuSelect and IsJsonZizhiSelected look for.
                        if (itemName == "ZJListInfo")
                        {
                            zhengType = new string[] { "ZJJLZcInFoList", "ZJZhiYeInFo", "ZJGWInFoList" };
                        }
                        else
                        {
                            zhengType = new string[] { "JLPZInFo", "JLZhiYeInFo", "JLGWInFo" };
                        }
                        foreach (string zs in zhengType)
                        {
                            XmlNodeList zsList = node.SelectNodes(zs);
                            if (zsList != null && zsList.Count > 0)
                            {
                                foreach (XmlNode zsNode in zsList)
                                {
                                    // Certificate selection is restored from the matched old row
                                    // by certificate number plus issue date.
                                    string isZhengshuSelect = GetIsZhengshuSelect(zs, zsNode, oldJsonNode) ? "true" : "";

                                    string zsNodeName = "";
                                    string zhengName = "";
                                    string showZy = "";
                                    if (zs == "ZJJLZcInFoList")
                                    {
                                        zsNodeName = "JLZigeZS";
                                        zhengName = GetSingleNodeText(zsNode, "GSZhengName");
                                        showZy = "";
                                    }
                                    else if (zs == "JLPZInFo")
                                    {
                                        zsNodeName = "JLZigeZS";
                                        // For JLPZInFo the certificate name is taken from ShowZy,
                                        // so ZhengName and ShowZy carry the same text.
                                        zhengName = GetSingleNodeText(zsNode, "ShowZy");
                                        showZy = GetSingleNodeText(zsNode, "ShowZy");
                                    }
                                    else if (zs == "ZJZhiYeInFo" || zs == "JLZhiYeInFo")
                                    {
                                        zsNodeName = "QTZhiYeInFo";
                                        zhengName = "";
                                        showZy = GetSingleNodeText(zsNode, "ShowZy");
                                    }
                                    else if (zs == "ZJGWInFoList")
                                    {
                                        zsNodeName = "GangweiZS";
                                        zhengName = GetSingleNodeText(zsNode, "ZhengName");
                                        showZy = GetSingleNodeText(zsNode, "ShowZy");
                                    }
                                    else if (zs == "JLGWInFo")
                                    {
                                        zsNodeName = "GangweiZS";
                                        zhengName = "";
                                        showZy = GetSingleNodeText(zsNode, "ShowZy");
                                    }

                                    detailElt = pDoc.CreateElement("", zsNodeName, "");
                                    XmlElement tmpElt = pDoc.CreateElement("", "isSelect", "");
                                    tmpElt.InnerText = isZhengshuSelect;
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "ZhengName", "");
                                    tmpElt.InnerText = zhengName;
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "ZhengNO", "");
                                    tmpElt.InnerText = GetSingleNodeText(zsNode, "ZhengNO");
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "ShowZy", "");
                                    tmpElt.InnerText = showZy;
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "FaZhengOrg", "");
                                    tmpElt.InnerText = GetSingleNodeText(zsNode, "FaZhengOrg");
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "FaZhengDate", "");
                                    tmpElt.InnerText = GetSingleNodeText(zsNode, "FaZhengDate");
                                    detailElt.AppendChild(tmpElt);

                                    tmpElt = pDoc.CreateElement("", "YouXiaoDate", "");
                                    tmpElt.InnerText = GetSingleNodeText(zsNode, "YouXiaoDate");
                                    detailElt.AppendChild(tmpElt);

                                    rowElt.AppendChild(detailElt);
                                }
                            }
                        }

                        // Strips the {"ZJListInfo": or {"JLListInfo": prefix and the final brace,
                        // leaving the bare row object. The length guard skips output too short to
                        // carry that wrapper.
                        String nodeJson = Newtonsoft.Json.JsonConvert.SerializeXmlNode(rowElt);
                        if (nodeJson.Length > itemName.Length + 6)
                        {
                            nodeJson = nodeJson.Replace("{\"" + itemName + "\":", "");
                            nodeJson = nodeJson.Substring(0, nodeJson.Length - 1);
                            // A selected row goes into slot selIndex when that slot is free; on a
                            // clash it takes the first free slot. Example with two slots: saved
                            // indexes 1 and 1 put the first person in slot 1 and the second in
                            // slot 0.
                            if (isSelect)
                            {
                                if (selIndex < oldTbryList.Count)
                                {
                                    if (oldTbryList[selIndex] == "")
                                    {
                                        oldTbryList[selIndex] = nodeJson;
                                    }
                                    else
                                    {
                                        //如果index冲突，找空勾选
                                        for (int i = 0; i < oldTbryList.Count; i++)
                                        {
                                            if (oldTbryList[i] == "")
                                            {
                                                oldTbryList[i] = nodeJson;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Unselected rows keep source order, chief list first, then the
                                // other list.
                                strList.Add(nodeJson);
                            }
                        }
                    }
                }
            }

            // Final order is the filled slots by index, then the unselected rows. With nothing to
            // output the result is "[]", whereas GetJSON returns an empty string when no items
            // exist.
            List<string> newJsonList = new List<string>();
            foreach (string js in oldTbryList)
            {
                if (js != "")
                {
                    newJsonList.Add(js);
                }
            }
            newJsonList.AddRange(strList);
            return "[" + String.Join(",", newJsonList.ToArray()) + "]";
        }

        /// <summary>
        /// 解析指定节点为json格式数据 
        /// </summary>
        /// <param name="root"></param>
        /// <param name="xpath">根节点</param>
        /// <param name="itemName">子节点名称</param>
        /// <param name="oldValue">原值</param>
        /// <returns></returns>
        private String GetJSON(XmlNode root, String xpath, String itemName, String oldValueJson, String qylx)
        {
            //旧json确认哪些已勾选 增减
            XmlNodeList oldValueNodeList = null;
            // Uses the same old-row wrapping as GetJianliJSON. A null oldValueNodeList makes
            // GetIsSelect report nothing selected, so on a first load every row starts unselected.
            if (oldValueJson != "" && oldValueJson != "[]")
            {
                String json = "{\"root\":{\"TotalRows\":" + oldValueJson + "}}";
                XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);

                XmlNode nd = doc.DocumentElement;
                oldValueNodeList = nd.SelectNodes("TotalRows");
            }

            String rstJSON = "";
            // Each element at xpath/itemName becomes one JSON object: the serialized element plus
            // extra properties that depend on the item type. The result is an empty string, not
            // "[]", when no elements exist.
            XmlNodeList itemNodeList = root.SelectNodes(xpath + "/" + itemName);
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                List<string> strList = new List<string>();

                foreach (XmlNode node in itemNodeList)
                {
                    List<string> oldJsonType = new List<string>();
                    List<string> oldJsonValue = new List<string>();

                    XmlNode oldJsonNode;
                    bool isSelect = GetIsSelect(itemName, node, oldValueNodeList, ref oldJsonType, ref oldJsonValue, out oldJsonNode);
                    string remark = "";
                    string TouziGuimo = "";
                    string xiangmuArea = "";
                    string fabaorenAddress = "";
                    string fabaorenPhone = "";
                    string KaiJungongDT = "";
                    string MainWork = "";
                    string xmQA = "";
                    string XiangmuMiaoshu = "";
                    string XiangmuRemark = "";
                    // Only selected rows keep their edited remark and, for performance records,
                    // the nine edited project fields. Unselected rows start blank.
                    if (isSelect)
                    {
                        remark = GetJsonValueByType("remark", oldJsonType, oldJsonValue);
                        if (itemName == "QyYejiList")
                        {
                            TouziGuimo = GetJsonValueByType("TouziGuimo", oldJsonType, oldJsonValue);
                            xiangmuArea = GetJsonValueByType("xiangmuArea", oldJsonType, oldJsonValue);
                            fabaorenAddress = GetJsonValueByType("fabaorenAddress", oldJsonType, oldJsonValue);
                            fabaorenPhone = GetJsonValueByType("fabaorenPhone", oldJsonType, oldJsonValue);
                            KaiJungongDT = GetJsonValueByType("KaiJungongDT", oldJsonType, oldJsonValue);
                            MainWork = GetJsonValueByType("MainWork", oldJsonType, oldJsonValue);
                            xmQA = GetJsonValueByType("xmQA", oldJsonType, oldJsonValue);
                            XiangmuMiaoshu = GetJsonValueByType("XiangmuMiaoshu", oldJsonType, oldJsonValue);
                            XiangmuRemark = GetJsonValueByType("XiangmuRemark", oldJsonType, oldJsonValue);
                        }
                    }

                    string isSelectJson = isSelect ? "true" : "";
                    string links = "";//获取文件链接
                    // Strips the element-name prefix and the last two characters, which are the
                    // closing braces of the inner and outer objects, so more properties can be
                    // appended before the object is closed again. Example:
                    // {"QyHuoJiangList":{"RowGuid":"g"}} becomes {"RowGuid":"g", then gains
                    // ,"isSelect":... and a closing brace.
                    String nodeJson = Newtonsoft.Json.JsonConvert.SerializeXmlNode(node);
                    if (nodeJson.Length > itemName.Length + 6)
                    {
                        nodeJson = nodeJson.Replace("{\"" + itemName + "\":", "");
                        nodeJson = nodeJson.Substring(0, nodeJson.Length - 2);
                    }

                    // Each case appends its own property set and then the closing brace; the
                    // default case only closes the object.
                    switch (itemName)
                    {
                        case "QyYejiList"://业绩
                            // Performance links list the three codes first, but every attachment
                            // of the record is grouped into the link by its two-character prefix.
                            links = getNodeLink(node, "QyYeJiAttach", new string[] { "C301", "C401", "C501" }, qylx);
                            nodeJson = nodeJson + ",\"isSelect\":\"" + isSelectJson +
                                "\",\"isHide\":\"\"" +
                                ",\"remark\":\"" + remark +
                                "\",\"hyperlink\":\"" + links +
                                "\",\"TouziGuimo\":\"" + TouziGuimo +
                                "\",\"xiangmuArea\":\"" + xiangmuArea +
                                "\",\"fabaorenAddress\":\"" + fabaorenAddress +
                                "\",\"fabaorenPhone\":\"" + fabaorenPhone +
                                "\",\"KaiJungongDT\":\"" + KaiJungongDT +
                                "\",\"MainWork\":\"" + MainWork +
                                "\",\"xmQA\":\"" + xmQA +
                                "\",\"XiangmuMiaoshu\":\"" + XiangmuMiaoshu +
                                "\",\"XiangmuRemark\":\"" + XiangmuRemark +
                                "\"}";
                            break;
                        case "QySheBeiInfoList"://设备设施
                            // Equipment rows carry three link variants: one built from both listed
                            // codes and one from each code alone.
                            string xsfdLink = getNodeLink(node, "QySheBeiAttach", new string[] { "E799", "E899" }, qylx);
                            string fphzlhtLink = getNodeLink(node, "QySheBeiAttach", new string[] { "E899" }, qylx);
                            string jdggqkLink = getNodeLink(node, "QySheBeiAttach", new string[] { "E799" }, qylx);
                            nodeJson = nodeJson + ",\"isSelect\":\"" + isSelectJson +
                                "\",\"isHide\":\"\"" +
                                ",\"remark\":\"" + remark +
                                "\",\"hyperlink\":\"" + xsfdLink +
                                "\",\"fphzlhtUrl\":\"" + fphzlhtLink +
                                "\",\"jdggqkUrl\":\"" + jdggqkLink +
                                "\"}";
                            break;
                        case "QYInfoList"://企业
                            // The enterprise row gets five links, each taken from its own
                            // attachment element. Its isSelect is always written empty.
                            links = getNodeLink(node, "QyZuZhiAttach", new string[] { "C006" }, qylx);//单位组织机构代码
                            string yyzzLink = getNodeLink(node, "QyYinYeAttach", new string[] { "C002" }, qylx);
                            string qyZizhiLink = getNodeLink(node, "QyZiZhiAttach", new string[] { "C009" }, qylx);
                            string xyscLink = getNodeLink(node, "QyXinYongAttach", new string[] { "C003" }, qylx);
                            string kuhxkLink = getNodeLink(node, "QyKaiHuAttach", new string[] { "C007" }, qylx);
                            nodeJson = nodeJson + ",\"isSelect\":\"\",\"isHide\":\"\",\"remark\":\"" + remark +
                                "\",\"unitOrgNumUrl\":\"" + links +
                                "\",\"zhizhaoUrl\":\"" + yyzzLink +
                                "\",\"qyZizhiUrl\":\"" + qyZizhiLink +
                                "\",\"xinyongShouceUrl\":\"" + xyscLink +
                                "\",\"kaihuXukezhengUrl\":\"" + kuhxkLink +
                                "\"}";
                            break;
                        case "QyHuoJiangList":
                            string hjLink = getNodeLink(node, "QyHuoJiangAttach", new string[] { "C702" }, qylx);
                            nodeJson = nodeJson + ",\"isSelect\":\"" + isSelectJson +
                                "\",\"isHide\":\"\"" +
                                ",\"remark\":\"" + remark +
                                "\",\"hyperlink\":\"" + hjLink +
                                "\"}";
                            break;
                        case "QyXinYuInfoList":
                            string xyLink = getNodeLink(node, "QyXinYuAttach", new string[] { "D799" }, qylx);
                            nodeJson = nodeJson + ",\"isSelect\":\"" + isSelectJson +
                                "\",\"isHide\":\"\"" +
                                ",\"remark\":\"" + remark +
                                "\",\"hyperlink\":\"" + xyLink +
                                "\"}";
                            break;
                        case "QyZiZhiList"://资质
                            // Qualification rows get only isSelect: no isHide, remark or link.
                            nodeJson = nodeJson + ",\"isSelect\":\"" + isSelectJson + "\"}";//资质选择后无附件
                            break;
                        default:
                            nodeJson += "}";
                            break;
                    }
                    // Rows are kept in source order, whether selected or not.
                    strList.Add(nodeJson);
                }
                rstJSON = "[" + String.Join(",", strList.ToArray()) + "]";
            }

            return rstJSON;
        }

        /// <summary>
        /// Finds the old row whose key value equals node's and reports that row's isSelect. When it
        /// was selected, the remark and the item-specific edited fields are copied into the
        /// parallel lists for GetJsonValueByType. The key is RowGuid by default, ZiZhiCode for
        /// qualifications, ROWGUID for licence and credit-score items, and ZZZSH for electronic
        /// qualifications. A node lacking the key matches the first old row that also lacks it,
        /// since both yield an empty string.
        /// </summary>
        private bool GetIsSelect(string itemName, XmlNode node, XmlNodeList oldValueNodeList, ref List<string> oldJsonType, ref List<string> oldJsonValue, out XmlNode oldJsonNode)
        {
            oldJsonNode = null;
            if (oldValueNodeList == null)
                return false;
            bool isSelect = false;
            string keyField = "RowGuid";
            if (itemName == "QyZiZhiList")
                keyField = "ZiZhiCode";
            else if (itemName == "UsccItem" || itemName == "DzxyfItem")
            {
                keyField = "ROWGUID";
            }
            else if (itemName == "dzQyzzItem")
            {
                keyField = "ZZZSH";
            }
            foreach (XmlNode oldRowNode in oldValueNodeList)//查询旧json选择的
            {
                if (GetSingleNodeText(node, keyField) == GetSingleNodeText(oldRowNode, keyField))//查到相同则取原isSelect、赋值类型值
                {
                    // oldJsonNode is set for any key match, selected or not, so GetIsZongjian and
                    // GetIsZhengshuSelect can still read that row.
                    oldJsonNode = oldRowNode;
                    string isSelectText = GetSingleNodeText(oldRowNode, "isSelect");
                    isSelect = isSelectText == "true" ? true : false;
                    if (isSelect)
                    {
                        oldJsonType.Add("remark");
                        oldJsonValue.Add(GetSingleNodeText(oldRowNode, "remark"));
                        switch (itemName)
                        {
                            case "QyYejiList":
                                oldJsonType.Add("TouziGuimo");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "TouziGuimo"));
                                oldJsonType.Add("xiangmuArea");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "xiangmuArea"));
                                oldJsonType.Add("fabaorenAddress");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "fabaorenAddress"));
                                oldJsonType.Add("fabaorenPhone");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "fabaorenPhone"));
                                oldJsonType.Add("KaiJungongDT");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "KaiJungongDT"));
                                oldJsonType.Add("MainWork");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "MainWork"));
                                oldJsonType.Add("xmQA");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "xmQA"));
                                oldJsonType.Add("XiangmuMiaoshu");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "XiangmuMiaoshu"));
                                oldJsonType.Add("XiangmuRemark");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "XiangmuRemark"));
                                break;
                            case "ZJListInfo":
                            case "JLListInfo":
                                oldJsonType.Add("ZJGangwei");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "ZJGangwei"));
                                oldJsonType.Add("ZhuceZhuanye");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "ZhuceZhuanye"));
                                oldJsonType.Add("selIndex");
                                oldJsonValue.Add(GetSingleNodeText(oldRowNode, "selIndex"));
                                break;

                            default:
                                break;
                        }
                    }
                    // Only the first old row with the same key counts.
                    break;
                }
            }

            return isSelect;
        }

        /// <summary>
        /// Looks up a saved field by name in the parallel lists filled by GetIsSelect. A missing
        /// name or an empty list gives an empty string.
        /// </summary>
        private string GetJsonValueByType(string type, List<string> oldJsonType, List<string> oldJsonValue)
        {
            if (oldJsonType == null || oldJsonType.Count == 0 || oldJsonValue == null || oldJsonValue.Count == 0)
                return "";
            int tIndex = oldJsonType.IndexOf(type);
            if (tIndex < 0)
                return "";
            return oldJsonValue[tIndex];
        }

        /// <summary>
        /// Reads the saved isZongjian flag from the old row GetIsSelect matched; false when there
        /// was no match.
        /// </summary>
        private bool GetIsZongjian(XmlNode node, XmlNode oldJsonNode)
        {
            if (oldJsonNode == null)
                return false;
            bool rtn = false;
            if (GetSingleNodeText(node, "RowGuid") == GetSingleNodeText(oldJsonNode, "RowGuid"))
            {
                string isZongjianText = GetSingleNodeText(oldJsonNode, "isZongjian");
                rtn = isZongjianText == "true" ? true : false;
            }
            return rtn;
        }

        /// <summary>
        /// Maps the source certificate list name to the output element name GetJianliJSON wrote. It
        /// then finds the first saved certificate with the same number and issue date and returns
        /// that certificate's isSelect.
        /// </summary>
        private bool GetIsZhengshuSelect(string zsType, XmlNode zsNode, XmlNode oldJsonNode)
        {
            if (oldJsonNode == null)
                return false;
            bool rtn = false;

            string zhengType = "";
            switch (zsType)
            {
                case "ZJJLZcInFoList":
                case "JLPZInFo":
                    zhengType = "JLZigeZS";
                    break;
                case "ZJZhiYeInFo":
                case "JLZhiYeInFo":
                    zhengType = "QTZhiYeInFo";
                    break;
                case "ZJGWInFoList":
                case "JLGWInFo":
                    zhengType = "GangweiZS";
                    break;
            }
            XmlNodeList oldValueNodeList = oldJsonNode.SelectNodes(zhengType);
            if (oldValueNodeList == null)
                return false;
            foreach (XmlNode oldZhengNode in oldValueNodeList)
            {
                if (GetSingleNodeText(zsNode, "ZhengNO") == GetSingleNodeText(oldZhengNode, "ZhengNO") &&
                    GetSingleNodeText(zsNode, "FaZhengDate") == GetSingleNodeText(oldZhengNode, "FaZhengDate"))
                {
                    //查到相同则取原isSelect、赋值类型值
                    string isSelectText = GetSingleNodeText(oldZhengNode, "isSelect");
                    rtn = isSelectText == "true" ? true : false;

                    break;
                }
            }

            return rtn;
        }

        /// <summary>
        /// 获取节点附件链接
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attachName"></param>
        /// <param name="type">记录名称以前2位区分类型</param>
        /// <returns></returns>
        private string getNodeLink(XmlNode node, string attachName, string[] types, string qylx)
        {
            // Builds a query string that groups attachment Row_IDs by the first two characters of
            // their file type, prefixed by the viewer page for the enterprise type. Prefixes from
            // types come first in the given order, followed by new prefixes found in the
            // attachments. Example: types C301, C401, C501 and attachments (C301, 7), (C302, 9),
            // (D101, 4) give C3=7,9&D1=4. C4 and C5 stay empty and are left out.
            XmlNodeList attachNodes = node.SelectNodes(attachName);
            // With no attachment elements there is no link at all, not even the viewer page
            // prefix.
            if (attachNodes == null || attachNodes.Count == 0)
                return "";
            List<string> typePrefixes = new List<string>();
            List<string> rowIdsByPrefix = new List<string>();
            string typePrefix;
            foreach (string type in types)
            {
                // Only the first two characters of each type matter, and a prefix is listed once
                // even when several types share it.
                typePrefix = type.Substring(0, 2);
                if (!typePrefixes.Contains(typePrefix))
                {
                    typePrefixes.Add(typePrefix);
                    rowIdsByPrefix.Add("");
                }
            }

            #region "分类汇总行号"
            //获取grid所有行的type
            string fileType;
            string rowId;
            foreach (XmlNode attachNode in attachNodes)
            {
                fileType = attachNode.SelectSingleNode("JSGC_FileType").InnerText;
                rowId = attachNode.SelectSingleNode("Row_ID").InnerText;
                // Every attachment is counted whether or not its exact type is listed; types only
                // decide which prefixes come first.
                if (Array.IndexOf<string>(types, fileType) < 0)
                {
                    typePrefix = fileType.Substring(0, 2);
                    if (typePrefixes.IndexOf(typePrefix) < 0)
                    {
                        typePrefixes.Add(typePrefix);
                        rowIdsByPrefix.Add("");
                    }
                }

                //汇总行号
                string key = fileType.Substring(0, 2);
                int index = typePrefixes.IndexOf(key);
                if (rowIdsByPrefix[index] != "")
                {
                    rowIdsByPrefix[index] += ",";
                }
                rowIdsByPrefix[index] += rowId;
            }
            #endregion

            //组合URL
            string links = "";
            // Prefixes with no attachments are dropped; the groups are joined with & in prefix
            // order.
            for (int i = 0; i < typePrefixes.Count; i++)
            {
                if (rowIdsByPrefix[i] == "")
                    continue;
                if (links != "")
                {
                    links += "&";
                }
                links += typePrefixes[i] + "=" + rowIdsByPrefix[i];
            }

            string showZiliaoPath = "";
            // Only the supervision and survey/design enterprise types get a viewer page. For any
            // other type the result is the bare query string.
            if (qylx == "监理企业")
                showZiliaoPath = Properties.Settings.Default.QyServiceUrl + "/JianLiWebservice/ShowZiLiao.aspx?";
            else if (qylx == "勘察检测" || qylx == "设计企业")//整合3个企业平台
                showZiliaoPath = Properties.Settings.Default.QyServiceUrl + "/SJKCEpointWebService/ShowZiLiao.aspx?";
            else if (qylx == "代建企业")
                showZiliaoPath = "";
            else if (qylx == "招标代理")
                showZiliaoPath = "";

            return showZiliaoPath + links;
        }

        #endregion

        #region 生成投标书文件
        /// <summary>
        /// Writes TB.xml in the project temp directory. The XiangMuInfo root carries the project
        /// attributes. It holds, in order, an empty JingJiBiao element, the BiaoShu element with
        /// signed file entries, the TBInfo rows and the TBExtInfo block. Values come from the
        /// name/value lists through CommonBLL.GetValue. The method returns false only when an old
        /// TB.xml cannot be removed.
        /// </summary>
        private bool generateTBXML(ArrayList arrName, ArrayList arrValue, ProjectModel model, string[] jldgFiles, Int64 handle, AxPDFReader axPDF)
        {
            XmlDocument pXmlDoc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = pXmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            pXmlDoc.AppendChild(xmldecl);

            //添加XiangmuInfo根结点
            XmlElement rootElt = pXmlDoc.CreateElement("", "XiangMuInfo", "");
            // Root attributes are looked up by their Chinese field names in the value lists.
            rootElt.SetAttribute("XiangMuMC", CommonBLL.GetValue(arrName, arrValue, "项目名称"));
            rootElt.SetAttribute("BiaoDuanBM", CommonBLL.GetValue(arrName, arrValue, "标段编号"));
            rootElt.SetAttribute("BiaoDuanMC", CommonBLL.GetValue(arrName, arrValue, "标段名称"));
            rootElt.SetAttribute("ZhaoBiaoDL", CommonBLL.GetValue(arrName, arrValue, "招标代理"));
            rootElt.SetAttribute("JianSheDW", CommonBLL.GetValue(arrName, arrValue, "招标人名称"));
            rootElt.SetAttribute("TBDW", CommonBLL.GetValue(arrName, arrValue, "投标人名称"));
            rootElt.SetAttribute("MachineKey", CommonBLL.getMachineKey());
            rootElt.SetAttribute("SoftWare", "示例");
            rootElt.SetAttribute("CheckNo", "江苏国泰新点软件有限公司约定");
            rootElt.SetAttribute("Version", "1.0");
            rootElt.SetAttribute("ZipContent", "1");
            pXmlDoc.AppendChild(rootElt);

            AddJingJiBiaoElement(pXmlDoc, rootElt, model);

            AddBiaoshuElement(pXmlDoc, rootElt, arrName, arrValue, model, jldgFiles, handle, axPDF);

            AddTBInfoElement(pXmlDoc, rootElt, arrName, arrValue);

            AddTBExtInfoElement(pXmlDoc, rootElt, arrName, arrValue);

            string fileName = model.TempDir + "\\TB.xml";
            // The old file is deleted and then checked again, so a file that is still present
            // produces a message and a false return.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            if (File.Exists(fileName))
            {
                MessageBox.Show("删除已存在投标文件出错，请联系客服解决！");
                return false;
            }
            else
            {
                //保存文件
                pXmlDoc.Save(fileName);
                return true;
            }
        }

        /// <summary>
        /// 添加标书节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="parentElement"></param>
        /// <param name="arrName"></param>
        /// <param name="arrValue"></param>
        /// <param name="model"></param>
        /// <param name="jldgFiles"></param>
        private void AddBiaoshuElement(XmlDocument pDoc, XmlElement parentElement, ArrayList arrName, ArrayList arrValue,
            ProjectModel model, string[] jldgFiles, Int64 handle, AxPDFReader axPDF)
        {
            // Normalizes the project creation time to yyyy-MM-ddTHH:mm:ss, falling back to now
            // when none is recorded. Convert.ToDateTime throws on a stored value it cannot parse.
            string gjdate = CommonBLL.GetValue(arrName, arrValue, "工程创建时间");
            if (string.IsNullOrEmpty(gjdate))
                gjdate = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            gjdate = Convert.ToDateTime(gjdate).ToString("yyyy-MM-ddTHH:mm:ss");
            string machinekey = CommonBLL.getMachineKey();

            string jia = CommonBLL.GetValue(arrName, arrValue, "小写人民币");
            string isJLDGHXDF = CommonBLL.GetValue(arrName, arrValue, "大纲文件是否采用横向打分");
            string tbrIsLht = CommonBLL.GetValue(arrName, arrValue, "投标人是否联合体");
            string tbdwCount = CommonBLL.GetValue(arrName, arrValue, "投标单位个数");
            // Without a recorded bidder count, a joint bid counts as 2 and a single bid as 1;
            // ValidateCustomPage uses the same fallback.
            if (tbdwCount == "")
            {
                if (tbrIsLht == "1")
                {
                    tbdwCount = "2";
                }
                else
                {
                    tbdwCount = "1";
                }
            }
            int zbCount = Convert.ToInt32(tbdwCount);
            string sfXycn = CommonBLL.GetValue(arrName, arrValue, "是否信用承诺");

            XmlElement biaoshuElement = pDoc.CreateElement("", "BiaoShu", "");
            biaoshuElement.SetAttribute("CreatBiaoShuDate", gjdate);
            // EndBiaoShuDate is the moment this XML is built.
            biaoshuElement.SetAttribute("EndBiaoShuDate", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            biaoshuElement.SetAttribute("DogNum", machinekey);

            // JiaoYanNumber is the MD5 of bid price, machine key and normalized creation time,
            // concatenated in that order, so a change in any of them changes it.
            string jiaoYanSource = jia + machinekey + gjdate;
            biaoshuElement.SetAttribute("JiaoYanNumber", CommonBLL.StringMD5Value(jiaoYanSource));
            biaoshuElement.SetAttribute("CreateGuid", CommonBLL.GetValue(arrName, arrValue, "工程Guid"));

            getTBNetFileInfoElement(pDoc, biaoshuElement, arrName, arrValue);

            getTBFilesInfoElement(pDoc, biaoshuElement,
                model, tbrIsLht, isJLDGHXDF, handle, axPDF, sfXycn);

            // Sets the technical-section list to one entry: display name and relative PDF path
            // joined by a form feed, the separator getTBFilesTechElement splits on.
            jldgFiles = new string[] { "全过程工程咨询服务实施方案" + "\f" + "BiaoShu\\全过程工程咨询服务实施方案.pdf" };
            getTBFilesTechElement(pDoc, biaoshuElement, model, jldgFiles, handle, axPDF);

            // CheckContent is appended last in BiaoShu; ValidateTBXml suppresses the XSD messages
            // about its position.
            getCheckContentElement(pDoc, biaoshuElement);

            parentElement.AppendChild(biaoshuElement);
        }

        private void AddJingJiBiaoElement(XmlDocument pDoc, XmlElement parentElement, ProjectModel model)
        {
            XmlElement jjbElement = pDoc.CreateElement("", "JingJiBiao", "");
            parentElement.AppendChild(jjbElement);
        }

        private void getTBNetFileInfoElement(XmlDocument pDoc, XmlElement parentElement, ArrayList arrName, ArrayList arrValue)
        {
            // Holds one TBDWInfo with the bidder's name and Guid from the value lists.
            XmlElement tbNetFilesInfoElement = pDoc.CreateElement("", "TBNetFileInfo", "");

            //添加投标人信息
            XmlElement tbdwElement = pDoc.CreateElement("", "TBDWInfo", "");
            tbdwElement.SetAttribute("DWName", CommonBLL.GetValue(arrName, arrValue, "投标人名称"));
            tbdwElement.SetAttribute("DWGuid", CommonBLL.GetValue(arrName, arrValue, "投标人Guid"));
            tbNetFilesInfoElement.AppendChild(tbdwElement);

            parentElement.AppendChild(tbNetFilesInfoElement);
        }

        private void getTBNetFileMX(XmlDocument pDoc, XmlElement parentElement, XmlNodeList attachNodes)
        {
            // Writes one TBNetFileMX per attachment, with Xh numbered from 1. Each has a single
            // TBScanFileMX child pointing at the file's Row_ID and Guid.
            if (attachNodes == null || attachNodes.Count == 0)
                return;

            int seq = 1;
            foreach (XmlNode attachNode in attachNodes)
            {
                XmlElement tbNetFilesMX = pDoc.CreateElement("", "TBNetFileMX", "");
                tbNetFilesMX.SetAttribute("Xh", seq.ToString());
                tbNetFilesMX.SetAttribute("ZLMC", GetSingleNodeText(attachNode, "FileName"));
                tbNetFilesMX.SetAttribute("ZLLX", GetSingleNodeText(attachNode, "JSGC_FileType"));
                tbNetFilesMX.SetAttribute("ZLYXQ", GetSingleNodeText(attachNode, "OperateDate"));
                XmlElement scanFileMX = pDoc.CreateElement("", "TBScanFileMX", "");
                scanFileMX.SetAttribute("Xh", "1");
                scanFileMX.SetAttribute("FileID", GetSingleNodeText(attachNode, "Row_ID"));
                scanFileMX.SetAttribute("FileGuid", GetSingleNodeText(attachNode, "FileGuid"));
                tbNetFilesMX.AppendChild(scanFileMX);
                parentElement.AppendChild(tbNetFilesMX);

                seq++;
            }
        }

        /// <summary>
        /// 添加投标文件节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="parentElement"></param>
        /// <param name="handle"></param>
        /// <param name="axPDF"></param>
        public void getTBFilesInfoElement(XmlDocument pDoc, XmlElement parentElement, ProjectModel model,
            string tbrIsLht, string isJLDGHXDF, Int64 handle, AxPDFReader axPDF, string sfXycn)
        {
            #region "投标文件封面"
            // Three parallel lists describe the fixed chapters. Xh is the sequence number, the
            // file name doubles as the PDF name under BiaoShu, and the type code feeds TBFileLx
            // and FileCatalog. Xh and type code match up to 9 and then differ by one: Xh 10 has
            // type 11, so its FileCatalog is 1.11.
            List<string> xhList = new List<string>();
            List<string> fileNameList = new List<string>();
            List<string> typeList = new List<string>();
            xhList.Add("0");
            fileNameList.Add("投标文件封面");
            typeList.Add("0");

            xhList.Add("1");
            fileNameList.Add("投标函及投标函附录");
            typeList.Add("1");

            xhList.Add("2");
            fileNameList.Add("法定代表人身份证明");
            typeList.Add("2");

            xhList.Add("3");
            fileNameList.Add("授权委托书");
            typeList.Add("3");

            //投标人是联合体的需要添加上联合体协议书章节
            if (tbrIsLht == "1")
            {
                // Xh 4 exists only for a joint bid, so a single bid's sequence goes from 3 to 5.
                xhList.Add("4");
                fileNameList.Add("联合体协议书");
                typeList.Add("4");
            }

            xhList.Add("5");
            fileNameList.Add("投标保证金");
            typeList.Add("5");

            xhList.Add("6");
            fileNameList.Add("投标人基本情况表");
            typeList.Add("6");

            xhList.Add("7");
            fileNameList.Add("全过程工程咨询服务机构人员表");
            typeList.Add("7");

            xhList.Add("8");
            fileNameList.Add("业绩资料表");
            typeList.Add("8");

            xhList.Add("9");
            fileNameList.Add("荣誉、信用等级资料表");
            typeList.Add("9");

            xhList.Add("10");
            fileNameList.Add("拟分包计划表");
            typeList.Add("11");

            xhList.Add("11");
            fileNameList.Add("其他资料");
            typeList.Add("12");

            // The credit-commitment letter is listed only when the commitment value is exactly 是.
            if (sfXycn == "是")
            {
                xhList.Add("12");
                fileNameList.Add("投标减免缴纳投标保证金信用承诺书");
                typeList.Add("13");
            }

            // The signing agent and certificate are fetched once and reused for every chapter
            // file.
            CryptoKitLib.CryptoAgent Sc = UsbKeyBLL.GetSignSC(handle);
            string cert = UsbKeyBLL.GetSignCertContent(Sc);
            for (int i = 0; i < xhList.Count; i++)
            {
                string filename = fileNameList[i] + ".pdf";
                string strPdfPath = Path.Combine(model.TempDir + "\\BiaoShu", filename);
                // A chapter PDF that was never generated is skipped with no entry. One that exists
                // but fails PDFHelper's check shows a message and throws, aborting the whole XML
                // build.
                if (!File.Exists(strPdfPath))
                {
                    continue;
                }
                else
                {
                    if (!PDFHelper.IsPdfFileOk(axPDF, strPdfPath))
                    {
                        MessageBox.Show("验证PDF文件【" + Path.GetFileName(strPdfPath) + "】出现错误，请联系软件客服人员解决！");
                        throw new Exception("验证PDF文件出错！");
                    }
                }

                XmlElement tbFilesElt = pDoc.CreateElement("", "TBFiles", "");
                tbFilesElt.SetAttribute("Xh", xhList[i]);
                tbFilesElt.SetAttribute("FileName", fileNameList[i]);
                tbFilesElt.SetAttribute("TenderName", filename);
                tbFilesElt.SetAttribute("TBFileLx", typeList[i]);
                tbFilesElt.SetAttribute("FileType", "1");
                tbFilesElt.SetAttribute("FileCatalog", "1" + "." + typeList[i]);
                // Each entry carries the USB-key signature of the PDF, the signing certificate and
                // a SHA1 hash of the file bytes, so any change to the PDF afterwards changes the
                // hash.
                tbFilesElt.SetAttribute("FileSignature", UsbKeyBLL.GetFileSignature(strPdfPath, Sc, cert));
                tbFilesElt.SetAttribute("PbSignatureKey", cert);
                tbFilesElt.SetAttribute("Ehash", CommonBLL.GetFileSHA1Hash(strPdfPath));

                parentElement.AppendChild(tbFilesElt);
            }
            #endregion
        }

        /// <summary>
        /// 添加技术标节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="parentElement"></param>
        /// <param name="model"></param>
        /// <param name="jldgFiles"></param>
        /// <param name="handle"></param>
        /// <param name="axPDF"></param>
        private void getTBFilesTechElement(XmlDocument pDoc, XmlElement parentElement, ProjectModel model, string[] jldgFiles,
            Int64 handle, AxPDFReader axPDF)
        {
            // Entries have the form display name, form feed, relative path. Xh counts only files
            // that exist, so if the first file is missing the next one gets Xh 1. TBFileLx is
            // fixed at 10, a code the chapter list does not use.
            int jsbSum = 0;
            if (jldgFiles == null || jldgFiles.Length == 0)
                return;
            CryptoKitLib.CryptoAgent Sc = UsbKeyBLL.GetSignSC(handle);
            string cert = UsbKeyBLL.GetSignCertContent(Sc);
            for (int i = 0; i < jldgFiles.Length; i++)
            {
                string[] jldgArr = jldgFiles[i].Split((char)12);
                string strPdfPath = Path.Combine(model.TempDir, jldgArr[1]);

                if (!File.Exists(strPdfPath))
                {
                    continue;
                }
                else
                {
                    if (!PDFHelper.IsPdfFileOk(axPDF, strPdfPath))
                    {
                        MessageBox.Show("验证PDF文件【" + Path.GetFileName(strPdfPath) + "】出现错误，请联系软件客服人员解决！");
                        throw new Exception("验证PDF文件出错！");
                    }
                    jsbSum++;

                    string jldgFilesName = CommonBLL.GetRealFileName(jldgArr[0]);
                    // TenderName is the relative path with its BiaoShu\ prefix removed.
                    string tenderName = jldgArr[1].Replace("BiaoShu\\", "");

                    XmlElement tbFilesTech = pDoc.CreateElement("", "TBFilesTech", "");
                    tbFilesTech.SetAttribute("Xh", jsbSum.ToString());
                    tbFilesTech.SetAttribute("FileName", jldgFilesName);
                    tbFilesTech.SetAttribute("TBFileLx", "10");
                    tbFilesTech.SetAttribute("FileType", "1");
                    tbFilesTech.SetAttribute("FileSignature", UsbKeyBLL.GetFileSignature(strPdfPath, Sc, cert));
                    tbFilesTech.SetAttribute("PbSignatureKey", cert);
                    tbFilesTech.SetAttribute("FileCatalog", "1.01");
                    tbFilesTech.SetAttribute("Ehash", CommonBLL.GetFileSHA1Hash(strPdfPath));
                    tbFilesTech.SetAttribute("TenderName", tenderName);
                    parentElement.AppendChild(tbFilesTech);
                }
            }
        }

        /// <summary>
        /// 添加投标检查信息
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="parentElement"></param>
        public void getCheckContentElement(XmlDocument pDoc, XmlElement parentElement)
        {
            XmlElement tbCheckContent = pDoc.CreateElement("", "CheckContent", "");
            parentElement.AppendChild(tbCheckContent);
        }

        /// <summary>
        /// 添加业绩情况节点
        /// </summary>
        /// <param name="pDoc"></param>
        /// <param name="parentElement"></param>
        /// <param name="yjJSON"></param>
        private void getYJQK(XmlDocument pDoc, XmlElement parentElement, String yjJSON)
        {
            // Turns a saved performance JSON array into YJQK elements for selected rows only, each
            // with its attachments as XMZL children. Empty JSON, a missing root or no rows add
            // nothing.
            if (string.IsNullOrEmpty(yjJSON))
                return;
            // DeserializeTBSelectedRow names each row element Rows, which is what the query below
            // selects.
            XmlDocument doc = DeserializeTBSelectedRow(yjJSON);
            XmlNode root = doc.DocumentElement;
            if (root == null)
                return;

            XmlNodeList rowNodeList = root.SelectNodes("Rows");
            if (rowNodeList == null || rowNodeList.Count == 0)
                return;

            string isSelect;
            XmlElement yjElt;
            foreach (XmlNode rowNode in rowNodeList)
            {
                isSelect = GetSingleNodeText(rowNode, "isSelect");
                if (isSelect != "true")
                    continue;
                yjElt = pDoc.CreateElement("", "YJQK", "");
                yjElt.SetAttribute("YeJiGuid", GetSingleNodeText(rowNode, "RowGuid"));
                yjElt.SetAttribute("XMMC", GetSingleNodeText(rowNode, "BiaoDuanName"));
                yjElt.SetAttribute("PMName", GetSingleNodeText(rowNode, "PName"));

                getYJQKAttach(pDoc, yjElt, rowNode.SelectNodes("QyYeJiAttach"));

                parentElement.AppendChild(yjElt);
            }
        }

        /// <summary>
        /// 添加业绩情况附件信息
        /// </summary>
        /// <param name="attachNodes"></param>
        private void getYJQKAttach(XmlDocument pDoc, XmlElement parentElement, XmlNodeList attachNodes)
        {
            // ZLMC takes the attachment's type code, not its file name. Each file Guid goes on a
            // nested Guid element.
            if (attachNodes == null || attachNodes.Count == 0) return;

            foreach (XmlNode attachNode in attachNodes)
            {
                XmlElement xmzlElt = pDoc.CreateElement("", "XMZL", "");
                xmzlElt.SetAttribute("ZLMC", GetSingleNodeText(attachNode, "JSGC_FileType"));
                xmzlElt.SetAttribute("ZLYXQ", GetSingleNodeText(attachNode, "OperateDate"));

                XmlElement urlElt = pDoc.CreateElement("", "Guid", "");
                urlElt.SetAttribute("Guid", GetSingleNodeText(attachNode, "FileGuid"));
                xmzlElt.AppendChild(urlElt);

                parentElement.AppendChild(xmzlElt);
            }
        }

        /// <summary>
        /// 添加投标基本信息
        /// </summary>
        /// <param name="parentElement"></param>
        public void AddTBInfoElement(XmlDocument pDoc, XmlElement parentElement, ArrayList arrName, ArrayList arrValue)
        {
            // Writes eight TBInfo rows numbered 1 to 8, each with a display key, a value from the
            // lists, a unit text and a short KeyType code.
            XmlElement element;
            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "1");
            element.SetAttribute("Key", "投标总价");
            element.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "小写人民币"));
            element.SetAttribute("KeyExt", "元");
            element.SetAttribute("KeyType", "Tbzj");
            parentElement.AppendChild(element);

            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "2");
            element.SetAttribute("Key", "保证金");
            element.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "保证金"));
            element.SetAttribute("KeyExt", "元");
            element.SetAttribute("KeyType", "Bzj");
            parentElement.AppendChild(element);

            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "3");
            element.SetAttribute("Key", "服务期");
            element.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "全过程工程咨询服务期"));
            element.SetAttribute("KeyExt", "天");
            element.SetAttribute("KeyType", "Fwq");
            parentElement.AppendChild(element);

            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "4");
            element.SetAttribute("Key", "项目总负责人");
            element.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "项目总负责人姓名"));
            element.SetAttribute("KeyExt", "");
            element.SetAttribute("KeyType", "Pm");
            parentElement.AppendChild(element);

            // The legal representative and agent names are joined with 、 when an agent is given:
            // names A and B give A、B; with no agent only A is written.
            string fr = CommonBLL.GetValue(arrName, arrValue, "法人姓名");
            string db = CommonBLL.GetValue(arrName, arrValue, "代理人姓名");
            if (!string.IsNullOrEmpty(db))
            {
                fr = fr + "、" + db;
            }
            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "5");
            element.SetAttribute("Key", "法定代表人、授权委托人");
            element.SetAttribute("Value", fr);
            element.SetAttribute("KeyExt", "");
            element.SetAttribute("KeyType", "Fr");
            parentElement.AppendChild(element);

            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "6");
            element.SetAttribute("Key", "保证金缴纳方式");
            element.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "保证金缴纳方式"));
            element.SetAttribute("KeyExt", "");
            element.SetAttribute("KeyType", "bzjjnfs");
            parentElement.AppendChild(element);


            string is_xycn = CommonBLL.GetValue(arrName, arrValue, "是否信用承诺");
            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "7");
            element.SetAttribute("Key", "信用承诺");
            element.SetAttribute("Value", is_xycn);
            element.SetAttribute("KeyExt", "");
            element.SetAttribute("KeyType", "xycn");
            parentElement.AppendChild(element);

            string bhlx = CommonBLL.GetValue(arrName, arrValue, "保函类型");
            element = pDoc.CreateElement("", "TBInfo", "");
            element.SetAttribute("Xh", "8");
            element.SetAttribute("Key", "保函类型");
            element.SetAttribute("Value", bhlx);
            element.SetAttribute("KeyExt", "");
            element.SetAttribute("KeyType", "bhlx");
            parentElement.AppendChild(element);
        }

        /// <summary>
        /// 添加投标扩展信息
        /// </summary>
        /// <param name="parentElement"></param>
        public void AddTBExtInfoElement(XmlDocument pDoc, XmlElement parentElement, ArrayList arrName, ArrayList arrValue)
        {
            // Writes two TBExtInfoMX rows inside one TBExtInfo: the tender method and the
            // qualification review method, both stored by AddZBExValue.
            XmlElement extInfoElt = pDoc.CreateElement("", "TBExtInfo", "");
            XmlElement tbInfoElt = pDoc.CreateElement("", "TBExtInfoMX", "");
            tbInfoElt.SetAttribute("Xh", "1");
            tbInfoElt.SetAttribute("Key", "招标方式");
            tbInfoElt.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "招标方式"));
            tbInfoElt.SetAttribute("KeyExt", "");
            tbInfoElt.SetAttribute("KeyType", "zbfs");
            extInfoElt.AppendChild(tbInfoElt);

            tbInfoElt = pDoc.CreateElement("", "TBExtInfoMX", "");
            tbInfoElt.SetAttribute("Xh", "2");
            tbInfoElt.SetAttribute("Key", "资格审查方式");
            tbInfoElt.SetAttribute("Value", CommonBLL.GetValue(arrName, arrValue, "资格审查方式"));
            tbInfoElt.SetAttribute("KeyExt", "");
            tbInfoElt.SetAttribute("KeyType", "zgscfs");
            extInfoElt.AppendChild(tbInfoElt);

            parentElement.AppendChild(extInfoElt);
        }
        #endregion

        #region 检查投标书文件
        /// <summary>
        /// 投标文件生成后验证工作
        /// </summary>
        /// <param name="arrName"></param>
        /// <param name="arrValue"></param>
        /// <param name="model"></param>
        /// <param name="jldgFiles"></param>
        /// <param name="handle"></param>
        /// <param name="axPDF"></param>
        /// <returns></returns>
        public string ValidateTBXml(ArrayList arrName, ArrayList arrValue,
            ProjectModel model, string[] jldgFiles, Int64 handle, AxPDFReader axPDF)
        {
            // Regenerates TB.xml and validates it against the XSD from FileBLL. Returns the
            // remaining messages joined by new lines, or an empty string when the file is valid.
            // Exceptions from generation, such as a failed PDF check, propagate to the caller.
            System.GC.Collect();
            string strError = "";

            bool xmlGenerated = generateTBXML(arrName, arrValue, model, jldgFiles, handle, axPDF);

            if (!xmlGenerated)
            {
                strError = "生成投标文件失败！";
            }
            else
            {
                XSDValidate validate = new XSDValidate();
                validate.xmlURL = Path.Combine(model.TempDir, "TB.xml");
                validate.xsdURL = FileBLL.GetTBXsdPath();
                ArrayList validationErrors = validate.ECSValueValidation();
                if (validationErrors != null)
                {
                    for (int i = 0; i < validationErrors.Count; i++)
                    {
                        string tmpErr = validationErrors[i].ToString();
                        // These validator messages about CheckContent's position are ignored by
                        // exact full text, so a differently worded message about it would still be
                        // reported.
                        if (tmpErr == "元素 “BiaoShu” 的子元素 “CheckContent” 无效。应为可能元素的列表: “TBNetFileInfo”。")
                        {
                            continue;
                        }
                        if (tmpErr == "元素 “BiaoShu” 的子元素 “CheckContent” 无效。应为可能元素的列表: “TBFiles”。")
                        {
                            continue;
                        }
                        // Messages naming TBYeJiInfos are dropped, as long as the name appears
                        // after position 0.
                        if (tmpErr.IndexOf("TBYeJiInfos") > 0)
                        {
                            continue;
                        }
                        if (!string.IsNullOrEmpty(strError))
                            strError += Environment.NewLine;
                        strError += validationErrors[i].ToString();
                    }
                }
            }

            return strError;
        }

        /// <summary>
        /// True for envelope version 5.0, or for any other version whose file date is after a fixed
        /// cutoff moment. An empty date keeps it false, and a date that cannot be parsed throws.
        /// </summary>
        private bool IsNewZBVersion(string zbxfVersion, string strZBFileDate)
        {
            bool isNewZBVersion = zbxfVersion == "5.0";
            if (!isNewZBVersion)
            {
                if (strZBFileDate != "")
                {
                    DateTime ZBFileDate = Convert.ToDateTime(strZBFileDate);
                    DateTime FbDate = new DateTime(2018, 11, 20, 23, 59, 59);
                    if (ZBFileDate > FbDate)
                        isNewZBVersion = true;
                }
            }

            return isNewZBVersion;
        }
        #endregion

        #region 生成投标文件
        /// <summary>
        /// 生成投标文件
        /// </summary>
        /// <param name="arrName"></param>
        /// <param name="arrValue"></param>
        /// <param name="model"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        public bool generateTBFileNew(ArrayList arrName, ArrayList arrValue, ProjectModel model,
            Int64 handle)
        {
            // Produces the encrypted bid file next to the project. Steps: machine-key check, USB
            // certificates, a zip of the temp directory's TB.xml and PDFs, symmetric encryption
            // with an envelope for the key, then an XML file holding the ciphertext, signatures
            // and public keys. ValidTbFile decrypts it again before the plain zip is copied to a
            // .QGCNNTF companion and removed. User refusals return false; oversize input and
            // encryption failures throw.
            System.GC.Collect();
            string strMachineKey = CommonBLL.getMachineKey();
            // A key made of just the two separators has all three parts empty, so generation stops
            // outright.
            if (strMachineKey == "@@")
            {
                MessageBox.Show("未获取到机器码，生成失败！请关闭杀毒软件，以管理员权限运行本程序，或更换电脑重新生成，如有疑问请联系客服。");
                return false;
            }
            string uploadPath = model.TempDir;

            bool hasMac = true;
            bool hasSerialNo = true;
            bool hasCpuId = true;
            string strInvalidKeys = "";

            // The machine key holds MAC, disk serial and CPU id separated by @, and each empty
            // part is recorded. Example: AA@@CC lacks only the disk serial, so the prompt shows
            // 正常，但未取得硬盘ID。 before asking whether to continue.
            string[] keys = strMachineKey.Split('@');
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == "")
                {
                    if (i == 0)
                    {
                        hasMac = false;
                        strInvalidKeys += "未取得MAC；";
                    }
                    else if (i == 1)
                    {
                        hasSerialNo = false;
                        strInvalidKeys += "未取得硬盘ID；";
                    }
                    else if (i == 2)
                    {
                        hasCpuId = false;
                        strInvalidKeys += "未取得CpuID；";
                    }
                }
            }
            DialogResult dr;
            if (!string.IsNullOrEmpty(strInvalidKeys))
            {
                // Combinations not named here, such as only the CPU id missing, keep the
                // accumulated 未取得…； text as the prompt.
                if (!hasMac && !hasSerialNo)
                {
                    strInvalidKeys = "未取得MAC和硬盘ID,存在重大风险。";
                }
                else if (!hasMac && hasSerialNo && hasCpuId)
                {
                    strInvalidKeys = "未取得MAC,存在风险。";
                }
                else if (hasMac && hasCpuId && !hasSerialNo)
                {
                    strInvalidKeys = "正常，但未取得硬盘ID。";
                }

                dr = MessageBox.Show(strInvalidKeys + "是否继续生成？", "获取机器码", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    return false;
                }
            }

            CryptoAgent Sc = null;
            CryptoAgent enCryptSc = null;
            string cert = "";
            try
            {
                // Failing to read either certificate from the key ends generation with a message.
                Sc = UsbKeyBLL.GetSignSC(handle);
                cert = UsbKeyBLL.GetSignCertContent(Sc);
                enCryptSc = UsbKeyBLL.GetEnCryptSC(handle);
            }
            catch
            {
                MessageBox.Show("获取加密锁证书失败，请确认是否插入正确的加密锁！");
                return false;
            }

            // The signing certificate is read again here so it can be compared with the encryption
            // certificate and stored as TBRPublicKey.
            string signCert = UsbKeyBLL.GetSignCertContent(Sc);
            string enCryptCert = UsbKeyBLL.GetEnCryptCertContent(enCryptSc);

            // Identical signing and encryption certificates only trigger a warning, which the user
            // can dismiss to continue.
            if (signCert == enCryptCert)
            {
                dr = MessageBox.Show("当前获取到的加密证书与签名证书相同，可能会导致开标现场解密失败而无法开标，请联系示例软件客服，确认CA锁中证书是否正常，加密锁驱动版本是否安装正确！是否继续生成？", "证书验证提醒", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    return false;
                }
            }


            //压缩投标文件包返回文件名
            string strDTBZZip = uploadPath + "\\tb.zip";
            // tb.zip is built in the temp directory from TB.xml plus everything under BiaoShu and
            // JingJiBiao. ValidTbFile later compares its hash with the decrypted copy.
            if (!zipTBFile(uploadPath, model.ProjectDir, strDTBZZip))
                return false;

            //拼接投标文件路径
            string tbFileExt = "QGCNTF";
            // The output is named after the section name with extension QGCNTF inside ProjectDir.
            // Path.GetFileName drops any directory part the section name would add; for example,
            // ProjectDir D:\bids and section Lot1 give D:\bids\Lot1.QGCNTF.
            string strProjectSavePath = model.ProjectDir + "\\" + CommonBLL.GetValue(arrName, arrValue, "标段名称") + "." + tbFileExt;
            strProjectSavePath = Path.Combine(model.ProjectDir, Path.GetFileName(strProjectSavePath));
            if (File.Exists(strProjectSavePath))
                File.Delete(strProjectSavePath);

            // The old file was deleted above, so the append-mode writer starts an empty file. The
            // XML is written as raw text pieces, not through an XmlWriter.
            StreamWriter writer = new StreamWriter(strProjectSavePath, true);

            // Elements are written in a fixed order: Guid, check value, operator number and record
            // flag; then the ciphertext; then signature, public keys, envelope, section details,
            // creation time, machine key, version, Ehash, software name and an empty CheckNo.
            WriteXmlData(writer, "<?xml version=\"1.0\" encoding=\"utf-8\"?><TBFile>");

            WriteXmlData(writer, "UseZBFileGuid", CommonBLL.GetValue(arrName, arrValue, "招标Guid"));

            string createDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // FileGLGuid is the MD5 of bid price, machine key and creation time; the same time is
            // written later as CreateData.
            string jyzSource = CommonBLL.GetValue(arrName, arrValue, "小写人民币") + strMachineKey + createDate;
            string strJyms = CommonBLL.StringMD5Value(jyzSource);
            WriteXmlData(writer, "FileGLGuid", strJyms);
            WriteXmlData(writer, "UserIdentifier", UsbKeyBLL.GetSelCertOperNo());
            WriteXmlData(writer, "IsRecordDisk", "1");

            string zbPublicKey = CommonBLL.GetValue(arrName, arrValue, "招标人公钥");
            string strDE = "";
            String dtbzzFilePath = strDTBZZip;
            // Encrypts tb.zip into tb.zip.enc beside it, because the projectDir argument here is
            // the temp directory. strDE receives the agent's result string, which ValidTbFile
            // compares against.
            String digitalEnvelope = RSAEncrypt(dtbzzFilePath, uploadPath, handle, out strDE);//加密文件
            dtbzzFilePath = dtbzzFilePath + ".enc";

            //生成加密后投标文件的Hash
            string ehash = CommonBLL.WriteEstring(writer, dtbzzFilePath, enCryptSc);

            // The signature covers the plain zip, not the ciphertext, and is stored as
            // TBFileDigitalSignal.
            string filehash = UsbKeyBLL.GetFileSignature(strDTBZZip, Sc, cert);
            //写入文件基本信息
            WriteXmlData(writer, "TBFileDigitalSignal", filehash);
            WriteXmlData(writer, "ZBREncryptPublicKey", zbPublicKey);
            // Both public certificates are stored. ValidTbFile reads TBREncryptPublicKey back and
            // compares it with the inserted key.
            WriteXmlData(writer, "TBRPublicKey", signCert);
            WriteXmlData(writer, "TBREncryptPublicKey", enCryptCert);

            WriteXmlData(writer, "DigitalEnvelope", digitalEnvelope);
            WriteXmlData(writer, "BiaoDuanNo", CommonBLL.GetValue(arrName, arrValue, "标段编号"));
            WriteXmlData(writer, "BiaoDuanName", CommonBLL.GetValue(arrName, arrValue, "标段名称"));
            WriteXmlData(writer, "UnitName", UsbKeyBLL.GetCertUnitName(handle));
            WriteXmlData(writer, "CreateData", createDate);
            WriteXmlData(writer, "MachineKey", strMachineKey);
            WriteXmlData(writer, "Version", "1.0");
            WriteXmlData(writer, "Ehash", ehash);
            WriteXmlData(writer, "SoftName", "示例");
            WriteXmlData(writer, "<CheckNo/>");
            WriteXmlData(writer, "</TBFile>");

            // Flush and Close must happen before ValidTbFile reads the file back with
            // XmlTextReader.
            writer.Flush();
            writer.Close();

            // The finished file must decrypt back to the same zip before the plain copy is
            // produced.
            if (!ValidTbFile(strDTBZZip, strProjectSavePath, uploadPath, strDE, handle))
            {
                MessageBox.Show("验证加密后的投标文件失败，请重新生成投标文件！");
                return false;
            }
            else
            {
                // tb.zip is checked with a size limit argument of 200; exceeding it throws.
                if (CommonBLL.IsFileOutofSize(strDTBZZip, 200))
                {
                    throw new Exception("加密后的投标文件不能超过200M，请检查！");
                }
                // The plain zip is copied to a file with the same base name and extension QGCNNTF,
                // replacing an older copy, and then removed from the temp directory. Example:
                // D:\bids\Lot1.QGCNTF gets D:\bids\Lot1.QGCNNTF.
                string dtbPath = strProjectSavePath.Substring(0, strProjectSavePath.LastIndexOf("." + tbFileExt)) + ".QGCNNTF";
                if (File.Exists(dtbPath)) File.Delete(dtbPath);
                File.Copy(strDTBZZip, dtbPath);
                if (File.Exists(strDTBZZip))
                {
                    File.Delete(strDTBZZip);
                }
                return true;
            }
        }

        /// <summary>
        /// 生成投标保函文件方法
        /// </summary>
        /// <param name="arrName"></param>
        /// <param name="arrValue"></param>
        /// <param name="model"></param>
        /// <param name="strPswd"></param>
        /// <param name="m_strMachineKey"></param>
        /// <param name="strNTFSavePath"></param>
        /// <param name="strUJNTFName"></param>
        /// <param name="signSc"></param>
        /// <param name="cert"></param>
        /// <param name="enCryptSc"></param>
        /// <param name="ntfEHash"></param>
        /// <param name="handle"></param>
        /// <param name="strTBFileGuid"></param>
        /// <returns></returns>
        private bool generateTBBZWJ(ArrayList arrName, ArrayList arrValue, ProjectModel model, string strPswd,
            string m_strMachineKey, string strNTFSavePath, string strUJNTFName, CryptoAgent signSc, string cert,
            CryptoAgent enCryptSc, string ntfEHash, Int64 handle, string strTBFileGuid)
        {
            // Writes a .JBZTF guarantee file for the section. The unencrypted file is
            // 3DES-encrypted with a password through EpointCaDotNet, its signature and several
            // hashes are recorded, and ValidTbbzFile then checks the result. Returns false only
            // when that check fails.
            System.GC.Collect();
            string bdmc = CommonBLL.GetValue(arrName, arrValue, "标段名称");

            //拼接NTF结果文件路径
            string convertExtend = ".JBZTF";
            string strProjectSavePath = model.ProjectDir + "\\" + bdmc + convertExtend;
            strProjectSavePath = Path.Combine(model.ProjectDir, Path.GetFileName(strProjectSavePath));
            if (File.Exists(strProjectSavePath))
                File.Delete(strProjectSavePath);

            StreamWriter writer = new StreamWriter(strProjectSavePath, true);

            WriteXmlData(writer, "<?xml version=\"1.0\"?><TBFile>");
            WriteXmlData(writer, "UseZBFileGuid", CommonBLL.GetValue(arrName, arrValue, "招标Guid"));
            WriteXmlData(writer, "TBFileGuid", strTBFileGuid);

            string encFilePath = RSAEncryptByEpointCa(strUJNTFName, strPswd);
            //写入加密后的待结果文件Hash值
            string ehash = CommonBLL.WriteTbbzEstring(writer, encFilePath, enCryptSc);

            string fileSignature, fileSignatureHash;
            fileSignature = UsbKeyBLL.GetFileSignature(strUJNTFName, signSc, cert);
            WriteXmlData(writer, "TBFileDigitalSignal", fileSignature);
            // The signature text is hashed with the encryption agent and stored next to the
            // signature.
            fileSignatureHash = enCryptSc.CalculateDataHash(fileSignature);
            WriteXmlData(writer, "ETBFileDigitalSignalHash", fileSignatureHash);

            WriteXmlData(writer, "CreateData", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            WriteXmlData(writer, "MachineKey", m_strMachineKey);
            WriteXmlData(writer, "Version", "3.0");
            WriteXmlData(writer, "Ehash", ehash);

            // Orghash joins, in this order and separated by ★★★: the hash of the password, the
            // hash of the unencrypted file and the supplied NTF hash.
            string tmpOrghash = enCryptSc.CalculateDataHash(strPswd) + "★★★" + enCryptSc.CalculateFileHash(strUJNTFName) + "★★★" + ntfEHash;
            WriteXmlData(writer, "Orghash", tmpOrghash);
            WriteXmlData(writer, "SoftName", "示例");
            WriteXmlData(writer, "SoftVersion", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            WriteXmlData(writer, "</TBFile>");

            writer.Flush();
            writer.Close();

            if (!ValidTbbzFile(strProjectSavePath, strUJNTFName, strPswd, handle))
            {
                MessageBox.Show("验证加密后的投标保障文件失败，请重新生成投标文件！");
                return false;
            }
            return true;
        }

        private bool ValidTbbzFile(string tbbzFileName, string strUJNTFName, string strPswd, Int64 handle)
        {
            System.GC.Collect();

            // Decrypts the written .JBZTF file with the password into a .temp file beside the
            // unencrypted source. It passes only if the decrypted hash equals the source's hash.
            // The temp file is removed either way.
            string UJftemp = strUJNTFName + ".temp";

            EpointCaDotNet.ComFunction comFunc = new ComFunction();
            bool result = comFunc.DecryptFile_3DES(tbbzFileName, UJftemp, strPswd);
            if (result)
            {
                CryptoAgent enCryptSc = UsbKeyBLL.GetEnCryptSC(handle);
                if (enCryptSc.CalculateFileHash(UJftemp) != enCryptSc.CalculateFileHash(strUJNTFName))
                {
                    result = false;
                    MessageBox.Show("校验投标保障文件解密后的Hash值失败！");
                }
            }

            if (File.Exists(UJftemp))
            {
                File.Delete(UJftemp);
            }
            System.GC.Collect();
            return result;
        }

        /// <summary>
        /// 调用EpointCaDotNet加密文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="strPswd"></param>
        /// <returns></returns>
        public string RSAEncryptByEpointCa(string filePath, string strPswd)
        {
            // Returns whatever EncryptFile_3DES gives back; generateTBBZWJ passes that value to
            // WriteTbbzEstring.
            EpointCaDotNet.ComFunction comFunc = new ComFunction();
            return comFunc.EncryptFile_3DES(filePath, strPswd);
        }

        /// <summary>
        /// eln文件添加节点
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="strData"></param>
        private void WriteXmlData(StreamWriter fs, string strData)
        {
            // Writes the text unchanged; used for the declaration and for opening or closing tags.
            fs.Write(strData);
        }

        /// <summary>
        /// eln文件添加节点
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="strKey"></param>
        /// <param name="strValue"></param>
        private void WriteXmlData(StreamWriter fs, string strKey, string strValue)
        {
            // Escapes the value with SecurityElement.Escape (&, <, >, quotes) but not the key, so
            // keys must already be valid element names. Example: key Name and value A&B write
            // <Name>A&amp;B</Name>.
            string strData = string.Format("<{0}>{1}</{0}>", strKey, System.Security.SecurityElement.Escape(strValue));
            fs.Write(strData);
        }

        /// <summary>
        /// 调用加密锁加密文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="projectDir"></param>
        /// <param name="handle"></param>
        /// <param name="strDE"></param>
        /// <returns></returns>
        public string RSAEncrypt(string filePath, string projectDir, Int64 handle, out string strDE)
        {
            // Encrypts filePath with 3DES through the USB key's encryption agent and checks every
            // hash the agent reports. It returns a CMS envelope of the agent's result string. The
            // same string is handed out as strDE so the caller can later compare a decrypted
            // envelope against it.
            if (CommonBLL.IsFileOutofSize(filePath, 200))
            {
                throw new Exception("未加密投标文件不能超过200M，请检查！");
            }
            CryptoAgent enCryptSc;
            enCryptSc = UsbKeyBLL.GetEnCryptSC(handle);

            string enCryptCert = UsbKeyBLL.GetEnCryptCertContent(enCryptSc);
            string fileHash = enCryptSc.CalculateFileHash(filePath);

            // The ciphertext goes to projectDir plus the input file name plus .enc. A leftover
            // ciphertext and a leftover decrypted check copy are removed first.
            string dtbzzFilePath = Path.Combine(projectDir, Path.GetFileName(filePath) + ".enc");//加密后文件路径
            if (File.Exists(dtbzzFilePath))
            {
                File.Delete(dtbzzFilePath);
            }
            string decryptedZipPath = projectDir + "\\DecryptedTB.zip";
            if (File.Exists(decryptedZipPath))
            {
                File.Delete(decryptedZipPath);
            }

            // SymEncryptFile also writes a decrypted copy to decryptedZipPath. Its reply must
            // split on | into exactly four parts; anything else counts as a failed encryption.
            string result = enCryptSc.SymEncryptFile(filePath, fileHash, "3DES", dtbzzFilePath, decryptedZipPath);
            string[] arrResult = result.Split('|');
            if (arrResult.Length != 4)
            {
                throw new Exception("一次加密文件失败，请重新加密！");
            }

            // Checks that part 0 hashes to part 1 and that the ciphertext file hashes to part 2.
            // The decrypted copy must hash to part 3, which must also equal the hash of the
            // original file taken before encryption.
            bool keyHashOk = enCryptSc.CalculateDataHash(arrResult[0]) == arrResult[1];
            bool encFileHashOk = enCryptSc.CalculateFileHash(dtbzzFilePath) == arrResult[2];
            bool decFileHashOk = enCryptSc.CalculateFileHash(decryptedZipPath) == arrResult[3] && fileHash == arrResult[3];
            if (!keyHashOk || !encFileHashOk || !decFileHashOk)
            {
                throw new Exception("加密文件Hash验证失败，请重新加密！");
            }

            File.Delete(decryptedZipPath);
            strDE = result;


            // The envelope wraps the whole four-part result, not just part 0.
            return enCryptSc.EncryptMsgCMSEnvelope(result, "3DES");
        }

        /// <summary>
        /// 生成投标文件后验证
        /// </summary>
        /// <param name="tbzipFileName"></param>
        /// <param name="filePath"></param>
        /// <param name="projectDir"></param>
        /// <param name="strDE"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        private bool ValidTbFile(string tbzipFileName, string filePath, string projectDir, string strDE, Int64 handle)
        {
            // Re-checks the written bid file end to end. Its stored encryption certificate must
            // match the key's, and its envelope must decrypt to strDE. Its ciphertext, extracted
            // by GenEncFile, must decrypt with strDE to a zip whose hash equals tbzipFileName's.
            // When every check passes, the result is SymDecryptFile's return value.
            System.GC.Collect();
            CryptoAgent enCryptSc = UsbKeyBLL.GetEnCryptSC(handle);
            string tbEncryptPublicKey = XmlTools.XmlHelper.GetValueByXmlTextReader(filePath, "TBREncryptPublicKey");
            if (UsbKeyBLL.GetEnCryptCertContent(enCryptSc) != tbEncryptPublicKey)
            {
                MessageBox.Show("校验投标人加密公钥失败！");
                return false;
            }
            string tmpDe = "";
            CryptoAgent Sc;

            try
            {
                Sc = UsbKeyBLL.GetEnCryptSC(handle);
                tmpDe = Sc.DecryptMsgCMSEnvelope(XmlTools.XmlHelper.GetValueByXmlTextReader(filePath, "DigitalEnvelope"));
                if (tmpDe != strDE)
                {
                    MessageBox.Show("校验对称密钥失败！");
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("校验对称密钥失败：" + ex.Message);
                return false;
            }

            // GenEncFile writes filePath plus .enc, which is the path decrypted below.
            string dtbzzFilePath = filePath + ".enc";
            GenEncFile(filePath);

            string decryptFile = Path.Combine(projectDir, "DecryptedTB.zip");
            if (File.Exists(decryptFile))
            {
                File.Delete(decryptFile);
            }
            bool result = false;
            try
            {
                // A decryption exception is only shown; the zip and hash checks below then decide
                // the outcome.
                result = enCryptSc.SymDecryptFile(dtbzzFilePath, "3DES", strDE, decryptFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show("解密投标文件失败：" + ex.Message);
            }
            // The zip-format check runs first, so a decryption that produced nothing usable fails
            // here as a format error.
            if (!CommonBLL.IsZip(decryptFile))
            {
                MessageBox.Show("校验解密后的投标文件格式失败！");
                return false;
            }
            else if (enCryptSc.CalculateFileHash(tbzipFileName) != enCryptSc.CalculateFileHash(decryptFile))
            {
                MessageBox.Show("校验解密后的投标文件Hash值失败！");
                return false;
            }

            // The temporary ciphertext and decrypted copy are removed only on this success path.
            if (File.Exists(dtbzzFilePath))
            {
                File.Delete(dtbzzFilePath);
            }
            if (File.Exists(decryptFile))
            {
                File.Delete(decryptFile);
            }

            System.GC.Collect();
            return result;
        }

        /// <summary>
        /// 从投标文件中取出密文生成解密对象文件
        /// </summary>
        /// <param name="xmlPath"></param>
        private void GenEncFile(string xmlPath)
        {
            // Streams the base64 content of the first depth-1 Cryptograph element of the bid file
            // into a binary .enc file. It decodes in buffers of 20971520 bytes, so the ciphertext
            // never has to be held as one string. Errors show a message and leave whatever was
            // written so far.
            string enoutPath = xmlPath + ".enc";
            if (File.Exists(enoutPath))
            {
                File.Delete(enoutPath);
            }
            // CreateNew fails if the file already exists, which the delete above rules out.
            FileStream encStream = new FileStream(enoutPath, FileMode.CreateNew);
            XmlTextReader Reader = null;
            try
            {
                GC.Collect();
                int BufferSize = 20971520;
                Reader = new XmlTextReader(xmlPath);
                while (Reader.Read())
                {
                    if (Reader.Depth == 1 && Reader.NodeType == XmlNodeType.Element && Reader.Name == "Cryptograph")
                    {
                        byte[] buffer = new byte[BufferSize];
                        int read = 0;
                        // ReadBase64 returns 0 at the end of the element's content; the Name check
                        // stops the loop once the reader has moved past the element.
                        while ((read = Reader.ReadBase64(buffer, 0, BufferSize)) > 0)
                        {
                            encStream.Write(buffer, 0, read);
                            if (!(Reader.Name == "Cryptograph"))
                                break;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取投标文件Cryptograph出错：" + ex.Message);
                encStream.Close();
                return;
            }
            finally
            {
                if (Reader != null)
                {
                    Reader.Close();
                }
                GC.Collect();
            }

            encStream.Flush();
            encStream.Close();
        }

        #region 压缩文件
        /// <summary>
        /// 压缩投标文件
        /// </summary>
        /// <param name="m_strProjectPath"></param>
        /// <param name="strRootDir"></param>
        /// <param name="strZipPath"></param>
        /// <returns></returns>
        public bool zipTBFile(string m_strProjectPath, string strRootDir, string strZipPath)
        {
            // Collects TB.xml plus every file CommonBLL.GetFiles returns under BiaoShu and
            // JingJiBiao, and zips them relative to m_strProjectPath. The method returns true
            // whenever CommonBLL.zipFile does not throw.
            if (File.Exists(strZipPath))
            {
                File.Delete(strZipPath);
            }
            ArrayList zipFileList = new ArrayList();
            zipFileList.Add(m_strProjectPath + "\\TB.xml");
            string[] fileList = CommonBLL.GetFiles(m_strProjectPath + "\\BiaoShu");
            zipFileList.AddRange(fileList);
            string[] jjbfileList = CommonBLL.GetFiles(m_strProjectPath + "\\JingJiBiao");
            zipFileList.AddRange(jjbfileList);
            CommonBLL.zipFile(zipFileList, m_strProjectPath, strZipPath);
            return true;
        }
        #endregion
        #endregion

        #region 工程管理
        /// <summary>
        /// 加载投标项目model
        /// </summary>
        /// <returns></returns>
        public ProjectModel InitProjectModel()
        {
            // Creates a new model with an upper-case Guid and the current time; UpdateProjectModel
            // sets the paths later.
            return new ProjectModel() { strGuid = Guid.NewGuid().ToString().ToUpper(), CreateTime = System.DateTime.Now };
        }

        /// <summary>
        /// 更新投标项目model中的路径属性
        /// </summary>
        /// <param name="model"></param>
        /// <param name="projectPath"></param>
        public void UpdateProjectModel(ProjectModel model, string projectPath)
        {
            // Derives all paths from the project file path, then makes sure the hidden temp
            // directory exists. Example: D:\bids\A.prj gives ProjectName A, ProjectDir D:\bids,
            // TempDir D:\bids\Aydtbtmp~ and ProjectXmlPath D:\bids\Aydtbtmp~\project.xml.
            model.ProjectPath = projectPath;
            model.ProjectName = Path.GetFileNameWithoutExtension(projectPath);

            model.ProjectDir = Path.GetDirectoryName(projectPath);
            model.TempDir = Path.Combine(model.ProjectDir, model.ProjectName + "ydtbtmp~");
            model.ProjectXmlPath = Path.Combine(model.TempDir, "project.xml");
            CreateTBtempDir(model);
        }

        /// <summary>
        /// json解析为xml
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public XmlDocument DeserializeTBSelectedRow(string json)
        {
            // Wraps the array as root/Rows so each array item becomes a Rows element; null or
            // empty input gives a root with no rows.
            if (string.IsNullOrEmpty(json))
                json = "[]";
            json = "{\"root\":{\"Rows\":" + json + "}}";
            return Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
        }
        #endregion

        #region 导入老招标文件
        /// <summary>
        /// 读取招标文件
        /// </summary>
        /// <param name="nameArr"></param>
        /// <param name="valueArr"></param>
        /// <param name="strZbFilePath"></param>
        /// <param name="tempDir"></param>
        /// <returns></returns>
        public bool loadZBFile(string tempDir, string strZbFilePath, ref ArrayList nameArr, ref ArrayList valueArr, ref ArrayList jldgCTLGArr)
        {
            // Imports a tender envelope. It copies the file into tempDir\ZBFile, requires eight
            // non-empty header fields and records four of them in the lists. It then
            // base64-decodes the embedded archive, unpacks it in place and reads PBZB.xml for the
            // remaining values through AddZBExValue. Returns false on the first empty field or an
            // unzip failure; other problems throw.
            string path = tempDir + "\\ZBFile";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string zbPath = path + "\\" + Path.GetFileName(strZbFilePath);
            if (File.Exists(zbPath))
                File.Delete(zbPath);
            File.Copy(strZbFilePath, zbPath);

            XmlDocument pDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the envelope are not
            // fetched while loading.
            pDoc.XmlResolver = null;
            pDoc.Load(zbPath);//读取XML格式的标书
            XmlNode root = pDoc.DocumentElement;

            // The header checks run in order and stop at the first empty field; only Version may
            // be empty.
            string zbGuid = GetSingleNodeText(root, "ZBGuid");
            if (zbGuid == "")
            {
                return false;
            }

            string userIdentifier = GetSingleNodeText(root, "UserIdentifier");
            if (userIdentifier == "")
            {
                return false;
            }

            string zbRPublicKey = GetSingleNodeText(root, "ZBRPublicKey");
            if (zbRPublicKey == "")
            {
                return false;
            }

            string zbEncryptPublicKey = GetSingleNodeText(root, "ZBREncryptPublicKey");
            if (zbEncryptPublicKey == "")
            {
                return false;
            }

            string zbDigitalSignal = GetSingleNodeText(root, "ZBFileDigitalSignal");
            if (zbDigitalSignal == "")
            {
                return false;
            }

            string biaoDuanNo = GetSingleNodeText(root, "BiaoDuanNo");
            if (biaoDuanNo == "")
            {
                return false;
            }

            string biaoDuanName = GetSingleNodeText(root, "BiaoDuanName");
            if (biaoDuanName == "")
            {
                return false;
            }

            string createData = GetSingleNodeText(root, "CreateData");
            if (string.IsNullOrEmpty(createData))
            {
                return false;
            }

            string zbxfVersion = GetSingleNodeText(root, "Version");


            // These pairs are appended before the archive is decoded, so a later false return
            // still leaves them in the lists. 招标人公钥 holds the envelope's encryption key, which
            // ValidateCustomPage compares with the envelope again.
            nameArr.Add("招标Guid");
            valueArr.Add(zbGuid);
            nameArr.Add("招标人公钥");
            valueArr.Add(zbEncryptPublicKey);//签名公钥使用原始公钥

            nameArr.Add("标段编号");
            valueArr.Add(biaoDuanNo);
            nameArr.Add("标段名称");
            valueArr.Add(biaoDuanName);

            string zbfilePath = path + "\\zbfile.zip";
            if (File.Exists(zbfilePath))
                File.Delete(zbfilePath);

            FileStream fileStream = new FileStream(zbfilePath, FileMode.CreateNew);

            #region 解压ZBContent
            string zbContent = GetSingleNodeText(root, "ZBFileContent");
            // The base64 text is decoded in slices of 10485760 characters, a multiple of 4, so
            // each slice is complete base64 on its own. Example: 25,000,000 characters give 2 full
            // slices plus a 4,028,480-character remainder, 3 slices in all.
            Int32 zbLength = zbContent.Length;
            Int32 chunkSize = 10485760;
            Int32 chunkCount = zbLength / chunkSize;
            if (zbLength % chunkSize != 0)
            {
                chunkCount++;
            }

            for (Int32 i = 0; i < chunkCount; i++)
            {
                System.GC.Collect();
                Int32 offset = i * chunkSize;
                // The last slice takes whatever remains, which may be shorter than a full slice.
                byte[] decodeBuff = (i == chunkCount - 1) ? System.Convert.FromBase64String(zbContent.Substring(offset)) :
                    System.Convert.FromBase64String(zbContent.Substring(offset, chunkSize));
                fileStream.Write(decodeBuff, 0, decodeBuff.Length);
            }
            #endregion

            fileStream.Flush();
            fileStream.Close();

            // unZipFileBy7Z extracts into ZBFile itself, where PBZB.xml is then expected.
            if (!CommonBLL.unZipFileBy7Z(zbfilePath, path))
                return false;
            File.Delete(zbfilePath);

            //读取pxml文件中的投标信息
            XmlDocument jsonZBDoc = new XmlDocument();
            jsonZBDoc.XmlResolver = null;
            jsonZBDoc.Load(path + "\\PBZB.xml");
            XmlNode jsonZBRoot = jsonZBDoc.DocumentElement;

            AddZBExValue(tempDir, jsonZBRoot, ref nameArr, ref valueArr, ref jldgCTLGArr, zbxfVersion);
            System.GC.Collect();
            return true;
        }
        public void AddZBExValue(string tempDir, XmlNode zbRoot, ref ArrayList nameArr, ref ArrayList valueArr, ref ArrayList jldgCTLGArr, string zbxfVersion)
        {
            // Copies tender settings from the root attributes and ZBInfoMx bookmarks of PBZB.xml
            // into the lists. Attributes and bookmarks read without a null check must exist, or a
            // NullReferenceException stops the import. Optional ones fall back to an empty string
            // or 0.
            nameArr.Add("招标人名称");
            valueArr.Add(zbRoot.Attributes["JianSheDW"].Value);
            nameArr.Add("招标代理");
            valueArr.Add(zbRoot.Attributes["ZhaoBiaoDL"].Value);
            nameArr.Add("项目名称");
            valueArr.Add(zbRoot.Attributes["XiangMuMC"].Value);

            string isLht = "0";
            if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否联合体投标']") != null)
                isLht = zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否联合体投标']").Attributes["MarkValue"].Value;
            // When both joint-bid bookmarks exist, the acceptance one wins. A value of 1 or 是
            // becomes 1; anything else becomes 0.
            if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否接受联合体投标']") != null)
                isLht = zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否接受联合体投标']").Attributes["MarkValue"].Value;
            if (isLht == "1" || isLht == "是")
                isLht = "1";
            else
                isLht = "0";

            nameArr.Add("是否联合体投标");
            valueArr.Add(isLht);

            nameArr.Add("单位类型");
            valueArr.Add(zbRoot.Attributes["ProjectType"].Value);

            nameArr.Add("开标时间");
            // The opening time has its T separator replaced by a space.
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='开标时间']").Attributes["MarkValue"].Value.Replace("T", " "));
            nameArr.Add("招标文件保证金");
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='需要缴纳的保证金']").Attributes["MarkValue"].Value);
            nameArr.Add("最高投标限价");
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='最高投标限价']").Attributes["MarkValue"].Value);

            string isJLDGHXDF = zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='大纲文件是否采用横向打分']") == null ? "" : zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='大纲文件是否采用横向打分']").Attributes["MarkValue"].Value;
            nameArr.Add("大纲文件是否采用横向打分");
            valueArr.Add(isJLDGHXDF);

            string servicePeriod = "";
            if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='服务期']") != null)
                servicePeriod = zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='服务期']").Attributes["MarkValue"].Value;
            nameArr.Add("招标全过程工程咨询服务期");
            valueArr.Add(servicePeriod);

            // 投标有效期 defaults to 0 when its bookmark is absent.
            string tbValidDay = "0";
            if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='投标有效期']") != null)
                tbValidDay = zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='投标有效期']").Attributes["MarkValue"].Value;
            nameArr.Add("招标投标有效期");
            valueArr.Add(tbValidDay);

            nameArr.Add("招标方式");
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='招标方式']").Attributes["MarkValue"].Value);

            nameArr.Add("资格审查方式");
            // 资格审查方式 comes from the IsAllowZGYS attribute of the scoring settings, not from a
            // bookmark.
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/PFMethod/PBBFSet").Attributes["IsAllowZGYS"].Value);
            nameArr.Add("招标信封版本号");
            valueArr.Add(zbxfVersion);
            nameArr.Add("招标文件发售时间");
            valueArr.Add(zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='招标文件发售时间']").Attributes["MarkValue"].Value);

            string isZeroTB = "0";
            if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否零提供']") != null)
            {
                if (zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否零提供']").Attributes["MarkValue"].Value == "1" || zbRoot.SelectSingleNode("BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='是否零提供']").Attributes["MarkValue"].Value == "是")
                    isZeroTB = "1";
            }
            // Envelope versions 2.0 to 4.0 always count as 零提供, whatever the bookmark says. That
            // flag turns on the electronic-credential checks in ValidateCustomPage.
            if (zbxfVersion == "2.0" || zbxfVersion == "3.0" || zbxfVersion == "4.0")//信封版本满足数据校验暂时修改为零提供，无论招标文件中设置情况
            {
                isZeroTB = "1";
            }

            nameArr.Add("是否零提供");
            valueArr.Add(isZeroTB);

            // Both branches add the same single technical-section name.
            if (isJLDGHXDF == "0")//新版
            {
                jldgCTLGArr.Add("全过程工程咨询服务实施方案");
            }
            else
            {
                jldgCTLGArr.Add("全过程工程咨询服务实施方案");
            }
        }

        /// <summary>
        /// 生成检查是否有经济标
        /// </summary>
        /// <param name="jjbNode"></param>
        /// <param name="tempDir"></param>
        private void AddZBJJBFile(XmlNode jjbNode, string tempDir)
        {
            // Copies a JingJiBiao node that has a non-empty BiaoDuanNO into QDFile\zb.enzf as its
            // own XML document, attributes included; IsZBHasJJBFile tests for that file.
            if (jjbNode != null && jjbNode.Attributes["BiaoDuanNO"] != null && !string.IsNullOrEmpty(jjbNode.Attributes["BiaoDuanNO"].Value))
            {
                //创建经济标对象并添加数据
                XmlDocument jjbDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = jjbDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                jjbDoc.AppendChild(xmldecl);

                //添加JingJiBiao根结点
                XmlElement jjbElement = jjbDoc.CreateElement("", "JingJiBiao", "");

                //添加子属性、子节点
                jjbElement.InnerXml = jjbNode.InnerXml;
                foreach (XmlAttribute attr in jjbNode.Attributes)
                {
                    jjbElement.SetAttribute(attr.Name, attr.Value);
                }

                jjbDoc.AppendChild(jjbElement);

                string jjbFilePath = Path.Combine(tempDir, "QDFile\\zb.enzf");
                jjbDoc.Save(jjbFilePath);
            }
        }
        public bool IsZBHasJJBFile(ProjectModel model)
        {
            string jjbPath = Path.Combine(model.TempDir, "QDFile\\zb.enzf");
            return File.Exists(jjbPath);
        }

        /// <summary>
        /// 获取报名时填写的投报价
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string GetTBQdTbzj(ProjectModel model)
        {
            // Reads the Tbzj attribute of TouBiaoXx from QDFile\tb.entf. The result is empty when
            // the node is missing; a missing file or attribute throws.
            string tbzj = "";
            string tbFilePath = Path.Combine(model.TempDir, "QDFile\\tb.entf");
            //读取PXML格式的标书
            XmlDocument pDoc = new XmlDocument();
            pDoc.Load(tbFilePath);//读取XML格式的标书
            XmlNode root = pDoc.DocumentElement;
            if (root != null)
            {
                XmlNode node = root.SelectSingleNode("TouBiaoXx");
                if (node != null)
                {
                    tbzj = node.Attributes["Tbzj"].Value;
                }
            }
            return tbzj;
        }

        public string GetZBBaseInfoJson(string tempDir)
        {
            // Collects display rows from PBZB.xml directly in tempDir: the five root attributes
            // that are present, then the three listed bookmarks in document order. Json.NET
            // serializes the DataTable as an array of {"Name":...,"Value":...} objects.
            string xmlpath = tempDir + "\\PBZB.xml";
            //载入文件
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlpath);//读取XML格式的标书
            XmlNode root = doc.DocumentElement;
            if (root == null)
                return "";
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Value", typeof(string));

            //先读取出项目名称、标段编号、标段名称、招标人名称、招标代理
            string[] displayNames = { "项目名称", "标段编号", "标段名称", "招标人名称", "招标代理" };
            string[] attrNames = { "XiangMuMC", "BiaoDuanBM", "BiaoDuanMC", "JianSheDW", "ZhaoBiaoDL" };
            for (int i = 0; i < attrNames.Length; i++)
            {
                if (root.Attributes[attrNames[i]] != null)
                {
                    DataRow dr = dt.NewRow();
                    dr["Name"] = displayNames[i];
                    dr["Value"] = root.Attributes[attrNames[i]].Value;
                    dt.Rows.Add(dr);
                }
            }

            //添加加密补充板块属性
            XmlNodeList nodeList = root.SelectNodes("BiaoShu/ZBInfo/ZBInfoMx");
            if (nodeList != null && nodeList.Count > 0)
            {
                string[] rstTypes = new string[] { "服务期", "需要缴纳的保证金", "最高投标限价" };
                string bookMark;
                foreach (XmlNode node in nodeList)
                {
                    // Every ZBInfoMx must carry BookMarkName, and the listed ones MarkValue, or
                    // the lookup throws.
                    bookMark = node.Attributes["BookMarkName"].Value;
                    if (Array.IndexOf<string>(rstTypes, bookMark) < 0)
                        continue;
                    DataRow dr = dt.NewRow();
                    dr["Name"] = bookMark;
                    dr["Value"] = node.Attributes["MarkValue"].Value;
                    dt.Rows.Add(dr);
                }
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }

        private string getTBFileCtlg(string strTypes)
        {
            // Turns a list of type codes separated by full-width commas into chapter names joined
            // by the same comma. Unknown codes are dropped. Example: 1，3 gives 投标函及其附录，联合体协议书.
            List<string> rtnList = new List<string>(12);

            string[] typeArr = strTypes.Split('，');
            foreach (string type in typeArr)
            {
                switch (type)
                {
                    case "1"://投标函
                        rtnList.Add("投标函及其附录");
                        break;
                    case "2"://
                        rtnList.Add("法定代表人身份证明");
                        break;
                    case "3"://
                        rtnList.Add("联合体协议书");
                        break;
                    case "4"://
                        rtnList.Add("投标保证金交纳确认函");
                        break;
                    case "5"://
                        rtnList.Add("投标人基本情况");
                        break;
                    case "6"://
                        rtnList.Add("监理机构及人员配备及附件");
                        break;
                    case "7"://
                        rtnList.Add("类似业绩资料及附件");
                        break;
                    case "8"://
                        rtnList.Add("信誉资料及附件（如需要）");
                        break;
                    case "9"://
                        rtnList.Add("拟投入现场的设备、检测仪器");
                        break;
                    case "10"://
                        rtnList.Add("大纲文件");
                        break;
                    case "11"://
                        rtnList.Add("授权委托书");
                        break;
                }
            }

            return string.Join("，", rtnList.ToArray());
        }

        private string getBzjType(string strType)
        {
            List<string> rtnList = new List<string>(8);
            // Reads the value as a bit mask, starting from the least significant bit, and adds one
            // payment-method name per set bit; bits above 10 are ignored. Example: 5 is binary
            // 101, so bits 0 and 2 give 现金,银行汇票. Non-numeric input throws.
            int bzjMask = Convert.ToInt32(strType);
            string lastBit;
            string bzjBits = Convert.ToString(bzjMask, 2);
            int pos = -1;
            // The loop consumes the binary string from its right end; pos is the bit number being
            // examined.
            while (bzjBits != "")
            {
                pos++;
                lastBit = bzjBits.Substring(bzjBits.Length - 1, 1);
                if (lastBit == "1")
                {
                    switch (pos)
                    {
                        case 0:
                            rtnList.Add("现金");
                            break;
                        case 1:
                            rtnList.Add("银行本票");
                            break;
                        case 2:
                            rtnList.Add("银行汇票");
                            break;
                        case 3:
                            rtnList.Add("转帐支票");
                            break;
                        case 4:
                            rtnList.Add("电汇");
                            break;
                        case 5:
                            rtnList.Add("保函");
                            break;
                        case 6:
                            rtnList.Add("其他");
                            break;
                        case 7:
                            rtnList.Add("银行保函");
                            break;
                        case 8:
                            rtnList.Add("保险保单");
                            break;
                        case 9:
                            rtnList.Add("担保保函");
                            break;
                        case 10:
                            rtnList.Add("信用承诺");
                            break;
                        default:
                            break;
                    }
                }
                bzjBits = bzjBits.Substring(0, bzjBits.Length - 1);
            }

            return string.Join(",", rtnList.ToArray());
        }
        #endregion

        #region 导入招标答疑
        /// <summary>
        /// 读取招标答疑文件
        /// </summary>
        /// <param name="nameArr"></param>
        /// <param name="valueArr"></param>
        /// <param name="strDyFilePath"></param>
        /// <param name="tempDir"></param>
        /// <param name="errorMsg"></param>
        /// <param name="bdbh">招标文件标段编号</param>
        /// <returns></returns>
        public bool loadDYFile(string tempDir, string strDyFilePath, ref ArrayList nameArr, ref ArrayList valueArr, ref ArrayList jldgCTLGArr, ref string errorMsg, string bdbh)
        {
            // Imports a clarification envelope the way loadZBFile imports a tender one, using
            // DY-prefixed fields. A section number that differs from bdbh, ignoring trailing
            // spaces, is appended to errorMsg. The method then returns false after the remaining
            // field checks. Any message already in errorMsg on entry also leads to false.
            string path = tempDir + "\\ZBFile";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string dyPath = path + "\\" + Path.GetFileName(strDyFilePath);
            if (File.Exists(dyPath))
                File.Delete(dyPath);
            File.Copy(strDyFilePath, dyPath);

            XmlDocument pDoc = new XmlDocument();
            pDoc.XmlResolver = null;
            pDoc.Load(dyPath);//读取XML格式的标书
            XmlNode root = pDoc.DocumentElement;

            string dyGuid = GetSingleNodeText(root, "DYGuid");
            if (dyGuid == "")
            {
                return false;
            }
            string userIdentifier = GetSingleNodeText(root, "UserIdentifier");
            if (userIdentifier == "")
            {
                return false;
            }

            string zbRPublicKey = GetSingleNodeText(root, "ZBRPublicKey");
            if (zbRPublicKey == "")
            {
                return false;
            }

            string zbEncryptPublicKey = GetSingleNodeText(root, "ZBREncryptPublicKey");
            if (zbEncryptPublicKey == "")
            {
                return false;
            }

            string dyDigitalSignal = GetSingleNodeText(root, "DYFileDigitalSignal");
            if (dyDigitalSignal == "")
            {
                return false;
            }

            string biaoDuanNo = GetSingleNodeText(root, "BiaoDuanNo");
            if (biaoDuanNo == "")
            {
                return false;
            }
            if (bdbh.TrimEnd(' ') != biaoDuanNo.TrimEnd(' '))
            {
                if (!string.IsNullOrEmpty(errorMsg))
                    errorMsg += Environment.NewLine;
                errorMsg += "该答疑文件的标段编号与招标文件中的标段编号不同！";
            }

            string biaoDuanName = GetSingleNodeText(root, "BiaoDuanName");
            if (biaoDuanName == "")
            {
                return false;
            }

            string createData = GetSingleNodeText(root, "CreateData");
            if (string.IsNullOrEmpty(createData))
            {
                return false;
            }

            string dyxfVersion = GetSingleNodeText(root, "Version");

            if (!string.IsNullOrEmpty(errorMsg))
                return false;

            // The clarification Guid goes under the same 招标Guid name as the tender Guid; if the
            // lists already hold one, both entries remain.
            nameArr.Add("招标Guid");
            valueArr.Add(dyGuid);
            nameArr.Add("招标人公钥");
            valueArr.Add(zbEncryptPublicKey);//签名公钥使用原始公钥

            nameArr.Add("标段编号");
            valueArr.Add(biaoDuanNo);
            nameArr.Add("标段名称");
            valueArr.Add(biaoDuanName);

            string dyZipPath = path + "\\dyfile.zip";
            if (File.Exists(dyZipPath))
                File.Delete(dyZipPath);

            FileStream fileStream = new FileStream(dyZipPath, FileMode.CreateNew);

            #region 解压DYContent
            // Decodes the embedded archive in the same 10485760-character slices as loadZBFile.
            string dyContent = GetSingleNodeText(root, "DYFileContent");
            Int32 zbLength = dyContent.Length;
            Int32 chunkSize = 10485760;
            Int32 chunkCount = zbLength / chunkSize;
            if (zbLength % chunkSize != 0)
            {
                chunkCount++;
            }

            for (Int32 i = 0; i < chunkCount; i++)
            {
                System.GC.Collect();
                Int32 offset = i * chunkSize;
                byte[] decodeBuff = (i == chunkCount - 1) ? System.Convert.FromBase64String(dyContent.Substring(offset)) :
                    System.Convert.FromBase64String(dyContent.Substring(offset, chunkSize));
                fileStream.Write(decodeBuff, 0, decodeBuff.Length);
            }
            #endregion

            fileStream.Flush();
            fileStream.Close();

            if (!CommonBLL.unZipFileBy7Z(dyZipPath, path))
                return false;
            File.Delete(dyZipPath);

            //读取pxml文件中的投标信息
            XmlDocument jsonZBDoc = new XmlDocument();
            jsonZBDoc.XmlResolver = null;
            jsonZBDoc.Load(path + "\\PBZB.xml");
            XmlNode jsonZBRoot = jsonZBDoc.DocumentElement;

            AddZBExValue(tempDir, jsonZBRoot, ref nameArr, ref valueArr, ref jldgCTLGArr, dyxfVersion);
            System.GC.Collect();
            return true;
        }

        /// <summary>
        /// Same import without a section-number check. Each header element is read directly, so a
        /// missing element throws instead of returning false.
        /// </summary>
        public bool loadDYFile(string tempDir, string strDyFilePath, ref ArrayList nameArr, ref ArrayList valueArr, ref ArrayList jldgCTLGArr)
        {
            string path = tempDir + "\\ZBFile";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string dyPath = path + "\\" + Path.GetFileName(strDyFilePath);
            if (File.Exists(dyPath))
                File.Delete(dyPath);
            File.Copy(strDyFilePath, dyPath);

            XmlDocument pDoc = new XmlDocument();
            pDoc.XmlResolver = null;
            pDoc.Load(dyPath);//读取XML格式的标书
            XmlNode root = pDoc.DocumentElement;
            string bdmc = CommonBLL.GetValue(nameArr, valueArr, "标段名称");
            string bdbh = CommonBLL.GetValue(nameArr, valueArr, "标段编号");

            XmlNode node = root.SelectSingleNode("DYGuid");
            string dyGuid = node.InnerText;
            if (dyGuid == "")
            {
                return false;
            }
            node = root.SelectSingleNode("UserIdentifier");
            string userIdentifier = node.InnerText;
            if (userIdentifier == "")
            {
                return false;
            }

            node = root.SelectSingleNode("ZBRPublicKey");
            string zbRPublicKey = node.InnerText;
            if (zbRPublicKey == "")
            {
                return false;
            }

            node = root.SelectSingleNode("ZBREncryptPublicKey");
            string zbEncryptPublicKey = node.InnerText;
            if (zbEncryptPublicKey == "")
            {
                return false;
            }

            node = root.SelectSingleNode("DYFileDigitalSignal");
            string dyDigitalSignal = node.InnerText;
            if (dyDigitalSignal == "")
            {
                return false;
            }

            node = root.SelectSingleNode("BiaoDuanNo");
            string biaoDuanNo = node.InnerText;
            if (biaoDuanNo == "")
            {
                return false;
            }

            node = root.SelectSingleNode("BiaoDuanName");
            string biaoDuanName = node.InnerText;
            if (biaoDuanName == "")
            {
                return false;
            }

            node = root.SelectSingleNode("CreateData");
            string createData = node.InnerText;
            if (string.IsNullOrEmpty(createData))
            {
                return false;
            }

            node = root.SelectSingleNode("UnitName");
            string unitName = node.InnerText;
            node = root.SelectSingleNode("Version");
            string dyxfVersion = node.InnerText;
            node = root.SelectSingleNode("SoftName");
            string softName = node.InnerText;

            nameArr.Add("招标Guid");
            valueArr.Add(dyGuid);
            nameArr.Add("招标人公钥");
            valueArr.Add(zbEncryptPublicKey);//签名公钥使用原始公钥

            nameArr.Add("标段编号");
            valueArr.Add(biaoDuanNo);
            nameArr.Add("标段名称");
            valueArr.Add(biaoDuanName);

            string dyZipPath = path + "\\dyfile.zip";
            if (File.Exists(dyZipPath))
                File.Delete(dyZipPath);

            FileStream fileStream = new FileStream(dyZipPath, FileMode.CreateNew);

            #region 解压DYContent
            string dyContent = GetSingleNodeText(root, "DYFileContent");
            Int32 zbLength = dyContent.Length;
            Int32 chunkSize = 10485760;
            Int32 chunkCount = zbLength / chunkSize;
            if (zbLength % chunkSize != 0)
            {
                chunkCount++;
            }

            for (Int32 i = 0; i < chunkCount; i++)
            {
                System.GC.Collect();
                Int32 offset = i * chunkSize;
                byte[] decodeBuff = (i == chunkCount - 1) ? System.Convert.FromBase64String(dyContent.Substring(offset)) :
                    System.Convert.FromBase64String(dyContent.Substring(offset, chunkSize));
                fileStream.Write(decodeBuff, 0, decodeBuff.Length);
            }
            #endregion

            fileStream.Flush();
            fileStream.Close();

            if (!CommonBLL.unZipFileBy7Z(dyZipPath, path))
                return false;
            File.Delete(dyZipPath);

            //读取pxml文件中的投标信息
            XmlDocument jsonZBDoc = new XmlDocument();
            jsonZBDoc.XmlResolver = null;
            jsonZBDoc.Load(path + "\\PBZB.xml");
            XmlNode jsonZBRoot = jsonZBDoc.DocumentElement;

            AddZBExValue(tempDir, jsonZBRoot, ref nameArr, ref valueArr, ref jldgCTLGArr, dyxfVersion);

            return true;
        }
        #endregion

        #region 其他
        /// <summary>
        /// 创建临时目录
        /// </summary>
        /// <param name="model"></param>
        private void CreateTBtempDir(ProjectModel model)
        {
            // Creates the temp directory only when it does not exist yet, marks it hidden while
            // keeping its other attributes, and adds the working subfolders. An existing temp
            // directory is left as is, even if subfolders are missing.
            if (string.IsNullOrEmpty(model.TempDir) || File.Exists(model.TempDir)) return;
            string tempPath = model.TempDir;
            if (Directory.Exists(tempPath))
                return;

            Directory.CreateDirectory(tempPath);
            FileAttributes attributes = File.GetAttributes(tempPath);
            File.SetAttributes(tempPath, FileAttributes.Hidden | attributes);
            // BiaoShu holds the chapter PDFs, BiaoShu1 the scanned basic-information PDF, ZBFile
            // the imported envelopes, and QDFile the zb.enzf and tb.entf files read elsewhere in
            // this class.
            string[] tmpDirs = new string[] { "BiaoShu", "BiaoShu1", "JingJiBiao", "ZBFile", "TBFile", "QDFile" };
            string tmpPath;
            foreach (String tmpDir in tmpDirs)
            {
                tmpPath = Path.Combine(tempPath, tmpDir);
                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }
            }
        }

        private void DeleteTBtempDir(ProjectModel model)
        {
            // Resets the attributes so the hidden flag is cleared, then deletes without recursion,
            // which needs the directory to be empty.
            if (string.IsNullOrEmpty(model.TempDir) || File.Exists(model.TempDir)) return;
            string tempPath = model.TempDir;
            if (Directory.Exists(tempPath))
            {
                File.SetAttributes(tempPath, FileAttributes.Normal);
                Directory.Delete(tempPath);
            }
        }

        public void ValidateCustomPage(ProjectModel model, ArrayList arrNameTotal, ArrayList arrValueTotal,
            ref ArrayList ArrName, ref ArrayList ArrUrl, ref ArrayList ArrError, ref ArrayList ArrType,
            ref ArrayList ArrContent, Boolean isValidPDF, AxPDFReader axPDF)
        {
            // Collects problems with the bid as parallel entries. Each finding adds one item to
            // each of ArrName, ArrUrl (the page or upload view to open), ArrError, ArrType (错误 or
            // 警告) and ArrContent, so the five lists stay the same length. Checks cover guarantee
            // settings, electronic credentials when 是否零提供 is 1, service period, uploads, required
            // values, price limits, and PDF existence and signatures. With isValidPDF set, the
            // tender envelope's key and section number are checked too.
            String lht = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "投标人是否联合体");
            string forZero = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "是否零提供");
            #region "检查选择完备"
            string tbdwCount = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "投标单位个数");//1015以后的版本只有投标人个数
            if (tbdwCount == "")
            {
                //为了兼容以前的版本，没有投标人个数只有投标人是联合体这个值的需要取得投标人是联合体来判断投标人个数
                if (lht == "1")
                    tbdwCount = "2";
                else
                    tbdwCount = "1";
            }
            int bdwCount = Convert.ToInt32(tbdwCount);


            #region "-----------校验投标保证金类型等-----------------------------------"
            String bzjjnfs = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "保证金缴纳方式");
            // An empty or 无 payment method is an error. 保函类型 is required for the three
            // guarantee-based methods and must be empty for any other method.
            if (bzjjnfs == "" || bzjjnfs == "无")
            {
                ArrName.Add("投标保证金类型");
                ArrUrl.Add("企业信息.html");
                ArrError.Add("1");
                ArrType.Add("错误");
                ArrContent.Add("请选择：投标保证金类型！");
            }
            string strBhlx = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "保函类型");
            if (bzjjnfs == "银行保函" || bzjjnfs == "保险保单" || bzjjnfs == "担保保函")
            {
                if (strBhlx == "")
                {
                    ArrName.Add("保函类型");
                    ArrUrl.Add("企业信息.html");
                    ArrError.Add("1");
                    ArrType.Add("错误");
                    ArrContent.Add("未选择保函类型！");
                }
            }
            else
            {
                if (strBhlx != "")
                {
                    ArrName.Add("保函类型");
                    ArrUrl.Add("企业信息.html");
                    ArrError.Add("1");
                    ArrType.Add("错误");
                    ArrContent.Add("投标保证金类型为现金、支票、免缴时，保函类型应为空！");
                }
            }


            string isxycn = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "是否信用承诺");
            // 免缴 is allowed only together with a credit commitment.
            if (isxycn == "否" && bzjjnfs == "免缴")
            {
                ArrName.Add("投标保证金类型");
                ArrUrl.Add("企业信息.html");
                ArrError.Add("1");
                ArrType.Add("错误");
                ArrContent.Add("是否信用承诺为否时：投标保证金类型不能为免缴！");
            }
            #endregion
            #region "-------------校验企业信息-----------"
            if (forZero == "1")
            {
                String json = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "电子营业执照表");
                bool hasMissingQyInfo = false;
                // Any missing credential table sets hasMissingQyInfo, which then requires the
                // scanned basic-information PDF instead.
                if (!IsJsonSelected(json))
                {
                    hasMissingQyInfo = true;
                    ArrName.Add("营业执照");
                    ArrUrl.Add("电子营业执照.html");
                    ArrError.Add("1");
                    ArrType.Add("警告");
                    ArrContent.Add("未选择电子营业执照，请检查！");
                }

                json = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "电子企业资质表");
                if (!IsJsonSelected(json))
                {
                    hasMissingQyInfo = true;
                    ArrName.Add("企业资质");
                    ArrUrl.Add("电子企业资质.html");
                    ArrError.Add("1");
                    ArrType.Add("警告");
                    ArrContent.Add("未选择电子企业资质，请检查！");
                }
                else
                {
                    // The chosen qualification contents come back separated by semicolons, and
                    // every empty part is reported as an item left unchosen.
                    string selectDzQyzz = YDWord.GetDzQyzzContentsToTBXml(json);
                    if (selectDzQyzz == "")
                    {
                        hasMissingQyInfo = true;
                        ArrName.Add("企业资质");
                        ArrUrl.Add("电子企业资质.html");
                        ArrError.Add("1");
                        ArrType.Add("警告");
                        ArrContent.Add("未选择本次投标所用的电子企业资质，请检查！");
                    }
                    else
                    {
                        string[] qyzzArr = selectDzQyzz.Split(';');
                        foreach (string str in qyzzArr)
                        {
                            if (str == "")
                            {
                                ArrName.Add("企业资质");
                                ArrUrl.Add("电子企业资质.html");
                                ArrError.Add("1");
                                ArrType.Add("错误");
                                ArrContent.Add("本次投标所用的电子企业资质中有未选择的项，请检查！");
                            }
                        }
                    }
                }

                #region "校验当前投标人企业资质选中个数"
                // At most three electronic qualifications may be selected per unit. Members are
                // checked by table name, member 1 without a suffix and later members with their
                // number. Example: tbdwCount 3 checks 联合体电子企业资质表 and 联合体电子企业资质表2.
                int dzCount = YDWord.GetDzQyzzSelCount(CommonBLL.GetValue(arrNameTotal, arrValueTotal, "电子企业资质表"));
                if (dzCount > 3)
                {
                    ArrName.Add("企业资质");
                    ArrUrl.Add("电子企业资质.html");
                    ArrError.Add("1");
                    ArrType.Add("错误");
                    ArrContent.Add("电子企业资质选中个数不能超过3个，请检查！");
                }
                #endregion

                #region "校验联合体企业资质选中个数"
                if (lht == "1")
                {
                    int joinSum = System.Convert.ToInt32(tbdwCount) - 1;
                    for (int i = 1; i <= joinSum; i++)
                    {
                        string lhti = i == 1 ? "" : i.ToString();
                        int lhtdzCount = YDWord.GetDzQyzzSelCount(CommonBLL.GetValue(arrNameTotal, arrValueTotal, "联合体电子企业资质表" + lhti));
                        if (lhtdzCount > 3)
                        {
                            ArrName.Add("企业资质");
                            ArrUrl.Add("联合体电子企业资质" + lhti + ".html");
                            ArrError.Add("1");
                            ArrType.Add("错误");
                            ArrContent.Add("联合体电子企业资质选中个数不能超过3个，请检查！");
                        }
                    }

                }
                #endregion

                string dzfjson = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "电子信用分表");
                if (!IsJsonSelected(dzfjson))
                {
                    hasMissingQyInfo = true;
                    ArrName.Add("电子信用分");
                    ArrUrl.Add("电子信用分.html");
                    ArrError.Add("1");
                    ArrType.Add("警告");
                    ArrContent.Add("未选择电子信用分，请检查！");
                }

                if (hasMissingQyInfo)
                {
                    // The scanned basic-information PDF lives in BiaoShu1; when it exists, missing
                    // credential tables need no further finding.
                    string imgPath = Path.Combine(model.TempDir, "BiaoShu1\\投标人基本情况表扫描件.pdf");
                    if (!File.Exists(imgPath))
                    {
                        ArrName.Add("投标人基本情况表扫描件");
                        ArrUrl.Add("up.html?nodeText=投标人基本情况表扫描件");
                        ArrError.Add("1");
                        ArrType.Add("警告");
                        ArrContent.Add("未选择本次投标所用的电子企业资质、电子信用分、电子营业执照，且未在投标人基本情况表扫描件中上传对应资料，请检查！");
                    }
                }
            }
            #endregion
            #endregion

            int servicePeriod = 0;
            string servicePeriodText = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "全过程工程咨询服务期");
            // The service period must parse as an integer: 90 passes, while 90天 or an empty value
            // is an error.
            if (!int.TryParse(servicePeriodText, out servicePeriod))
            {
                ArrName.Add("投标函");
                ArrUrl.Add("投标函及投标函附录.html");
                ArrError.Add("1");
                ArrType.Add("错误");
                ArrContent.Add("全过程工程咨询服务期只能是数字，请检查！");
            }

            #region "检查附件是否上传"
            // The joint-bid agreement is required only for a joint bid. Its finding uses the same
            // node text that BindTBFileTree compares against.
            string[] addArrList = new string[] { "联合体协议书.pdf" };//根据BiaoShu\目录下的pdf文件变化需要跟进修改
            foreach (string str in addArrList)
            {
                if (str == "联合体协议书.pdf" && lht != "1")
                    continue;
                string imgPath = Path.Combine(model.TempDir, "BiaoShu\\" + str);
                if (!File.Exists(imgPath))
                {
                    string ctype = "错误";
                    string tabName = Path.GetFileNameWithoutExtension(str);
                    if (tabName == "联合体协议书")
                    {
                        tabName = "4．联合体协议书（如有）";
                    }

                    ArrName.Add(tabName);
                    ArrUrl.Add("up.html?nodeText=" + tabName);
                    ArrError.Add("1");
                    ArrType.Add(ctype);
                    ArrContent.Add("未上传附件！");
                }

            }
            #endregion
            // Each entry is name, page and severity joined by commas. A value that is blank after
            // trimming is reported as 不能为空.
            String[] myValidatecontent ={
                  "招标信封版本号"+","+"企业信息"+","+"错误"            
                 ,"招标文件发售时间"+","+"企业信息"+","+"错误"
                 , "是否信用承诺" + "," + "企业信息" + "," + "错误"
               };
            foreach (string content in myValidatecontent)
            {
                string[] contentArr = content.Split(',');
                string itemName = contentArr[0];
                string itemUrl = contentArr[1] + ".html";
                string itemType = contentArr[2];
                string itemValue = CommonBLL.GetValue(arrNameTotal, arrValueTotal, itemName);
                if (itemValue.Trim() == "")
                {
                    ArrName.Add(itemName);
                    ArrUrl.Add(itemUrl);
                    ArrError.Add("1");
                    ArrType.Add(itemType);
                    ArrContent.Add(itemName + "不能为空");
                }


            }

            #region 检查投报价是否符合招标文件及投标价不能为零
            // Each entry pairs a tender value, a bid value and a page. The deposit must equal the
            // tender's figure as a string. The bid price passes when both values exist and the bid
            // does not exceed the cap; otherwise any difference is reported. Example: a cap of
            // 1000000 with a bid of 950000 passes, 1200000 fails, and an empty bid against a cap
            // also fails.
            String[] myValidatePrice ={
                  "招标文件保证金"+","+"保证金"+","+"投标函及投标函附录"            
                 ,"最高投标限价"+","+"小写人民币"+","+"投标函及投标函附录"
               };
            foreach (string content in myValidatePrice)
            {
                string[] contentArr = content.Split(',');
                string itemName = contentArr[0];
                string itemNewName = contentArr[1];
                string itemUrl = contentArr[2] + ".html";
                string itemValueOld = CommonBLL.GetValue(arrNameTotal, arrValueTotal, itemName);
                string itemValueNew = CommonBLL.GetValue(arrNameTotal, arrValueTotal, itemNewName);
                if (itemNewName == "小写人民币" && itemValueNew != "" && itemValueOld != "" && Convert.ToDouble(itemValueNew) <= Convert.ToDouble(itemValueOld))
                {
                    continue;
                }
                if (itemValueOld != itemValueNew)
                {
                    string displayName = itemNewName;
                    if (itemNewName == "小写人民币")
                        displayName = "投标价格";
                    string itemTypeContent = displayName;
                    if (displayName == "诚信库投标人名称")
                    {
                        itemTypeContent += "与加密锁中的名称不同，请检查！";
                    }
                    else if (displayName == "投标价格")
                    {
                        itemTypeContent += "不能超过招标要求的最高限价，请检查！";
                    }
                    else
                    {
                        itemTypeContent += "与招标文件中要求的不同，请检查！";
                    }
                    ArrName.Add(displayName);
                    ArrUrl.Add(itemUrl);
                    ArrError.Add("1");
                    string itemType = "错误";
                    if (itemName == "投标人名称")
                    {
                        itemType = "警告";
                    }
                    ArrType.Add(itemType);
                    ArrContent.Add(itemTypeContent);
                }

            }
            #endregion

            string sfxycn = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "是否信用承诺");

            System.GC.Collect();
            XmlDataDocument xml = new XmlDataDocument();
            // Walks the project's own copy of the file tree. The joint-bid agreement and the
            // scanned PDF are skipped because they were handled above. Items flagged up=1 must
            // have their file. Otherwise, with isValidPDF, the PDF must exist and, where signpdf
            // is 1, carry at least signpdfcount signatures.
            xml.Load(model.ProjectXmlPath);
            XmlNodeList nodeList = xml.SelectNodes("lantenia/filetree/item");

            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlNode leaf in nodeList)
                {
                    if (leaf.Attributes["pdf"] == null || leaf.Attributes["pdf"].Value == @"BiaoShu\联合体协议书.pdf" ||
                        leaf.Attributes["pdf"].Value == @"BiaoShu1\投标人基本情况表扫描件.pdf")
                        continue;
                    string strPdfPath = Path.Combine(model.TempDir, leaf.Attributes["pdf"].Value);
                    string up = "";
                    if (leaf.Attributes["up"] != null)
                    {
                        up = leaf.Attributes["up"].Value;
                    }

                    if (up == "1" && !File.Exists(strPdfPath))
                    {
                        string tabName = Path.GetFileNameWithoutExtension(leaf.Attributes["name"].Value);
                        string ctype = "错误";
                        // Missing appendix and other-materials uploads are only warnings.
                        if (strPdfPath.IndexOf("投标函附录附件.pdf") > 0 || strPdfPath.IndexOf("其他资料.pdf") > 0)
                        {
                            ctype = "警告";
                        }
                        ArrName.Add(tabName);
                        ArrUrl.Add("up.html?nodeText=" + tabName);
                        ArrError.Add("1");
                        ArrType.Add(ctype);
                        ArrContent.Add("未上传附件！");
                    }
                    else
                    {
                        if (isValidPDF)
                        {
                            if (!File.Exists(strPdfPath))
                            {
                                string tabName = Path.GetFileNameWithoutExtension(leaf.Attributes["name"].Value);
                                ArrName.Add(tabName);
                                ArrUrl.Add("pdf.html?nodeText=" + tabName);
                                ArrError.Add("1");
                                ArrType.Add("错误");
                                ArrContent.Add("未生成PDF文件！");
                            }
                            else
                            {
                                // Items with a pdf attribute must also carry signpdf, and signed
                                // ones signpdfcount, or these lookups throw.
                                string isNeedSignPdf = leaf.Attributes["signpdf"].Value;
                                // The credit-commitment letter needs no signature when no
                                // commitment is made.
                                if (strPdfPath.IndexOf("投标减免缴纳投标保证金信用承诺书.pdf") > 0 && sfxycn == "否")
                                {
                                    isNeedSignPdf = "0";//不需要签章进行校验
                                }
                                if (isNeedSignPdf == "1")
                                {
                                    int signCount = 0;
                                    Boolean blSign = IsSignPDF(strPdfPath, axPDF, ref signCount);
                                    if (!blSign)
                                    {
                                        string tabName = Path.GetFileNameWithoutExtension(leaf.Attributes["name"].Value);
                                        ArrName.Add(tabName);
                                        ArrUrl.Add("pdf.html?nodeText=" + tabName);
                                        ArrError.Add("1");
                                        ArrType.Add("错误");
                                        ArrContent.Add("未进行签章！");
                                    }
                                    else
                                    {
                                        int needSignCount = System.Convert.ToInt32(leaf.Attributes["signpdfcount"].Value);
                                        if (signCount < needSignCount)
                                        {
                                            string tabName = Path.GetFileNameWithoutExtension(leaf.Attributes["name"].Value);
                                            ArrName.Add(tabName);
                                            ArrUrl.Add("pdf.html?nodeText=" + tabName);
                                            ArrError.Add("1");
                                            ArrType.Add("错误");
                                            ArrContent.Add("必须包含单位公章和法人章！");
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            System.GC.Collect();

            #region "------校验招标文件Guid-------"
            if (isValidPDF)
            {
                string zbpath = Path.Combine(model.TempDir, "ZBFile");

                DirectoryInfo theFolder = new DirectoryInfo(zbpath);
                // Exactly one *.QGCNZF tender envelope must be in ZBFile; none or several are
                // reported as a count error.
                FileInfo[] zbFiles = theFolder.GetFiles("*.QGCNZF");
                //取得招标信封
                if (zbFiles != null && zbFiles.Length == 1)
                {
                    string bdNo = "", bdName = "", zbPublicKey = "";
                    string zbPublicKeyValue = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "招标人公钥");
                    //获取招信封标段信息
                    XmlDocument zbxf = new XmlDocument();
                    zbxf.XmlResolver = null;
                    zbxf.Load(zbFiles[0].FullName);
                    XmlNode root = zbxf.DocumentElement;
                    if (root != null)
                    {
                        // The tender envelope must contain these three elements; a missing one
                        // throws.
                        zbPublicKey = root.SelectSingleNode("ZBREncryptPublicKey").InnerText;
                        bdNo = root.SelectSingleNode("BiaoDuanNo").InnerText;
                        bdName = root.SelectSingleNode("BiaoDuanName").InnerText;
                    }
                    // A recorded 招标人公钥 that differs from the tender envelope's is accepted if any
                    // *.QGCNCF clarification envelope carries it, since loadDYFile stores the
                    // clarification's key under the same name.
                    if (zbPublicKey != zbPublicKeyValue)
                    {
                        bool dyKeyMatched = false;
                        FileInfo[] dyFiles = theFolder.GetFiles("*.QGCNCF");
                        if (dyFiles != null && dyFiles.Length > 0)
                        {
                            foreach (FileInfo fi in dyFiles)
                            {
                                System.GC.Collect();
                                //获取答疑文件标段编号信息
                                XmlDocument dyxf = new XmlDocument();
                                dyxf.XmlResolver = null;
                                dyxf.Load(fi.FullName);
                                XmlNode dyroot = dyxf.DocumentElement;
                                if (dyroot != null)
                                {
                                    string zbPublicKeyDy = dyroot.SelectSingleNode("ZBREncryptPublicKey").InnerText;
                                    if (zbPublicKeyDy == zbPublicKeyValue)
                                    {
                                        dyKeyMatched = true;
                                        break;
                                    }
                                }
                                System.GC.Collect();
                            }
                        }

                        if (!dyKeyMatched)
                        {
                            ArrName.Add("校验招标人公钥");
                            ArrUrl.Add("error.html?isValidPDF=True");
                            ArrError.Add("1");
                            ArrType.Add("错误");
                            ArrContent.Add("验证招标公钥失败，请联系软件客服解决！");
                        }
                    }

                    string bdbh = CommonBLL.GetValue(arrNameTotal, arrValueTotal, "标段编号");
                    // Section numbers are compared after trimming both sides.
                    if (bdNo.Trim() != bdbh.Trim())
                    {
                        ArrName.Add("校验招标标段编号");
                        ArrUrl.Add("error.html?isValidPDF=True");
                        ArrError.Add("1");
                        ArrType.Add("错误");
                        ArrContent.Add("验证招标标段编号失败，请联系软件客服解决！");
                    }

                }
                else
                {
                    ArrName.Add("校验招标文件个数");
                    ArrUrl.Add("error.html?isValidPDF=True");
                    ArrError.Add("1");
                    ArrType.Add("错误");
                    ArrContent.Add("验证招标文件个数失败，请联系软件客服解决！");
                }
            }
            #endregion
            System.GC.Collect();
        }


        /// <summary>
        /// True when at least one row of the JSON array has isSelect equal to true; empty input or
        /// no rows gives false.
        /// </summary>
        private bool IsJsonSelected(string json)
        {
            if (string.IsNullOrEmpty(json)) return false;
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null)
                return false;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null)
                return false;
            foreach (XmlNode node in nodeList)
            {
                string isSelect = GetSingleNodeText(node, "isSelect");
                if (isSelect == "true")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks that each selected row (for 项目总监, only the chief-supervisor row) has at least one
        /// selected certificate in every certificate group it contains. Empty input passes; the
        /// first failing row makes the result false.
        /// </summary>
        private bool IsJsonZizhiSelected(string json, string type)
        {
            bool result = true;
            if (string.IsNullOrEmpty(json)) return result;
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null) return result;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null)
                return result;
            foreach (XmlNode node in nodeList)
            {
                string isSelect = GetSingleNodeText(node, "isSelect");
                if (isSelect != "true")
                    continue;
                if (type == "项目总监" && GetSingleNodeText(node, "isZongjian") != "true")
                    continue;
                bool hasJzz = validateZizhiSelect(node, "JLZigeZS");
                bool hasQt = validateZizhiSelect(node, "QTZhiYeInFo");
                bool hasZw = validateZizhiSelect(node, "GangweiZS");
                if (!hasJzz || !hasQt || !hasZw)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// A row with no certificates of this type passes; otherwise at least one of them must be
        /// selected.
        /// </summary>
        private bool validateZizhiSelect(XmlNode parentNode, string type)
        {
            XmlNodeList childNodes = parentNode.SelectNodes(type);
            if (childNodes == null || childNodes.Count == 0)
                return true;
            bool hasselect = false;
            foreach (XmlNode childNode in childNodes)
            {
                string isSelect = GetSingleNodeText(childNode, "isSelect");
                if (isSelect == "true")
                {
                    hasselect = true;
                    break;
                }
            }
            return hasselect;
        }

        /// <summary>
        /// True when the array has at least one element, selected or not.
        /// </summary>
        private bool IsJsonHasRows(string json)
        {
            if (string.IsNullOrEmpty(json)) return false;
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null)
                return false;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null || nodeList.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Whole years between the birth date and now: the year difference drops by one when this
        /// year's birthday is still ahead. Example: born in June 30 years before the current year
        /// and checked in March, 30 becomes 29. DateTime.Parse throws on an unreadable date.
        /// </summary>
        private string GetAge(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            DateTime dt = System.DateTime.Parse(value);
            int age = System.DateTime.Now.Year - dt.Year;
            if (dt.AddYears(age) > System.DateTime.Now) age--;
            return age.ToString();
        }

        /// <summary>
        /// Maps title codes to names, such as 102 to 工程师. An empty code stays empty and any
        /// unlisted code becomes 其他.
        /// </summary>
        private string GetZhicheng(string value)
        {
            string zc = "";
            switch (value)
            {
                case "101":
                    zc = "高级工程师";
                    break;
                case "102":
                    zc = "工程师";
                    break;
                case "103":
                    zc = "助理工程师";
                    break;
                case "104":
                    zc = "技术员";
                    break;
                case "201":
                    zc = "高级经济师";
                    break;
                case "202":
                    zc = "经济师";
                    break;
                case "203":
                    zc = "助理经济师";
                    break;
                case "204":
                    zc = "经济员";
                    break;
                case "301":
                    zc = "总工程师";
                    break;
                case "302":
                    zc = "副总工程师";
                    break;
                case "401":
                    zc = "教授";
                    break;
                case "402":
                    zc = "副教授";
                    break;
                case "501":
                    zc = "高级建筑师";
                    break;
                case "502":
                    zc = "建筑师";
                    break;
                case "601":
                    zc = "高级讲师";
                    break;
                case "602":
                    zc = "讲师";
                    break;
                case "701":
                    zc = "高级会计师";
                    break;
                case "702":
                    zc = "会计师";
                    break;
                case "703":
                    zc = "助理会计师";
                    break;
                case "801":
                    zc = "高级工艺美术师";
                    break;
                case "805":
                    zc = "工艺美术师";
                    break;
                case "806":
                    zc = "政工师";
                    break;
                case "901":
                    zc = "高级审计师";
                    break;
                case "":
                    zc = "";
                    break;
                default:
                    zc = "其他";
                    break;
            }
            return zc;
        }

        /// <summary>
        /// Returns an empty string rather than null when the XPath finds nothing, which is why
        /// callers compare results with "".
        /// </summary>
        private string GetSingleNodeText(XmlNode parentNode, string xpath)
        {
            XmlNode valueNode = parentNode.SelectSingleNode(xpath);
            if (valueNode == null)
                return "";
            return valueNode.InnerText;
        }

        /// <summary>
        /// 判断pdf是否盖章
        /// </summary>
        /// <param name="strPdfPath"></param>
        /// <param name="axPDF"></param>
        /// <returns></returns>
        public Boolean IsSignPDF(string strPdfPath, AxPDFReader axPDF, ref int signPdfCount)
        {
            // Opens the PDF in the viewer control, reads its signature count into signPdfCount and
            // closes it again. A missing file returns false and leaves the count unchanged.
            if (!File.Exists(strPdfPath))
                return false;
            axPDF.WebOpenLocalFile(strPdfPath);
            signPdfCount = axPDF.SignatureCount();
            bool isSigned = signPdfCount > 0;
            axPDF.WebClose();
            return isSigned;
        }

        #endregion
        /// <summary>
        /// Returns the RowGuid and PeopleName of the first selected row; empty, "null" or "[]"
        /// input leaves both empty.
        /// </summary>
        private void GetJsonPrjMgr(string json, out string prjGuid, out string prjName)
        {
            prjGuid = prjName = "";
            if (string.IsNullOrEmpty(json) || json == "null" || json == "[]") return;
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null)
                return;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null)
                return;
            foreach (XmlNode node in nodeList)
            {
                if (GetSingleNodeText(node, "isSelect") == "true")
                {
                    prjGuid = GetSingleNodeText(node, "RowGuid");
                    prjName = GetSingleNodeText(node, "PeopleName");
                    break;
                }
            }
        }

        #region 20190703web投标
        /// <summary>
        /// 获取投标人营业执照信息
        /// </summary>
        /// <param name="unitName"></param>
        /// <param name="tyshxydm"></param>
        /// <param name="oldValueJson"></param>
        /// <returns></returns>
        public string GetUnitScc(string unitName, string tyshxydm, string oldValueJson)
        {
            // Queries the business-licence service by credit code and URL-encoded unit name. It
            // returns the data items as a JSON array, with isSelect restored from oldValueJson
            // (matched on ROWGUID) and an empty isHide. A flag of -1 shows the service message and
            // returns an empty string; request errors from HttpGet propagate.
            XmlNodeList oldValueNodeList = null;
            if (oldValueJson != "null" && oldValueJson != "" && oldValueJson != "[]")
            {
                String json = "{\"root\":{\"TotalRows\":" + oldValueJson + "}}";
                XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);

                XmlNode nd = doc.DocumentElement;
                oldValueNodeList = nd.SelectNodes("TotalRows");
            }

            string secretKey = "YOUR_API_KEY";
            string servicePath = Properties.Settings.Default.DataServiceUrl + "/nanqu/v2/business";
            string queryString = string.Format("uniscid={0}&entname={1}&zhizhao_guid=123456&apikey={2}", tyshxydm, System.Web.HttpUtility.UrlEncode(unitName), secretKey);
            string responseJson = HttpGet(servicePath, queryString);
            // The reply is wrapped as {"root":...} so Json.NET can turn it into XML with one root;
            // a data array becomes repeated data elements.
            responseJson = "{\"root\":" + responseJson + "}";
            XmlDocument fDoc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(responseJson);
            XmlNode froot = fDoc.DocumentElement;
            if (froot == null) return "";
            string flag = froot.SelectSingleNode("flag").InnerText;
            if (flag == "-1")
            {
                MessageBox.Show("调用获取电子营业执照接口失败：【" + froot.SelectSingleNode("message").InnerText + "】");
                return "";
            }
            else
            {
                responseJson = "";
                XmlNodeList infoList = froot.SelectNodes("data");
                if (infoList != null && infoList.Count > 0)
                {
                    string itemName = "UsccItem";
                    List<string> listInfo = new List<string>();
                    foreach (XmlNode node in infoList)
                    {
                        // Empty data elements are skipped and produce no row.
                        if (node.OuterXml == "<data />") continue;
                        List<string> oldJsonType = new List<string>();
                        List<string> oldJsonValue = new List<string>();
                        XmlNode oldJsonNode;
                        string isSelect = GetIsSelect(itemName, node, oldValueNodeList, ref oldJsonType, ref oldJsonValue, out oldJsonNode) ? "true" : "";

                        String nodeJson = Newtonsoft.Json.JsonConvert.SerializeXmlNode(node);
                        // Strips the {"data": prefix and the two closing braces, appends isSelect
                        // and isHide, then closes the object again.
                        if (nodeJson.Length > itemName.Length + 6)
                        {
                            nodeJson = nodeJson.Replace("{\"data\":", "");
                            nodeJson = nodeJson.Substring(0, nodeJson.Length - 2);
                        }
                        nodeJson = nodeJson + ",\"isSelect\":\"" + isSelect + "\",\"isHide\":\"\"}";
                        listInfo.Add(nodeJson);
                    }

                    responseJson = "[" + String.Join(",", listInfo.ToArray()) + "]";
                }
                return responseJson;
            }
        }

        /// <summary>
        /// Posts the section code with isflag=1 for the record identified by guid; success is code
        /// 200103. An empty reply, which PostUrl returns on any error, gives false without a
        /// message.
        /// </summary>
        public bool UpdateRecordSel(string guid, string bdbh, string tableName)
        {
            string secretKey = "YOUR_API_KEY";
            string servicePath = Properties.Settings.Default.DataServiceUrl + string.Format("/projectregservice/receive_record/v2/update?info_guid={0}&apikey={1}", guid, secretKey);
            string postData = "bid_section_code=" + bdbh + "&isflag=1";

            string responseJson = PostUrl(servicePath, postData);
            if (responseJson == "") return false;
            responseJson = "{\"root\":" + responseJson + "}";
            XmlDocument fDoc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(responseJson);
            XmlNode froot = fDoc.DocumentElement;
            if (froot == null) return false;

            bool result = true;
            string code = froot.SelectSingleNode("code").InnerText;
            if (code != "200103")
            {
                MessageBox.Show("调用更新" + tableName + "记录接口失败：【" + froot.SelectSingleNode("message").InnerText + "】");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 根据统一信用码获取企业资质
        /// </summary>
        /// <param name="tyshxydm"></param>
        /// <param name="oldValueJson"></param>
        /// <returns></returns>
        public string GetUnitQyzz(string tyshxydm, string oldValueJson)
        {
            // Same shape as GetUnitScc for the qualification service. Rows are matched on ZZZSH,
            // and items without ZZLB are skipped.
            XmlNodeList oldValueNodeList = null;
            if (oldValueJson != "null" && oldValueJson != "" && oldValueJson != "[]")
            {
                String json = "{\"root\":{\"TotalRows\":" + oldValueJson + "}}";
                XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);

                XmlNode nd = doc.DocumentElement;
                oldValueNodeList = nd.SelectNodes("TotalRows");
            }

            string secretKey = "YOUR_API_KEY";
            string servicePath = Properties.Settings.Default.DataServiceUrl + "/nanqu/v2/qualient";
            string queryString = string.Format("uniscid={0}&apikey={1}", tyshxydm, secretKey);
            string responseJson = HttpGet(servicePath, queryString);
            responseJson = "{\"root\":" + responseJson + "}";
            XmlDocument fDoc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(responseJson);
            XmlNode froot = fDoc.DocumentElement;
            if (froot == null) return "";
            string flag = froot.SelectSingleNode("flag").InnerText;
            if (flag == "-1")
            {
                MessageBox.Show("调用获取电子企业资质接口失败：【" + froot.SelectSingleNode("message").InnerText + "】");
                return "";
            }
            else
            {
                responseJson = "";
                XmlNodeList infoList = froot.SelectNodes("data");
                if (infoList != null && infoList.Count > 0)
                {
                    string itemName = "dzQyzzItem";
                    List<string> listInfo = new List<string>();
                    foreach (XmlNode node in infoList)
                    {
                        if (node.OuterXml == "<data />") continue;
                        XmlNode zzlbNode = node.SelectSingleNode("ZZLB");
                        if (zzlbNode == null)
                        {
                            continue;
                        }
                        List<string> oldJsonType = new List<string>();
                        List<string> oldJsonValue = new List<string>();
                        XmlNode oldJsonNode;
                        string isSelect = GetIsSelect(itemName, node, oldValueNodeList, ref oldJsonType, ref oldJsonValue, out oldJsonNode) ? "true" : "";

                        XmlNodeList zzmcs = node.SelectNodes("ZZMC");
                        if (zzmcs != null && zzmcs.Count > 0)
                        {
                            for (int z = 0; z < zzmcs.Count; z++)
                            {
                                XmlNode mcNode = zzmcs[z].SelectSingleNode("MC");
                                if (mcNode != null)
                                {
                                    // Adds an empty isSelect attribute to each MC, which Json.NET
                                    // writes as "@isSelect":"" next to the name text under #text.
                                    // This gives each qualification name its own selection field.
                                    XmlAttribute attr = mcNode.OwnerDocument.CreateAttribute("isSelect");
                                    mcNode.Attributes.Append(attr);
                                }
                            }
                        }

                        String nodeJson = Newtonsoft.Json.JsonConvert.SerializeXmlNode(node);
                        if (nodeJson.Length > itemName.Length + 6)
                        {
                            nodeJson = nodeJson.Replace("{\"data\":", "");
                            nodeJson = nodeJson.Substring(0, nodeJson.Length - 2);
                        }
                        nodeJson = nodeJson + ",\"isSelect\":\"" + isSelect + "\",\"isHide\":\"\"}";
                        listInfo.Add(nodeJson);
                    }

                    responseJson = "[" + String.Join(",", listInfo.ToArray()) + "]";
                }
                return responseJson;
            }
        }

        /// <summary>
        /// 根据统一信用码获取电子信用分
        /// </summary>
        /// <param name="zjwType">电子信用分类型(2：信用分)</param>
        /// <param name="tyshxydm"></param>
        /// <param name="oldValueJson"></param>
        /// <returns></returns>
        public string OnGetDzxyf(string zjwType, string tyshxydm, string oldValueJson)
        {
            // Credit-score variant: zjwType selects the score type, success is code 200102, and
            // rows are matched with old ones on ROWGUID.
            XmlNodeList oldValueNodeList = null;
            if (oldValueJson != "null" && oldValueJson != "" && oldValueJson != "[]")
            {
                String json = "{\"root\":{\"TotalRows\":" + oldValueJson + "}}";
                XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);

                XmlNode nd = doc.DocumentElement;
                oldValueNodeList = nd.SelectNodes("TotalRows");
            }

            string secretKey = "YOUR_API_KEY";
            string servicePath = Properties.Settings.Default.DataServiceUrl + "/biddingtool/ex_credit/v1/get_single";
            string queryString = string.Format("body_code={0}&zjw_type={1}&apikey={2}", tyshxydm, zjwType, secretKey);
            string responseJson = HttpGet(servicePath, queryString);
            responseJson = "{\"root\":" + responseJson + "}";
            XmlDocument fDoc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(responseJson);
            XmlNode froot = fDoc.DocumentElement;
            if (froot == null) return "";
            string code = froot.SelectSingleNode("code").InnerText;
            if (code != "200102")
            {
                MessageBox.Show("调用获取电子信用分接口失败：【" + froot.SelectSingleNode("message").InnerText + "】");
                return "";
            }
            else
            {
                responseJson = "";
                XmlNodeList infoList = froot.SelectNodes("data");
                if (infoList != null && infoList.Count > 0)
                {
                    string itemName = "DzxyfItem";
                    List<string> listInfo = new List<string>();
                    foreach (XmlNode node in infoList)
                    {
                        if (node.OuterXml == "<data />") continue;
                        List<string> oldJsonType = new List<string>();
                        List<string> oldJsonValue = new List<string>();
                        XmlNode oldJsonNode;
                        string isSelect = GetIsSelect(itemName, node, oldValueNodeList, ref oldJsonType, ref oldJsonValue, out oldJsonNode) ? "true" : "";

                        String nodeJson = Newtonsoft.Json.JsonConvert.SerializeXmlNode(node);
                        if (nodeJson.Length > itemName.Length + 6)
                        {
                            nodeJson = nodeJson.Replace("{\"data\":", "");
                            nodeJson = nodeJson.Substring(0, nodeJson.Length - 2);
                        }
                        nodeJson = nodeJson + ",\"isSelect\":\"" + isSelect + "\",\"isHide\":\"\"}";
                        listInfo.Add(nodeJson);
                    }

                    responseJson = "[" + String.Join(",", listInfo.ToArray()) + "]";
                }
                return responseJson;
            }
        }

        /// <summary> 
        /// 发送httpGet请求 
        /// </summary> 
        /// <param name="Url">请求网址</param> 
        /// <param name="queryString">请求数据</param> 
        /// <returns></returns> 
        private string HttpGet(string Url, string queryString)
        {
            // Adds ? only when a query string is given. GetResponse throws WebException on failure
            // or an error status, and callers here do not catch it. The reply is read as UTF-8.
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url + (queryString == "" ? "" : "?") + queryString);
            request.Method = "GET";
            request.ContentType = "application/json;charset=UTF-8";
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            System.IO.Stream myResponseStream = response.GetResponseStream();
            System.IO.StreamReader myStreamReader = new System.IO.StreamReader(myResponseStream, Encoding.UTF8);
            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();

            return retString;
        }

        /// <summary>
        /// 调用WebService接口post数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private string HttpPostWebService(string url, string param)
        {
            // Posts form-encoded UTF-8 bytes with default credentials and returns the reply text,
            // or an empty string when the request stream or the response cannot be obtained.
            byte[] paramBytes = null;
            Stream requestStream = null;
            HttpWebRequest httpWeb = null;
            HttpWebResponse httpWebRes = null;
            //获取请求参数字节数组
            paramBytes = Encoding.UTF8.GetBytes(param);
            //创建http请求
            httpWeb = (HttpWebRequest)WebRequest.Create(url);
            httpWeb.Accept = "application/json";
            httpWeb.Method = "POST";
            httpWeb.ContentType = "application/x-www-form-urlencoded";
            httpWeb.ContentLength = paramBytes.Length;
            httpWeb.Credentials = CredentialCache.DefaultCredentials;
            try
            {
                requestStream = httpWeb.GetRequestStream();
            }
            catch (Exception)
            {
                return "";
            }
            //写入请求参数到请求流中
            requestStream.Write(paramBytes, 0, paramBytes.Length);
            //关闭请求流
            requestStream.Close();
            try
            {
                httpWebRes = (HttpWebResponse)httpWeb.GetResponse();
            }
            catch (WebException)
            {
                return "";
            }
            using (StreamReader sr = new StreamReader(httpWebRes.GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Form-encoded UTF-8 POST. Any exception yields an empty string, which UpdateRecordSel
        /// treats as failure.
        /// </summary>
        protected string PostUrl(string url, string postData)
        {
            try
            {
                // 创建httpWebRequest对象
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // 初始化httpWebRequest对象
                httpWebRequest.Method = "post";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
                byte[] postBytes = Encoding.UTF8.GetBytes(postData);
                httpWebRequest.ContentLength = postBytes.Length;
                // 写入请求数据
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();
                // 通过响应对象接受服务器返回的数据
                WebResponse httpWebResponse = httpWebRequest.GetResponse();
                using (StreamReader httpStreamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    return httpStreamReader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取电子企业资质证书号
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private string GetDzqyZZZSH(string json)
        {
            // Joins the ZZZSH values of selected rows with semicolons. selectedQyzz starts at -1,
            // so only the second and later values get a separator. Example: rows A (selected), B
            // and C (selected) give A;C.
            string rstZZZSH = "";
            if (string.IsNullOrEmpty(json)) json = "[]";
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null) return rstZZZSH;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null) return rstZZZSH;
            int selectedQyzz = -1;
            foreach (XmlNode node in nodeList)
            {
                string isSelect = GetSingleNodeText(node, "isSelect");
                if (isSelect == null || isSelect != "true")
                {
                    continue;
                } 
                selectedQyzz++;
                if (selectedQyzz > 0)
                {
                    rstZZZSH += ";";
                }
                rstZZZSH += GetSingleNodeText(node, "ZZZSH");
            }
            return rstZZZSH;
        }

        /// <summary>
        /// 获取企业资质Code
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private string GetQyzzCode(string json)
        {
            // Same as GetDzqyZZZSH, but collects ZiZhiCode.
            string rstQyzzCode = "";
            if (string.IsNullOrEmpty(json)) json = "[]";
            json = "{\"root\":{\"TotalRows\":" + json + "}}";
            XmlDocument doc = Newtonsoft.Json.JsonConvert.DeserializeXmlNode(json);
            XmlNode root = doc.DocumentElement;
            if (root == null) return rstQyzzCode;
            XmlNodeList nodeList = root.SelectNodes("TotalRows");
            if (nodeList == null) return rstQyzzCode;
            int selectedQyzz = -1;
            foreach (XmlNode node in nodeList)
            {
                string isSelect = GetSingleNodeText(node, "isSelect");
                if (isSelect == null || isSelect != "true")
                {
                    continue;
                }
                selectedQyzz++;
                if (selectedQyzz > 0)
                {
                    rstQyzzCode += ";";
                }
                rstQyzzCode += GetSingleNodeText(node, "ZiZhiCode");
            }
            return rstQyzzCode;
        }

        /// <summary>
        /// Only project version 1.0 opens here. Version 2.0 is directed to the 市场化 edition and any
        /// other version to 其他.
        /// </summary>
        public bool IsOnlineVersion(string projectVersion)
        {
            if (projectVersion != "1.0")
            {
                string onlineType = projectVersion == "2.0" ? "市场化" : "其他" ;
                MessageBox.Show("当前文件不是线上投标版本，请用"+ onlineType + "投标版本打开此工程文件！");
                return false;
            }
            return true;
        }
        #endregion
    }
}
