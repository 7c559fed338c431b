/*
 * A window whose data context is an AddSerialAdaptor created at construction. Each text change in
 * the serial box runs the adaptor's validation command with the current text, the button closes
 * the window, and Dispose detaches the hyperlink command, the adaptor and the data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Knowledge;

namespace CSS_WPF
{
    public partial class WindowAddTrash : Window, IDisposable
    {
        private AddSerialAdaptor _adaptor;

        public WindowAddTrash()
        {
            InitializeComponent();
            _adaptor = new AddSerialAdaptor();
            DataContext = _adaptor;
        }

        public void Dispose()
        {
            hyperLink2.Command = null;
            _adaptor = null;
            DataContext = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void textboxSerialInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            _adaptor.CommandValidateSerial.Execute(textboxSerialInput.Text);
        }
    }
}
