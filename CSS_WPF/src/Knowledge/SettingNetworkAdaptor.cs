/*
 * Edits the proxy settings in the network group of the Settings store and offers ProxyType values
 * to the UI as display strings. ProxyTypeNameConverter and ProxyTypes both take those strings from
 * Utility.EnumDescription, so an entry chosen in a bound view converts back to the matching enum
 * value. Load sets the proxy type from the use-IE flag first and from the stored type name second.
 * It then reads the server, port and credentials through setters that raise change notifications.
 * DoSave writes everything back in one Begin/Commit batch.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Common;

namespace Knowledge
{
    enum ProxyType
    {
        [Description("不使用代理")]
        ProxyNone,
        [Description("使用IE设置")]
        ProxyUseIE,
        [Description("HTTP代理")]
        ProxyHttp,
        [Description("SOCKS5代理")]
        ProxySocks5
    }

    class ProxyTypeNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProxyType proxyType = (ProxyType) value;
            return Utility.EnumDescription(proxyType);
        }

        /// <summary>
        /// Searches the enum values for one whose description equals the given string. A non-string
        /// value or an unmatched string yields ProxyNone.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Array proxyTypes = Enum.GetValues(typeof(ProxyType));
            string toBind = value as string;

            foreach (ProxyType proxyType in proxyTypes)
            {
                if (Utility.EnumDescription(proxyType) == toBind)
                    return proxyType;
            }

            return ProxyType.ProxyNone;
        }

        #endregion
    }

    class SettingNetworkAdaptor: SettingAdaptorBase
    {
        #region member variable
        private string _server;
        private int _port;
        private string _username;
        private string _password;
        private ProxyType _proxyType;
        #endregion

        #region construction
        public SettingNetworkAdaptor()
        {
        }
        #endregion

        #region ISettingAdaptor Members

        /// <summary>
        /// Values are assigned through the properties, so each loaded value raises its change
        /// notification.
        /// </summary>
        public override sealed void Load()
        {
            try
            {
                string valueString = Settings.GetSetting(SettingNetworkUseIESettings);
                // A missing value (null) or one that is not a boolean leaves the type as it is.
                bool isUseIESettings = Boolean.Parse(valueString);

                if (isUseIESettings)
                {
                    ProxyType = Knowledge.ProxyType.ProxyUseIE;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // The stored type name is read only while the type is still ProxyNone. A true
                // use-IE flag therefore wins over it, and a type already set before Load is kept.
                if (ProxyType == Knowledge.ProxyType.ProxyNone)
                {
                    string typeValue = Settings.GetSetting(SettingNetworkProxyType);
                    if (typeValue != null && typeValue.Length > 0)
                    {
                        // Enum.Parse expects the member name, which is what DoSave writes with
                        // ProxyType.ToString, for example "ProxyHttp".
                        ProxyType =
                            (ProxyType) Enum.Parse(typeof (ProxyType), typeValue);
                    }
                }
            }
            catch (System.InvalidOperationException)
            {
            }

            Server = Settings.GetSetting(SettingNetworkProxyServer);
            
            // Port
            try
            {
                // A missing or non-numeric port leaves Port at its current value.
                Port = Int32.Parse(Settings.GetSetting(SettingNetworkProxyPort));
            }
            catch (Exception)
            {
            }

            // username & password
            Username = Settings.GetSetting(SettingNetworkProxyUsername);
            Password = Settings.GetSetting(SettingNetworkProxyPassword);
        }

        protected override sealed void DoSave()
        {
            Settings.Begin(SettingNetworkGroup);

            // Both flags are derived from the type. ProxyHttp saves EnableProxy "True",
            // UseIESettings "False" and the type name "ProxyHttp". ProxyNone saves "False" for
            // both flags.
            Settings.SetSetting(SettingNetworkEnableProxy, (ProxyType != ProxyType.ProxyNone).ToString());

            // proxy type/use IE
            Settings.SetSetting(SettingNetworkUseIESettings, (ProxyType == ProxyType.ProxyUseIE).ToString());
            Settings.SetSetting(SettingNetworkProxyType, ProxyType.ToString());
            // server & port
            Settings.SetSetting(SettingNetworkProxyServer, Server);
            Settings.SetSetting(SettingNetworkProxyPort, Port.ToString());
            // username & password
            Settings.SetSetting(SettingNetworkProxyPassword, Password);
            Settings.SetSetting(SettingNetworkProxyUsername, Username);

            Settings.Commit();
        }

        #endregion

        #region properties

        /// <summary>
        /// Builds a new list on each read, in Enum.GetValues order, which here follows declaration
        /// order. List positions therefore line up with the enum values 0 to 3.
        /// </summary>
        public static IList ProxyTypes
        {
            get
            {
                ArrayList proxyTypeList = new ArrayList();
                Array proxyTypes = Enum.GetValues(typeof(ProxyType));
                foreach (ProxyType t in proxyTypes)
                {
                    proxyTypeList.Add(Utility.EnumDescription(t));
                }
                return proxyTypeList;
            }
        }

        public ProxyType ProxyType
        {
            get { return _proxyType; }
            set
            {
                _proxyType = value;
                OnPropertyChanged("ProxyType");
            }
        }

        public string Server
        {
            get { return _server; }
            set
            {
                _server = value;
                OnPropertyChanged("Server");
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        #endregion

        #region setting key names/values
        /// <summary>
        /// Every key below starts with this prefix, which is the same one passed to Settings.Begin
        /// in DoSave.
        /// </summary>
        private static string SettingNetworkGroup = "/Network/";
        private static string SettingNetworkEnableProxy = SettingNetworkGroup + "EnableProxy";
        private static string SettingNetworkUseIESettings = SettingNetworkGroup + "UseIESettings";
        private static string SettingNetworkProxyType = SettingNetworkGroup + "Proxy/Type";
        private static string SettingNetworkProxyServer = SettingNetworkGroup + "Proxy/Server";
        private static string SettingNetworkProxyPort = SettingNetworkGroup + "Proxy/Port";
        private static string SettingNetworkProxyUsername = SettingNetworkGroup + "Proxy/Username";
        private static string SettingNetworkProxyPassword = SettingNetworkGroup + "Proxy/Password";
        #endregion
    }
}
