using System;
using System.IO;
using Knowledge;
using KnowlegeLib;
using Xunit;

public class Smoke
{
    [Fact]
    public void Works()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
        KnowledbgModal.Modal.Initialize();
        FAQEntry faq = new FAQEntryClass();
        faq.Subject = "怎么退货";
        faq.Answer = "七天内可退";
        KnowledbgModal.Modal.Master.AddFAQ(faq);
        KnowledbgModal.Modal.FireNewFaqEvent(faq);
        Assert.Equal(1, KnowledbgModal.Modal.FaqManageModal.TotalFaqCount);
        KnowledbgModal.Modal.FaqManageModal.CommandSearchFaq.Execute("退货");
        Assert.Single(KnowledbgModal.Modal.FaqManageModal.SearchResult);
        var s = new SelectQuestionAdaptor();
    }
}
