/*
 * Tests CommonBLL, ConfigAppSettings and XmlHelper against real files, a local HTTP listener and
 * CryptoAgent. xUnit builds a new instance for each test, so each test gets its own temporary
 * directory, which is created in the constructor and deleted recursively in Dispose. Make and Tree
 * write and read files inside that directory. The registry, the marker file beside the test host
 * and the host's config file lie outside it, so the tests that touch them clear or restore them
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using CryptoKitLib;
using Microsoft.Win32;
using Xunit;
using XmlTools;
using ZBTools.BLL;

namespace QGCTBTools.Tests
{
    public class CommonBLLTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form makes the name unique, so tests running side by side never share a
        /// folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cbll" + Guid.NewGuid().ToString("N"));

        public CommonBLLTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Make(string name, byte[] data)
        {
            string path = Path.Combine(dir, name);
            // Creates intermediate folders so that a name like "src/技术部分/投标函.txt" works; an
            // existing file of the same name is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return path;
        }

        // Relative name → content of every file under root.
        private static Dictionary<string, string> Tree(string root)
        {
            // Substring drops the root and its separator, so root ".../src" and file
            // ".../src/a.txt" give the key "a.txt". Only files are listed, so an empty folder
            // makes no difference when two trees are compared.
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .ToDictionary(f => f.Substring(root.Length + 1), File.ReadAllText);
        }

        [Fact]
        public void MachineKey_IsMacDiskCpu()
        {
            string[] parts = CommonBLL.getMachineKey().Split('@');

            Assert.Equal(3, parts.Length);
            // The first part must be six uppercase hex pairs joined by dashes, such as
            // "00-1A-2B-3C-4D-5E".
            Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", parts[0]);
            Assert.NotEqual("", parts[1]);
            Assert.NotEqual("", parts[2]);
        }

        [Fact]
        public void WriteApp_RegistersBidFileTypesAndWritesMarker()
        {
            // Under the test host StartupPath is the host's folder.
            string marker = Path.Combine(Application.StartupPath, "yzf.txt");
            // Clears what an earlier run left behind, so the assertions see only what WriteApp
            // writes; with false, DeleteSubKeyTree does not throw when the key is missing.
            File.Delete(marker);
            Registry.ClassesRoot.DeleteSubKeyTree("YD_TBTools.YQTF", false);
            Registry.ClassesRoot.DeleteSubKeyTree(".QGCNNTF", false);
            try
            {
                CommonBLL.WriteApp();

                string exe = Path.Combine(Application.StartupPath, "QGCTBTools.exe");
                // The default value of the open command is the quoted exe path, a space, then the
                // quoted "%1".
                Assert.Equal("\"" + exe + "\" \"%1\"", Registry.ClassesRoot.OpenSubKey(@"YD_TBTools.YQTF\Shell\Open\Command").GetValue(""));
                Assert.Equal("", Registry.ClassesRoot.OpenSubKey(@".QGCNNTF\OpenWithProgids").GetValue("YD_TBTools.QGCNNTF"));
                Assert.True(File.Exists(marker));
            }
            finally
            {
                // Removes the marker even when an assertion fails; the registry keys are left in
                // place.
                File.Delete(marker);
            }
        }

        [Fact]
        public void SevenZip_UnpacksWhatZipDirAndZipDirBy7ZPacked()
        {
            string src = Path.Combine(dir, "src");
            Make(@"src/a.txt", Encoding.UTF8.GetBytes("A"));
            Make(@"src/技术部分/投标函.txt", Encoding.UTF8.GetBytes("B"));

            string ionic = Path.Combine(dir, "ionic.zip");
            // zipDir's archive must be read back by the 7-Zip unpacker with the same files and
            // contents, including the non-ASCII folder and file name.
            Assert.True(CommonBLL.zipDir(src, ionic));
            Assert.True(CommonBLL.IsZip(ionic));
            Assert.True(CommonBLL.unZipFileBy7Z(ionic, Path.Combine(dir, "out1")));
            Assert.Equal(Tree(src), Tree(Path.Combine(dir, "out1")));

            string seven = Path.Combine(dir, "7z.zip");
            Assert.True(CommonBLL.zipDirBy7Z(src, seven, 5));
            Assert.True(CommonBLL.unZipFileBy7Z(seven, Path.Combine(dir, "out2")));
            Assert.Equal(Tree(src), Tree(Path.Combine(dir, "out2")));

            // 7-Zip's failure is a failure: an archive that is not one, a destination under a file.
            Assert.False(CommonBLL.unZipFileBy7Z(Make("bad.zip", Encoding.UTF8.GetBytes("not a zip")), Path.Combine(dir, "out3")));
            // The destination lies under a.txt, which is a file, so the archive cannot be written
            // there.
            Assert.False(CommonBLL.zipDirBy7Z(src, Path.Combine(src, "a.txt", "x.zip"), 5));

            CommonBLL.CopyFolderTo(src, Path.Combine(dir, "copy"));
            Assert.Equal(Tree(src), Tree(Path.Combine(dir, "copy")));
        }

        [Fact]
        public void Hashes_MatchKnownDigests()
        {
            Assert.Equal("YWJj", CommonBLL.ToBase64("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CommonBLL.StringMD5Value("abc"));

            // 10 MB of zeros: exactly one full block for GetFileHash, several 3 MB chunks for WriteEstring.
            byte[] data = new byte[10 * 1024 * 1024];
            string file = Make("z.bin", data);
            const string sha1 = "8C206A1A87599F532CE68675536F0B1546900D7A";
            const string sha1OfBase64 = "0F8BFB3691E2BB9348FA4583CA8526AACA139F6F";
            Assert.Equal(sha1, CommonBLL.GetFileSHA1Hash(file));
            Assert.Equal(sha1, CommonBLL.GetFileHash(file));
            // The limit is in megabytes and is exclusive: the 10 MB file is over 9, but not over
            // 10.
            Assert.True(CommonBLL.IsFileOutofSize(file, 9));
            Assert.False(CommonBLL.IsFileOutofSize(file, 10));

            CryptoAgent sc = new CryptoAgent();
            string e;
            // The hash comes back through the return value and the base64 text through the out
            // parameter; the variant that takes a CryptoAgent must give the same digest.
            Assert.Equal(sha1OfBase64, CommonBLL.GetEncSHA1Hash(Make("e1.bin", data), out e));
            Assert.Equal(Convert.ToBase64String(data), e);
            Assert.Equal(sha1OfBase64, CommonBLL.GetEncSHA1HashNew(Make("e2.bin", data), sc, out e));

            string tb = Path.Combine(dir, "tb.txt");
            using (StreamWriter w = new StreamWriter(tb))
            {
                // Both writers append to the same open StreamWriter, which is flushed when the
                // using block closes it, before the file is read below.
                Assert.Equal(sha1OfBase64, CommonBLL.WriteEstring(w, file, sc));
                Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", CommonBLL.WriteTbbzEstring(w, Make("t.txt", Encoding.UTF8.GetBytes("abc")), sc));
            }
            // The file's content goes into the first element as its base64 text, while the text
            // file's content goes into the second one as it stands.
            Assert.Equal("<Cryptograph>" + e + "</Cryptograph><Cryptograph>abc</Cryptograph>", File.ReadAllText(tb));
            // Every input file and e.txt are deleted.
            Assert.Equal(new[] { tb }, Directory.GetFiles(dir));
        }

        [Fact]
        public void NameValueListsAndTextRules()
        {
            ArrayList names = new ArrayList { "项目名称", "标段编号", "保证金" };
            ArrayList values = new ArrayList { "工程", "BD-1" };
            Assert.Equal(1, CommonBLL.GetIndex(names, "标段编号"));
            Assert.Equal("BD-1", CommonBLL.GetValue(names, values, "标段编号"));
            // 保证金 has index 2, but values holds only two items, so GetValue gives "" rather than
            // throwing.
            Assert.Equal("", CommonBLL.GetValue(names, values, "保证金"));

            string log = Path.Combine(dir, "log.txt");
            CommonBLL.WriteTxtLog(log, names, new ArrayList { "工程", "BD-1", "" });
            // Each line is the name, four dashes, then the value, with an empty value kept as an
            // empty tail.
            Assert.Equal(new[] { "项目名称----工程", "标段编号----BD-1", "保证金----" }, File.ReadAllLines(log));

            // Spaces, backslashes, "#" and "%" are removed from the name.
            Assert.Equal("投标函1.pdf", CommonBLL.GetRealFileName("投 标\\函#1%.pdf"));
            // Passes only if the sum is not compared by plain double equality, because 0.1 + 0.2
            // as doubles is 0.30000000000000004; the empty string adds nothing.
            Assert.True(CommonBLL.IsDoubleEqual(new[] { "0.1", "", "0.2" }, "0.3"));
            // A value that is not a number makes the whole comparison false.
            Assert.False(CommonBLL.IsDoubleEqual(new[] { "0.1", "x" }, "0.1"));

            // Windows-only: no %windir% ini file and no UAC policy key under Mono.
            Assert.False(CommonBLL.IsOcxVersionEqual("1.0"));
            Assert.False(CommonBLL.IsUacOpen());
        }

        [Fact]
        public void Settings_SavedValueReadsBack()
        {
            // Under the test host OpenExeConfiguration(None) is the host's config file: put it back afterwards.
            string cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            // null records that no config file existed, so the finally block deletes the file that
            // SetValue created instead of restoring one.
            string before = File.Exists(cfg) ? File.ReadAllText(cfg) : null;
            try
            {
                // Setting the key twice checks that an existing key is overwritten rather than
                // added again.
                ConfigAppSettings.SetValue("OcxVersion", "1.0");
                ConfigAppSettings.SetValue("OcxVersion", "1.1");
                Assert.Equal("1.1", ConfigAppSettings.GetValue("OcxVersion"));
                Assert.Equal("", ConfigAppSettings.GetValue("NoSuchKey"));
            }
            finally
            {
                if (before == null) File.Delete(cfg); else File.WriteAllText(cfg, before);
            }
            // The item name is matched without regard to case, and the spaces around "=" are
            // trimmed.
            Assert.Equal("QGC", ConfigAppSettings.GetItemValueFromConnectionString("Data Source=.;Initial Catalog = QGC", "initial catalog"));
        }

        [Fact]
        public void Download_SavesWhatTheServerSends()
        {
            // Port 0 makes the system choose a free port; the listener is then stopped so
            // HttpListener can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            string file = Path.Combine(dir, "d.ini");
            using (HttpListener server = new HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                // Serves exactly one request; after the using block disposes the server, nothing
                // listens, so the second Download fails.
                Task serve = server.GetContextAsync().ContinueWith(t =>
                {
                    byte[] body = Encoding.UTF8.GetBytes("OcxVersion=1.1");
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });
                // "Succefull" is the exact success text that Download returns.
                Assert.Equal("Succefull", CommonBLL.Download(url + "NjEptFileVersion.ini", file));
                // Waits until the response is written and closed before the file is read.
                serve.Wait();
            }
            Assert.Equal("OcxVersion=1.1", File.ReadAllText(file));
            Assert.StartsWith("Error:", CommonBLL.Download(url + "NjEptFileVersion.ini", file));
        }

        [Fact]
        public void XmlHelper_EditsAttributes_AndReadsRootChildAfterCryptograph()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<item name=\"a\"/>");
            XmlNode item = doc.DocumentElement;
            XmlHelper.SetAttributeInnerTxt(item, "pdf", "a.pdf");
            // Setting pdf adds a missing attribute, while setting name overwrites an existing one,
            // as OuterXml shows after pdf is removed.
            XmlHelper.SetAttributeInnerTxt(item, "name", "b");
            Assert.Equal("a.pdf", XmlHelper.GetAttributeInnerTxt(item, "pdf"));
            XmlHelper.RemoveAttribute(item, "pdf");
            Assert.Equal("<item name=\"b\" />", item.OuterXml);

            // The key nested deeper is not a child of the root; the one right after the skipped Cryptograph is.
            string xml = Make("tb.xml", Encoding.UTF8.GetBytes(
                "<TB><X><TBREncryptPublicKey>deep</TBREncryptPublicKey></X><Cryptograph>QUJD</Cryptograph><TBREncryptPublicKey>key</TBREncryptPublicKey></TB>"));
            Assert.True(XmlHelper.IsXmlFile(xml));
            Assert.Equal("key", XmlHelper.GetValueByXmlTextReader(xml, "TBREncryptPublicKey"));
            // An unclosed root element makes the file not count as XML.
            Assert.False(XmlHelper.IsXmlFile(Make("bad.xml", Encoding.UTF8.GetBytes("<TB>"))));
        }
    }
}
