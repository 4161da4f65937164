// Stand-in for the online servers the bid tool calls: the credit library (诚信库) web services
// (SOAP GetJLQyAllInFo at /jianliWebService/Service.asmx, the HTTP-POST GetJLQyAllInFo of
// /EpointWebService/ServiceJL.asmx, /SJKCEpointWebService/ServiceKC.asmx and ServiceSJ.asmx) and the
// data gateway (GET /nanqu/v2/business, /nanqu/v2/qualient, /biddingtool/ex_credit/v1/get_single:
// electronic business licence, qualifications, credit score; POST
// /projectregservice/receive_record/v2/update). One HttpListener on http://127.0.0.1:<port>/
// (default 18080, as in src/app.config), answering from Data/companies.xml: the credit library by
// organisation code, the gateway by unified social credit code.
// Usage: mono StubServer.exe [port] [companies.xml]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace StubServer
{
    /// <summary>
    /// Start runs one background thread that takes requests one at a time until Stop closes the
    /// listener, which makes GetContext throw and ends the loop. Any exception thrown by Answer
    /// becomes a 500 reply carrying its message. Answer picks the reply by path alone, except that
    /// the record update also needs POST, and every other path gets 404. Both credit-library calls
    /// return the company's NewDataSet only when ValidateCode equals the uppercase hex MD5 of the
    /// uppercased string built around the organisation code; otherwise they return a plain message.
    /// </summary>
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly XElement companies;

        public Server(int port, string dataFile)
        {
            companies = XElement.Load(dataFile);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "companies.xml");
            new Server(port, data).Start();
            Console.WriteLine("Stand-in server on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { Answer(ctx); }
                    catch (Exception ex) { Reply(ctx, 500, "text/plain", ex.Message); }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var query = ctx.Request.QueryString;
            if (path.Equals("/jianliWebService/Service.asmx", StringComparison.OrdinalIgnoreCase))
            {
                XNamespace t = "http://tempuri.org/";
                XElement call = XDocument.Parse(body).Descendants(t + "GetJLQyAllInFo").First();
                string result = CreditLibrary((string)call.Element(t + "ValidateCode"), (string)call.Element(t + "OrgCode"));
                Reply(ctx, 200, "text/xml; charset=utf-8",
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + new XElement(t + "GetJLQyAllInFoResponse", new XElement(t + "GetJLQyAllInFoResult", result)).ToString(SaveOptions.DisableFormatting)
                    + "</soap:Body></soap:Envelope>");
            }
            else if (path.EndsWith(".asmx/GetJLQyAllInFo", StringComparison.OrdinalIgnoreCase))
            {
                var form = HttpUtility.ParseQueryString(body);
                string result = CreditLibrary(form["ValidateCode"], form["AssID"]);
                Reply(ctx, 200, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                    + new XElement(XName.Get("string", "http://tempuri.org/"), result));
            }
            else if (path == "/nanqu/v2/business" || path == "/nanqu/v2/qualient")
            {
                XElement company = ByUscc(query["uniscid"]);
                Reply(ctx, 200, "application/json", company == null
                    ? "{\"flag\":\"-1\",\"message\":\"未找到统一社会信用代码为" + query["uniscid"] + "的企业\"}"
                    : "{\"flag\":\"1\",\"message\":\"成功\",\"data\":" + company.Element(path.Substring(10)).Value + "}");
            }
            else if (path == "/biddingtool/ex_credit/v1/get_single")
            {
                XElement company = ByUscc(query["body_code"]);
                XElement credit = company == null ? null : company.Elements("credit").FirstOrDefault(c => (string)c.Attribute("zjwType") == query["zjw_type"]);
                Reply(ctx, 200, "application/json", company == null
                    ? "{\"code\":\"400102\",\"message\":\"未找到统一社会信用代码为" + query["body_code"] + "的主体\"}"
                    : "{\"code\":\"200102\",\"message\":\"成功\",\"data\":" + (credit == null ? "[]" : credit.Value) + "}");
            }
            else if (path == "/projectregservice/receive_record/v2/update" && ctx.Request.HttpMethod.ToUpper() == "POST")
            {
                var form = HttpUtility.ParseQueryString(body);
                bool ok = !string.IsNullOrEmpty(query["info_guid"]) && !string.IsNullOrEmpty(form["bid_section_code"]);
                Reply(ctx, 200, "application/json", ok ? "{\"code\":\"200103\",\"message\":\"更新成功\"}"
                    : "{\"code\":\"400103\",\"message\":\"缺少info_guid或bid_section_code\"}");
            }
            else
            {
                Reply(ctx, 404, "text/plain", "Not found");
            }
        }

        /// <summary>The credit library's answer: the company's NewDataSet XML, or a message without '&lt;'.</summary>
        private string CreditLibrary(string validateCode, string orgCode)
        {
            string expected = "ABC" + orgCode + "LANTENIA" + "ABC";
            using (MD5 md5 = MD5.Create())
            {
                expected = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(expected.ToUpper()))).Replace("-", "");
            }
            if (validateCode != expected)
                return "验证码错误！";
            XElement company = companies.Elements("company").FirstOrDefault(c => (string)c.Attribute("orgCode") == orgCode);
            if (company == null)
                return "诚信库中未找到组织机构代码为" + orgCode + "的企业！";
            return company.Element("NewDataSet").ToString(SaveOptions.DisableFormatting);
        }

        private XElement ByUscc(string uscc)
        {
            return companies.Elements("company").FirstOrDefault(c => (string)c.Attribute("uscc") == uscc);
        }

        private static void Reply(HttpListenerContext ctx, int status, string type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
