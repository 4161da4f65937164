// Stand-in for Aspose.Words.DocumentBuilder, Font and ParagraphFormat (a paid library): a cursor in
// a paragraph that writes runs there through DocumentFormat.OpenXml, only the members YDWord.cs calls.
// Font is builder state that stays set for later writes; ParagraphFormat and CellFormat change the
// paragraph and cell at the cursor.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public class DocumentBuilder
    {
        internal W.Paragraph Para;          // the cursor's paragraph
        private OpenXmlElement before;      // the child of Para the cursor stands before; null at its end

        public DocumentBuilder(Document doc)
        {
            Document = doc;
            Font = new Font();
            ParagraphFormat = new ParagraphFormat(this);
            CellFormat = new CellFormat(this);
            MoveTo(doc.Body.Descendants<W.Paragraph>().First(), null);
        }

        public Document Document { get; private set; }
        public Font Font { get; private set; }
        public ParagraphFormat ParagraphFormat { get; private set; }
        public CellFormat CellFormat { get; private set; }

        private void MoveTo(W.Paragraph para, OpenXmlElement child)
        {
            Para = para;
            before = child;
        }

        /// <summary>To the node's place: before a run (a match), or the end of a paragraph.</summary>
        public void MoveTo(Node node)
        {
            var para = node.El as W.Paragraph;
            if (para != null) { MoveTo(para, null); return; }
            OpenXmlElement child = node.El;
            while (!(child.Parent is W.Paragraph)) child = child.Parent;
            MoveTo((W.Paragraph)child.Parent, child);
        }

        /// <summary>To the start of the cell's first paragraph (made when the cell has none);
        /// tables are counted as GetChild counts them.</summary>
        public void MoveToCell(int tableIndex, int rowIndex, int columnIndex, int characterIndex)
        {
            Cell cell = ((Table)Document.GetChild(NodeType.Table, tableIndex, true)).Rows[rowIndex].Cells[columnIndex];
            var para = cell.El.Elements<W.Paragraph>().FirstOrDefault() ?? cell.El.AppendChild(new W.Paragraph());
            MoveTo(para, para.ChildElements.FirstOrDefault(c => !(c is W.ParagraphProperties)));
        }

        public void MoveToDocumentEnd()
        {
            MoveTo(Document.Body.Elements<W.Paragraph>().Last(), null);
        }

        private void Insert(OpenXmlElement el)
        {
            if (before != null) before.InsertBeforeSelf(el);
            else Para.AppendChild(el);
        }

        /// <summary>A run formatted like the one at the cursor, then by the builder's Font.</summary>
        private W.Run NewRun(Font font, params OpenXmlElement[] content)
        {
            var near = before as W.Run ?? (before == null ? Para.Elements<W.Run>().LastOrDefault() : before.PreviousSibling<W.Run>());
            var props = near != null && near.RunProperties != null ? (W.RunProperties)near.RunProperties.CloneNode(true) : new W.RunProperties();
            font.ApplyTo(props);
            return new W.Run(new OpenXmlElement[] { props }.Concat(content));
        }

        public void Write(string text)
        {
            Insert(NewRun(Font, Ox.Content(text).ToArray()));
        }

        /// <summary>Ends the paragraph at the cursor: what follows the cursor moves to a new paragraph
        /// with the same paragraph format, where the cursor goes.</summary>
        public void Writeln()
        {
            var next = new W.Paragraph();
            if (Para.ParagraphProperties != null)
            {
                var props = (W.ParagraphProperties)Para.ParagraphProperties.CloneNode(true);
                props.SectionProperties = null;
                next.Append(props);
            }
            var moved = before == null ? new OpenXmlElement[0] : new[] { before }.Concat(before.ElementsAfter()).ToArray();
            foreach (var el in moved) el.Remove();
            next.Append(moved);
            Para.InsertAfterSelf(next);
            MoveTo(next, moved.FirstOrDefault());
        }

        public void Writeln(string text)
        {
            Write(text);
            Writeln();
        }

        /// <summary>Knows only what YDWord sends: &lt;font color='...'&gt;, &lt;br /&gt; and entities.</summary>
        public void InsertHtml(string html)
        {
            var font = new Font();
            foreach (Match m in Regex.Matches(html, "<font\\s+color=['\"]?(\\w+)['\"]?\\s*>|</font>|<br\\s*/?>|[^<]+|<"))
            {
                if (m.Groups[1].Success) font.Color = System.Drawing.Color.FromName(m.Groups[1].Value);
                else if (m.Value == "</font>") font = new Font();
                else if (m.Value.StartsWith("<br")) Insert(NewRun(font, new W.Break()));
                else Insert(NewRun(font, Ox.Content(WebUtility.HtmlDecode(m.Value)).ToArray()));
            }
        }

        /// <summary>A w:hyperlink to the url (an external relationship) holding the text.</summary>
        public void InsertHyperlink(string text, string urlOrBookmark, bool isBookmark)
        {
            var rel = Document.Main.AddHyperlinkRelationship(new System.Uri(urlOrBookmark, System.UriKind.RelativeOrAbsolute), true);
            Insert(new W.Hyperlink(NewRun(Font, Ox.Content(text).ToArray())) { Id = rel.Id, History = true });
        }

        public void InsertBreak(BreakType breakType)
        {
            Insert(new W.Run(new W.Break { Type = W.BreakValues.Page }));
        }
    }

    /// <summary>Font settings of the builder; each one set stays set for every later write.</summary>
    public class Font
    {
        private System.Drawing.Color? color;
        private bool? bold;
        private string name;
        private Underline? underline;

        public System.Drawing.Color Color { set { color = value; } }
        public bool Bold { set { bold = value; } }
        public string Name { set { name = value; } }
        public Underline Underline { set { underline = value; } }

        internal void ApplyTo(W.RunProperties props)
        {
            if (name != null) props.RunFonts = new W.RunFonts { Ascii = name, HighAnsi = name, EastAsia = name };
            if (bold.HasValue) props.Bold = bold.Value ? new W.Bold() : new W.Bold { Val = false };
            if (color.HasValue)
                props.Color = new W.Color { Val = color.Value.R.ToString("X2") + color.Value.G.ToString("X2") + color.Value.B.ToString("X2") };
            if (underline.HasValue)
                props.Underline = new W.Underline { Val = underline == Underline.Single ? W.UnderlineValues.Single : W.UnderlineValues.None };
        }
    }

    /// <summary>The format of the cursor's paragraph.</summary>
    public class ParagraphFormat
    {
        private readonly DocumentBuilder builder;

        internal ParagraphFormat(DocumentBuilder builder) { this.builder = builder; }

        public ParagraphAlignment Alignment
        {
            set
            {
                W.Paragraph para = builder.Para;
                var props = para.ParagraphProperties ?? para.PrependChild(new W.ParagraphProperties());
                props.Justification = new W.Justification
                {
                    Val = value == ParagraphAlignment.Left ? W.JustificationValues.Left
                        : value == ParagraphAlignment.Center ? W.JustificationValues.Center : W.JustificationValues.Right
                };
            }
        }
    }
}
