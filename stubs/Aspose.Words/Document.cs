// Stand-in for Aspose.Words (a paid library that NuGet does not serve): Document, its nodes,
// NodeImporter and Range.Replace, only the members that src/YDWord.cs calls. DocumentFormat.OpenXml
// does the work on .docx content, so a Word file named .doc must hold .docx content; a real binary
// .doc is refused with a clear message. Saving under a .pdf name writes a plain PDF (PlainPdf.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Words.Replacing;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public enum NodeType { Any, Table, Row, Cell, Paragraph, Run }
    public enum ImportFormatMode { KeepSourceFormatting }
    public enum BreakType { PageBreak }
    public enum ParagraphAlignment { Left, Center, Right }
    public enum Underline { None, Single }

    public class Document
    {
        private readonly WordprocessingDocument package;

        public Document(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            if (bytes.Length >= 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0)
                throw new NotSupportedException("\"" + fileName + "\" is a binary Word 97-2003 .doc file, which "
                    + "the Aspose.Words stand-in cannot read: save it as .docx content (the .doc name may stay).");
            var stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            package = WordprocessingDocument.Open(stream, true);
        }

        internal MainDocumentPart Main { get { return package.MainDocumentPart; } }
        internal W.Body Body { get { return Main.Document.Body; } }

        /// <summary>The body, headers and footers: what Range searches.</summary>
        internal IEnumerable<OpenXmlElement> Stories()
        {
            yield return Body;
            foreach (var part in Main.HeaderParts) yield return part.Header;
            foreach (var part in Main.FooterParts) yield return part.Footer;
        }

        public Range Range { get { return new Range(this); } }

        /// <summary>The whole body as one section (YDWord's templates have one).</summary>
        public IEnumerable<Section> Sections { get { yield return new Section(this); } }

        /// <summary>The index-th table of the body, counted deep in document order; null past the end.</summary>
        public Node GetChild(NodeType nodeType, int index, bool isDeep)
        {
            if (nodeType != NodeType.Table || !isDeep)
                throw new NotSupportedException("The Aspose.Words stand-in finds tables only, counted deep.");
            W.Table table = Body.Descendants<W.Table>().ElementAtOrDefault(index);
            return table == null ? null : Node.Wrap(this, table);
        }

        /// <summary>Appends the body of src after a section break (a new page).</summary>
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            var importer = new NodeImporter(srcDoc, this, importFormatMode);
            W.SectionProperties end = Body.Elements<W.SectionProperties>().LastOrDefault();
            if (end != null)
                Body.InsertBefore(new W.Paragraph(new W.ParagraphProperties(end.CloneNode(true))), end);
            foreach (Node node in new Section(srcDoc).Body)
                Body.InsertBefore(importer.ImportNode(node, true).El, end);
        }

        public void Save(string fileName)
        {
            // Word needs a paragraph at the end of every cell; cleared cells may have none.
            foreach (var story in Stories())
                foreach (var cell in story.Descendants<W.TableCell>())
                    if (!(cell.LastChild is W.Paragraph)) cell.AppendChild(new W.Paragraph());
            if (string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                PlainPdf.Write(fileName, Body.Descendants<W.Paragraph>().Select(Ox.TextOf));
                return;
            }
            package.Save();
            using (var file = File.Create(fileName))
            using (package.Clone(file)) { }
        }
    }

    public class Range
    {
        private readonly Document doc;

        internal Range(Document doc) { this.doc = doc; }

        public void Replace(string oldValue, string newValue, bool isMatchCase, bool isMatchWholeWord)
        {
            string edge = isMatchWholeWord ? "\\b" : "";
            var regex = new Regex(edge + Regex.Escape(oldValue) + edge, isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            Replace(regex, run => newValue);
        }

        /// <summary>Each match becomes one run (the MatchNode); the callback's Replacement, "" unless it
        /// sets one, replaces it when it answers Replace. Only isForward=false (last match first).</summary>
        public void Replace(Regex pattern, IReplacingCallback handler, bool isForward)
        {
            if (isForward)
                throw new NotSupportedException("The Aspose.Words stand-in replaces last match first only.");
            Replace(pattern, run =>
            {
                var args = new ReplacingArgs(Node.Wrap(doc, run));
                return handler.Replacing(args) == ReplaceAction.Replace ? args.Replacement : null;
            });
        }

        private void Replace(Regex pattern, Func<W.Run, string> onMatch)
        {
            // Tokens may span runs, so matching is done on each paragraph's text, in the stories whose
            // whole text has a match (a paragraph's text is a piece of it).
            var found = new List<KeyValuePair<W.Paragraph, Match>>();
            foreach (var story in doc.Stories().Where(s => pattern.IsMatch(string.Concat(s.Descendants<W.Text>().Select(t => t.Text)))))
                foreach (var para in story.Descendants<W.Paragraph>())
                    foreach (Match match in pattern.Matches(Ox.TextOf(para)))
                        if (match.Length > 0) found.Add(new KeyValuePair<W.Paragraph, Match>(para, match));
            // Last match first: what a callback writes goes at its own match, and a paragraph split by
            // Writeln keeps its start, so the earlier matches, still to come, do not move.
            for (int i = found.Count - 1; i >= 0; i--)
            {
                W.Run run = Ox.Isolate(found[i].Key, found[i].Value.Index, found[i].Value.Length);
                string replacement = onMatch(run);
                if (replacement == null) continue;
                if (replacement.Length == 0) { if (run.Parent != null) run.Remove(); }
                else Ox.SetText(run, replacement);
            }
        }
    }

    public class Section
    {
        internal Section(Document doc) { Body = new CompositeNode(doc, doc.Body); }

        public CompositeNode Body { get; private set; }
    }

    /// <summary>A node wraps an OpenXml element of its document.</summary>
    public abstract class Node
    {
        internal readonly OpenXmlElement El;

        internal Node(Document doc, OpenXmlElement el)
        {
            Document = doc;
            El = el;
        }

        internal static Node Wrap(Document doc, OpenXmlElement el)
        {
            if (el is W.Table) return new Table(doc, el);
            if (el is W.TableRow) return new Row(doc, el);
            if (el is W.TableCell) return new Cell(doc, el);
            if (el is W.Paragraph) return new Paragraph(doc, el);
            return new CompositeNode(doc, el);
        }

        public Document Document { get; private set; }

        public CompositeNode ParentNode { get { return El.Parent == null ? null : (CompositeNode)Wrap(Document, El.Parent); } }

        public NodeType NodeType
        {
            get
            {
                return El is W.Table ? NodeType.Table : El is W.TableRow ? NodeType.Row : El is W.TableCell ? NodeType.Cell
                    : El is W.Paragraph ? NodeType.Paragraph : El is W.Run ? NodeType.Run : NodeType.Any;
            }
        }

        public Node PreviousSibling
        {
            get
            {
                OpenXmlElement previous = El.PreviousSibling();
                return previous == null || Ox.IsProperties(previous) ? null : Wrap(Document, previous);
            }
        }

        public void Remove()
        {
            if (El.Parent != null) El.Remove();
        }

        public Node Clone(bool isCloneChildren)
        {
            return Wrap(Document, El.CloneNode(isCloneChildren));
        }
    }

    /// <summary>A node with child nodes; property elements (pPr, tcPr, sectPr...) are not children.</summary>
    public class CompositeNode : Node, IEnumerable<Node>
    {
        internal CompositeNode(Document doc, OpenXmlElement el) : base(doc, el) { }

        private IEnumerable<OpenXmlElement> Children { get { return El.ChildElements.Where(c => !Ox.IsProperties(c)); } }

        public bool HasChildNodes { get { return Children.Any(); } }

        public Node InsertAfter(Node newChild, Node refChild)
        {
            refChild.El.InsertAfterSelf(newChild.El);
            return newChild;
        }

        public void RemoveAllChildren()
        {
            foreach (var child in Children.ToList()) child.Remove();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return Children.Select(c => Wrap(Document, c)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(Document doc) : base(doc, new W.Paragraph()) { }

        internal Paragraph(Document doc, OpenXmlElement el) : base(doc, el) { }

        public bool IsEndOfSection
        {
            get
            {
                return El.Parent is W.Body && (!El.ElementsAfter().OfType<W.Paragraph>().Any() || El.Descendants<W.SectionProperties>().Any());
            }
        }
    }

    /// <summary>Copies nodes from one document into another with the styles and relationships
    /// (hyperlinks, images) they refer to; numbering definitions are not copied.</summary>
    public class NodeImporter
    {
        private const string RelNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private readonly Document src, dst;

        public NodeImporter(Document srcDoc, Document dstDoc, ImportFormatMode importFormatMode)
        {
            src = srcDoc;
            dst = dstDoc;
        }

        public Node ImportNode(Node srcNode, bool isImportChildren)
        {
            OpenXmlElement copy = srcNode.El.CloneNode(isImportChildren);
            foreach (var el in new[] { copy }.Concat(copy.Descendants()))
            {
                foreach (var attr in el.GetAttributes().Where(a => a.NamespaceUri == RelNs).ToList())
                    el.SetAttribute(new OpenXmlAttribute(attr.Prefix, attr.LocalName, attr.NamespaceUri, CopyRelationship(attr.Value)));
                if (el.LocalName == "pStyle" || el.LocalName == "rStyle" || el.LocalName == "tblStyle")
                    CopyStyle(el.GetAttributes().FirstOrDefault(a => a.LocalName == "val").Value);
            }
            return Node.Wrap(dst, copy);
        }

        private string CopyRelationship(string id)
        {
            var hyperlink = src.Main.HyperlinkRelationships.FirstOrDefault(r => r.Id == id);
            if (hyperlink != null) return dst.Main.AddHyperlinkRelationship(hyperlink.Uri, hyperlink.IsExternal).Id;
            var external = src.Main.ExternalRelationships.FirstOrDefault(r => r.Id == id);
            if (external != null) return dst.Main.AddExternalRelationship(external.RelationshipType, external.Uri).Id;
            var part = src.Main.Parts.Where(p => p.RelationshipId == id).Select(p => p.OpenXmlPart).FirstOrDefault();
            return part == null ? id : dst.Main.GetIdOfPart(dst.Main.AddPart(part));
        }

        private void CopyStyle(string id)
        {
            var from = src.Main.StyleDefinitionsPart;
            var to = dst.Main.StyleDefinitionsPart;
            if (from == null || to == null) return;
            // The style comes with the styles it is based on, unless the destination has them.
            while (id != null && !to.Styles.Elements<W.Style>().Any(s => s.StyleId == id))
            {
                W.Style style = from.Styles.Elements<W.Style>().FirstOrDefault(s => s.StyleId == id);
                if (style == null) return;
                to.Styles.AppendChild(style.CloneNode(true));
                id = style.BasedOn == null ? null : style.BasedOn.Val.Value;
            }
        }
    }

    /// <summary>Text helpers on the OpenXml tree.</summary>
    internal static class Ox
    {
        internal static bool IsProperties(OpenXmlElement el)
        {
            return el.LocalName.EndsWith("Pr") || el.LocalName == "tblGrid" || el.LocalName == "tblPrEx";
        }

        /// <summary>The paragraph's w:t elements, not those of paragraphs inside it (text boxes).</summary>
        private static List<W.Text> Texts(W.Paragraph para)
        {
            var texts = new List<W.Text>();
            AddTexts(para, texts);
            return texts;
        }

        private static void AddTexts(OpenXmlElement el, List<W.Text> texts)
        {
            foreach (var child in el.ChildElements)
            {
                if (child is W.Text) texts.Add((W.Text)child);
                else if (child.HasChildren && !(child is W.Paragraph) && !IsProperties(child)) AddTexts(child, texts);
            }
        }

        internal static string TextOf(W.Paragraph para)
        {
            return string.Concat(Texts(para).Select(t => t.Text));
        }

        /// <summary>Run content for text: "\n", "\r" and CRLF become line breaks.</summary>
        internal static List<OpenXmlElement> Content(string text)
        {
            var content = new List<OpenXmlElement>();
            string[] lines = (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) content.Add(new W.Break());
                if (lines[i].Length > 0) content.Add(new W.Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            return content;
        }

        internal static void SetText(W.Run run, string text)
        {
            foreach (var child in run.ChildElements.Where(c => !(c is W.RunProperties)).ToList()) child.Remove();
            run.Append(Content(text));
        }

        /// <summary>Makes the paragraph's text [start, start+length) the whole text of one run, which
        /// keeps the formatting of the run where the match starts, and returns that run.</summary>
        internal static W.Run Isolate(W.Paragraph para, int start, int length)
        {
            string match = TextOf(para).Substring(start, length);
            SplitAt(para, start);
            SplitAt(para, start + length);
            W.Run first = null;
            int pos = 0;
            foreach (var text in Texts(para))
            {
                int n = text.Text.Length;
                if (n > 0 && pos >= start && pos < start + length)
                {
                    var run = (W.Run)text.Parent;
                    if (first == null) first = run;
                    else
                    {
                        text.Remove();
                        if (run != first && !run.ChildElements.Any(c => !(c is W.RunProperties))) run.Remove();
                    }
                }
                pos += n;
            }
            SetText(first, match);
            return first;
        }

        /// <summary>Splits the run holding text offset pos so that a run starts there.</summary>
        private static void SplitAt(W.Paragraph para, int pos)
        {
            int at = 0;
            foreach (var text in Texts(para))
            {
                int n = text.Text.Length;
                if (pos > at && pos < at + n)
                {
                    var run = (W.Run)text.Parent;
                    int index = run.ChildElements.ToList().IndexOf(text);
                    string whole = text.Text;
                    var tail = (W.Run)run.CloneNode(true);
                    var tailChildren = tail.ChildElements.ToList();
                    foreach (var child in run.ChildElements.Skip(index + 1).ToList()) child.Remove();
                    text.Text = whole.Substring(0, pos - at);
                    text.Space = SpaceProcessingModeValues.Preserve;
                    for (int i = 0; i < index; i++)
                        if (!(tailChildren[i] is W.RunProperties)) tailChildren[i].Remove();
                    ((W.Text)tailChildren[index]).Text = whole.Substring(pos - at);
                    ((W.Text)tailChildren[index]).Space = SpaceProcessingModeValues.Preserve;
                    run.InsertAfterSelf(tail);
                    return;
                }
                at += n;
            }
        }
    }
}
