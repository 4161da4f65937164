// Stand-in for AxiWebPDF.AxPDFReader, an ActiveX PDF viewer: PdfPig opens the file and counts its
// signature fields; the display is a plain label with the file name and page count.
using System;
using System.Linq;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms.Fields;

namespace AxiWebPDF
{
    public class AxPDFReader : Label
    {
        private PdfDocument document;

        /// <summary>Opens a local PDF; false when it cannot be read as a PDF.</summary>
        public bool WebOpenLocalFile(string path)
        {
            WebClose();
            try
            {
                document = PdfDocument.Open(path);
                Text = System.IO.Path.GetFileName(path) + "（" + document.NumberOfPages + "页）";
                return true;
            }
            catch (Exception)
            {
                document = null;
                return false;
            }
        }

        /// <summary>The number of signature fields in the open PDF (0 when none is open).</summary>
        public int SignatureCount()
        {
            if (document == null) return 0;
            UglyToad.PdfPig.AcroForms.AcroForm form;
            if (!document.TryGetForm(out form)) return 0;
            return form.Fields.Count(f => f is AcroSignatureField);
        }

        public void WebClose()
        {
            if (document != null)
            {
                document.Dispose();
                document = null;
            }
            Text = "";
        }
    }
}
