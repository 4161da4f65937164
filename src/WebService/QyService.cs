/*
 * Fetches enterprise data XML for the enterprise type given in qylx. A validation code is built
 * from the certificate's org code and a fixed name, then hashed with MD5. It is sent either
 * through the generated SOAP proxy or as a form POST by HttpPostWebService, and the results are
 * wrapped in <xml>...</xml>. Types without a service return "", and an unrecognised type returns
 * "<xml></xml>".
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.IO;
using System.Web;
using System.Web.Security;
using ZBTools.BLL;

namespace ZBTools.WebService
{
    public class QyService
    {
        /// <summary>
        /// 获取当前机器的企业数据XML
        /// </summary>
        /// <returns></returns>
        public static string GetQyXML(string qylx)
        {
            //企业名称
            string qyNameUTF8 = "obbefen";

            string CompanyName = "LANTENIA";

            string OrgCode = UsbKeyBLL.GetSelCertOperNo();

            string Address = string.Empty;

            // The code is uppercased before hashing, and FormsAuthentication returns the MD5 as
            // uppercase hex.
            string validateCode = "ABC" + OrgCode + CompanyName + "ABC";
            validateCode = validateCode.ToUpper();
            try
            {
                validateCode = FormsAuthentication.HashPasswordForStoringInConfigFile(validateCode, "MD5");
            }
            catch (Exception ex)
            {
                // If hashing throws, validateCode stays the unhashed uppercase text and is still
                // sent. The hint is shown only when the inner exception carries the FIPS-policy
                // message.
                if (ex.InnerException.Message == "此实现不是 Windows 平台 FIPS 验证的加密算法的一部分。")
                {
                    MessageBox.Show("获取诚信库验证码失败，请设置注册表项： HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Lsa\\FipsAlgorithmPolicy 找到Enabled，将值改为0即可！");
                }
            }
            XmlDataDocument xmldoc = new XmlDataDocument();
            xmldoc.XmlResolver = null;
            ZBTools.SOLBERO.Service qyWebService = new ZBTools.SOLBERO.Service();
            string XmlString = "";
            

            if (qylx == "监理企业")
            {
                try
                {
                    XmlString = qyWebService.GetJLQyAllInFo(validateCode, qyNameUTF8, OrgCode, Address);
                    // A reply containing no '<' is returned as is, without wrapping, so plain text
                    // from the service reaches the caller.
                    if (!(XmlString.Contains("<"))) return XmlString;
                    xmldoc.LoadXml(XmlString);

                }
                catch
                {
                    // Any failure of the proxy call or of LoadXml falls back to a direct form POST
                    // to ServiceJL.asmx under QyServiceUrl.
                    string MyWSUrl = Properties.Settings.Default.QyServiceUrl + "/EpointWebService/ServiceJL.asmx";
                    XmlString = HttpPostWebService(MyWSUrl, "GetJLQyAllInFo", validateCode, OrgCode);

                    return @"<xml>" + XmlString + @"</xml>";
                }
            }
            else if (qylx == "代建企业")
            {
                return "";
            }
            else if (qylx == "招标代理")
            {
                return "";
            }
            else if (qylx == "勘察检测")
            {
                string MyWSUrl = Properties.Settings.Default.QyServiceUrl + "/SJKCEpointWebService/ServiceKC.asmx";

                // The survey and design endpoints still use the method name GetJLQyAllInFo.
                XmlString = HttpPostWebService(MyWSUrl, "GetJLQyAllInFo", validateCode, OrgCode);

                return @"<xml>" + XmlString + @"</xml>";              
            }
            else if(qylx == "设计企业")
            {
                string MyWSUrl = Properties.Settings.Default.QyServiceUrl + "/SJKCEpointWebService/ServiceSJ.asmx";

                XmlString = HttpPostWebService(MyWSUrl, "GetJLQyAllInFo", validateCode, OrgCode);

                return @"<xml>" + XmlString + @"</xml>";
            }

            // Reached after a successful proxy call, or for an unrecognised type, where the empty
            // document gives "<xml></xml>".
            return @"<xml>" + xmldoc.OuterXml + @"</xml>";
        }

        private static string HttpPostWebService(string url, string method, string ValidateCode, string AssID)
        {
            string ResponseString = string.Empty;

            string postData = string.Empty;
            // Form body with the validation code, a fixed software name, the org code as AssID and
            // an empty QianMingPubliceKey, each URL-encoded.
            postData = HttpUtility.UrlEncode("ValidateCode") + "=" + HttpUtility.UrlEncode(ValidateCode) + @"&"
            + HttpUtility.UrlEncode("SoftName") + "=" + HttpUtility.UrlEncode("obbefen") + @"&"
            + HttpUtility.UrlEncode("AssID") + "=" + HttpUtility.UrlEncode(AssID) + @"&"
            + HttpUtility.UrlEncode("QianMingPubliceKey") + @"=";

            byte[] bytes = Encoding.UTF8.GetBytes(postData);

            Stream stream = null;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            XmlTextReader xmlReader = null;

            // The method name is appended as a path segment, which is the URL form for an .asmx
            // HTTP POST call.
            request = WebRequest.Create(url + @"/" + method) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = bytes.Length;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                stream = request.GetRequestStream();
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
            catch (Exception ex)
            {
                // A failure to send the form returns "" too; Abort releases the request stream.
                request.Abort();
                return "";
            }

            try
            {
                response = request.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex)
            {
                // Error status codes raise WebException, which returns "" just like a send
                // failure.
                return "";
            }

            Stream resStream = response.GetResponseStream();

            try
            {
                xmlReader = new XmlTextReader(resStream);
                xmlReader.XmlResolver = null;
                xmlReader.MoveToContent();

                // MoveToContent puts the reader on the root element, and ReadInnerXml returns its
                // content without the root tags, so "<string>&lt;a&gt;</string>" gives
                // "&lt;a&gt;".
                ResponseString = xmlReader.ReadInnerXml();
            }
            finally
            {
                // A body that is not XML throws, and the response and its connection are still
                // released.
                response.Close();
            }
            xmlReader.Close();
            resStream.Dispose();
            resStream.Close();
            // HtmlDecode turns the escaped payload back into markup, so "&lt;a&gt;" becomes "<a>"
            // before the caller wraps it.
            return HttpUtility.HtmlDecode(ResponseString);
        }
    }
}
