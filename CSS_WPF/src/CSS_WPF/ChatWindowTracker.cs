using Knowledge;

namespace CSS_WPF
{
    /// <summary>
    /// Follows the IM clients for the main window; its model is the Modal's
    /// ChatWindowTrackerAdaptor, which this makes and loads.
    /// </summary>
    class ChatWindowTracker
    {
        public ChatWindowTracker()
        {
            Adaptor = KnowledbgModal.Modal.ChatWindowTrackerAdaptor;
            Adaptor.LoadSettings();
        }

        public ChatWindowTrackerAdaptor Adaptor { get; private set; }
    }
}
