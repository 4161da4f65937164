/*
 * Static helpers for a Windows desktop tool. They build a machine key from WMI hardware data,
 * compute SHA-1 and MD5 digests, and zip or unzip through Ionic.Zip or an external 7z.exe. They
 * also register file types in HKEY_CLASSES_ROOT, compare a version read from an INI file, and
 * stream an encrypted file into a caller's StreamWriter between <Cryptograph> tags. The class
 * holds no fields, so each method stands alone and only the order of steps within a method
 * matters. Several hashing and writing methods delete their input file once it is read, so a
 * caller cannot reuse that file afterwards.
 */
#region

using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BurnCD;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Ionic.Zip;
using ZBTools.Model;

#endregion

namespace ZBTools.BLL
{
    public class CommonBLL
    {
        /// <summary>
        /// Win32 INI reader called by ReadIniData. It fills retVal, a buffer of size characters,
        /// and falls back to def when the section or key is absent.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        
        //获取机器码
        public static string getMachineKey()
        {
            //1.Mac地址
            String strMac = "";
            // WMI query over all network adapter configurations. The MAC of the first adapter
            // whose IPEnabled property reads "True" is kept, so the result depends on enumeration
            // order when several adapters are up.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
            if (searcher != null)
            {
                try
                {
                    ManagementObjectCollection moc = searcher.Get();
                    if (moc != null)
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            // The property is compared through its string form, so a boolean true
                            // matches as "True".
                            if (mo["IPEnabled"].ToString() == "True")
                            {
                                strMac = mo["MacAddress"].ToString();
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A WMI failure is only shown to the user; strMac stays empty and the key is
                    // still built from the other parts.
                    MessageBox.Show("MacAddress出错：" + ex.Message);
                }
            }

            if (strMac != "") //以中划线 - 进行分割
            {
                // WMI reports colon-separated MACs, so "00:1A:2B:3C:4D:5E" becomes
                // "00-1A-2B-3C-4D-5E", which keeps ':' out of the key.
                strMac = strMac.Replace(':', '-');
            }

            //2.硬盘地址
            string diskId = "";
            try
            {
                ManagementObjectSearcher diskSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                if (diskSearcher != null)
                {
                    ManagementObjectCollection moc = diskSearcher.Get();
                    if (moc != null)
                    {
                        // Only the first disk returned is used, because the loop breaks after it
                        // whatever it finds. Its SerialNumber is preferred, then Signature, then
                        // DeviceID, and diskId stays empty if all three are null.
                        foreach (ManagementObject mo in moc)
                        {
                            object obj = mo.GetPropertyValue("SerialNumber");
                            if (obj != null)
                            {
                                diskId = obj.ToString();
                            }
                            else
                            {
                                obj = mo.GetPropertyValue("Signature");
                                if (obj != null)
                                {
                                    diskId = obj.ToString();
                                }
                                else
                                {
                                    obj = mo.GetPropertyValue("DeviceID");
                                    if (obj != null)
                                    {
                                        diskId = obj.ToString();
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("硬盘地址出错：" + ex.Message);
            }

            //3.CPU编号
            string cpuId = "";
            try
            {
                ManagementClass mClass = new ManagementClass("Win32_Processor");
                if (mClass != null)
                {
                    ManagementObjectCollection moc = mClass.GetInstances();
                    if (moc != null)
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            // Only the first processor's ProcessorId is taken; on a machine with
                            // several processors the rest are ignored.
                            cpuId = mo.Properties["ProcessorId"].Value.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取CPU出错：" + ex.Message);
            }

            // The three parts are joined with '@', and a part whose query failed is empty, so a
            // failed CPU query gives "00-1A-2B-3C-4D-5E@S123@".
            return strMac + "@" + diskId + "@" + cpuId;
        }  

   
        //把UTF8编码的字符串base64编码成字符串
        public static string ToBase64(string srcContent)
        {
            // Encodes the UTF-8 bytes of the text, so "abc" gives "YWJj".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(srcContent));
        }

        //读取加密文本的SHA1哈希值，并删除加密文件，输出字符串(c#高速运行)
        public static string GetEncSHA1Hash(string encFilePath, out string e)
        {
            // The whole file is read into one array, and Convert.ToInt32 throws OverflowException
            // for files larger than int.MaxValue bytes.
            FileStream fs = new FileStream(encFilePath, FileMode.Open); //读取文件
            int len = Convert.ToInt32(fs.Length);
            byte[] arry = new byte[len];
            fs.Read(arry, 0, len);
            fs.Flush();
            fs.Close();
            // The file is deleted before hashing, so its content survives only in e, the base64
            // text handed back to the caller.
            File.Delete(encFilePath); //删除临时的文件
            e = System.Convert.ToBase64String(arry);
            // The digest covers the UTF-8 bytes of the base64 text, not the raw file bytes, so it
            // differs from GetFileSHA1Hash for the same file.
            arry = Encoding.UTF8.GetBytes(e);//转换成Byte类型         
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hash = sha1.ComputeHash(arry);
            // BitConverter gives "AB-CD-..." and the hyphens are dropped, leaving 40 uppercase hex
            // characters.
            return System.BitConverter.ToString(hash).Replace("-", "");
        }

        //客户端调用（用ca数字证书中的CryptKit组件进行哈希，速度非常快）
        public static string GetEncSHA1HashNew(string encFilePath, CryptoKitLib.CryptoAgent Sc, out string e)
        {
            // Same single-array read as GetEncSHA1Hash, but here the hashing is done by the passed
            // agent instead of .NET SHA1.
            FileStream fs = new FileStream(encFilePath, FileMode.Open); //读取文件
            int len = Convert.ToInt32(fs.Length);
            byte[] arry = new byte[len];
            fs.Read(arry, 0, len);
            fs.Flush();
            fs.Close();

            // e receives the base64 of the raw bytes, and that text is what the agent hashes; the
            // returned string is whatever the agent produces.
            e = System.Convert.ToBase64String(arry);

            //使用CA数字证书中的CryptKit组件进行哈希
            string result = Sc.CalculateDataHash(e); //对数据Base64编码后进行哈希
            // Deletion comes after the agent call, unlike in GetEncSHA1Hash, so the file is still
            // on disk if hashing throws.
            File.Delete(encFilePath); //删除临时的文件
            return result;
        }

        /// <summary>
        /// 文件自带SHA1摘要（用于客户校验）
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        /// <returns></returns>
        public static string GetFileSHA1Hash(string strFilePath)
        {            
            // The raw file bytes are hashed and the file is kept. The output has the same
            // 40-character uppercase hex format as GetFileHash, which streams the file in blocks
            // instead of loading it whole.
            FileStream fs = new FileStream(strFilePath, FileMode.Open); //读取文件
            int len = Convert.ToInt32(fs.Length);
            byte[] arry = new byte[len];
            fs.Read(arry, 0, len);
            fs.Flush();
            fs.Close();
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hash = sha1.ComputeHash(arry);
            return System.BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// 获取数组中元素的index
        /// </summary>
        /// <param name="arrName"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int GetIndex(ArrayList arrName, string name)
        {
            int index = -1;
            // Linear search comparing each element's ToString with name, case-sensitive. The first
            // match wins and -1 means absent, so ["a","b","a"] searched for "a" gives 0.
            for (int i = 0; i < arrName.Count; i++)
            {
                if (arrName[i].ToString() == name)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 获取数组中
        /// </summary>
        /// <param name="arrName"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetValue(ArrayList arrName, ArrayList arrValue, string name)
        {
            string Value = "";
            // arrName and arrValue are parallel lists, and the value at the name's index is
            // returned. The result is "" when the name is absent or arrValue is shorter: with
            // names ["a","b"], values ["1"] and name "b", index 1 fails index < 1, so "" comes
            // back.
            int index = GetIndex(arrName, name);
            if (index > -1 && index < arrValue.Count)
            {
                Value = arrValue[index].ToString();
            }
            return Value;
        }

        /// <summary>
        /// Returns the MD5 of the text's UTF-8 bytes as 32 uppercase hex characters.
        /// </summary>
        public static string StringMD5Value(string str)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            byte[] hash = md5.ComputeHash(bytes);
            md5.Clear();
            string outstr = "";
            for (int i = 0; i < hash.Length; i++)
            {
                // ToString("X") drops the leading zero of bytes below 16, so PadLeft restores it:
                // 0x0A gives "A", then "0A".
                outstr += hash[i].ToString("X").PadLeft(2, '0');
            }
            return outstr;
        }      

        //Ionic.Zip.dll解压文件(支持中文文件名)
        static bool unZipFile(string srcFile, string strDest)
        {
            // A missing archive gives false before anything is created.
            if (!File.Exists(srcFile)) return false;

            // The destination is created before the entries are checked, so it remains even when
            // the archive is rejected.
            Directory.CreateDirectory(strDest);

            // Entry names are decoded as GB2312, the same encoding zipFile writes, so Chinese file
            // names come back unchanged.
            using (Ionic.Zip.ZipFile zip = new ZipFile(srcFile, Encoding.GetEncoding("gb2312")))
            {
                // The root is normalised and stripped of trailing separators so that
                // IsPathUnderDir can compare it with "root + separator".
                string destRoot = Path.GetFullPath(strDest).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                foreach (ZipEntry entry in zip)
                {
                    // Every entry is checked before any is written. One entry that resolves
                    // outside the destination makes the whole call return false with nothing
                    // extracted.
                    if (!IsPathUnderDir(destRoot, entry.FileName))
                        return false;
                }
                // Files already present at the destination are overwritten without prompting.
                zip.ExtractAll(strDest, ExtractExistingFileAction.OverwriteSilently);
            }
            return true;
        }

        //判断压缩包内的条目解压后是否位于目标目录之内
        private static bool IsPathUnderDir(string destRoot, string entryName)
        {
            // GetFullPath collapses ".." segments, so with root "C:\out" the entry "a/../../x.txt"
            // resolves to "C:\x.txt". A rooted entry name replaces the root entirely in
            // Path.Combine.
            string target = Path.GetFullPath(Path.Combine(destRoot, entryName)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Accepts the root itself or anything below "root\". The appended separator keeps
            // "C:\out2\f" from matching root "C:\out", and the comparison ignores case.
            return string.Equals(target, destRoot, StringComparison.OrdinalIgnoreCase)
                || target.StartsWith(destRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        //7z.dll解压文件（把文件名是压缩包文件名的解压到压缩包所在的目录）
        public static bool unZipFileBy7Z(string srcFile, string strDest)
        {
            if (!File.Exists(srcFile)) return false;

            // path is the parent of strDest and serves only as 7z's working directory; both paths
            // in the command are passed as given.
            string path = System.IO.Path.GetDirectoryName(strDest);
            Directory.CreateDirectory(strDest);

            ProcessStartInfo startInfo = new ProcessStartInfo();

            System.Diagnostics.Process p = new System.Diagnostics.Process();
            //7z 解压命令行格式：  7z x "压缩文件.zip" -o"要解压到的目录" -y   解释：就是这个开关  –y
            string s7zPath = System.IO.Path.Combine(FileBLL.GetRootPath(), "7z.exe");
            try
            {
                // With srcFile "C:\a.zip" and strDest "C:\out" the arguments are ` x "C:\a.zip"
                // -o"C:\out" -y`. The x command keeps the archive's folder structure, and -o takes
                // its path with no space in between.
                string mcmd = string.Format(@" x ""{0}"" -o""{1}"" -y", srcFile, strDest);
                startInfo.FileName = s7zPath;
                startInfo.Arguments = mcmd;
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                startInfo.WorkingDirectory = path;

                p.StartInfo = startInfo;

                p.Start();
                // Blocks the caller until 7z exits. A start failure or a non-zero exit code gives false.
                p.WaitForExit();//阻塞父进程（在子进程之前自动加载结束)
                if (p.ExitCode != 0) return false;
            }
            catch (Exception e)
            {
                // Any exception, such as 7z.exe missing from the root path, gives false instead of
                // propagating.
                return false;
            }
            finally
            {
                p.Dispose();
                p.Close();
            }
            return true;
        }

        /// <summary>
        /// 创建压缩文件------文件夹压缩(使用IONIC.Zip压缩)
        /// </summary>
        /// <param name="strDir">要压缩的目录名称</param>
        /// <param name="strZipName">压缩生成的文件名称</param>
        /// <returns>是否成功</returns>
        public static bool zipDir(string strDir, string strZipName)
        {
            // Collects all files below strDir and passes strDir as the root, so entries keep their
            // paths relative to it.
            return zipFile(GetFiles(strDir), strDir, strZipName);
        }

        /// <summary>
        /// 创建压缩文件------文件夹压缩(使用IONIC.Zip压缩)
        /// </summary>
        /// <param name="ArrFile">要压缩的文件名称数组</param>
        /// <param name="strZipName">压缩生成的文件名称</param>
        /// <returns>是否成功</returns>
        public static bool zipFile(ArrayList ArrFile, string strRootDir, string strZipName)
        {
            // ToArray(typeof(string)) throws InvalidCastException if any element is not a string.
            return zipFile((string[])ArrFile.ToArray(typeof(string)), strRootDir, strZipName);
        }

        /// <summary>
        /// 创建压缩文件------文件夹压缩(使用IONIC.Zip压缩)
        /// </summary>
        /// <param name="strArrFile">要压缩的文件名称数组</param>
        /// <param name="strZipName">压缩生成的文件名称</param>
        /// <returns>是否成功</returns>
        public static bool zipFile(string[] strArrFile, string strRootDir, string strZipName)
        {
            // Entry names are written as GB2312, which unZipFile reads back with the same
            // encoding.
            using (ZipFile zip = new ZipFile(Encoding.GetEncoding("GB2312")))
            {
                foreach (String strFile in strArrFile)
                {
                    // The second argument is the folder inside the archive. GetRelateDir gives ""
                    // for files directly in strRootDir, which places them at the archive root.
                    zip.AddFile(strFile, GetRelateDir(strFile, strRootDir));
                }

                zip.Save(strZipName);
            }

            // Returns true whenever Save completes; failures while adding or saving escape as
            // exceptions rather than as false.
            return true;
        }

        /// <summary>
        /// 获取相对目录
        /// </summary>
        /// <param name="strFull">全路径</param>
        /// <param name="strRoot">根目录</param>
        /// <returns>相对目录(包括文件的)</returns>
        static string GetRelateDir(string strFull, string strRoot)
        {
            // strRoot is cut off by its length, so it must equal the start of the file's directory
            // and carry no trailing separator. With root "C:\data", "C:\data\sub\a.txt" gives
            // "\sub" and "C:\data\a.txt" gives "".
            string strRelateDir = Path.GetDirectoryName(strFull);
            if (0 == strRelateDir.CompareTo(strRoot))
                return string.Empty;

            return strRelateDir.Substring(strRoot.Length);
        }

        /// <summary>
        /// 遍历目录及其子目录
        /// </summary>
        /// <param name="strDir"></param>
        /// <returns></returns>
        public static string[] GetFiles(string strDir)
        {
            ArrayList arrDir = new ArrayList();
            if (Directory.Exists(strDir))
            {
                string[] directs = System.IO.Directory.GetDirectories(strDir);

                // Files from subdirectories are added before the directory's own files, so the
                // result is in depth-first order.
                foreach (string direct in directs)
                {
                    // Folders named ".svn" are skipped along with everything beneath them; the
                    // match is on the last path segment and is case-sensitive.
                    if (direct.CompareTo(".") == 0 || direct.CompareTo("..") == 0 || 0 == Path.GetFileName(direct).CompareTo(".svn"))
                        continue;

                    string[] subFiles = GetFiles(direct);
                    if (direct.Length > 0)
                        arrDir.AddRange(subFiles);
                }

                System.String[] filenames = System.IO.Directory.GetFiles(strDir);
                foreach (System.String file in filenames)
                {
                    FileInfo fi = new FileInfo(file);
                    string strName = fi.Name;

                    //去掉文件夹中的 Thumbs.db
                    if (0 == System.String.Compare(strName, "Thumbs.db", true))
                        continue;

                    //去掉文件夹中的 _desktop.ini
                    if (0 == System.String.Compare(strName, "_desktop.ini", true))
                        continue;

                    arrDir.Add(file);
                }
            }
            // A missing directory gives an empty array rather than an error.
            return (string[])arrDir.ToArray(typeof(string));
        }

        /// <summary>
        /// 首次运行注册电子投标文件的关联
        /// </summary>
        public static void WriteApp()
        {
            //加入有效期，判断注册表单是否成功
            string appLocFile = Path.Combine(Application.StartupPath, "yzf.txt");
            // yzf.txt in the startup folder acts as a marker. Registration is skipped only when
            // the marker exists and the clock is past a fixed cutoff date, so before that date
            // every call registers again.
            if (File.Exists(appLocFile) && DateTime.Now > new DateTime(2018, 12, 20))
            {
                return;
            }
            else
            {
                string sCZQGCExePath = Path.Combine(Application.StartupPath, "QGCZBTools.exe");
                string sCZQGCIconPath = Path.Combine(Application.StartupPath, "YQZF.ico");
                // The YQCF type opens with the same executable as YQZF and differs only in its
                // icon.
                string sGCZBQGCExePath = Path.Combine(Application.StartupPath, "QGCZBTools.exe");
                string sGCZBQGCIconPath = Path.Combine(Application.StartupPath, "YQCF.ico");

                string sTBQGCExePath = Path.Combine(Application.StartupPath, "QGCTBTools.exe");
                string sTBQGCIconPath = Path.Combine(Application.StartupPath, "YQTF.ico");

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot;

                Microsoft.Win32.RegistryKey subKeyCZQGC = key.CreateSubKey("YD_ZBTools.YQZF");
                // Each ProgID gets shell\Open\Command set to the quoted exe followed by "%1", so
                // opening "C:\f.YQZF" runs the exe with that path as its first argument.
                // DefaultIcon points at the .ico file beside the exe.
                subKeyCZQGC.CreateSubKey("Shell").CreateSubKey("Open").CreateSubKey("Command").SetValue("", "\"" + sCZQGCExePath + "\"" + " \"%1\"");
                subKeyCZQGC.CreateSubKey("DefaultIcon").SetValue("", sCZQGCIconPath);

                Microsoft.Win32.RegistryKey subKeyGCZBQGC = key.CreateSubKey("YD_ZBTools.YQCF");
                subKeyGCZBQGC.CreateSubKey("Shell").CreateSubKey("Open").CreateSubKey("Command").SetValue("", "\"" + sGCZBQGCExePath + "\"" + " \"%1\"");
                subKeyGCZBQGC.CreateSubKey("DefaultIcon").SetValue("", sGCZBQGCIconPath);

                Microsoft.Win32.RegistryKey subkeyTBQGC = key.CreateSubKey("YD_TBTools.YQTF");
                subkeyTBQGC.CreateSubKey("Shell").CreateSubKey("Open").CreateSubKey("Command").SetValue("", "\"" + sTBQGCExePath + "\"" + " \"%1\"");
                subkeyTBQGC.CreateSubKey("DefaultIcon").SetValue("", sTBQGCIconPath);

                // The QGCNNTF type reuses the executable of YQTF and has its own icon.
                Microsoft.Win32.RegistryKey subkeyTBQGCNN = key.CreateSubKey("YD_TBTools.QGCNNTF");
                subkeyTBQGCNN.CreateSubKey("Shell").CreateSubKey("Open").CreateSubKey("Command").SetValue("", "\"" + sTBQGCExePath + "\"" + " \"%1\"");
                subkeyTBQGCNN.CreateSubKey("DefaultIcon").SetValue("", Path.Combine(Application.StartupPath, "QGCNTF.ico"));

                // Listing the ProgID, with an empty value, under the extension's OpenWithProgids
                // links each extension to its ProgID.
                key.CreateSubKey(".YQZF").CreateSubKey("OpenWithProgids").SetValue("YD_ZBTools.YQZF", "");
                key.CreateSubKey(".YQCF").CreateSubKey("OpenWithProgids").SetValue("YD_ZBTools.YQCF", "");
                key.CreateSubKey(".YQTF").CreateSubKey("OpenWithProgids").SetValue("YD_TBTools.YQTF", "");
                key.CreateSubKey(".QGCNNTF").CreateSubKey("OpenWithProgids").SetValue("YD_TBTools.QGCNNTF", "");

                // SHCNE_ASSOCCHANGED tells the shell to refresh associations and icons without a
                // restart.
                WinAPI.SHChangeNotify(WinAPI.HChangeNotifyEventID.SHCNE_ASSOCCHANGED, WinAPI.HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);

                // The marker is written last, with a timestamp and a note that deleting it
                // re-registers the types. If any registry call throws, no marker is written and
                // the next call retries.
                File.WriteAllText(appLocFile, string.Format("--------    {0}      ---------\r\n\r\n删除本文件，重新注册文件类型，双击直接打开招投标文件。", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }
        }

        /// <summary>
        /// Builds hard-coded mail defaults with port 25. A new instance is returned on each call,
        /// so a caller may change it without affecting later calls.
        /// </summary>
        public static SMTPSettingsModel GetDefaultSMTPSettingsModel()
        {
            //邮箱设置
            SMTPSettingsModel m = new SMTPSettingsModel
            {
                Host = "smtp.qq.com",
                Account = "sender@example.com",
                Password = "<SMTP_PASSWORD>",
                Port = 25
            };
            return m;
        }

        /// <summary>
        /// 判断数组中各项之和是否等于比较值
        /// </summary>
        /// <param name="arrValue"></param>
        /// <param name="compareValue"></param>
        /// <returns></returns>
        public static bool IsDoubleEqual(string[] arrValue, string compareValue)
        {
            // An empty comparison value gives false at once, before any item is parsed.
            if (compareValue == "") return false;

            try
            {
                double sum = 0;
                foreach (string value in arrValue)
                {
                    if (value == "")
                        continue;

                    sum += Convert.ToDouble(value);
                }

                double compare = 0;
                // TryParse leaves compare at 0 when compareValue is not a number, so ["1","-1"]
                // compared with "x" returns true.
                double.TryParse(compareValue, out compare);
                // The 1e-06 absolute tolerance absorbs binary rounding: 0.1 + 0.2 sums to
                // 0.30000000000000004, which still equals "0.3".
                return Math.Abs(sum - compare) < 1e-06;
            }
            catch
            {
                return false;
            }
        }

        public static string Download(string URL, string filePath)
        {
            System.Net.WebClient down = new System.Net.WebClient();

            try
            {
                // The call blocks until the whole file is written or the download fails.
                down.DownloadFile(URL, filePath);
                // Callers must compare against this exact literal. On failure the text starts with
                // "Error:" followed by the exception message.
                return "Succefull";
            }
            catch (Exception error)
            {
                return "Error:" + error.Message;
            }
        }

        #region Ini文件找取服务器数据

        private static string GetWinDir()
        {
            // If windir is not set this returns null, Path.Combine in IsOcxVersionEqual throws,
            // and that method turns the exception into false.
            string strWinDir = Environment.GetEnvironmentVariable("windir");
            return strWinDir;
        }

        /// <summary>
        /// 找回INI文件数据
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="NoText"></param>
        /// <param name="iniFilePath"></param>
        /// <returns></returns>
        private static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                // The buffer holds 1024 characters, so a longer value is cut short. An absent key
                // yields NoText, while a missing file yields "" without calling the API.
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024, iniFilePath);
                return temp.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// 判断本地ocx的版本号是否与服务器的相同
        /// </summary>
        /// <param name="verison">服务器上的ocx版本号</param>
        /// <returns></returns>
        public static bool IsOcxVersionEqual(string verison)
        {
            try
            {
                // The INI file is read from System32 under the Windows folder, section
                // ServerSetting, key OcxVersion.
                string iniFilePath = Path.Combine(GetWinDir(), @"System32\NjEptFileVersion.ini");
                string ocxVersion = ReadIniData("ServerSetting", "OcxVersion", "", iniFilePath);

                if (string.IsNullOrEmpty(ocxVersion))
                {
                    return false;
                }
                // The comparison is exact and case-sensitive, so "1.0.2" matches only "1.0.2"; a
                // missing or empty entry has already returned false above.
                if (ocxVersion == verison)//如果相等返回true
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;//如果发生异常默认没有重写，需要重新下载
            }
        }

        #endregion Ini文件找取服务器数据

        /// <summary>
        /// 复制文件到文件夹
        /// </summary>
        /// <param name="directorySource"></param>
        /// <param name="directoryTarget"></param>
        public static void CopyFolderTo(string directorySource, string directoryTarget)
        {
            if (!Directory.Exists(directoryTarget))
            {
                Directory.CreateDirectory(directoryTarget);
            }

            DirectoryInfo dirInfo = new DirectoryInfo(directorySource);
            // Files at this level are copied before any subfolder is visited.
            FileInfo[] filesInfo = dirInfo.GetFiles();

            foreach (FileInfo fileInfo in filesInfo)
            {
                // CopyTo without overwrite throws IOException if the target already holds a file
                // of the same name, so the target tree must not contain these files.
                fileInfo.CopyTo(Path.Combine(directoryTarget, fileInfo.Name));
            }

            DirectoryInfo[] dirInfos = dirInfo.GetDirectories();
            foreach (DirectoryInfo info in dirInfos)
            {
                // Each subfolder is copied by a recursive call, which first creates the matching
                // target subfolder.
                CopyFolderTo(Path.Combine(directorySource, info.Name), Path.Combine(directoryTarget, info.Name));
            }
        }

        //7z.exe压缩文件夹
        public static bool zipDirBy7Z(string srcDir, string destFile, int nCompression)
        {
            if (!Directory.Exists(srcDir)) return false;

            // An existing archive is deleted first because 7z's a command would otherwise add to
            // it rather than create a fresh one.
            if (File.Exists(destFile)) File.Delete(destFile);

            ProcessStartInfo startInfo = new ProcessStartInfo();

            Process p = new System.Diagnostics.Process();
            //7z 压缩文件夹格式：7za a 压缩后的文件名 压缩目录 
            string s7zPath = System.IO.Path.Combine(FileBLL.GetRootPath(), "7z.exe");

            try
            {
                // With destFile "C:\o.zip", srcDir "C:\d" and nCompression 5 the arguments are ` a
                // -tzip "C:\o.zip" "C:\d\*" -r -mx5`. The "\*" puts the folder's contents, not the
                // folder itself, at the archive root; -r recurses, and -mx sets the level, which
                // 7z accepts from 0 to 9.
                string mcmd = string.Format(@" a -tzip ""{0}"" ""{1}\*"" -r -mx{2}", destFile, srcDir, nCompression);
                startInfo.FileName = s7zPath;
                startInfo.Arguments = mcmd;
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                startInfo.WorkingDirectory = srcDir;

                p.StartInfo = startInfo;

                p.Start();
                p.WaitForExit(); //阻塞父进程（在子进程之前自动加载结束)
                if (p.ExitCode != 0) return false;
            }
            catch (Exception e)
            {
                // Any exception, including a missing 7z.exe, gives false.
                return false;
            }
            finally
            {
                p.Dispose();
                p.Close();
            }
            return true;
        }

        /// <summary>
        /// 判断UAC用户控制是否打开
        /// </summary>
        /// <returns></returns>
        public static bool IsUacOpen()
        {
            bool flag = false;
            try
            {
                // Reads ConsentPromptBehaviorAdmin under
                // HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System.
                object obj = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE").
                   OpenSubKey("Microsoft").OpenSubKey("Windows").OpenSubKey("CurrentVersion")
                   .OpenSubKey("Policies").OpenSubKey("System").GetValue("ConsentPromptBehaviorAdmin");
                // A missing key makes the next OpenSubKey call throw, and a missing value makes
                // the cast throw. The empty catch leaves flag false, so any read failure reports
                // UAC as off; when the value is read, only 0 counts as off.
                if ((int)obj != 0) flag = true;
            }
            catch
            {
            }
            return flag;
        }

        /// <summary>
        /// 采用.NET进行SHA-1摘要
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public static string GetFileHash(string strFilePath)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            sha1.Initialize();

            // Reads 10 MB blocks so that large files are hashed without being loaded whole.
            int nBlockSize = 10 * 1024 * 1024; //读取文件片段大小设置为10M
            byte[] bfMultiReadWrite = new byte[nBlockSize];
            int nReadSize = 0;
            bool bFinalBlock = false;
            FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
            while ((nReadSize = fs.Read(bfMultiReadWrite, 0, bfMultiReadWrite.Length)) > 0)
            {
                // A full block is fed with TransformBlock. A shorter read is taken as the end of
                // the file and finishes the digest.
                if (nReadSize == bfMultiReadWrite.Length)
                {
                    sha1.TransformBlock(bfMultiReadWrite, 0, bfMultiReadWrite.Length, bfMultiReadWrite, 0);
                }
                else
                {
                    sha1.TransformFinalBlock(bfMultiReadWrite, 0, nReadSize);
                    bFinalBlock = true;
                }
            }

            if (!bFinalBlock)
            {
                // When the file size is an exact multiple of 10 MB, or zero, no short read occurs,
                // so the digest is finished here with an empty block. A 20 MB file gives two full
                // blocks, then Read returns 0 and this call runs.
                sha1.TransformFinalBlock(bfMultiReadWrite, 0, 0);
            }

            fs.Close();

            byte[] HashValue = sha1.Hash;
            sha1.Clear();
            StringBuilder sbHashValue = new StringBuilder(40);

            for (int i = 0; i < HashValue.Length; i++)
            {
                // "X2" yields two uppercase hex digits per byte, 40 characters in all, the same
                // format as GetFileSHA1Hash.
                sbHashValue.Append(HashValue[i].ToString("X2"));
            }

            return sbHashValue.ToString();
        }

        public static bool IsZip(string strFile)
        {
            //若文件不存在或为空
            FileStream fs = File.OpenRead(strFile);
            if (null == fs) return false;

            bool bRet = false;

            //读取前两个字节      
            byte[] clbFile = new byte[2];

            int nReadCount = fs.Read(clbFile, 0, 2);

            // Files shorter than two bytes return false.
            if (2 == nReadCount)
            {
                // Only the two-byte signature is checked, so any file that starts with these bytes
                // passes, including formats that are themselves ZIP containers.
                if (0x50 == clbFile[0] && 0x4B == clbFile[1]) //文件头前 2 字节 --->  50 4B 压缩文件 
                    bRet = true;
            }

            fs.Close(); // 关闭文件读取流            

            return bRet;
        }

        public static string WriteTbbzEstring(StreamWriter fsTbFile, string encFilePath, CryptoKitLib.CryptoAgent Sc)
        {
            // 10485760 bytes is 10 MB per read.
            int maxChar = 10485760; //分片读取最大字节，10M读取加快读取速度
            FileStream fs = new FileStream(encFilePath, FileMode.Open, FileAccess.Read); // 打开文件读取流
            byte[] buff = new byte[maxChar];
            int len = 0;

            fsTbFile.Write("<Cryptograph>");
            // Each chunk's bytes are decoded as UTF-8 and written as text between the tags, unlike
            // WriteEstring, which writes base64. The caller's writer is flushed but left open.
            while ((len = fs.Read(buff, 0, buff.Length)) > 0)
            {
                GC.Collect();
                string strWriteValue = Encoding.UTF8.GetString(buff, 0, len);
                fsTbFile.Write(strWriteValue);
                fsTbFile.Flush();
            }
            fsTbFile.Write("</Cryptograph>");

            fs.Close(); // 关闭文件读取流

            // The agent hashes the encrypted file only after the read stream is closed, and the
            // file is deleted afterwards, so the hash covers the raw file rather than the written
            // text.
            string fileh = Sc.CalculateFileHash(encFilePath);
            File.Delete(encFilePath); //删除加密后的成文后的文件
            return fileh;
        }

        public static string GetRealFileName(string fileName)
        {
            #region//阻止特殊字符传入
            //替换掉\/:*?"<>|、空格、%,  还有特殊字符  chr(0) chr(7)-chr(10)
            //特殊字符 \,/,:,*,?,".<,>,|,  " ", extrichr(0)-chr(7), chr(10)-chr(11), chr(12)-chr(31)
            //特殊字符-使用空格字符" "代换掉


            string[] keyValue = new string[] {"\\", "/", ":", "*", "?","\"", "<", ">", "|", " ", "#", "%", "+", 
            "\u0007", "\u0008", "\u000C", "\n", "\r", "\t", "\u000B", "'", "\\?", "\0",
                                     "\\ddd","\\xhh"};

            foreach (string key in keyValue)
            {
                // Each listed string is deleted outright rather than replaced, so "a b:c?.txt"
                // becomes "abc.txt"; dots are kept.
                fileName = fileName.Replace(key, "");
            }
            return fileName;
            #endregion
        }

        //写平台返回TXT日志文件
        public static void WriteTxtLog(string logFilePath, ArrayList ArrZbName, ArrayList ArrZbValue)
        {
            // Any old log is deleted first, so the file holds only this call's lines.
            if (File.Exists(logFilePath))  
                File.Delete(logFilePath);

            FileStream fStream = File.Create(logFilePath);
            StreamWriter sWriter = new StreamWriter(fStream);

            for (int i = 0; i < ArrZbName.Count; i++) 
            { 
                // Writes one "name----value" line per name. ArrZbValue must have at least as many
                // items as ArrZbName, or the index throws.
                sWriter.WriteLine(ArrZbName[i].ToString() + "----" + ArrZbValue[i].ToString());  
            }

            sWriter.Close(); 
            fStream.Close(); 
            
            sWriter.Dispose(); 
            fStream.Dispose(); 
        }                 

        /// <summary>
        /// 按照base64编码模式将文件写入标段文件
        /// </summary>
        /// <param name="fsTbFile"></param>
        /// <param name="encFilePath"></param>
        /// <returns></returns>
        public static string WriteEstring(StreamWriter fsTbFile, string encFilePath, CryptoKitLib.CryptoAgent Sc)
        {
            // e.txt sits beside the encrypted file and receives the same base64 text as the
            // caller's writer, so the agent can hash it from disk.
            string eTxtPath = Path.GetDirectoryName(encFilePath) + "\\e.txt";
            // The writer below opens in append mode, so an old e.txt is deleted first to keep
            // stale text out of the hash.
            if (File.Exists(eTxtPath)) File.Delete(eTxtPath);
            StreamWriter eTxtWriter = new StreamWriter(eTxtPath, true);   
            FileStream fs = new FileStream(encFilePath, FileMode.Open, FileAccess.Read); // 打开文件读取流

            // 3145728 is divisible by 3, so every full chunk encodes to base64 without padding,
            // and the concatenated chunks equal the base64 of the whole file. A chunk size not
            // divisible by 3 would put '=' padding in the middle of the stream.
            const int maxChar = 3145728; //分片读取最大字节，3M读取效果最佳
            byte[] buff = new byte[maxChar];
            int len = 0;
            fsTbFile.Write("<Cryptograph>");
            while ((len = fs.Read(buff, 0, buff.Length)) > 0)
            {
                string strWriteValue = Convert.ToBase64String(buff, 0, len);
                eTxtWriter.Write(strWriteValue);
                eTxtWriter.Flush(); 
                
                fsTbFile.Write(strWriteValue);
                fsTbFile.Flush();
                GC.Collect(); //强制垃圾回收
                strWriteValue = null;
            }
            fsTbFile.Write("</Cryptograph>");

            fs.Close(); // 关闭文件读取流 
            fs.Dispose();
            eTxtWriter.Close(); // 关闭写入流 
            eTxtWriter.Dispose();
            // The hash is taken over e.txt after its writer is closed, so it covers the complete
            // base64 text. The encrypted file and e.txt are then both deleted.
            string fileh = Sc.CalculateFileHash(eTxtPath);
            File.Delete(encFilePath);//删除加密后的成文后的文件
            File.Delete(eTxtPath);

            buff = null; GC.Collect();
            return fileh;
        }          

        /// <summary>
        /// 若文件超过指定M大 fileM，则返回true，否则返回false
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsFileOutofSize(string filePath, long fileMaxMb)
        {
            try
            {
                //获取文件大小
                long nLen = new System.IO.FileInfo(filePath).Length;
                // The limit is fileMaxMb mebibytes, computed in long arithmetic, and the test is
                // strict: with 10 the limit is 10485760 bytes, and a file of exactly that size
                // returns false.
                if (nLen > fileMaxMb * 1024 * 1024) return true;
                return false;
            }
            catch
            {
                // A missing or unreadable file is reported to the user and treated as within the
                // limit.
                MessageBox.Show("获取文件大小出现错误！");
                return false;
            }
        }
    }
}
