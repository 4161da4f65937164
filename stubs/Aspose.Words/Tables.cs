// Stand-in for Aspose.Words.Tables (a paid library): Table, Row, Cell, their collections and the
// builder's CellFormat over DocumentFormat.OpenXml tables, only the members YDWord.cs calls.
// Merges are written as w:vMerge and w:hMerge of the cell.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Tables
{
    public enum CellMerge { None, First, Previous }
    public enum CellVerticalAlignment { Top, Center }

    public class Table : CompositeNode
    {
        internal Table(Document doc, OpenXmlElement el) : base(doc, el) { }

        public RowCollection Rows { get { return new RowCollection(this); } }
    }

    public class Row : CompositeNode
    {
        internal Row(Document doc, OpenXmlElement el) : base(doc, el) { }

        public CellCollection Cells { get { return new CellCollection(this); } }
    }

    public class Cell : CompositeNode
    {
        internal Cell(Document doc, OpenXmlElement el) : base(doc, el) { }
    }

    public class RowCollection
    {
        private readonly Table table;

        internal RowCollection(Table table) { this.table = table; }

        private List<W.TableRow> Items { get { return table.El.Elements<W.TableRow>().ToList(); } }

        public int Count { get { return Items.Count; } }

        /// <summary>
        /// Unlike Aspose.Words, whose node collections accept negative indexes counted from the end
        /// (-1 is the last row), this stub throws on a negative index.
        /// </summary>
        public Row this[int index] { get { return new Row(table.Document, Items[index]); } }

        public void Insert(int index, Node node)
        {
            List<W.TableRow> rows = Items;
            if (index < rows.Count) rows[index].InsertBeforeSelf(node.El);
            else table.El.AppendChild(node.El);
        }

        public void Remove(Node node) { node.Remove(); }

        public void RemoveAt(int index) { Items[index].Remove(); }
    }

    public class CellCollection : IEnumerable<Cell>
    {
        private readonly Row row;

        internal CellCollection(Row row) { this.row = row; }

        /// <summary>
        /// Unlike Aspose.Words, where -1 gives the last cell, this stub's ElementAt throws on a
        /// negative index.
        /// </summary>
        public Cell this[int index] { get { return this.ElementAt(index); } }

        public IEnumerator<Cell> GetEnumerator()
        {
            return row.El.Elements<W.TableCell>().Select(c => new Cell(row.Document, c)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The format of the cell at the builder's cursor.</summary>
    public class CellFormat
    {
        private readonly DocumentBuilder builder;

        internal CellFormat(DocumentBuilder builder) { this.builder = builder; }

        private W.TableCellProperties Props
        {
            get
            {
                W.TableCell cell = builder.Para.Ancestors<W.TableCell>().First();
                return cell.TableCellProperties ?? cell.PrependChild(new W.TableCellProperties());
            }
        }

        public CellMerge VerticalMerge
        {
            set { Props.VerticalMerge = value == CellMerge.None ? null : new W.VerticalMerge { Val = Merged(value) }; }
        }

        public CellMerge HorizontalMerge
        {
            set { Props.HorizontalMerge = value == CellMerge.None ? null : new W.HorizontalMerge { Val = Merged(value) }; }
        }

        public CellVerticalAlignment VerticalAlignment
        {
            set
            {
                Props.TableCellVerticalAlignment = new W.TableCellVerticalAlignment
                {
                    Val = value == CellVerticalAlignment.Top ? W.TableVerticalAlignmentValues.Top : W.TableVerticalAlignmentValues.Center
                };
            }
        }

        private static W.MergedCellValues Merged(CellMerge merge)
        {
            return merge == CellMerge.First ? W.MergedCellValues.Restart : W.MergedCellValues.Continue;
        }
    }
}
