/*
 * View model for entering a serial. A command takes the typed serial, and the licence server's
 * verdict and message become bindable properties, each setter raising its own change notice.
 */
using System.Windows.Input;

namespace Knowledge
{
    /// <summary>
    /// Asks the licence server whether a typed serial is valid.
    /// </summary>
    class AddSerialAdaptor : NotifyPropertyChanged
    {
        private bool _isSerialValid;
        /// <summary>
        /// Starts with the same prompt that ValidateSerial shows for an empty serial.
        /// </summary>
        private string _message = "请输入序列号";
        private Common.Command<string> _CommandValidateSerial;

        public bool IsSerialValid
        {
            get { return _isSerialValid; }
            private set
            {
                _isSerialValid = value;
                OnProertyChanged("IsSerialValid");
            }
        }

        public string Message
        {
            get { return _message; }
            private set
            {
                _message = value;
                OnProertyChanged("Message");
            }
        }

        public ICommand CommandValidateSerial
        {
            get
            {
                // Made on first read and reused afterwards, so every binding gets the same
                // command.
                if (_CommandValidateSerial == null)
                {
                    _CommandValidateSerial = new Common.Command<string>(ValidateSerial);
                }
                return _CommandValidateSerial;
            }
        }

        private void ValidateSerial(string serial)
        {
            // Null or empty input resets to invalid with the prompt, without calling the server.
            if (string.IsNullOrEmpty(serial))
            {
                IsSerialValid = false;
                Message = "请输入序列号";
                return;
            }
            string message;
            IsSerialValid = LicenceServer.Validate(serial, out message);
            // The server's message is shown whether the serial passed or not.
            Message = message;
        }
    }
}
