/*
 * Drives an import screen: it keeps an observable list of ImportItem rows, one per file path, and
 * exposes commands to add, remove and import them through a KnowlegeLib COM importer. On
 * construction it creates the importer, registers itself as the importer's callback, and fills the
 * list from the importer's CurrentFiles. StartImport sends every unfinished path to the importer
 * as one semicolon-joined string. The importer then reports through the ImportCallback methods,
 * each of which finds the row by its path and updates its status, progress or result text. Dispose
 * detaches the callback and releases the COM object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

using Microsoft.Win32;

using Common;

namespace Knowledge
{
    class ImportQQHistoryAdaptor : KnowlegeLib.ImportCallback, IDisposable
    {
        private KnowlegeLib.Imorter _importer;
        private Common.Command _CommnadStartImport;
        private Common.Command _CommandCancelImport;
        private Common.Command<IList> _CommandAddFiles;
        private Common.Command<IList> _CommandRemoveFiles;
        /// <summary>
        /// Rows shown to the UI; each row's ID is its 1-based position, kept in order by _AddFiles
        /// and RemoveFiles.
        /// </summary>
        private ImportItemList _items = new ImportItemList();

        public ImportQQHistoryAdaptor()
        {
            Init();
        }
        public ICollection Items
        {
            get { return _items; }
            // The setter casts, so only an ImportItemList can be assigned.
            private set { _items = (ImportItemList)value; }
        }

        void Init()
        {
            _importer = new KnowlegeLib.ImorterClass();
            _importer.SetCallback(this);
            ArrayList files = new ArrayList();
            // CurrentFiles is a COM collection read by index. Entries that are not strings are
            // skipped, and the collection is released once copied so no COM reference is held
            // until finalization.
            KnowlegeLib.ICollection icoll = _importer.CurrentFiles;
            int count = icoll.Count;
            for (int i = 0; i < count; i++)
            {
                string file = icoll.Get(i) as string;
                if (file != null)
                {
                    files.Add(file);
                }
            }
            if (Marshal.IsComObject(icoll))
                Marshal.ReleaseComObject(icoll);
            if (files.Count != 0)
            {
                _AddFiles(files);
            }
        }

        /// <summary>
        /// New rows get IDs counting up from Count + 1. For example, with 3 rows and two new unique
        /// paths, they get IDs 4 and 5. A path that already matches a row exactly (case-sensitive)
        /// is skipped. Rows are added one at a time, so a path repeated within filelist is also
        /// added only once.
        /// </summary>
        void _AddFiles(IList filelist)
        {
            int index = _items.Count + 1;
            bool add;
            {
                // Each element is cast to string, so a non-string entry in filelist throws
                // InvalidCastException.
                foreach (string fileInList in filelist)
                {
                    add = true;
                    foreach (ImportItem existItem in _items)
                    {
                        if (existItem.FilePath == fileInList)
                        {
                            add = false;
                            break;
                        }
                    }
                    if (add)
                    {
                        _items.Add(new ImportItem { FilePath = fileInList, ID = index++ });
                    }
                }
            }
            CommandRemoveFiles.CanExecute(null);
            CommandStartImport.CanExecute(null);
        }

        /// <summary>
        /// Rows that finished OK are skipped, so idle, progressing and failed rows are all sent
        /// again. For example, a.txt done, b.txt failed and c.txt idle gives "b.txt;c.txt;", with a
        /// trailing separator.
        /// </summary>
        void StartImport()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ImportItem item in _items)
            {
                if (item.Status != ImportItemStatus.ImportItemStatusFinishedOK)
                {
                    sb.Append(item.FilePath + ";");
                }
            }
            _importer.ImportHistory(sb.ToString());
        }

        /// <summary>
        /// True only if at least one row is Idle. New rows start Idle, so adding a file enables the
        /// command, while a list holding only failed or finished rows keeps it disabled.
        /// </summary>
        bool CanStartImport()
        {
            int idle = 0;
            {
                foreach (ImportItem item in _items)
                {
                    if (item.Status == ImportItemStatus.ImportItemStatusIdle)
                    {
                        idle++;
                    }
                }
            }
            return idle > 0;
        }

        void CancelImport()
        {
        }

        bool CanCancelImport()
        {
            return true;
        }

        /// <summary>
        /// Removing is allowed whenever the list has any rows.
        /// </summary>
        bool CanRemove()
        {
            return !(Items.Count == 0);
        }

        /// <summary>
        /// A null parameter opens a multi-select file dialog, defaulting to .txt files; if the
        /// dialog is cancelled, nothing is added.
        /// </summary>
        void AddFiles(IList fileList)
        {
            if (fileList == null)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Text Files( *.txt )|*.txt|All Files|*.*";
                dlg.Multiselect = true;
                if (dlg.ShowDialog() == true)
                {
                    _AddFiles(dlg.FileNames);
                }
            }
            else
            {
                _AddFiles(fileList);
            }
        }

        /// <summary>
        /// A null parameter clears every row; otherwise only the given ImportItem objects are
        /// removed.
        /// </summary>
        void RemoveFiles(IList fileList)
        {
            if (fileList == null)
            {
                _items.Clear();
            }
            else
            {
                // The targets are copied into a separate list first, so removal from _items
                // doesn't run while fileList is being enumerated.
                IList removes = new ArrayList();
                {
                    foreach (Object item in fileList)
                    {
                        removes.Add(item);
                    }
                }
                {
                    for (int i = 0; i < removes.Count; i++)
                    {
                        // An element that is not an ImportItem becomes null, and Remove(null)
                        // removes nothing.
                        _items.Remove(removes[i] as ImportItem);
                    }
                    removes.Clear();
                    {
                        // IDs are renumbered from 1 so they stay contiguous. For example, removing
                        // row 2 from rows 1, 2 and 3 leaves IDs 1 and 2.
                        int id = 1;
                        foreach (ImportItem item in Items)
                        {
                            item.ID = id++;
                        }
                    }
                }
            }
            CommandRemoveFiles.CanExecute(null);
            CommandStartImport.CanExecute(null);
        }

        /// <summary>
        /// Each command is created on first access and then cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand CommandStartImport
        {
            get
            {
                if (_CommnadStartImport == null)
                {
                    _CommnadStartImport = new Common.Command(StartImport, CanStartImport);
                }
                return _CommnadStartImport;
            }
        }
        public ICommand CommandCancelImport
        {
            get
            {
                if (_CommandCancelImport == null)
                {
                    _CommandCancelImport = new Common.Command(CancelImport, CanCancelImport);
                }
                return _CommandCancelImport;
            }
        }
        public ICommand CommandAddFiles
        {
            get
            {
                if (_CommandAddFiles == null)
                {
                    // No can-execute predicate is given, unlike the other three commands.
                    _CommandAddFiles = new Command<IList>(AddFiles);
                }
                return _CommandAddFiles;
            }
        }
        public ICommand CommandRemoveFiles
        {
            get
            {
                if (_CommandRemoveFiles == null)
                {
                    _CommandRemoveFiles = new Command<IList>(RemoveFiles, CanRemove);
                }
                return _CommandRemoveFiles;
            }
        }

        #region ImportCallback Members

        /// <summary>
        /// lResult 0 marks the row finished OK with a fixed success text; any other value marks it
        /// failed and leaves the description unchanged. Only the first row with that path is
        /// updated, and an unknown path is ignored.
        /// </summary>
        public void CompleteOneFile(string bstrFile, int lResult)
        {
            foreach (ImportItem item in Items)
            {
                if (item.FilePath == bstrFile)
                {
                    if (lResult == 0)
                    {
                        item.Status = ImportItemStatus.ImportItemStatusFinishedOK;
                        item.ResultDescritpion = "导入成功！";
                    }
                    else
                    {
                        item.Status = ImportItemStatus.ImportItemStatusFinishedFailure;
                    }
                    break;
                }
            }
        }

        public void Finished(int lSucceed, int lFailed)
        { }

        /// <summary>
        /// Stores the importer's own description text on the failed row.
        /// </summary>
        public void OneFileFailed(string bstrFile, string bstrDesc, int lCode)
        {
            foreach (ImportItem item in Items)
            {
                if (item.FilePath == bstrFile)
                {
                    item.Status = ImportItemStatus.ImportItemStatusFinishedFailure;
                    item.ResultDescritpion = bstrDesc;
                    break;
                }
            }
        }

        /// <summary>
        /// Integer division maps percentages onto a 0–10 scale; for example, 57 becomes 5 and 100
        /// becomes 10. Status is written only if it changed, which avoids a redundant Status
        /// notification on every progress report.
        /// </summary>
        public void Progress(string bstrStatus, int lPercentage, string bstrFile)
        {
            foreach (ImportItem item in Items)
            {
                if (item.FilePath == bstrFile)
                {
                    if (item.Status != ImportItemStatus.ImportItemStatusProgressing)
                    {
                        item.Status = ImportItemStatus.ImportItemStatusProgressing;
                    }
                    item.Progress = lPercentage / 10;
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the row as started and resets its progress, so a row that is imported again starts
        /// its bar from zero.
        /// </summary>
        public void StartProcessing(string bstrFile, int lTotal, int lIndex)
        {
            foreach (ImportItem item in Items)
            {
                if (item.FilePath == bstrFile)
                {
                    item.Status = ImportItemStatus.ImportItemStatusProgressing;
                    item.Progress = 0;
                    break;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The finalizer also releases the importer if Dispose was never called.
        /// </summary>
        ~ImportQQHistoryAdaptor()
        {
            Dispose(false);
        }
        /// <summary>
        /// The flag only controls SuppressFinalize. A COMException while detaching is swallowed,
        /// and _importer is set to null, so a second call does nothing.
        /// </summary>
        void Dispose(bool suppressFinalize)
        {
            if (_importer != null)
            {
                try
                {
                    _importer.SetCallback(null);
                    if (Marshal.IsComObject(_importer))
                        Marshal.ReleaseComObject(_importer);
                }
                catch (COMException)
                {}
                _importer = null;
            }
            if (suppressFinalize)
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

    /// <summary>
    /// One row of the import list; every setter raises a change notification named exactly as its
    /// property, including the spelling ResultDescritpion that bindings must use.
    /// </summary>
    class ImportItem : NotifyPropertyChanged
    {
        private string _filepath;
        private int _importProgress;
        private string _resultDescription;
        private int _id;
        private ImportItemStatus _status;
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnProertyChanged("ID");
            }
        }
        public int Progress
        {
            get
            {
                return _importProgress;
            }
            set
            {
                _importProgress = value;
                OnProertyChanged("Progress");
            }
        }
        public string FilePath
        {
            get { return _filepath; }
            set
            {
                _filepath = value;
                OnProertyChanged("FilePath");
            }
        }
        public ImportItemStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnProertyChanged("Status");
            }
        }
        public string ResultDescritpion
        {
            get { return _resultDescription; }
            set
            {
                _resultDescription = value;
                OnProertyChanged("ResultDescritpion");
            }
        }
    }
    /// <summary>
    /// A named ObservableCollection, so adds, removes and Clear notify bound views.
    /// </summary>
    class ImportItemList : ObservableCollection<ImportItem>
    {}

    /// <summary>
    /// The state of one row of an import list. Idle is the one state that waits to be imported.
    /// </summary>
    enum ImportItemStatus
    {
        /// <summary>
        /// Idle is the zero value, so a newly created ImportItem starts in this state.
        /// </summary>
        ImportItemStatusIdle,
        ImportItemStatusProgressing,
        ImportItemStatusFinishedOK,
        ImportItemStatusFinishedFailure
    }
}
