/*
 * Helpers that create and edit .docx files through the Open XML SDK. CreateDocument writes a new
 * document of plain paragraphs, and SearchAndReplace fills placeholders by editing the raw XML of
 * the main document part; ContractGeneration uses both to produce its documents. The remaining
 * methods apply the same API to fixed paths or fixed texts. Each one opens a package, changes it,
 * and has its changes written when the using block disposes it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace RentalModule.WordFunctions
{
    public class HelpFunctions
    {
        /// <summary>
        /// Creates a document at filename with one paragraph, holding one run, per string, in list
        /// order. An empty list gives an empty body. The parts are written when the using block
        /// disposes the package.
        /// </summary>
        public static void CreateDocument(string filename, List<string> texts)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Create(filename, WordprocessingDocumentType.Document))
            {
                MainDocumentPart mainPart = doc.AddMainDocumentPart();

                // Create the document structure and add some text.
                mainPart.Document = new Document();
                Body body = mainPart.Document.AppendChild(new Body());

                foreach (string teststring in texts)
                {
                    var para = body.AppendChild(new Paragraph());
                    var run = para.AppendChild(new Run());
                    run.AppendChild(new Text(teststring));
                }
            }
        }

        /// <summary>
        /// Writes a one-paragraph sample document to a fixed file under C:\Temp, so that folder
        /// must exist.
        /// </summary>
        public static void CreateTestDocument()
        {
       

            // Create a document by supplying the filepath. 
            using (WordprocessingDocument wordDocument = 
                WordprocessingDocument.Create(@"C:\Temp\test11.docx", WordprocessingDocumentType.Document))
            {
                // Add a main document part. 
                MainDocumentPart mainPart = wordDocument.AddMainDocumentPart();

                // Create the document structure and add some text.
                mainPart.Document = new Document();
                Body body = mainPart.Document.AppendChild(new Body());
                var para = body.AppendChild(new Paragraph());
                var run = para.AppendChild(new Run());
                run.AppendChild(new Text("New text in document"));                
            }
        }

        /// <summary>
        /// Despite its name, this changes nothing in the file. It opens the file for editing and
        /// returns the text of every field code in the body, joined without separators, or an empty
        /// string when there are none.
        /// </summary>
        public static string SetFieldValue(string document, string fieldname)
        {
            string returnstring = "";
            using (WordprocessingDocument doc = WordprocessingDocument.Open(document, true))
            {
                var test1 = doc.MainDocumentPart.Document.Body.Descendants<FieldCode>();

                foreach (FieldCode item in test1)
                {
                    returnstring += item.Text;
                }
            }
            return returnstring;
        }
        /// <summary>
        /// Replaces each key with its value in the raw XML of the main part, so a key matches only
        /// where it appears unbroken in the XML. A placeholder that the XML splits across runs or
        /// formatting is left as it is.
        /// </summary>
        public static void SearchAndReplace(string document, Dictionary<string, string> replacelist)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(document, true))
            {
                string docText = null;
                using (StreamReader sr = new StreamReader(doc.MainDocumentPart.GetStream()))
                {
                    docText = sr.ReadToEnd();
                }
                // Keys are applied in dictionary order on the changing text, so a value that
                // contains a later key is itself replaced. Values are XML-escaped, so for example
                // A&B becomes A&amp;B and the part stays well-formed.
                foreach (string key in replacelist.Keys)
                {
                    docText = docText.Replace(key, System.Security.SecurityElement.Escape(replacelist[key]));
                }
                // FileMode.Create truncates the part stream before writing, so the new text fully
                // replaces the old XML whether it is shorter or longer.
                using (StreamWriter sw = new StreamWriter(doc.MainDocumentPart.GetStream(FileMode.Create)))
                {
                    sw.Write(docText);
                }
            }
        }
        /// <summary>
        /// A variant with a fixed pattern: every "Hello world!" in the raw XML becomes "Hi
        /// Everyone!". The exclamation mark has no special meaning in this regex.
        /// </summary>
        public static void SearchAndReplace(string document)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(document, true))
            {
                string docText = null;
                using (StreamReader sr = new StreamReader(doc.MainDocumentPart.GetStream()))
                {
                    docText = sr.ReadToEnd();
                }

                Regex regexText = new Regex("Hello world!");
                docText = regexText.Replace(docText, "Hi Everyone!");

                using (StreamWriter sw = new StreamWriter(doc.MainDocumentPart.GetStream(FileMode.Create)))
                {
                    sw.Write(docText);
                }
            }
        }


        /// <summary>
        /// Replaces text-to-replace only inside Text elements of runs that are direct children of
        /// top-level body paragraphs, so text in tables or other nested content is not reached.
        /// </summary>
        private void Test2()
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open("yourpath\\testdocument.docx", true))
            {
                //Iterate over all the paragraphs in the document to find the "text-to-replace" text
                //in each run of a paragraph.
                foreach (var paragraph in doc.MainDocumentPart.Document.Body.Elements<Paragraph>())
                {
                    foreach (var run in paragraph.Elements<Run>())
                    {
                        foreach (var text in run.Elements<Text>())
                        {
                            if (text.Text.Contains("text-to-replace"))
                            {
                                //Replace the text.
                                text.Text = text.Text.Replace("text-to-replace", "replaced-text");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches every Text element in the document, including those in tables, but a match must
        /// lie within a single Text element.
        /// </summary>
        private void Test1()
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open("yourpath\\testdocument.docx", true))
            {
                //Iterate over all the Text objects in the document to find the "text-to-replace" text
                //and replace it with "replaced-text."
                foreach (Text text in doc.MainDocumentPart.Document.Descendants<Text>())
                {
                    if (text.Text.Contains("text-to-replace"))
                    {
                        //Replace one Text occurrence.
                        text.Text = text.Text.Replace("text-to-replace", "replaced-text");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a one-cell row containing "test" to each table whose first row has exactly four
        /// cells in total, counting cells anywhere under that row.
        /// </summary>
        private void TableWithFourColumns()
        {
            // Add a row with "test" to each table with four columns in a document.

            using (WordprocessingDocument doc = WordprocessingDocument.Open(@"yourpath\testdocument.docx", true))
            {
                //Find the tables with four columns and add a row to the end.
                var tables = from table in doc.MainDocumentPart.Document.Body.Descendants<Table>()
                             where table.GetFirstChild<TableRow>().Descendants<TableCell>().Count() == 4
                             select table;

                foreach (Table table in tables)
                {
                    table.Append(
                        new TableRow(
                            new TableCell(new Paragraph(new Run(new Text("test"))))
                        ));
                }
            }
        }

        /// <summary>
        /// Adds the same one-cell row to each table whose combined text from all its cells contains
        /// myTable.
        /// </summary>
        private void TableContainingText()
        {
            // Add a row with "test" after the last row of each table
            // that contains the text, "myTable", in a document.   

            using (WordprocessingDocument doc = WordprocessingDocument.Open(@"yourpath\testdocument.docx", true))
            {
                //Find all tables containing text "myTable" and adds a row to the end.
                foreach (Table table in doc.MainDocumentPart.Document.Body.Descendants<Table>().Where(
                    tbl => tbl.InnerText.Contains("myTable")))
                {
                    table.Append(
                        new TableRow(
                            new TableCell(new Paragraph(new Run(new Text("test"))))
                        ));
                    
                }
            }
        }
    }
}
