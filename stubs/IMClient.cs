// Stand-in for an IM client, which cannot be had here: its plugin connects to the engine's
// plugin manager, as a real client's plugin does when the client starts.
using KnowlegeLib;

namespace Stubs
{
    public class IMClientPlugin : IPluginBase
    {
        public void Connect()
        {
            PluginManage manager = new PluginManage();
            manager.Connect(this);
        }
    }
}
