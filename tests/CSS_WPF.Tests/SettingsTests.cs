/*
 * Exercises keeping and announcing settings, clearing the cache, and tracking IM clients, each
 * against a fresh temporary data folder from TestData.Start. The settings test subscribes a
 * recording sink to the master through a COM connection point. It then changes values one at a
 * time and in a Begin/Commit batch, and reloads from disk to check what was kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using Knowledge;
using KnowlegeLib;
using Stubs;
using Xunit;

public class SettingsTests
{
    private class SettingsSink : _ISettingsChangedEvents
    {
        public readonly List<string> Changed = new List<string>();

        public void SettingChanged()
        {
        }

        public void SettingChangedEx(string bstrSettingItem)
        {
            Changed.Add(bstrSettingItem);
        }
    }

    [Fact]
    public void SettingsAreKeptAndAnnouncedToTheMastersSinks()
    {
        string folder = TestData.Start();
        Settings settings = SettingsAdaptor.Instance.Settings;
        var sink = new SettingsSink();
        var connection = new COMConnectedSink();
        connection.Advise((IConnectionPointContainer)KnowledbgModal.Modal.Master, sink, typeof(_ISettingsChangedEvents).GUID);

        settings.SetSetting("/Search/IncludeChatRecords", "True");
        settings.Begin("/AutoService/");
        settings.SetSetting("/AutoService/SessionLifeTime", "20");
        // Inside the batch, a separate SettingsClass still reads the earlier value, and the whole
        // batch is announced once, by its prefix.
        Assert.Equal("10", new SettingsClass().GetSetting("/AutoService/SessionLifeTime"));
        Assert.Equal("True", new SettingsClass().GetSetting("/Application/Shortcut/Alt"));
        settings.Commit();
        connection.Dispose();
        // This change is made after the connection is disposed, so the sink does not record it.
        settings.SetSetting("/Search/MaxResultItems", "5");

        Assert.Equal(new[] { "/Search/IncludeChatRecords", "/AutoService/" }, sink.Changed);
        TestData.Reload(folder);
        // After the reload from disk, both the single change and the committed batch are still
        // there.
        Assert.Equal("True", settings.GetSetting("/Search/IncludeChatRecords"));
        Assert.Equal("20", settings.GetSetting("/AutoService/SessionLifeTime"));
        Assert.Null(settings.GetSetting("/Network/Proxy/Server"));
    }

    [Fact]
    public void CleanCacheEmptiesTheCacheFolder()
    {
        string folder = TestData.Start();
        string file = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "Cache")).FullName, "page.html");
        File.WriteAllText(file, "cached");

        SystemKeeper keeper = new SystemKeeper();
        keeper.ClearCache();

        Assert.False(File.Exists(file));
    }

    [Fact]
    public void AnImClientThatConnectsIsTracked()
    {
        TestData.Start();
        ChatWindowTrackerAdaptor tracker = KnowledbgModal.Modal.ChatWindowTrackerAdaptor;
        var client = new IMClientPlugin();

        client.Connect();

        // Calling Connect alone is enough to put the client into the tracker's Connections.
        Assert.Contains(client, tracker.Connections);
    }
}
