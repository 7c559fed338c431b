/*
 * Loads and saves miscellaneous settings under slash-separated keys in the inherited Settings
 * store: search options, the message font and a global shortcut. The three search options are
 * written at once by their property setters, while DoSave writes the font and shortcut keys in two
 * Begin/Commit batches. Load reads every key back and falls back to fixed defaults where parsing
 * fails. It also converts the stored font size from points to pixels and then composes the
 * shortcut's display Name. A command clears a cache through a SystemKeeper object.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;
using Common;
using KnowlegeLib;

namespace Knowledge
{
    internal class SettingMiscAdaptor : SettingAdaptorBase
    {
        private bool _isChatRecordsIncluded;
        private int _maxResultItems;
        private int _maxMessageLength;
        /// <summary>
        /// Load and DoSave change this instance in place rather than replacing it, so anything
        /// holding the MessageFont reference sees the loaded values.
        /// </summary>
        private MessageFont _messageFont = new MessageFont();

        public static string SettingSearchIncludeChatRecords = "/Search/IncludeChatRecords";
        public static string SettingSearchMaxResultItems = "/Search/MaxResultItems";
        public static string SettingSearchMaxMessageLength = "/Search/MaxMessageLength";
        public static string SettingMessageFormatGroup = "/MessageFormat/";
        public static string SettingMessageFormatFontSize = SettingMessageFormatGroup + "FontSize";
        public static string SettingMessageFormatFontFamily = SettingMessageFormatGroup + "FontFamily";
        public static string SettingMessageFormatItalic = SettingMessageFormatGroup + "Italic";
        public static string SettingMessageFormatColor = SettingMessageFormatGroup + "Color";
        public static string SettingMessageFormatBold = SettingMessageFormatGroup + "Bold";
        public static string SettingMessageFormatUnderline = SettingMessageFormatGroup + "Underline";
        public static string SettingApplicationShortcutGroup = "/Application/Shortcut/";
        private static string SettingApplicationShortcutAlt = SettingApplicationShortcutGroup + "Alt";
        private static string SettingApplicationShortcutCtrl = SettingApplicationShortcutGroup + "Ctrl";
        private static string SettingApplicationShortcutShift = SettingApplicationShortcutGroup + "Shift";
        private static string SettingApplicationShortcutKey = SettingApplicationShortcutGroup + "Key";

        /// <summary>
        /// Pixels per point, from 96 px per inch over 72 pt per inch, so 12 pt corresponds to 16
        /// px.
        /// </summary>
        private static readonly double Px2PtFactor = 4.0/3.0;

        public MessageFont MessageFont
        {
            get { return _messageFont; }
        }

        public int MaxResultItems
        {
            get { return _maxResultItems; }
            // The setter persists at once, outside any Begin/Commit batch. Load writes the backing
            // field directly, so loading does not write values back.
            set
            {
                _maxResultItems = value;
                Settings.SetSetting(SettingSearchMaxResultItems, _maxResultItems.ToString());
            }
        }

        public int MaxMessageLength
        {
            get { return _maxMessageLength; }
            set
            {
                _maxMessageLength = value;
                Settings.SetSetting(SettingSearchMaxMessageLength, _maxMessageLength.ToString());
            }
        }

        public bool IsChatRecordsIncluded
        {
            get { return _isChatRecordsIncluded; }
            set
            {
                _isChatRecordsIncluded = value;
                Settings.SetSetting(SettingSearchIncludeChatRecords, _isChatRecordsIncluded.ToString());
            }
        }

        /// <summary>
        /// The shortcut flags and key raise no change notification and are stored only by DoSave.
        /// Name is rebuilt from them only in Load.
        /// </summary>
        public bool Alt { get; set; }

        public bool Ctrl { get; set; }

        public bool Shift { get; set; }

        public char Key { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Divides by 4/3, so a FontSize of 16 px is saved as 12 pt; Pt2Px reverses this when
        /// loading.
        /// </summary>
        private static double Px2Pt(double px)
        {
            return px/Px2PtFactor;
        }
        private static double Pt2Px(double pt)
        {
            return pt*Px2PtFactor;
        }

        /// <summary>
        /// Writes the font values and the shortcut values as two separate batches, each opened with
        /// Begin on its group prefix and closed with Commit. The search options are left out
        /// because their setters have already stored them.
        /// </summary>
        protected override void DoSave()
        {
            // message format
            Settings.Begin(SettingMessageFormatGroup);
            Settings.SetSetting(SettingMessageFormatBold, _messageFont.Bold.ToString());
            Settings.SetSetting(SettingMessageFormatFontFamily, _messageFont.FontFamily);
            Settings.SetSetting(SettingMessageFormatItalic, _messageFont.Italic.ToString());
            Settings.SetSetting(SettingMessageFormatUnderline, _messageFont.Underline.ToString());
            Settings.SetSetting(SettingMessageFormatFontSize, Px2Pt(_messageFont.FontSize).ToString());
            Settings.Commit();

            // shortcuts
            Settings.Begin(SettingApplicationShortcutGroup);
            Settings.SetSetting(SettingApplicationShortcutAlt, this.Alt.ToString());
            Settings.SetSetting(SettingApplicationShortcutCtrl, this.Ctrl.ToString());
            Settings.SetSetting(SettingApplicationShortcutShift, this.Shift.ToString());
            Settings.SetSetting(SettingApplicationShortcutKey, this.Key.ToString());
            Settings.Commit();
        }

        /// <summary>
        /// An empty or missing string leaves the current value in place, while a string that fails
        /// to parse takes a fixed default.
        /// </summary>
        public override void Load()
        {
            base.Load();

            string valueString = string.Empty;

            try
            {
                valueString = Settings.GetSetting(SettingSearchIncludeChatRecords);
                // Only FormatException is caught here, so unparsable text sets true. A null or
                // empty value skips parsing and keeps the field's prior value.
                if (valueString != null && valueString.Length > 0)
                {
                    _isChatRecordsIncluded = bool.Parse(valueString);
                }
            }
            catch (FormatException)
            {
                _isChatRecordsIncluded = true;
            }

            try
            {
                valueString = Settings.GetSetting(SettingSearchMaxResultItems);
                if (valueString != null && valueString.Length > 0)
                {
                    // Any parse failure, including a number too large for int, falls back to 10.
                    _maxResultItems = int.Parse(valueString);
                }
            }
            catch (Exception)
            {
                _maxResultItems = 10;
            }

            try
            {
                valueString = Settings.GetSetting(SettingSearchMaxMessageLength);
                if (valueString != null && valueString.Length > 0)
                {
                    _maxMessageLength = int.Parse(valueString);
                }
            }
            catch (Exception)
            {
                _maxMessageLength = 50;
            }

            // message format
            try
            {
                // Parse failures in the font flags are swallowed, so each flag keeps its prior
                // value instead of taking a default.
                valueString = Settings.GetSetting(SettingMessageFormatBold);
                if (valueString != null && valueString.Length > 0)
                {
                    _messageFont.Bold = bool.Parse(valueString);
                }
            }
            catch (Exception)
            {
            }
            try
            {
                valueString = Settings.GetSetting(SettingMessageFormatItalic);
                if (valueString != null && valueString.Length > 0)
                {
                    _messageFont.Italic = bool.Parse(valueString);
                }
            }
            catch (Exception)
            {
            }
            try
            {
                valueString = Settings.GetSetting(SettingMessageFormatUnderline);
                if (valueString != null && valueString.Length > 0)
                {
                    _messageFont.Underline = bool.Parse(valueString);
                }
            }
            catch (Exception)
            {
            }
            // The family is taken as stored, with no check.
            _messageFont.FontFamily = Settings.GetSetting(SettingMessageFormatFontFamily);

            try
            {
                valueString = Settings.GetSetting(SettingMessageFormatFontSize);
                if (valueString != null && valueString.Length > 0)
                {
                    double ptValue = double.Parse(valueString);
                    _messageFont.FontSize = Pt2Px(ptValue);
                }
            }
            catch (Exception)
            {
                // This fallback goes straight into the pixel-valued FontSize and is not converted
                // from points as a stored value would be.
                _messageFont.FontSize = 12;
            }


            // shortcut
            valueString = this.Settings.GetSetting(SettingApplicationShortcutAlt);
            // Alt differs from the other modifiers: a null value leaves Alt unchanged, and only
            // unparsable text sets the default true.
            if (valueString != null)
            {
                try
                {
                    this.Alt = bool.Parse(valueString);
                }
                catch (Exception)
                {
                    this.Alt = true;
                }
            }

            valueString = this.Settings.GetSetting(SettingApplicationShortcutCtrl);
            // bool.Parse throws on null as well as on bad text, so a missing Ctrl or Shift setting
            // ends up false.
            try
            {
                this.Ctrl = bool.Parse(valueString);
            }
            catch (Exception)
            {
                this.Ctrl = false;
            }

            valueString = this.Settings.GetSetting(SettingApplicationShortcutShift);
            try
            {
                this.Shift = bool.Parse(valueString);
            }
            catch (Exception)
            {
                this.Shift = false;
            }

            valueString = this.Settings.GetSetting(SettingApplicationShortcutKey);
            try
            {
                // char.Parse needs exactly one character, so a null, empty or longer string falls
                // back to 'T'.
                this.Key = char.Parse(valueString);
            }
            catch (Exception)
            {
                this.Key = 'T';
            }

            this.Name = "";
            // Modifiers are added in the fixed order Ctrl, Alt, Shift, then the key, joined by " +
            // ". For example, Ctrl and Shift with key T give "Ctrl + Shift + T".
            StringBuilder sb = new StringBuilder();
            if (this.Ctrl)
            {
                if (sb.Length != 0)
                    sb.Append(" + ");

                sb.Append("Ctrl");
            }

            if (this.Alt)
            {
                if (sb.Length != 0)
                    sb.Append(" + ");

                sb.Append("Alt");
            }

            if (this.Shift)
            {
                if (sb.Length != 0)
                    sb.Append(" + ");

                sb.Append("Shift");
            }

            // With no modifiers the name is the key alone, as in "T".
            if (sb.Length != 0)
                sb.Append(" + ");

            sb.Append(this.Key);

            this.Name = sb.ToString();

        }


        private void CleanCache()
        {
            // A new SystemKeeper is created on each call. If it is a COM wrapper, its reference is
            // released right after ClearCache instead of waiting for garbage collection.
            SystemKeeper systemKeeper = new SystemKeeper();
            systemKeeper.ClearCache();
            if (Marshal.IsComObject(systemKeeper))
                Marshal.ReleaseComObject(systemKeeper);
        }
        Common.Command _CommandCleanCache = null;
        public ICommand CommandCleanCache
        {
            get
            {
                // The command is created on first access and then reused, so repeated bindings
                // share one instance.
                _CommandCleanCache = _CommandCleanCache ?? new Common.Command(() => CleanCache());
                return _CommandCleanCache;
            }
        }

    }
}
