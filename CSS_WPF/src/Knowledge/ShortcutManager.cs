/*
 * Registers the show-window hotkey from the misc settings. Load reads the settings and must run
 * first. ApplyShortcutKey hooks the main window's messages and registers the key. A WM_HOTKEY with
 * this id is turned into the show message posted to that window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Knowledge
{
    /// <summary>
    /// The hotkey that shows the main window: read as the misc settings page reads it, and
    /// registered system-wide for the main window, which then gets the show message 0x401.
    /// </summary>
    class ShortcutManager : IDisposable
    {
        private const int HotkeyId = 0x401;
        private const int WM_HOTKEY = 0x312;
        private const int WM_SHOWMAINWINDOW = 0x401;
        /// <summary>
        /// One static delegate, so RemoveHook finds the same instance that AddHook added.
        /// </summary>
        private static readonly HwndSourceHook Hook = HotkeyHook;
        private SettingMiscAdaptor _setting;

        public string Name
        {
            get { return _setting.Name; }
        }

        public void Load()
        {
            _setting = new SettingMiscAdaptor();
            _setting.Settings = SettingsAdaptor.Instance.Settings;
            _setting.Load();
        }

        /// <summary>
        /// Replaces the hotkey registered before, if any.
        /// </summary>
        public void ApplyShortcutKey()
        {
            IntPtr window = new WindowInteropHelper(Application.Current.MainWindow).Handle;
            HwndSource source = HwndSource.FromHwnd(window);
            // Removing first keeps repeated calls from adding the hook twice.
            source.RemoveHook(Hook);
            source.AddHook(Hook);
            // The id is freed first, because registering an id already in use on the window fails.
            UnregisterHotKey(window, HotkeyId);
            // The bits are Alt 1, Ctrl 2, Shift 4. The default Alt with key T gives modifiers 1
            // and virtual key 0x54.
            uint modifiers = (_setting.Alt ? 1u : 0) | (_setting.Ctrl ? 2u : 0) | (_setting.Shift ? 4u : 0);
            RegisterHotKey(window, HotkeyId, modifiers, char.ToUpperInvariant(_setting.Key));
        }

        private static IntPtr HotkeyHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && wParam.ToInt32() == HotkeyId)
            {
                PostMessage(hwnd, WM_SHOWMAINWINDOW, IntPtr.Zero, IntPtr.Zero);
            }
            // handled stays false, so the message still reaches the window's other handlers.
            return IntPtr.Zero;
        }

        public void Dispose()
        {
            _setting = null;
        }

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
