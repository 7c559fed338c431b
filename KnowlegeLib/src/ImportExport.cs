/*
 * Exports the knowledge base's FAQs to a spreadsheet XML file, and imports FAQ files and
 * chat-record text back into it, all through the static Engine. ExporterClass builds one row per
 * active FAQ with FaqFile.Row and saves the document from FaqFile.Write. ImportFAQ2 parses the
 * same layout with FaqFile.Read and adds the rows whose subjects are new. ImportHistory scans text
 * exports line by line and pools the lines the contact sent. Both imports call Engine.Load first
 * and Engine.SaveKnowledge after their changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace KnowlegeLib
{
    /// <summary>
    /// The FAQ file, which export, import and the Excel template share: an Excel 2003 XML
    /// spreadsheet with one worksheet, the header row 标题 | 解答 | 问题 and one FAQ a row, its
    /// questions one a line in the third cell.
    /// </summary>
    internal static class FaqFile
    {
        internal static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        internal static readonly string[] Header = { "标题", "解答", "问题" };

        internal static XElement Row(params string[] cells)
        {
            // A null cell becomes empty text, and every cell is typed as String so Excel does not
            // read a subject such as 0012 as a number.
            return new XElement(Ss + "Row", cells.Select(cell =>
                new XElement(Ss + "Cell", new XElement(Ss + "Data", new XAttribute(Ss + "Type", "String"), cell ?? ""))));
        }

        internal static XDocument Write(IEnumerable<XElement> rows)
        {
            // The namespace is declared both as the default and under the ss prefix, so the
            // ss:Type and ss:Name attributes serialize with that prefix. The header row always
            // comes before the given rows.
            return new XDocument(
                new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""),
                new XElement(Ss + "Workbook", new XAttribute("xmlns", Ss.NamespaceName), new XAttribute(XNamespace.Xmlns + "ss", Ss.NamespaceName),
                    new XElement(Ss + "Worksheet", new XAttribute(Ss + "Name", "FAQ"),
                        new XElement(Ss + "Table", Row(Header), rows))));
        }

        /// <summary>
        /// The rows after the header, three cells each; a cell's ss:Index skips the cells before it.
        /// </summary>
        internal static List<string[]> Read(string text)
        {
            // Only the first Worksheet and its first Table are read; when either is missing, no
            // rows are seen and the header check below throws.
            XElement table = XDocument.Parse(text).Root.Element(Ss + "Worksheet")?.Element(Ss + "Table");
            var rows = new List<string[]>();
            foreach (XElement row in table?.Elements(Ss + "Row") ?? Enumerable.Empty<XElement>())
            {
                var cells = new string[Header.Length];
                int column = 0;
                foreach (XElement cell in row.Elements(Ss + "Cell"))
                {
                    // ss:Index is 1-based and gives the cell's own column; without it the cell
                    // takes the next column. Example: a plain cell followed by a cell with Index 3
                    // fills slots 0 and 2 and leaves slot 1 null.
                    column = ((int?)cell.Attribute(Ss + "Index") ?? column + 1) - 1;
                    if (column < cells.Length)
                        cells[column] = (string)cell.Element(Ss + "Data");
                    column++;
                }
                rows.Add(cells);
            }
            // Throwing XmlException here makes ImportFAQ2 handle a missing or different header the
            // same way as malformed XML. A header with extra columns still passes, because those
            // columns were dropped above.
            if (rows.Count == 0 || !rows[0].SequenceEqual(Header))
                throw new XmlException("No FAQ header row");
            rows.RemoveAt(0);
            return rows;
        }
    }

    [ClassInterface(ClassInterfaceType.None), Guid("D5EE8AD1-E08A-447C-BE8E-A7893C24D8F5")]
    public class ExporterClass : IExporter, Exporter
    {
        /// <summary>
        /// Writes every FAQ that is not disabled, reporting Begin, Progress after each FAQ and
        /// Finished, whose code is not 0 when the file cannot be written.
        /// </summary>
        public virtual void ExportToXML2(string bstrFile, ExportFaqCallback pCallback)
        {
            // Snapshotted so the total given to Begin and Progress matches the FAQs actually
            // written.
            List<FAQEntryClass> faqs = Engine.ActiveFaqs.ToList();
            pCallback.Begin(bstrFile, faqs.Count);
            var rows = new List<XElement>();
            foreach (FAQEntryClass faq in faqs)
            {
                // Joined with \n, the separator ImportFAQ2 splits this cell on.
                rows.Add(FaqFile.Row(faq.Subject, faq.Answer, string.Join("\n", faq.QuestionList.Select(q => q.Question))));
                pCallback.Progress(bstrFile, rows.Count, faqs.Count);
            }
            // Only the save is guarded: an exception while building rows, or from Begin or
            // Progress, propagates and Finished is never sent.
            try
            {
                FaqFile.Write(rows).Save(bstrFile);
            }
            catch (Exception e)
            {
                pCallback.Finished(bstrFile, e.HResult, e.Message);
                return;
            }
            pCallback.Finished(bstrFile, 0, "");
        }
    }

    [ClassInterface(ClassInterfaceType.None), Guid("769CBE8D-7CD3-4111-A552-06B11A3E0C2D")]
    public class ImportFaqResultClass : IImportFaqResult, ImportFaqResult
    {
        public virtual int Result { get; internal set; }

        public virtual int CountFaq { get; internal set; }

        public virtual string Description { get; internal set; }
    }

    [ClassInterface(ClassInterfaceType.None), Guid("68F4B5FC-C86F-434A-AB49-DEBDC55EEE27")]
    public class ImorterClass : IImorter, Imorter
    {
        private static readonly Regex MessageHeader = new Regex(@"^\d{4}-\d{2}-\d{2} \d{1,2}:\d{2}:\d{2} (.+)$");
        /// <summary>
        /// Static, so every importer instance shares it, and CurrentFiles on any instance lists the
        /// files of a running history import.
        /// </summary>
        private static readonly List<string> ImportingFiles = new List<string>();
        private ImportCallback _callback;

        public virtual void SetCallback(ImportCallback pCallback)
        {
            _callback = pCallback;
        }

        public virtual ICollection CurrentFiles
        {
            get
            {
                var files = new CollectionClass();
                foreach (string file in ImportingFiles)
                    files.Add(file);
                return files;
            }
        }

        /// <summary>
        /// Adds the file's FAQs whose subjects are not in the knowledge base yet. A file that is
        /// read but holds no FAQ table is a COMException.
        /// </summary>
        public virtual ImportFaqResult ImportFAQ2(string bstrFile)
        {
            Engine.Load();
            List<string[]> rows;
            try
            {
                // XmlException, from bad XML or a missing header, becomes a COMException; any
                // other failure, such as a missing file, returns Result -1. The XmlException catch
                // must stay first or the general one would take it.
                rows = FaqFile.Read(File.ReadAllText(bstrFile));
            }
            catch (XmlException e)
            {
                throw new COMException("不是有效的FAQ导出文件：" + e.Message, Engine.E_FAIL);
            }
            catch (Exception e)
            {
                return new ImportFaqResultClass { Result = -1, Description = "无法读取文件：" + e.Message };
            }
            int added = 0, skipped = 0;
            foreach (string[] row in rows)
            {
                if (Engine.Faq(row[0]) != null)
                {
                    skipped++;
                    continue;
                }
                var faq = new FAQEntryClass { Subject = row[0], Answer = row[1], InBase = true };
                // Trimming also removes the \r of CRLF text, and empty parts are dropped: "a\r\n\n
                // b" yields the questions a and b.
                foreach (string question in (row[2] ?? "").Split('\n').Select(q => q.Trim()).Where(q => q.Length > 0))
                    faq.QuestionList.Add(Engine.Pool(question));
                Engine.Faqs.Add(faq);
                added++;
            }
            Engine.SaveKnowledge();
            // Example: 5 rows with 2 subjects already present give Result 1 and CountFaq 3; with
            // none present, Result stays 0 and Description stays null.
            if (skipped == 0)
                return new ImportFaqResultClass { CountFaq = added };
            return new ImportFaqResultClass { Result = 1, CountFaq = added, Description = "导入" + added + "个FAQ，跳过" + skipped + "个标题已存在的FAQ" };
        }

        /// <summary>
        /// Reads text exports of chat records, one after another: the contact named by the
        /// 消息对象 line, messages starting with a "yyyy-MM-dd HH:mm:ss sender" line. The lines the
        /// contact sent join the question pool.
        /// </summary>
        public virtual void ImportHistory(string bstrFiles)
        {
            Engine.Load();
            // A trailing ';' adds no file; an empty string imports nothing and reports Finished(0,
            // 0).
            string[] files = bstrFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Each path is removed after its own attempt, whether it succeeds or fails, so
            // CurrentFiles shows the file in progress and the ones still queued.
            ImportingFiles.AddRange(files);
            int succeeded = 0;
            for (int index = 0; index < files.Length; index++)
            {
                string file = files[index];
                Notify(callback => callback.StartProcessing(file, files.Length, index));
                try
                {
                    string[] lines = File.ReadAllLines(file);
                    string contact = null, sender = null;
                    var questions = new List<string>();
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        Match header = MessageHeader.Match(line);
                        // Substring(5) drops the four-character label and its colon, ASCII or
                        // full-width. A body line is kept only when the last header's sender
                        // equals the contact, so lines before the first header or from other
                        // senders are ignored.
                        if (line.StartsWith("消息对象:") || line.StartsWith("消息对象："))
                            contact = line.Substring(5).Trim();
                        else if (header.Success)
                            sender = header.Groups[1].Value.Trim();
                        else if (line.Length > 0 && sender != null && sender == contact)
                            questions.Add(line);
                        // With 3 lines this reports 33, 66 and 100; an empty file sends no
                        // progress.
                        Notify(callback => callback.Progress("正在导入", (i + 1) * 100 / lines.Length, file));
                    }
                    if (contact == null)
                        throw new COMException("不是聊天记录的导出文件", Engine.E_FAIL);
                    // Lines reach the pool only after the whole file has parsed, so a file without
                    // a contact line adds nothing.
                    foreach (string question in questions)
                        Engine.Pool(question);
                    Engine.SaveKnowledge();
                    succeeded++;
                    Notify(callback => callback.CompleteOneFile(file, 0));
                }
                catch (Exception e)
                {
                    Notify(callback => callback.OneFileFailed(file, e.Message, e.HResult));
                }
                ImportingFiles.Remove(file);
            }
            Notify(callback => callback.Finished(succeeded, files.Length - succeeded));
        }

        private void Notify(Action<ImportCallback> call)
        {
            if (_callback != null)
                call(_callback);
        }
    }
}
