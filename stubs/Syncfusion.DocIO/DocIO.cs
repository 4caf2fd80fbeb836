// Stand-in for Syncfusion.DocIO, an outside Word document engine: a plain in-memory document of
// sections, tables, rows, cells and paragraphs that keeps what it is handed. It parses no file: a
// loaded document has no content, and Save writes nothing (the file on disk stays as it was).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Syncfusion.DocIO
{
    public enum FormatType { Doc, Automatic, Word2013 }
}

namespace Syncfusion.DocIO.DLS
{
    using Syncfusion.DocIO;

    public enum EntityType { Paragraph, Table }

    public class Entity
    {
        public virtual EntityType EntityType { get { return EntityType.Paragraph; } }
    }

    public class EntityCollection
    {
        internal readonly List<Entity> Items = new List<Entity>();
        public int Count { get { return Items.Count; } }
        public Entity this[int index] { get { return Items[index]; } }
    }

    public class TextSelection
    {
        public TextSelection(string text) { SelectedText = text; }
        public string SelectedText { get; private set; }
    }

    public class WParagraph : Entity
    {
        public string Text { get; set; } = "";

        /// <summary>Replaces the text; answers the number of replacements.</summary>
        public int Replace(string given, string replace, bool caseSensitive, bool wholeWord)
        {
            int count = 0;
            string pattern = (wholeWord ? @"\b" : "") + Regex.Escape(given) + (wholeWord ? @"\b" : "");
            Text = Regex.Replace(Text, pattern, m => { count++; return replace ?? ""; }, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            return count;
        }

        public WParagraph Clone() { return new WParagraph { Text = Text }; }
    }

    public class WTableCell
    {
        public List<WParagraph> Paragraphs { get; } = new List<WParagraph>();

        public WTableCell Clone()
        {
            WTableCell cell = new WTableCell();
            foreach (WParagraph p in Paragraphs) { cell.Paragraphs.Add(p.Clone()); }
            return cell;
        }
    }

    public class WTableRow
    {
        public List<WTableCell> Cells { get; } = new List<WTableCell>();

        public WTableRow Clone()
        {
            WTableRow row = new WTableRow();
            foreach (WTableCell c in Cells) { row.Cells.Add(c.Clone()); }
            return row;
        }
    }

    public class WTable : Entity
    {
        public override EntityType EntityType { get { return EntityType.Table; } }
        public List<WTableRow> Rows { get; } = new List<WTableRow>();

        /// <summary>Adds a row after the last: with the last row's cells (empty) when isCopyFormat, else without cells.</summary>
        public WTableRow AddRow(bool isCopyFormat, bool autoPopulateCells)
        {
            WTableRow row = new WTableRow();
            if (isCopyFormat && Rows.Count > 0)
            {
                foreach (WTableCell c in Rows[Rows.Count - 1].Cells) { row.Cells.Add(new WTableCell()); }
            }
            Rows.Add(row);
            return row;
        }

        /// <summary>The first text of the table's paragraphs that matches, or null.</summary>
        public TextSelection Find(Regex pattern)
        {
            foreach (WTableRow row in Rows)
                foreach (WTableCell cell in row.Cells)
                    foreach (WParagraph p in cell.Paragraphs)
                    {
                        Match m = pattern.Match(p.Text);
                        if (m.Success) { return new TextSelection(m.Value); }
                    }
            return null;
        }
    }

    public class WTextBody
    {
        public EntityCollection ChildEntities { get; } = new EntityCollection();
    }

    public class WSection
    {
        public WTextBody Body { get; } = new WTextBody();
    }

    public class WordDocument : IDisposable
    {
        public WordDocument(string fileName, FormatType type) { FileName = fileName; }

        public string FileName { get; private set; }
        public List<WSection> Sections { get; } = new List<WSection>();

        /// <summary>Replaces the text in every paragraph and table; answers the number of replacements.</summary>
        public int Replace(string given, string replace, bool caseSensitive, bool wholeWord)
        {
            int count = 0;
            foreach (WSection s in Sections)
                foreach (Entity e in s.Body.ChildEntities.Items)
                {
                    if (e is WParagraph) { count += ((WParagraph)e).Replace(given, replace, caseSensitive, wholeWord); }
                    else if (e is WTable)
                    {
                        foreach (WTableRow r in ((WTable)e).Rows)
                            foreach (WTableCell c in r.Cells)
                                foreach (WParagraph p in c.Paragraphs) { count += p.Replace(given, replace, caseSensitive, wholeWord); }
                    }
                }
            return count;
        }

        public void Save(string fileName, FormatType type) { }
        public void Close() { }
        public void Dispose() { }
    }
}
