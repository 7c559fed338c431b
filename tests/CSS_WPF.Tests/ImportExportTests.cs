/*
 * Tests moving FAQs and questions in and out of the base through files. FAQs are exported to XML
 * and imported into a fresh base, and a filled-in spreadsheet template is imported. Files that
 * cannot be read or written must end their item in failure with a message. Chat-history text files
 * feed the question pool. Each test works in the folder that TestData.Start returns.
 */
using System;
using System.IO;
using System.Linq;
using Knowledge;
using KnowlegeLib;
using Xunit;

public class ImportExportTests
{
    /// <summary>
    /// A plain-text chat history in the layout the history importer reads: a header, the contact's
    /// name between separator lines, then timestamped message blocks.
    /// </summary>
    private const string ChatExport =
        "消息记录（此消息记录为文本格式，不支持重新导入）\r\n\r\n" +
        "================================================================\r\n" +
        "消息对象:小王\r\n" +
        "================================================================\r\n\r\n" +
        "2011-03-01 10:00:00 小王\r\n请问这件衣服有现货吗\r\n\r\n" +
        "2011-03-01 10:01:00 店小二\r\n有的，亲\r\n";

    /// <summary>
    /// Each call adds one item to the same adaptor's list and starts the import, then returns the
    /// item so its status can be checked.
    /// </summary>
    private static ImportItem Import(ImportExportFaq adaptor, string file)
    {
        var item = new ImportItem { FilePath = file };
        adaptor.ImportItemList.Add(item);
        adaptor.CommandStartImport.Execute(null);
        return item;
    }

    /// <summary>
    /// A finished export reports progress 100, and its phase names the number of FAQs written.
    /// </summary>
    private static string Export(string folder)
    {
        string file = Path.Combine(folder, "faq.xml");
        var adaptor = new ImportExportFaq();
        adaptor.CommandExport.Execute(file);
        Assert.True(adaptor.ExportItem.Finished);
        Assert.Equal(100, adaptor.ExportItem.Progress);
        Assert.Contains(" 2 ", adaptor.ExportItem.Phase);
        return file;
    }

    [Fact]
    public void ExportedFaqsImportIntoAnEmptyBaseOnce()
    {
        string folder = TestData.Start();
        TestData.AddFaq("怎么退货", "七天内可以无理由退货", "能退吗", "怎么退");
        TestData.AddFaq("运费说明", "满百包邮");
        // This FAQ is disabled before export, and only two FAQs come back in, so the disabled one
        // is not carried over.
        FAQEntry removed = TestData.AddFaq("旧活动", "已结束");
        removed.Status = FAQStatus.FAQStatusDisabled;
        KnowledbgModal.Modal.Master.UpdateFAQ(removed);
        string file = Export(folder);

        // The test starts over before importing, so the exported FAQs go into an empty base.
        TestData.Start();
        var adaptor = new ImportExportFaq();
        ImportItem first = Import(adaptor, file);
        // The second import of the same file succeeds but adds nothing, because both subjects
        // already exist.
        ImportItem again = Import(adaptor, file);
        // A file in the folder that is not an FAQ export ends in failure with its own message.
        ImportItem noFaqFile = Import(adaptor, Path.Combine(folder, "Knowledge.xml"));

        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedOK, first.Status);
        Assert.Equal(2, KnowledbgModal.Modal.FaqManageModal.TotalFaqCount);
        FAQEntry faq = KnowledbgModal.Modal.Master.get_FAQ("怎么退货");
        // The imported FAQ keeps its questions, and they keep their order.
        Assert.Equal(new[] { "能退吗", "怎么退" }, Enumerable.Range(0, faq.Questions.ItemCount).Select(i => faq.Questions[i].Question));
        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedOK, again.Status);
        Assert.Equal("导入0个FAQ，跳过2个标题已存在的FAQ", again.ResultDescritpion);
        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedFailure, noFaqFile.Status);
        Assert.Equal("不是有效的FAQ导出文件", noFaqFile.ResultDescritpion);
    }

    [Fact]
    public void AFilledInTemplateImports()
    {
        string folder = TestData.Start();
        // The template is the single .xlt file beside the test assembly; Single throws if there is
        // none or more than one.
        string template = File.ReadAllText(Directory.GetFiles(AppContext.BaseDirectory, "*.xlt").Single());
        string file = Path.Combine(folder, "filled.xml");
        // One row goes in before the end of the table: the subject in the first cell, and, through
        // ss:Index 3, a question in the third column, leaving the second column empty.
        File.WriteAllText(file, template.Replace("</Table>",
            "<Row><Cell><Data ss:Type=\"String\">发票</Data></Cell><Cell ss:Index=\"3\"><Data ss:Type=\"String\">能开发票吗</Data></Cell></Row></Table>"));

        ImportFaqResult result = new ImorterClass().ImportFAQ2(file);

        // A Result of 0 comes with one FAQ counted, and the question lands on that FAQ.
        Assert.Equal(0, result.Result);
        Assert.Equal(1, result.CountFaq);
        Assert.Equal("能开发票吗", KnowledbgModal.Modal.Master.get_FAQ("发票").Questions[0].Question);
    }

    [Fact]
    public void AFileThatCannotBeReadOrWrittenFails()
    {
        string folder = TestData.Start();
        var adaptor = new ImportExportFaq();

        // A missing file fails the import with a message that begins with "无法读取文件".
        ImportItem missing = Import(adaptor, Path.Combine(folder, "missing.xml"));
        // Exporting into a folder that does not exist still finishes, but with progress 0 and the
        // bad path named in the phase.
        adaptor.CommandExport.Execute(Path.Combine(folder, "no-such-folder", "faq.xml"));

        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedFailure, missing.Status);
        Assert.StartsWith("无法读取文件", missing.ResultDescritpion);
        Assert.True(adaptor.ExportItem.Finished);
        Assert.Equal(0, adaptor.ExportItem.Progress);
        Assert.Contains("no-such-folder", adaptor.ExportItem.Phase);
    }

    [Fact]
    public void ChatHistoryJoinsTheQuestionPool()
    {
        string folder = TestData.Start();
        string good = Path.Combine(folder, "小王.txt");
        string notAnExport = Path.Combine(folder, "notes.txt");
        File.WriteAllText(good, ChatExport);
        File.WriteAllText(notAnExport, "请问这件衣服有现货吗");
        var adaptor = new ImportQQHistoryAdaptor();
        var items = (ImportItemList)adaptor.Items;
        // The files are a valid export, a file that does not exist, and plain text without the
        // export header, in that order.
        foreach (string file in new[] { good, Path.Combine(folder, "missing.txt"), notAnExport })
        {
            items.Add(new ImportItem { FilePath = file });
        }

        adaptor.CommandStartImport.Execute(null);

        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedOK, items[0].Status);
        Assert.Equal(10, items[0].Progress);
        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedFailure, items[1].Status);
        Assert.Contains("missing.txt", items[1].ResultDescritpion);
        Assert.Equal(ImportItemStatus.ImportItemStatusFinishedFailure, items[2].Status);
        // The customer's line from the history joins the pool, so a question sharing character
        // pairs with it finds exactly that text.
        IQuestionCollection offered = new QuestionSenseClass().QueryQuestions("有现货吗");
        Assert.Equal(1, offered.ItemCount);
        Assert.Equal("请问这件衣服有现货吗", offered[0].Question);
        // When the run is over, the importer has no files listed as current.
        Assert.Equal(0, new ImorterClass().CurrentFiles.Count);
    }
}
