// Web-reference proxy of the credit-library service (jianliWebService/Service.asmx).
namespace ZBTools.SOLBERO
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.ComponentModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public Service()
        {
            // The service address is read from the application settings when the proxy is built,
            // and Url can still be set on the instance before a call.
            this.Url = global::ZBTools.Properties.Settings.Default.ZBTools_SOLBERO_WebService;
        }

        /// <summary>
        /// SoapHttpClientProtocol builds the request from this attribute as a wrapped,
        /// document-literal message, so the action and both namespaces must match the service's
        /// binding.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetJLQyAllInFo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetJLQyAllInFo(string ValidateCode, string QyName, string OrgCode, string Address)
        {
            // Invoke looks up this method by name and pairs the array's values with its parameters
            // by position, so the array must keep the order of the signature.
            object[] results = this.Invoke("GetJLQyAllInFo", new object[] {
                        ValidateCode,
                        QyName,
                        OrgCode,
                        Address});
            // The reply's only result is the first element; a null result casts to null.
            return ((string)(results[0]));
        }
    }
}
