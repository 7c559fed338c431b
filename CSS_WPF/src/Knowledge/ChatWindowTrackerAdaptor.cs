/*
 * Keeps the IM plugins the Modal announces in Connections, from subscribing in the constructor
 * until Dispose unsubscribes. LoadSettings reads the include-chat-records setting.
 */
using System;
using System.Collections.ObjectModel;
using KnowlegeLib;

namespace Knowledge
{
    /// <summary>
    /// The IM clients connected to the engine, and whether searches include chat records.
    /// </summary>
    class ChatWindowTrackerAdaptor : IDisposable
    {
        private ObservableCollection<IPluginBase> _connections = new ObservableCollection<IPluginBase>();

        public ChatWindowTrackerAdaptor()
        {
            KnowledbgModal.Modal.NewConnectionEvent += OnNewConnection;
        }

        public ObservableCollection<IPluginBase> Connections
        {
            get { return _connections; }
        }

        public bool IsChatRecordsIncluded { get; private set; }

        public void LoadSettings()
        {
            bool included;
            // A missing or unparsable value leaves included false, so the option then reads as
            // off.
            bool.TryParse(SettingsAdaptor.Instance.Settings.GetSetting(SettingMiscAdaptor.SettingSearchIncludeChatRecords), out included);
            IsChatRecordsIncluded = included;
        }

        private void OnNewConnection(IPluginBase plugin)
        {
            // Each announced plugin is appended; a plugin announced twice appears twice.
            _connections.Add(plugin);
        }

        public void Dispose()
        {
            KnowledbgModal.Modal.NewConnectionEvent -= OnNewConnection;
        }
    }
}
