using System;
using System.IO;
using Knowledge;
using KnowlegeLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the engine's data folder at a new temporary one, and starts the program's model once
/// per process, as App does at start.
/// </summary>
static class TestData
{
    private static bool _started;

    public static string NewDataFolder()
    {
        string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CSS_WPF.Tests", Guid.NewGuid().ToString("N"))).FullName;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        return Directory.CreateDirectory(Path.Combine(home, "CustomerService")).FullName;
    }

    public static string Start()
    {
        string folder = NewDataFolder();
        if (!_started)
        {
            KnowledbgModal.Modal.Initialize();
            _started = true;
        }
        return folder;
    }

    /// <summary>
    /// Adds an FAQ as the FAQ editor saves a new one, then gives it its questions.
    /// </summary>
    public static FAQEntry AddFaq(string subject, string answer, params string[] questions)
    {
        FAQEntry faq = new FAQEntryClass();
        faq.Subject = subject;
        faq.Answer = answer;
        KnowledbgModal.Modal.Master.AddFAQ(faq);
        KnowledbgModal.Modal.FireNewFaqEvent(faq);
        foreach (string question in questions)
        {
            faq.AddQuestion(question);
        }
        return faq;
    }

    /// <summary>
    /// Makes the engine read everything again from disk.
    /// </summary>
    public static void Reload(string folder)
    {
        NewDataFolder();
        new KnowledgeMasterClass();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(folder));
    }
}
