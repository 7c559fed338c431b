using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace KnowlegeLib
{
    /// <summary>
    /// The knowledge base of the engine. Its connection point carries _ISettingsChangedEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("02593EBA-B606-4057-B183-A2F8917FD81C")]
    public class KnowledgeMasterClass : IKnowledgeMaster, KnowledgeMaster, IConnectionPointContainer
    {
        public KnowledgeMasterClass()
        {
            Engine.Load();
        }

        public virtual PluginManage GetPluginMgr()
        {
            return new PluginManageClass();
        }

        /// <summary>
        /// True while the knowledge base has no FAQ, or a conversation that is not reviewed holds
        /// a question no FAQ answered.
        /// </summary>
        public virtual bool AdviseCreatingFaq
        {
            get { return FaqCount == 0 || Engine.Threads.Any(t => t.HasPendingQuestion); }
        }

        public virtual int FaqCount
        {
            get { return Engine.ActiveFaqs.Count(); }
        }

        public virtual FAQEntry get_FAQ(string bstrSubject)
        {
            return Engine.Faq(bstrSubject);
        }

        public virtual IFAQEntryCollection SearchFAQEntries(SearchCondition pCondition)
        {
            var result = new FAQEntryClass();
            result.List.AddRange(Engine.Match(pCondition.Keyword).Select(match => match.Key));
            return result;
        }

        public virtual void AddFAQ(FAQEntry pFaq)
        {
            Engine.Load();
            var faq = (FAQEntryClass)pFaq;
            faq.InBase = true;
            Engine.Faqs.Add(faq);
            Engine.SaveKnowledge();
        }

        public virtual void UpdateFAQ(FAQEntry pFaq)
        {
            Engine.Load();
            Engine.SaveKnowledge();
        }

        public virtual IAutoServiceThreadCollection AutoServiceThreads
        {
            get
            {
                Engine.Load();
                var threads = new AutoServiceThreadClass();
                threads.List.AddRange(Engine.Threads);
                return threads;
            }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            ppEnum = null;
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = Engine.Find(riid, Engine.SettingsEvents);
        }
    }

    /// <summary>
    /// Where the IM clients' plugins connect; its connection point carries _IPluginManageEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("E6A86C36-ED5F-4F0C-A722-30F33A577A58")]
    public class PluginManageClass : IPluginManage, PluginManage, IConnectionPointContainer
    {
        public virtual void Connect(IPluginBase pPlugin)
        {
            Engine.PluginEvents.Raise<_IPluginManageEvents>(sink => sink.NewConnection(pPlugin));
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            ppEnum = null;
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = Engine.Find(riid, Engine.PluginEvents);
        }
    }

    /// <summary>
    /// One FAQ, and also a collection of FAQs. Questions, question removal and affinity change
    /// on an entry of the knowledge base are saved at once; subject, answer and status are saved
    /// by AddFAQ and UpdateFAQ.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("FECBC2A8-6A33-48C4-A546-30B3FA403432")]
    public class FAQEntryClass : ItemCollection<FAQEntry>, IFAQEntry, FAQEntry, IFAQEntryCollection
    {
        internal readonly List<QuestionClass> QuestionList = new List<QuestionClass>();
        internal readonly Dictionary<string, int> Affinities = new Dictionary<string, int>();
        internal bool InBase;

        public FAQEntryClass()
        {
            Status = FAQStatus.FAQStatusNormal;
        }

        public virtual string Subject { get; set; }

        public virtual string Answer { get; set; }

        public virtual FAQStatus Status { get; set; }

        public virtual IQuestionCollection Questions
        {
            get
            {
                var questions = new QuestionClass();
                questions.List.AddRange(QuestionList);
                return questions;
            }
        }

        public virtual void AddQuestion(string bstrQuestion)
        {
            QuestionClass question = Engine.Pool(bstrQuestion);
            if (!QuestionList.Contains(question))
                QuestionList.Add(question);
            Changed();
        }

        public virtual void RemoveQuestion(Question pQuestion)
        {
            QuestionList.RemoveAll(q => q.QuestionID == pQuestion.QuestionID);
            Changed();
        }

        /// <summary>
        /// Makes this FAQ the first for exactly that text: its affinity goes above every other
        /// FAQ's for the text.
        /// </summary>
        public virtual void IncreaseAffinity(string bstrQuestion)
        {
            Engine.Load();
            Affinities[bstrQuestion] = Engine.Faqs.Concat(new[] { this }).Max(f => f.AffinityFor(bstrQuestion)) + 1;
            Changed();
        }

        internal int AffinityFor(string text)
        {
            int affinity;
            return Affinities.TryGetValue(text, out affinity) ? affinity : 0;
        }

        private void Changed()
        {
            if (InBase)
                Engine.SaveKnowledge();
        }
    }

    /// <summary>
    /// One question of the pool, and also a collection of questions.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("8DF49A7A-565A-4A0F-9FEA-2E5D02744F2B")]
    public class QuestionClass : ItemCollection<Question>, IQuestion, Question, IQuestionCollection
    {
        public QuestionClass()
        {
        }

        internal QuestionClass(int id, string text)
        {
            QuestionID = id;
            Question = text;
        }

        public virtual int QuestionID { get; private set; }

        public virtual string Question { get; private set; }
    }

    [ClassInterface(ClassInterfaceType.None), Guid("211E1B6A-CD84-4F9E-AF0A-F65B05C36772")]
    public class QuestionSenseClass : IQuestionSense, QuestionSense
    {
        /// <summary>
        /// The pool's questions that share character pairs with the text, best first.
        /// </summary>
        public virtual IQuestionCollection QueryQuestions(string bstrQuestion)
        {
            Engine.Load();
            HashSet<string> grams = Engine.Bigrams(bstrQuestion);
            var result = new QuestionClass();
            result.List.AddRange(Engine.Rank(Engine.Questions.Values, q => Engine.Shared(grams, new[] { q.Question })).Select(match => match.Key));
            return result;
        }
    }

    [ClassInterface(ClassInterfaceType.None), Guid("7A93E0AD-59B2-4F98-BEA1-FE418C3B1B24")]
    public class SearchConditionClass : ISearchCondition, SearchCondition
    {
        public virtual string Keyword { get; set; }
    }

    /// <summary>
    /// The engine's settings. A value set outside Begin and Commit is saved at once and raises
    /// SettingChangedEx with its key; inside, the values wait for Commit, which saves them and
    /// raises SettingChangedEx with the group.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("654C120A-36E5-4025-BE57-A8D6F1A8DDAB")]
    public class SettingsClass : ISettings, Settings
    {
        private string _group;
        private Dictionary<string, string> _pending;

        public virtual string GetSetting(string bstrKey)
        {
            return Engine.Setting(bstrKey);
        }

        public virtual void SetSetting(string bstrKey, string bstrValue)
        {
            if (_pending != null)
            {
                _pending[bstrKey] = bstrValue;
                return;
            }
            Store(bstrKey, bstrValue);
            Engine.SaveSettings();
            Engine.SettingsEvents.Raise<_ISettingsChangedEvents>(sink => sink.SettingChangedEx(bstrKey));
        }

        public virtual void Begin(string bstrGroup)
        {
            _group = bstrGroup;
            _pending = new Dictionary<string, string>();
        }

        public virtual void Commit()
        {
            foreach (var setting in _pending)
                Store(setting.Key, setting.Value);
            _pending = null;
            Engine.SaveSettings();
            Engine.SettingsEvents.Raise<_ISettingsChangedEvents>(sink => sink.SettingChangedEx(_group));
        }

        private static void Store(string key, string value)
        {
            Engine.Load();
            if (value == null)
                Engine.Settings.Remove(key);
            else
                Engine.Settings[key] = value;
        }
    }
}
