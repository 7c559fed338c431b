/*
 * Shows an update window bound to whichever AutoUpdate instance is assigned, because the setter
 * also makes it the DataContext; Dispose clears that DataContext and the hyperlink's command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CSS_WPF
{
	/// <summary>
	/// WindowUpdate.xaml 的互动逻辑
	/// </summary>
	public partial class WindowUpdate : Window, IDisposable
	{
        Knowledge.AutoUpdate _autoUpdate;
        	public WindowUpdate()
		{
			InitializeComponent();
		}

        public Knowledge.AutoUpdate AutoUpdate
        {
            set
            {
                _autoUpdate = value;
                this.DataContext = _autoUpdate;
            }

            get
            {
                return _autoUpdate;
            }
        }

		public void Dispose()
		{
			this.DataContext = null;
            hyperlink1.Command = null;
		}
    }
}
