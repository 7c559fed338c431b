/*
 * View model for editing the question phrasings of one FAQ entry. Setting FAQEntry reloads
 * Questions from that entry. The commands add a question text, remove a question, or ask a
 * question-sensing engine for similar questions, listing only results whose IDs are not already in
 * the entry. Adding a question reloads the whole list from the entry and drops the matching
 * suggestion.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using KnowlegeLib;


namespace Knowledge
{
    class SelectQuestionAdaptor
    {
        private FAQEntry _faq = null; 
        /// <summary>
        /// One engine instance, created with the adaptor, serves every similarity query.
        /// </summary>
        QuestionSense   _questionSenser = new QuestionSenseClass();
        /// <summary>
        /// ObservableCollection lets bound list views follow each Clear, Add and Remove without
        /// extra notification code.
        /// </summary>
        private ObservableCollection<Question> _questionsList = new ObservableCollection<Question>();
        private ObservableCollection<Question> _similarQuestions = new ObservableCollection<Question>();
        
        private Common.Command<string> _CommandAddQuestion;
        private Common.Command<Question> _CommandRemoveQuestion;
        private Common.Command<string> _CommandQuerySimilaryQuestions;

        public FAQEntry FAQEntry
        {
            get { return _faq; }
            set
            { 
                _faq = value; 
                Init(); 
            }
        }
        public ObservableCollection<Question> Questions
        {
            get { return _questionsList; }
        }
        public ObservableCollection<Question> SimilarQuestions
        {
            get { return _similarQuestions; }
        }


        /// <summary>
        /// Clears the list and refills it by index from the entry's collection, so afterwards it
        /// mirrors the entry exactly. The caller must make sure _faq is not null.
        /// </summary>
        private void LoadQuestions() 
        {
            IQuestionCollection qs = _faq.Questions;

            long count = qs.ItemCount;

            _questionsList.Clear(); 
            for (int i = 0; i < count; i++)
            {
                _questionsList.Add(qs[i]);
            }
       }

    	private void Init()
        {
            if (_faq == null)
            { return; }

            LoadQuestions();

            // The CanExecute result is discarded. Reading the property does create the add command
            // if it doesn't exist yet.
            CommandAddQuestion.CanExecute(null);
        }


        /// <summary>
        /// Clears the old suggestions first, so a null engine result leaves the list empty. Each
        /// result is compared by QuestionID against every current question. For example, results
        /// with IDs 3, 7 and 9 against an entry holding 7 give suggestions 3 and 9, at a cost of
        /// results times questions.
        /// </summary>
        private void QuerySimilarQuestion(string question)
        {
            _similarQuestions.Clear();

            // query word engine
            IQuestionCollection queryResult = _questionSenser.QueryQuestions(question);

            if (queryResult == null)
            { return; }

            int qCount = queryResult.ItemCount;
            Question q;

            for (int j = 0; j < qCount; j++)
            {
                q = queryResult[j];
                bool found = false;
                foreach (Question o in _questionsList)
                {
                    if (o.QuestionID == q.QuestionID)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    _similarQuestions.Add(q);
                }
            }
        }


        private Boolean CanQuerySimilarQuestion()
        {
            return true;
        }

        /// <summary>
        /// Does nothing without an entry or a question. Otherwise it removes the question from the
        /// entry first and then from the bound list, by reference.
        /// </summary>
        private void RemoveQuestion(Question question)
        {
            if (_faq == null)
            { return; }
            if (question == null)
            { return; }

            _faq.RemoveQuestion(question);
            _questionsList.Remove(question);
        }

        private Boolean CanRemoveQuestion()
        {
            return true;
        }

        /// <summary>
        /// After the entry accepts the text, the list is reloaded rather than appended to, so it
        /// shows what the entry stored. Then only the first suggestion whose text exactly equals
        /// the added text is removed.
        /// </summary>
        private void AddQuestion(string question)
        {
            if (_faq == null)
            { return; }
            if (question==null)
            { return; }

            _faq.AddQuestion(question);
            LoadQuestions();
          
            for (int i = 0; i < _similarQuestions.Count; i++)
            {
                if (_similarQuestions[i].Question == question)
                {
                   _similarQuestions.RemoveAt(i); 
                   break;
                }
            }
        }

        /// <summary>
        /// Adding is enabled only once an entry has been assigned.
        /// </summary>
        private Boolean CanAddQuestion()
        {
            return (_faq != null);
        }

        /// <summary>
        /// The commands are created lazily. Add and query take the question text as their
        /// parameter, and remove takes a Question object.
        /// </summary>
        public ICommand CommandAddQuestion
        {
            get
            {
                if (_CommandAddQuestion == null)
                { _CommandAddQuestion = new Common.Command<string>(AddQuestion, CanAddQuestion); }
                return _CommandAddQuestion;
            }
        }

        public ICommand CommandRemoveQuestion
        {
            get
            {
                if (_CommandRemoveQuestion == null)
                {
                    _CommandRemoveQuestion = new Common.Command<Question>(RemoveQuestion, CanRemoveQuestion);
                }
                return _CommandRemoveQuestion;
            }
        }

        public ICommand CommandQuerySimilarQuestions
        {
            get
            {
                if (_CommandQuerySimilaryQuestions == null)
                {
                    _CommandQuerySimilaryQuestions = new Common.Command<string>(QuerySimilarQuestion,  CanQuerySimilarQuestion);
                }
                return _CommandQuerySimilaryQuestions;
            }
        }

    }
}
