/*
 * Binds the shipped bid file template into a TreeView through TBBLL.BindTBFileTree and checks its
 * two top-level groups and the PDF paths under them. With false as the fourth argument, the bid
 * letter is expected to be present and the consortium agreement absent. Node Name holds the path
 * relative to the project folder, with a backslash.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using Xunit;
using ZBTools.BLL;
using ZBTools.Model;

namespace QGCTBTools.Tests
{
    public class FileTreeTests
    {
        [Fact]
        public void ShippedTemplateBindsGroupedBidTree_AndHidesConsortiumAgreementForSingleBidder()
        {
            TreeView tree = new TreeView();
            ProjectModel model = new ProjectModel { TempDir = System.IO.Path.GetTempPath() };
            new TBBLL().BindTBFileTree(tree, FileBLL.GetTBXmlTemplatePath(), false, new NavBarGroup("投标文件"), model);

            Assert.Equal(new[] { "商务部分", "技术部分" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            string[] pdfs = tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Select(n => n.Name).ToArray();
            Assert.Contains("BiaoShu\\投标函及投标函附录.pdf", pdfs);
            Assert.DoesNotContain("BiaoShu\\联合体协议书.pdf", pdfs);
        }
    }
}
