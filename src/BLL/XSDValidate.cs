/*
 * Validates the XML file at xmlURL against the schema at xsdURL and collects every validation
 * message instead of stopping at the first one. Both properties must be set before
 * ECSValueValidation is called.
 */
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace ZBTools.BLL
{
    /// <summary>
    /// 按XSD校验XML文件
    /// </summary>
    public class XSDValidate
    {
        public string xmlURL { get; set; }
        public string xsdURL { get; set; }

        /// <summary>
        /// 校验，返回错误信息列表；通过时返回null
        /// </summary>
        public ArrayList ECSValueValidation()
        {
            ArrayList errors = new ArrayList();
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no resolver, external references in the XML file are not fetched while reading.
            settings.XmlResolver = null;
            settings.Schemas.Add(null, xsdURL);
            settings.ValidationType = ValidationType.Schema;
            // Because a handler is attached, schema errors are collected and reading continues;
            // without one the first error would throw.
            settings.ValidationEventHandler += (sender, e) => errors.Add(e.Message);
            using (XmlReader reader = XmlReader.Create(xmlURL, settings))
            {
                // Reading to the end is what drives validation; badly formed XML still throws an
                // XmlException rather than being collected.
                while (reader.Read()) { }
            }
            // A null return means valid, so callers must test for null, not for an empty list.
            return errors.Count == 0 ? null : errors;
        }
    }
}
