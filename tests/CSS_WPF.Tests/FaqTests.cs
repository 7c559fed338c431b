/*
 * Tests FAQ management, question editing and FAQ sense against the knowledge base. Each test
 * starts a fresh base and adds FAQs, then drives the models or adaptors through their commands and
 * checks what they show. Several tests reload from the folder that TestData.Start returned, to
 * prove that a change was saved and did not just stay in memory.
 */
using System.Linq;
using Knowledge;
using KnowlegeLib;
using Xunit;

public class FaqTests
{
    /// <summary>
    /// Gives the tests one shared knowledge-base object, reached through the application model.
    /// </summary>
    private static KnowledgeMaster Master
    {
        get { return KnowledbgModal.Modal.Master; }
    }

    [Fact]
    public void FaqManagementAddsSearchesRemovesAndKeeps()
    {
        string folder = TestData.Start();
        FaqManageModal model = KnowledbgModal.Modal.FaqManageModal;
        TestData.AddFaq("怎么退货", "七天内可以无理由退货");
        TestData.AddFaq("运费说明", "满百包邮");
        Assert.Equal(2, model.TotalFaqCount);

        model.CommandSearchFaq.Execute("退货");
        Assert.Equal("怎么退货", model.SearchResult.Single().Subject);

        // Removing the FAQ through the search result also takes it out of the base: a new search
        // finds nothing, and FaqCount drops to 1.
        model.CommandRemoveFaq.Execute(model.SearchResult[0]);
        Assert.Empty(model.SearchResult);
        model.CommandSearchFaq.Execute("退货");
        Assert.Empty(model.SearchResult);
        Assert.Equal(1, Master.FaqCount);

        // After the reload the removal and the remaining answer are still there, which shows that
        // both were written out.
        TestData.Reload(folder);
        Assert.Equal(1, Master.FaqCount);
        Assert.Equal("满百包邮", Master.get_FAQ("运费说明").Answer);
        Assert.Null(Master.get_FAQ("怎么退货"));
        // A subject that already exists does not block adding, so the count rises to 2.
        TestData.AddFaq("运费说明", "另一个解答");
        Assert.Equal(2, Master.FaqCount);
    }

    [Fact]
    public void FaqQuestionsAreAddedOfferedAndRemoved()
    {
        string folder = TestData.Start();
        FAQEntry faq = TestData.AddFaq("怎么退货", "七天内可以无理由退货");
        TestData.AddFaq("运费说明", "满百包邮", "退货的运费谁出");
        var adaptor = new SelectQuestionAdaptor { FAQEntry = faq };

        adaptor.CommandAddQuestion.Execute("我想退货怎么办");
        Assert.Equal("我想退货怎么办", adaptor.Questions.Single().Question);

        // The query offers only the other FAQ's pooled question, although the question just added
        // also contains "退货".
        adaptor.CommandQuerySimilarQuestions.Execute("退货");
        Assert.Equal(new[] { "退货的运费谁出" }, adaptor.SimilarQuestions.Select(q => q.Question));

        // The FAQ is in the base, so removing a question saves at once, and the reload shows no
        // questions on it.
        adaptor.CommandRemoveQuestion.Execute(adaptor.Questions[0]);
        Assert.Empty(adaptor.Questions);
        TestData.Reload(folder);
        Assert.Equal(0, Master.get_FAQ("怎么退货").Questions.ItemCount);
    }

    [Fact]
    public void FaqSenseListsTheBestFirstAndFollowsAffinity()
    {
        string folder = TestData.Start();
        TestData.AddFaq("怎么退货", "七天内可以无理由退货", "退货流程是什么");
        FAQEntry shipping = TestData.AddFaq("运费说明", "满百包邮");
        TestData.AddFaq("发票", "可以开发票");
        var adaptor = new FAQSenseAdaptor();

        // Only the return FAQ comes back, through its question "退货流程是什么".
        adaptor.CommandSense.Execute("请问退货流程");
        Assert.Equal(new[] { "怎么退货" }, adaptor.Results.Select(r => r.FAQEntry.Subject));

        // IncreaseAffinity sets this FAQ's affinity for exactly this text to one above the highest
        // that any FAQ has for it. That highest is 0 here, so the new value is 1, which ranks
        // shipping first.
        shipping.IncreaseAffinity("请问退货流程");
        adaptor.CommandSense.Execute("请问退货流程");
        Assert.Equal(new[] { "运费说明", "怎么退货" }, adaptor.Results.Select(r => r.FAQEntry.Subject));
        // The affinity is tied to the exact text, so for "退货流程" shipping's affinity is 0 and the
        // return FAQ leads again.
        adaptor.CommandSense.Execute("退货流程");
        Assert.Equal("怎么退货", adaptor.Results[0].FAQEntry.Subject);
        // The shipping FAQ is in the base, so the affinity was saved at once and survives the
        // reload.
        TestData.Reload(folder);
        adaptor.CommandSense.Execute("请问退货流程");
        Assert.Equal("运费说明", adaptor.Results[0].FAQEntry.Subject);
    }

    [Fact]
    public void AnEmptyKeywordFindsEveryFaqButTheRemovedOnes()
    {
        TestData.Start();
        TestData.AddFaq("怎么退货", "七天内可以无理由退货");
        FAQEntry removed = TestData.AddFaq("运费说明", "满百包邮");
        // Only UpdateFAQ saves a status change. An empty keyword then lists every FAQ except the
        // disabled one.
        removed.Status = FAQStatus.FAQStatusDisabled;
        Master.UpdateFAQ(removed);
        SearchCondition cond = new SearchConditionClass();
        cond.Keyword = "";

        IFAQEntryCollection all = Master.SearchFAQEntries(cond);

        Assert.Equal(1, all.ItemCount);
        Assert.Equal("怎么退货", all[0].Subject);
    }

    [Fact]
    public void TheSameQuestionTextHasOneQuestionId()
    {
        TestData.Start();
        // Question texts are pooled, so "能退吗" has the same QuestionID in both FAQs, while a
        // different text gets a different ID.
        FAQEntry first = TestData.AddFaq("怎么退货", "七天内可以无理由退货", "能退吗", "怎么退");
        FAQEntry second = TestData.AddFaq("退款", "三天到账", "能退吗");

        Assert.Equal(first.Questions[0].QuestionID, second.Questions[0].QuestionID);
        Assert.NotEqual(first.Questions[0].QuestionID, first.Questions[1].QuestionID);
    }

    [Fact]
    public void SavingAnEditedFaqUpdatesTheCountAndTheAdvice()
    {
        TestData.Start();
        FaqManageModal model = KnowledbgModal.Modal.FaqManageModal;
        FAQEntry faq = TestData.AddFaq("怎么退货", "七天内可以无理由退货");
        Assert.False(model.AdviseCreatingFaq);

        // After UpdateFAQ and the change event, the only FAQ is disabled, so the model counts 0
        // and advises creating an FAQ.
        faq.Status = FAQStatus.FAQStatusDisabled;
        Master.UpdateFAQ(faq);
        KnowledbgModal.Modal.FireFaqChangedEvent(faq);

        Assert.Equal(0, model.TotalFaqCount);
        Assert.True(model.AdviseCreatingFaq);
    }
}
