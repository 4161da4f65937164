/*
 * Wraps two PDF helpers: testing whether an embedded PDF reader control can open a local file, and
 * converting a Word document to PDF with Aspose.Words. Any conversion exception becomes a false
 * result.
 */
using System;
using AxiWebPDF;

namespace ZBTools.BLL
{
    /// <summary>
    /// PDF文件处理
    /// </summary>
    public static class PDFHelper
    {
        /// <summary>
        /// PDF文件能否正常打开
        /// </summary>
        public static bool IsPdfFileOk(AxPDFReader axPDF, string strPdfPath)
        {
            bool ok = axPDF.WebOpenLocalFile(strPdfPath);
            // The file is closed right after the open attempt, so the result reflects only whether
            // the open call succeeded.
            axPDF.WebClose();
            return ok;
        }

        /// <summary>
        /// Word转换为PDF
        /// </summary>
        public static bool MSWord2PDF(string strWordFile, string strPDFFile)
        {
            try
            {
                new Aspose.Words.Document(strWordFile).Save(strPDFFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
