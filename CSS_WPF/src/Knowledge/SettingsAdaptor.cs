/*
 * Provides one shared access point to a single Settings object and to three adaptors that each
 * edit part of it. Instance is created on first access, and the constructor creates the Settings
 * object. Each adaptor property creates its adaptor on first access, hands it the shared Settings,
 * and calls Load once. Later calls return the same adaptor without loading it again. Dispose
 * releases the Settings COM object that all the adaptors share.
 */
using System;
using KnowlegeLib;
using System.Runtime.InteropServices;

namespace Knowledge
{
    class SettingsAdaptor : IDisposable
    {
        /// <summary>
        /// Created lazily by Instance. The constructor is public, so separate instances can also
        /// exist, each with its own Settings.
        /// </summary>
        private static SettingsAdaptor sInstance;
        private Settings _settings;
        SettingNetworkAdaptor _networkAdaptor;
        SettingMiscAdaptor _miscAdaptor;
        SettingAutoServiceAdaptor _autoServiceAdaptor;
        public static SettingsAdaptor Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new SettingsAdaptor();
                }
                return sInstance;
            }
        }
        public Settings Settings
        {
            get
            {
                return _settings;
            }
        }
        public SettingsAdaptor()
        {
            _settings = new SettingsClass();
        }

        public SettingNetworkAdaptor NetworkAdaptor
        {
            get
            {
                if (_networkAdaptor == null)
                {
                    _networkAdaptor = new SettingNetworkAdaptor();
                    // Settings is assigned before Load because Load reads from it.
                    _networkAdaptor.Settings = _settings;
                    _networkAdaptor.Load();
                }
                return _networkAdaptor;
            }
        }

        public SettingMiscAdaptor MiscAdaptor
        {
            get
            {
                if (_miscAdaptor == null)
                {
                    _miscAdaptor = new SettingMiscAdaptor();
                    _miscAdaptor.Settings = _settings;
                    _miscAdaptor.Load();
                }
                return _miscAdaptor;
            }
        }

        public SettingAutoServiceAdaptor AutoServiceAdaptor
        {
            get
            {
                if (_autoServiceAdaptor == null)
                {
                    _autoServiceAdaptor = new SettingAutoServiceAdaptor();
                    _autoServiceAdaptor.Settings = _settings;
                    _autoServiceAdaptor.Load();
                }
                return _autoServiceAdaptor;
            }
        }

        ~SettingsAdaptor()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Only the public Dispose passes true. The finalizer passes false because it is already
        /// running.
        /// </summary>
        private void Dispose(bool suppressFinalize)
        {
            // Checked with IsComObject, so a Settings implementation that is not a COM object is
            // left alone.
            if (_settings != null && Marshal.IsComObject(_settings))
            {
                Marshal.ReleaseComObject(_settings);
            }
            if (suppressFinalize)
                GC.SuppressFinalize(this);
        }
    }
}
