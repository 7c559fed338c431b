/*
 * Drives importing and exporting of FAQ files through a COM-style exporter and importer that are
 * created in the constructor and released in Dispose. Files to import are queued as ImportItem
 * entries, and StartImport then processes each entry that is still idle. An export is started with
 * a target path, and the exporter reports back through the ExportFaqCallback methods on this same
 * instance. Those callbacks update one shared ExportFaqItem that the UI reads through ExportItem.
 * The four commands are created lazily on first access and reused after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Input;
using KnowlegeLib;

namespace Knowledge
{
    /// <summary>
    /// Implements ExportFaqCallback, so the exporter can call Begin, Progress and Finished on this
    /// object during an export.
    /// </summary>
    class ImportExportFaq : IDisposable, ExportFaqCallback
    {
        private Exporter _exporter = null;
        private Imorter _importer = null;
        /// <summary>
        /// Import queue. New entries get IDs that continue from its current count, and an item's
        /// Status decides whether it is imported again.
        /// </summary>
        private ImportItemList _items = new ImportItemList();
        /// <summary>
        /// The only export state object. It is reset at the start of each export, and the callbacks
        /// update it only for the file it currently names.
        /// </summary>
        private ExportFaqItem _exportFaqItem;

        public ImportExportFaq()
        {
            _exporter = new ExporterClass();
            _importer = new ImorterClass();
            _exportFaqItem = new ExportFaqItem();
        }

        #region Commands

        private Common.Command<string> _CommandExport;
        public ICommand CommandExport
        {
            get
            {
                if (_CommandExport == null)
                {
                    _CommandExport = new Common.Command<string>(Export, CanExport);
                }
                return _CommandExport;
            }
        }
        private Common.Command<IList> _CommandAddFiles;
        public ICommand CommandAddFiles
        {
            get
            {
                if (_CommandAddFiles == null)
                {
                    _CommandAddFiles = new Common.Command<IList>(AddFiles, CanAddFiles);
                }
                return _CommandAddFiles;
            }
        }
        private Common.Command _CommandStartImport;
        public ICommand CommandStartImport
        {
            get
            {
                if (_CommandStartImport == null)
                {
                    _CommandStartImport = new Common.Command(StartImport, CanStartImport);
                }
                return _CommandStartImport;
            }
        }
        private Common.Command _CommandOpenExcelTemplate;
        public ICommand CommandOpenExcelTemplate
        {
            get
            {
                if (_CommandOpenExcelTemplate == null)
                {
                    _CommandOpenExcelTemplate = new Common.Command(OpenExcelTemplate);
                }
                return _CommandOpenExcelTemplate;
            }
        }
        #endregion
        private void OpenExcelTemplate()
        {
            // The template is looked up beside the executing assembly, not in the working
            // directory. Process.Start opens it with its associated program, and any exception it
            // throws shows the message below.
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "小虎智能客服FAQ导入模板.xlt");
            try
            {
                System.Diagnostics.Process.Start(file);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("无法打开文件，请确保已经安装了Excel程序(Office Word)");
            }
        }

        private void Export(string file)
        {
            // A null or empty path returns before the export state is reset, so the previous
            // export's progress stays visible.
            if (file == null || file.Length == 0)
                return;

            _exportFaqItem.File = file;
            _exportFaqItem.Phase = "";
            _exportFaqItem.Progress = 0;
            _exportFaqItem.TotalItems = 0;
            // The state is reset before this call because the callbacks build on it. Passing this
            // routes Begin, Progress and Finished back to this instance.
            _exporter.ExportToXML2(file, this);
        }
        private bool CanExport()
        {
            return true;
        }

        private void AddFiles(IList fileList)
        {
            // A null list means no files were supplied, so a multi-select dialog is shown. If the
            // user cancels, nothing is added.
            if (fileList == null)
            {
                Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
                openDialog.Filter = "FAQ Files( *.xml )|*.xml|All Files|*.*";
                openDialog.Multiselect = true;

                if (openDialog.ShowDialog() == true)
                {
                    _AddFiles(openDialog.FileNames);
                }

            }
            else
                _AddFiles(fileList);
        }

        private bool CanAddFiles()
        {
            return true;
        }

        private void _AddFiles(IList fileList)
        {
            // IDs continue after the existing entries. For example, with 3 items queued, adding 2
            // files gives IDs 4 and 5.
            int id = _items.Count + 1;
            foreach (string file in fileList)
            {
                ImportItem importItem = new ImportItem();
                importItem.ID = id++;
                importItem.FilePath = file;
                ImportItemList.Add(importItem);
            }
            CommandStartImport.CanExecute(null);
        }
        private void StartImport()
        {
            ImportFaqResult result;
            // Only idle items are imported, so running the command again skips items that have
            // already finished, whether they succeeded or failed.
            foreach (ImportItem item in _items)
            {
                if (item.Status != ImportItemStatus.ImportItemStatusIdle)
                    continue;
                try
                {
                    result = _importer.ImportFAQ2(item.FilePath);
                    // A result of 0 reports the FAQ count. A result of 1 counts as success but
                    // shows the importer's description. A result of -1 is a failure. Any other
                    // value leaves the item idle, so it is tried again on the next run.
                    switch (result.Result)
                    {
                        case 0:
                            item.Status = ImportItemStatus.ImportItemStatusFinishedOK;
                            item.ResultDescritpion = "成功导入" + result.CountFaq + "个FAQ";
                            break;
                        case 1:
                            item.Status = ImportItemStatus.ImportItemStatusFinishedOK;
                            item.ResultDescritpion = result.Description;
                            break;
                        case -1:
                            item.Status = ImportItemStatus.ImportItemStatusFinishedFailure;
                            item.ResultDescritpion = result.Description;
                            break;
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // A COMException from the importer marks only this item as failed, with a
                    // fixed message. Other exception types leave the loop, and the remaining items
                    // are not processed.
                    item.Status = ImportItemStatus.ImportItemStatusFinishedFailure;
                    item.ResultDescritpion = "不是有效的FAQ导出文件";
                }
            }

            CommandStartImport.CanExecute(null);

            // Raised after the loop whatever the outcomes were, even when no item was idle.
            KnowledbgModal.Modal.FireFaqImportedEvent();
        }
        private bool CanStartImport()
        {
            // True only while at least one queued item is still idle.
            int count = 0;
            foreach (ImportItem item in _items)
            {
                if (item.Status == ImportItemStatus.ImportItemStatusIdle)
                    count++;
            }
            return count > 0;
        }

        /// <summary>
        /// The setter swaps the whole queue. New IDs and CanStartImport then work from the new
        /// list.
        /// </summary>
        public ImportItemList ImportItemList
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }
        public ExportFaqItem ExportItem
        {
            get
            {
                return _exportFaqItem;
            }
        }
        ~ImportExportFaq()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Nulling the fields makes a second call a no-op; the exporter's and the importer's COM
        /// references are released here.
        /// </summary>
        private void Dispose(bool suppressFinalize)
        {

            if (_exporter != null)
            {
                if (Marshal.IsComObject(_exporter))
                    Marshal.ReleaseComObject(_exporter);
                _exporter = null;
            }

            if (_importer != null)
            {
                if (Marshal.IsComObject(_importer))
                    Marshal.ReleaseComObject(_importer);
                _importer = null;
            }

            // Only the public Dispose passes true. The finalizer passes false because it is
            // already running.
            if (suppressFinalize)
                GC.SuppressFinalize(this);
        }
        #region ExportFaqCallback 成员

        public void Begin(string bstrFile, int lTotal)
        {
            // Callbacks for any file other than the current export target are ignored.
            if (bstrFile == _exportFaqItem.File)
            {
                _exportFaqItem.Finished = false;
                _exportFaqItem.Phase = "正在进行导出....";
                _exportFaqItem.TotalItems = lTotal;
            }
        }

        public void Finished(string bstrFile, int lResult, string bstrResultDesc)
        {
            if (bstrFile == _exportFaqItem.File)
            {
                // A zero result forces the progress to 100 and reports the total recorded by Begin
                // or Progress. Any other result shows the exporter's description and leaves the
                // progress where it was.
                if (lResult == 0)
                {
                    _exportFaqItem.Progress = 100;
                    _exportFaqItem.Phase = "导出完成，共导出 " + _exportFaqItem.TotalItems + " 个FAQ";
                }
                else
                {
                    _exportFaqItem.Phase = bstrResultDesc;
                }
                _exportFaqItem.Finished = true;
            }
        }

        public void Progress(string bstrFile, int iCurrent, int iTotal)
        {
            if (bstrFile == _exportFaqItem.File)
            {
                // Integer percentage. For example, 30 of 120 gives 3000 / 120 = 25, and 1 of 3
                // gives 33.
                _exportFaqItem.Progress = iCurrent * 100 / iTotal;
                _exportFaqItem.TotalItems = iTotal;
            }
        }

        #endregion
    }
}
