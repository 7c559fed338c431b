/*
 * Tests the automatic service from the customer's side and from the review side. Each test starts
 * a fresh base, adds FAQs and pushes messages for one contact through a service that reports its
 * replies to a recording callback. It then refreshes the auto-service adaptor and checks the
 * resulting thread's items, including their flags, results, senders and FAQs. Settings are changed
 * through SettingsClass before the messages that should see them.
 */
using System;
using System.Collections.Generic;
using Knowledge;
using KnowlegeLib;
using AutoServiceItem = Knowledge.AutoServiceItem;
using AutoServiceThread = Knowledge.AutoServiceThread;
using Xunit;

public class AutoServiceTests
{
    /// <summary>
    /// Keeps every reply the service sends, in order, so that Replies[0] is the reply to the first
    /// message that got one.
    /// </summary>
    private class Customer : TestServiceCallback
    {
        public readonly List<string> Replies = new List<string>();

        public void OnResults(string bstrContent)
        {
            Replies.Add(bstrContent);
        }
    }

    /// <summary>
    /// Each call makes a new service and pushes the messages in order for the one contact given.
    /// </summary>
    private static Customer Chat(string contact, params string[] messages)
    {
        var customer = new Customer();
        TestService service = new TestServiceClass();
        service.SetCallback(customer);
        foreach (string message in messages)
        {
            service.PushMessage(contact, message);
        }
        return customer;
    }

    /// <summary>
    /// The refresh has to run first so that Threads includes the messages pushed since the last
    /// refresh. As the last test shows, index 0 is the most recent conversation.
    /// </summary>
    private static AutoServiceThread RefreshedThread(int index)
    {
        AutoServiceAdaptor adaptor = KnowledbgModal.Modal.AutoServiceAdaptor;
        adaptor.CommandRefresh.Execute(null);
        adaptor.SelectedThread = adaptor.Threads[index];
        return adaptor.SelectedThread;
    }

    /// <summary>
    /// The two size FAQs differ only in colour, so a bare question about sizes matches both. The
    /// return FAQ also carries one pooled question.
    /// </summary>
    private static void AddFaqs()
    {
        TestData.AddFaq("怎么退货", "七天内可以无理由退货", "退货流程是什么");
        TestData.AddFaq("红色款尺码", "红色款有S到XL");
        TestData.AddFaq("蓝色款尺码", "蓝色款有M到XXL");
    }

    [Fact]
    public void AClearQuestionGetsItsFaq()
    {
        TestData.Start();
        AddFaqs();
        // With this setting the reply is the subject, then CRLF, then the answer, which is the
        // shape the first assertion expects.
        new SettingsClass().SetSetting("/AutoService/IncludeFaqSubject", "True");

        Customer customer = Chat("小王", "退货流程是什么？");

        Assert.Equal("怎么退货\r\n七天内可以无理由退货", customer.Replies[0]);
        AutoServiceThread thread = RefreshedThread(0);
        Assert.Equal("小王", thread.Contact);
        // Once RefreshedThread has selected this thread, the adaptor's AutoServiceItems hold its
        // records, and item 0 is the customer's question addressed to the current user.
        var request = (AutoServiceItem)KnowledbgModal.Modal.AutoServiceAdaptor.AutoServiceItems[0];
        var reply = (AutoServiceItem)thread.Items[1];
        Assert.Equal(AutoServiceRecordFlag.AutoServiceRecordFlagInitialQustion, request.Flag);
        Assert.Equal("小王", request.Sender);
        Assert.Equal(Environment.UserName, request.Reciever);
        Assert.Equal(AutoServiceRecordFlag.AutoServiceRecordFlagExactMatch, reply.Flag);
        Assert.Equal(AutoServiceRecordResult.AutoServiceRecordResultExactMatch, reply.Result);
        Assert.Equal(Environment.UserName, reply.Sender);
        Assert.Equal("小王", reply.Reciever);
        Assert.Equal("怎么退货", reply.FAQSubject);
        Assert.Equal("七天内可以无理由退货", reply.FAQAnswer);
        Assert.False(thread.HasPendingQuestion);
    }

    [Fact]
    public void SeveralFaqsAreOfferedAndAnsweredByNumber()
    {
        TestData.Start();
        AddFaqs();

        // The first "2" picks option two. The second "2" comes after the choice is done, so it is
        // logged as item 4, and its reply, item 5, is NotFound.
        Customer customer = Chat("小李", "尺码有哪些", "2", "2");

        AutoServiceThread thread = RefreshedThread(0);
        var options = (AutoServiceItem)thread.Items[1];
        Assert.Equal(AutoServiceRecordFlag.AutoServiceRecordFlagOptions, options.Flag);
        Assert.Equal(new[] { "红色款尺码", "蓝色款尺码" }, options.Options);
        // Options are numbered from 1, so the second subject appears as "2. " followed by the
        // subject.
        Assert.Contains("2. 蓝色款尺码", customer.Replies[0]);
        var choice = (AutoServiceItem)thread.Items[2];
        var detail = (AutoServiceItem)thread.Items[3];
        Assert.Equal(AutoServiceRecordFlag.AutoServiceRecordFlagChoise, choice.Flag);
        Assert.Equal(AutoServiceRecordFlag.AutoServiceRecordFlagChoiseDetail, detail.Flag);
        Assert.Equal(AutoServiceRecordResult.AutoServiceRecordResultOptionDetailReplied, detail.Result);
        Assert.Equal("蓝色款尺码", detail.FAQSubject);
        Assert.Equal("蓝色款有M到XXL", customer.Replies[1]);
        Assert.Equal(AutoServiceRecordFlag.AutuServiceRecordFlagNotFound, ((AutoServiceItem)thread.Items[5]).Flag);
    }

    [Fact]
    public void AnUnansweredQuestionWaitsForReview()
    {
        TestData.Start();
        AddFaqs();

        Chat("小张", "可以开发票吗");

        AutoServiceThread thread = RefreshedThread(0);
        Assert.Equal(AutoServiceRecordFlag.AutuServiceRecordFlagNotFound, ((AutoServiceItem)thread.Items[1]).Flag);
        // A question that no FAQ answered leaves the thread pending, which makes AdviseCreatingFaq
        // true even though FaqCount is 3.
        Assert.True(thread.HasPendingQuestion);
        KnowledgeMaster master = KnowledbgModal.Modal.Master;
        Assert.True(master.AdviseCreatingFaq);
        // Reviewing the thread clears its pending question, so the advice turns false, and the
        // refreshed thread reports the reviewed state.
        master.AutoServiceThreads[0].ReviewAs(AutoServiceItemStatus.AutoServiceItemStatusReviewedAsGood);
        Assert.False(master.AdviseCreatingFaq);
        Assert.Equal(AutoServiceItemStatus.AutoServiceItemStatusReviewedAsGood, RefreshedThread(0).ThreadState);
    }

    [Fact]
    public void AConversationPastItsSessionLifeEnds()
    {
        TestData.Start();
        AddFaqs();
        Chat("小王", "退货流程是什么");
        Assert.True(RefreshedThread(0).IsAlive);

        // A session life time of 0 ends the first session, so the next message opens a second
        // thread. The old thread, now at index 1, keeps its two records and is no longer alive.
        new SettingsClass().SetSetting("/AutoService/SessionLifeTime", "0");
        Chat("小王", "尺码有哪些");

        Assert.False(RefreshedThread(1).IsAlive);
        Assert.Equal(2, RefreshedThread(1).CountRecords);
        Assert.Equal("尺码有哪些", ((AutoServiceItem)RefreshedThread(0).Items[0]).Content);
    }
}
