/*
 * Exposes four auto-service options as WPF dependency properties that are read from and written to
 * the settings store held in the base class's _setting. Load reads each key, parses it, and uses a
 * fixed fallback when reading or parsing throws. Once Load sets IsLoaded, any change to one of the
 * properties runs the shared callback, which writes all four values back in a single Begin/Commit
 * batch. Dispose drops the store reference.
 */
using System;
using System.Windows;

namespace Knowledge
{
    internal class SettingAutoServiceAdaptor : SettingAdaptorBase, IDisposable
    {
        /// <summary>
        /// Passed to Begin so the following key writes are grouped under it until Commit.
        /// </summary>
        public static string SettingAutoServiceGroup = @"/AutoService/";
        public static string SettingAutoServiceSwitchAbsence = @"/AutoService/SwitchAbsence";
        public static string SettingAutoServiceEnableOnAbsence = @"/AutoService/EnabledOnAbsence";
        public static string SettingAutoServiceSessionLifeTime = @"/AutoService/SessionLifeTime";
        public static string SettingAutoServiceIncludeFaqSubject = @"/AutoService/IncludeFaqSubject";

        public static readonly DependencyProperty SwitchAbsenceProperty =
            DependencyProperty.Register("SwitchAbsence", typeof(Int32), typeof(SettingAutoServiceAdaptor), new FrameworkPropertyMetadata(OnPropertyChangedCallbackHandler));

        public static readonly DependencyProperty IsEnabledAutomaticallyProperty =
            DependencyProperty.Register("IsEnabledAutomatically", typeof(Boolean), typeof(SettingAutoServiceAdaptor), new FrameworkPropertyMetadata(OnPropertyChangedCallbackHandler));

        public static readonly DependencyProperty SessionLifeProperty =
            DependencyProperty.Register("SessionLife", typeof(Int32), typeof(SettingAutoServiceAdaptor), new FrameworkPropertyMetadata(OnPropertyChangedCallbackHandler));

        public static readonly DependencyProperty IncludeFaqSubjectProperty =
            DependencyProperty.Register("IncludeFaqSubject", typeof(Boolean), typeof(SettingAutoServiceAdaptor), new FrameworkPropertyMetadata(OnPropertyChangedCallbackHandler));


        /// <summary>
        /// All four properties share this callback, and WPF calls it only when a value actually
        /// changes. IsLoaded is false while Load assigns the stored values, so reading them does
        /// not immediately write them back.
        /// </summary>
        static void OnPropertyChangedCallbackHandler(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var settingModel = obj as SettingAutoServiceAdaptor;
            if (settingModel.IsLoaded)
                settingModel.DoSave();
        }


        public Int32 SwitchAbsence
        {
            get
            {
                return (Int32)GetValue(SwitchAbsenceProperty);
            }
            set
            {
                SetValue(SwitchAbsenceProperty, value);
                OnPropertyChanged("SwitchAbsence");
            }
        }

        public Boolean IsEnabledAutomatically
        {
            get
            {
                return (Boolean)GetValue(IsEnabledAutomaticallyProperty);
            }
            set
            {
                SetValue(IsEnabledAutomaticallyProperty, value);
                OnPropertyChanged("IsEnabledAutomatically");
            }
        }

        public Int32 SessionLife
        {
            get
            {
                return (Int32)GetValue(SessionLifeProperty);
            }
            set
            {
                SetValue(SessionLifeProperty, value);
                OnPropertyChanged("SessionLife");
            }
        }

        public Boolean IncludeFaqSubject
        {
            get
            {
                return (Boolean)GetValue(IncludeFaqSubjectProperty);
            }
            set
            {
                SetValue(IncludeFaqSubjectProperty, value);
                OnPropertyChanged("IncludeFaqSubject");
            }
        }

        /// <summary>
        /// Writes every key, not just the one that changed, so a single edit rewrites all four.
        /// Values are stored through ToString, for example True or 10, which is the form Load
        /// parses back with Boolean.Parse and Int32.Parse.
        /// </summary>
        protected override void DoSave()
        {
            this._setting.Begin(SettingAutoServiceGroup);
            this._setting.SetSetting(SettingAutoServiceEnableOnAbsence, this.IsEnabledAutomatically.ToString());
            this._setting.SetSetting(SettingAutoServiceSessionLifeTime, this.SessionLife.ToString());
            this._setting.SetSetting(SettingAutoServiceSwitchAbsence, this.SwitchAbsence.ToString());
            this._setting.SetSetting(SettingAutoServiceIncludeFaqSubject, this.IncludeFaqSubject.ToString());
            this._setting.Commit();
        }

        public override void Load()
        {
            string buffer;

            // When GetSetting returns null the property keeps its current value, which is the
            // registered default (false or 0) on first load, not the fallback in the catch. The
            // fallback applies only when reading or parsing throws: a stored SessionLife of abc
            // makes Int32.Parse throw, so SessionLife becomes 10.
            try { buffer = this._setting.GetSetting(SettingAutoServiceEnableOnAbsence); if (buffer != null) this.IsEnabledAutomatically = Boolean.Parse(buffer); }
            catch (Exception) { this.IsEnabledAutomatically = true; }

            try { buffer = this._setting.GetSetting(SettingAutoServiceSessionLifeTime); if (buffer != null) this.SessionLife = Int32.Parse(buffer); }
            catch (Exception) { this.SessionLife = 10; }

            try { buffer = this._setting.GetSetting(SettingAutoServiceSwitchAbsence); if (buffer != null) this.SwitchAbsence = Int32.Parse(buffer); }
            catch (Exception) { this.SwitchAbsence = 5; }

            try { buffer = this._setting.GetSetting(SettingAutoServiceIncludeFaqSubject); if (buffer != null) this.IncludeFaqSubject = Boolean.Parse(buffer); }
            catch (Exception) { this.IncludeFaqSubject = false; }
            
            // Set after all four reads so that saving starts only once every value has been
            // loaded.
            this.IsLoaded = true;
        }

        public void Dispose()
        {
            // Only the store reference is released; the dependency property values stay as they
            // were.
            this._setting = null;
        }
    }
}
