/*
 * Static System.Xml helpers that get, set or remove one attribute on a node by name and check
 * whether a file parses as XML. A further helper streams a file to read the text of a direct child
 * of the root, stepping over Cryptograph elements on the way.
 */
using System;using System.Collections.Generic;using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;


namespace XmlTools
{
    class XmlHelper
    {
      //获取节点中指定属性的值
        public static string GetAttributeInnerTxt(XmlNode nd, string strAttributeName)
        {
            string strTxt=string.Empty;
            // Returns "" for a null node, for a node without attributes, or when no name matches;
            // the first attribute whose name compares equal wins.
            if(nd!=null && nd.Attributes!=null && nd.Attributes.Count>0)
            {
                foreach(XmlAttribute attr in nd.Attributes)
                {
                    if(0==attr.Name.CompareTo(strAttributeName))
                    {
                        strTxt=attr.InnerText;
                        break;
                    }
                }
            }
            return strTxt;
        }

        //设置节点中指定属性的值
        public static void SetAttributeInnerTxt(XmlNode nd, string strAttributeName, string strTxt)
        {
            // Adds the attribute when it is absent and otherwise overwrites its text, so calling
            // twice still leaves one attribute.
            if(null==nd.Attributes[strAttributeName])
            {
                XmlAttribute attr=nd.OwnerDocument.CreateAttribute(strAttributeName);
                attr.InnerText=strTxt;
                nd.Attributes.Append(attr);
            }
            else
            {
                nd.Attributes[strAttributeName].InnerText=strTxt;
            }
        }

        //删除Xml节点中指定的属性
        public static void RemoveAttribute(XmlNode nd, string strAttributeName)
        {
            if( nd.Attributes!=null && nd.Attributes.Count>0)
            {
                foreach(XmlAttribute attr in nd.Attributes)
                {
                    if(0==attr.Name.CompareTo(strAttributeName))
                    {
                        nd.Attributes.Remove(attr);
                        // The loop stops right after Remove, so the collection is not enumerated
                        // again after it has changed.
                        break;
                    }
                }               
            }
        }

        //是否为Xml文件
        public static bool IsXmlFile(string filePath)
        {
            bool bRet = false;
            try
            {
                System.GC.Collect();//强制垃圾回收
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // The whole file is parsed into a DOM only to test it, and any parse or I/O error
                // gives false. XmlResolver is null, so external references are not fetched.
                doc.Load(filePath);
                bRet = true;
                System.GC.Collect();//强制垃圾回收
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        public static string GetValueByXmlTextReader(string xmlPath, string itemName)
        {
            string strValue = "";
            XmlTextReader reader = null;
            try
            {
                System.GC.Collect();
                reader = new XmlTextReader(xmlPath);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    //跳过加密节点
                    if (reader.Name == "Cryptograph")
                    {
                        // Skip moves past the whole Cryptograph element, such as those
                        // WriteEstring writes, without reading its content. The reader then rests
                        // on the next node, which the check below still tests in the same pass.
                        reader.Skip();
                    }
                    // Depth 1 means a direct child of the root. The first match wins, and "" is
                    // returned when none exists.
                    if (reader.Depth == 1 && reader.NodeType == XmlNodeType.Element && reader.Name == itemName)
                    {
                        strValue = reader.ReadElementContentAsString();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user and "" is returned.
                MessageBox.Show("获取节点【" + itemName + "】出错：" + e.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                System.GC.Collect();//强制垃圾回收
            }

            return strValue;
        }

    }
}
