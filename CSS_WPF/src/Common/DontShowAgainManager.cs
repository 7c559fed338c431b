/*
 * Keeps a list of message identifiers that the user chose not to see again, and saves them as an
 * XML file under the user's application-data folder. A single instance is created on first access
 * through Manager, which loads the file once. IfShowMessage checks whether an identifier is in the
 * list. SupressMessageg adds an identifier and rewrites the whole file.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Common
{
    class DontShowAgainManager
    {
        /// <summary>
        /// Identifiers are kept in load-then-add order, and duplicates can build up because
        /// SupressMessageg adds without checking.
        /// </summary>
        private List<String> _config=new List<string>();
        static readonly String DontShowAgainXml = "dontShowAgain.xml";
    	static readonly String CustomerServiceFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\CustomerService\";
        static readonly String XMLRootNode = "DontShowAgain";
        private static DontShowAgainManager _mgr = null;

        private DontShowAgainManager()
        {
        }

        /// <summary>
        /// Builds a new document with a DontShowAgain root and one Message element per stored
        /// identifier, then overwrites the file. Any exception while building or saving is caught,
        /// and the in-memory list keeps the new entry either way.
        /// </summary>
        private void Save()
        {
            XmlDocument newDoc = new XmlDocument();

            try
            {
                XmlElement rootNode = newDoc.CreateElement(XMLRootNode);

                XmlElement node;
                foreach (string s in _config)
                {
                    node = newDoc.CreateElement("Message");
                    node.InnerText = s;
                    rootNode.AppendChild(node);
                }

                newDoc.AppendChild(rootNode);
                newDoc.Save(CustomerServiceFolder + DontShowAgainXml);
            }
            catch (Exception ee)
            { 
            }

        }

        /// <summary>
        /// The first read creates the instance and runs Init before returning it, so every caller
        /// sees the identifiers loaded from disk.
        /// </summary>
        public static DontShowAgainManager Manager
        {
            get {
                if (_mgr == null)
                {
                    _mgr = new DontShowAgainManager();

                    _mgr.Init();
                }
                
                return _mgr;
            }
        }

        /// <summary>
        /// Uses a linear IndexOf search and returns true only when the identifier has never been
        /// suppressed.
        /// </summary>
        public bool IfShowMessage(string id)
        {
            if (_config.IndexOf(id) == -1)
            { return true; }
            return false;
        }

        public void SupressMessageg(string id)
        {
            _config.Add(id);
            Save();
        }

        /// <summary>
        /// Returns false and leaves the list empty when the file doesn't exist. Otherwise it reads
        /// the text of each Message child of the DontShowAgain root into the list, and returns true
        /// even if loading throws partway through.
        /// </summary>
        private bool Init()
        {

            string fpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\CustomerService";
            string xmlpath = fpath + @"\dontShowAgain.xml";

            if (!File.Exists(xmlpath))
            { return false; }

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external resources referenced by the
            // file.
            doc.XmlResolver = null;

            try
            {
                doc.Load(xmlpath);
                var rootNode = doc.SelectSingleNode("DontShowAgain");
                var nodeList = rootNode.SelectNodes("Message");
                foreach (XmlNode node in nodeList)
                {
                    _config.Add(node.InnerText);
                }
            }
            catch (Exception ee)
            { 
            }
            return true;        
        }


    }
}
