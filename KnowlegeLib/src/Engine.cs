using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Xml.Linq;

namespace KnowlegeLib
{
    /// <summary>
    /// The one engine of the process, shared by every object of this library. The knowledge base
    /// and the settings are read from the data folder when first needed and again whenever the
    /// folder changes, and saved to it on each change. Conversations live in memory only.
    /// </summary>
    internal static class Engine
    {
        internal const int E_FAIL = unchecked((int)0x80004005);
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private const string KnowledgeFile = "Knowledge.xml";
        private const string SettingsFile = "Settings.xml";

        private static string _folder;
        internal static readonly List<FAQEntryClass> Faqs = new List<FAQEntryClass>();
        internal static readonly Dictionary<string, QuestionClass> Questions = new Dictionary<string, QuestionClass>();
        internal static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        internal static readonly List<AutoServiceThreadClass> Threads = new List<AutoServiceThreadClass>();
        /// <summary>
        /// What a data folder without a settings file starts from: the values that the setting
        /// pages fall back to (the font size in points).
        /// </summary>
        private static readonly Dictionary<string, string> DefaultSettings = new Dictionary<string, string>
        {
            { "/AutoService/EnabledOnAbsence", "True" },
            { "/AutoService/SessionLifeTime", "10" },
            { "/AutoService/SwitchAbsence", "5" },
            { "/AutoService/IncludeFaqSubject", "False" },
            { "/Search/IncludeChatRecords", "True" },
            { "/Search/MaxResultItems", "10" },
            { "/Search/MaxMessageLength", "50" },
            { "/MessageFormat/FontSize", "9" },
            { "/Application/Shortcut/Alt", "True" },
            { "/Application/Shortcut/Ctrl", "False" },
            { "/Application/Shortcut/Shift", "False" },
            { "/Application/Shortcut/Key", "T" }
        };
        internal static readonly ConnectionPoint SettingsEvents = new ConnectionPoint(typeof(_ISettingsChangedEvents).GUID);
        internal static readonly ConnectionPoint PluginEvents = new ConnectionPoint(typeof(_IPluginManageEvents).GUID);

        internal static string DataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CustomerService"); }
        }

        internal static void Load()
        {
            string folder = DataFolder;
            if (folder == _folder)
                return;
            _folder = folder;
            Directory.CreateDirectory(folder);
            Faqs.Clear();
            Questions.Clear();
            Settings.Clear();
            Threads.Clear();

            string file = Path.Combine(folder, KnowledgeFile);
            if (File.Exists(file))
            {
                XElement root = XElement.Load(file);
                var byId = new Dictionary<int, QuestionClass>();
                foreach (XElement q in root.Elements("Question"))
                {
                    var question = new QuestionClass((int)q.Attribute("ID"), q.Value);
                    Questions[question.Question] = question;
                    byId[question.QuestionID] = question;
                }
                foreach (XElement f in root.Elements("FAQ"))
                {
                    var faq = new FAQEntryClass
                    {
                        Subject = (string)f.Attribute("Subject"),
                        Answer = (string)f.Attribute("Answer"),
                        Status = (FAQStatus)(int)f.Attribute("Status"),
                        InBase = true
                    };
                    foreach (XElement q in f.Elements("Question"))
                        faq.QuestionList.Add(byId[(int)q]);
                    foreach (XElement a in f.Elements("Affinity"))
                        faq.Affinities[a.Value] = (int)a.Attribute("Value");
                    Faqs.Add(faq);
                }
            }
            file = Path.Combine(folder, SettingsFile);
            if (File.Exists(file))
            {
                foreach (XElement s in XElement.Load(file).Elements("Setting"))
                    Settings[(string)s.Attribute("Key")] = s.Value;
            }
            else
            {
                foreach (var setting in DefaultSettings)
                    Settings.Add(setting.Key, setting.Value);
            }
        }

        internal static void SaveKnowledge()
        {
            new XElement("Knowledge",
                Questions.Values.Select(q => new XElement("Question", new XAttribute("ID", q.QuestionID), q.Question)),
                Faqs.Select(f => new XElement("FAQ",
                    new XAttribute("Subject", f.Subject ?? ""),
                    new XAttribute("Answer", f.Answer ?? ""),
                    new XAttribute("Status", (int)f.Status),
                    f.QuestionList.Select(q => new XElement("Question", q.QuestionID)),
                    f.Affinities.Select(a => new XElement("Affinity", new XAttribute("Value", a.Value), a.Key)))))
                .Save(Path.Combine(_folder, KnowledgeFile));
        }

        internal static void SaveSettings()
        {
            new XElement("Settings",
                Settings.Select(s => new XElement("Setting", new XAttribute("Key", s.Key), s.Value)))
                .Save(Path.Combine(_folder, SettingsFile));
        }

