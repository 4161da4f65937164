// Stand-in for Aspose.Words' PDF renderer (Document.Save to a .pdf name), plain: it writes a valid
// one-page A4 PDF holding the document's text, one line per non-empty paragraph (as many as fit, cut
// at the right margin), in the standard Chinese font STSong-Light, not embedded. No layout, tables,
// images or styles.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Words
{
    internal static class PlainPdf
    {
        internal static void Write(string fileName, IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
            foreach (string line in lines.Where(l => l.Length > 0).Take(60))
            {
                text.Append('<');
                foreach (char c in line.Take(48)) text.Append(((int)c).ToString("X4"));   // UCS-2
                text.Append("> Tj T*\n");
            }
            text.Append("ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [6 0 R] >>",
                "<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /FontDescriptor 7 0 R"
                    + " /CIDSystemInfo << /Registry (Adobe) /Ordering (GB1) /Supplement 2 >> >>",
                "<< /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880]"
                    + " /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n")
                .Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(fileName, Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
