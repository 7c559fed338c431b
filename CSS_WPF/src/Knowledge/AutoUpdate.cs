/*
 * Checks for a newer release in the background. Check starts a BackgroundWorker whose DoWork reads
 * an XML update manifest from a server into NewVersion, ReleaseNote and ReleaseDate. The
 * completion handler then compares NewVersion with this assembly's version and shows WindowUpdate
 * modally when the manifest's version is higher. Because that handler opens a window, Check is
 * expected to be called from the UI thread, where BackgroundWorker raises the completion event.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Xml;

using CSS_WPF;

namespace Knowledge
{
    /// <summary>
    /// 自动更新服务。
    /// </summary>
    public class AutoUpdate : IDisposable
    {
        private BackgroundWorker _workerCheckUpdate;

        public AutoUpdate()
        {
            _workerCheckUpdate = new BackgroundWorker();
            _workerCheckUpdate.DoWork += DoCheckUpdate;
            _workerCheckUpdate.RunWorkerCompleted += OnCheckCompleted;
        }

        /// <summary>
        /// 访问服务器，获取最新安装包的版本
        /// </summary>
        private void DoCheckUpdate(object sender, DoWorkEventArgs e)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Any failure in the download, parsing or value conversion is swallowed; properties
            // set before the failure keep their values, and the rest stay as they were.
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused, and the manifest is read straight from the network.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                using (XmlReader reader = XmlReader.Create("http://www.updates.example/download/autoupdate.xml", settings))
                {
                    xmlDoc.Load(reader);
                }
                // Only the first AutoUpdate element is read, and only its direct children named
                // Version, ReleaseNote and ReleaseDate.
                XmlNodeList lst = xmlDoc.GetElementsByTagName("AutoUpdate");
                if (lst != null && lst.Count > 0)
                {
                    XmlNode root = lst[0];
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        if (node.Name == "Version")
                        {
                            NewVersion = new Version(node.InnerText);
                        }
                        else if (node.Name == "ReleaseNote")
                        {
                            ReleaseNote = node.InnerText;
                        }
                        else if (node.Name == "ReleaseDate")
                        {
                            ReleaseDate = DateTime.Parse(node.InnerText);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 更新检测完成，如有新版本则启动更新窗口。
        /// </summary>
        private void OnCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ThisVersion = Assembly.GetExecutingAssembly().GetName().Version;
            if (ThisVersion < NewVersion)
            {
                WindowUpdate window = new WindowUpdate()
                {
                    AutoUpdate = this
                };
                window.Owner = Application.Current.MainWindow;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 开始检测更新
        /// </summary>
        public void Check()
        {
            // RunWorkerAsync throws if a previous check is still running.
            _workerCheckUpdate.RunWorkerAsync();
        }

        /// <summary>
        /// 最新版本
        /// </summary>
        public Version NewVersion { get; set; }

        /// <summary>
        /// 发行说明
        /// </summary>
        public string ReleaseNote { get; set; }

        /// <summary>
        /// 更新表(最新版本)的发布日期
        /// </summary>
        public DateTime ReleaseDate { get; set; }

        /// <summary>
        /// 客户端的当前版本
        /// </summary>
        public Version ThisVersion { get; set; }

        /// <summary>
        /// 指示是否有新版本
        /// </summary>
        public bool HasNewUpdate { get; set; }

        public void Dispose()
        {
            // Unhooks both handlers, so a check that finishes after disposal does not open the
            // window.
            _workerCheckUpdate.RunWorkerCompleted -= OnCheckCompleted;
            _workerCheckUpdate.DoWork -= DoCheckUpdate;
        }
    }
}