        internal static string Setting(string key)
        {
            Load();
            string value;
            return Settings.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The pool's question for that text; the same text always has the same QuestionID.
        /// </summary>
        internal static QuestionClass Pool(string text)
        {
            Load();
            QuestionClass question;
            if (!Questions.TryGetValue(text, out question))
            {
                question = new QuestionClass(Questions.Count == 0 ? 1 : Questions.Values.Max(q => q.QuestionID) + 1, text);
                Questions.Add(text, question);
            }
            return question;
        }

        /// <summary>
        /// The FAQs that are not disabled: a removed FAQ is left out of search, count and export.
        /// </summary>
        internal static IEnumerable<FAQEntryClass> ActiveFaqs
        {
            get
            {
                Load();
                return Faqs.Where(f => f.Status != FAQStatus.FAQStatusDisabled);
            }
        }

        internal static FAQEntryClass Faq(string subject)
        {
            return ActiveFaqs.FirstOrDefault(f => f.Subject == subject);
        }

        /// <summary>
        /// The character pairs of a text, without white space and punctuation; a text of one
        /// character is its own pair.
        /// </summary>
        internal static HashSet<string> Bigrams(string text)
        {
            string s = new string((text ?? "").Where(c => !char.IsWhiteSpace(c) && !char.IsPunctuation(c)).ToArray()).ToLowerInvariant();
            var grams = new HashSet<string>();
            if (s.Length == 1)
                grams.Add(s);
            for (int i = 0; i + 1 < s.Length; i++)
                grams.Add(s.Substring(i, 2));
            return grams;
        }

        internal static int Shared(HashSet<string> grams, IEnumerable<string> texts)
        {
            var all = new HashSet<string>();
            foreach (string text in texts)
                all.UnionWith(Bigrams(text));
            all.IntersectWith(grams);
            return all.Count;
        }

        /// <summary>
        /// The FAQs that are not disabled, scored by the pairs the text shares with their subject
        /// and questions plus their affinity for exactly that text, which weighs more than any
        /// shared pairs can. Best first, score 0 left out; an empty text gives every FAQ.
        /// </summary>
        internal static List<KeyValuePair<FAQEntryClass, int>> Match(string text)
        {
            if (string.IsNullOrEmpty(text))
                return ActiveFaqs.Select(f => new KeyValuePair<FAQEntryClass, int>(f, 0)).ToList();
            HashSet<string> grams = Bigrams(text);
            return Rank(ActiveFaqs, f => Shared(grams, f.QuestionList.Select(q => q.Question).Concat(new[] { f.Subject }))
                + f.AffinityFor(text) * 2 * (grams.Count + 1));
        }

        /// <summary>
        /// The items with their scores, best first, score 0 left out.
        /// </summary>
        internal static List<KeyValuePair<T, int>> Rank<T>(IEnumerable<T> items, Func<T, int> score)
        {
            return items
                .Select(item => new KeyValuePair<T, int>(item, score(item)))
                .Where(m => m.Value > 0)
                .OrderByDescending(m => m.Value)
                .ToList();
        }

        internal static IConnectionPoint Find(Guid riid, ConnectionPoint point)
        {
            if (riid != point.Interface)
                throw new COMException("No such connection point", CONNECT_E_NOCONNECTION);
            return point;
        }
    }

    /// <summary>
    /// The collection half of the classes that are an item and a collection of items at once.
    /// </summary>
    public class ItemCollection<T>
    {
        internal readonly List<T> List = new List<T>();

        public virtual void Put(T pWord)
        {
            List.Add(pWord);
        }

        public virtual void Clear()
        {
            List.Clear();
        }

        public virtual int ItemCount
        {
            get { return List.Count; }
        }

        public virtual T this[int lIndex]
        {
            get { return List[lIndex]; }
        }
    }

    /// <summary>
    /// A connection point for one event interface. Raise calls every advised sink of that
    /// interface; a sink that throws is skipped, as a COM source ignores a failed sink.
    /// </summary>
    internal class ConnectionPoint : IConnectionPoint
    {
        private readonly Dictionary<int, object> _sinks = new Dictionary<int, object>();
        private int _lastCookie;
        internal readonly Guid Interface;

        internal ConnectionPoint(Guid iid)
        {
            Interface = iid;
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = Interface;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = null;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (_sinks)
            {
                pdwCookie = ++_lastCookie;
                _sinks.Add(pdwCookie, pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (_sinks)
                _sinks.Remove(dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            ppEnum = null;
        }

        internal void Raise<T>(Action<T> call)
        {
            List<T> sinks;
            lock (_sinks)
                sinks = _sinks.Values.OfType<T>().ToList();
            foreach (T sink in sinks)
            {
                try
                {
                    call(sink);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
