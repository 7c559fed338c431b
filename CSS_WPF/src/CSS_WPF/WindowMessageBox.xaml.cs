/*
 * Shows a message with a title, a description and a don't-show-again checkbox. It binds to itself
 * as DataContext, and each bindable setter raises PropertyChanged. On its button, a checked box
 * suppresses the message under MessageIdentity before the dialog closes with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Common;

namespace CSS_WPF
{
	/// <summary>
	/// WindowMessageBox.xaml 的互动逻辑
	/// </summary>
	public partial class WindowMessageBox : Window, INotifyPropertyChanged
	{
		string _title;
		string _description;
		bool _dontShowAgain;

		public WindowMessageBox()
		{
			InitializeComponent();

			this.DataContext = this;

			// Designer sample text is written to the fields directly, without change
			// notifications.
			if(DesignerProperties.GetIsInDesignMode(this))
			{
				_title = "标题";
				_description = "客服助手并没有被真正关闭，你可以通过快键 显示主窗口";
			}
		}

		// 对话框的唯一ID,用于保存对话框状态
		public string MessageIdentity
		{
			get;
			set;
		}
		public string MessageTitle
		{
			get {return _title;}
			set
			{
				_title = value;
				OnPropertyChanged("MessageTitle");
			}
		}

		public string MessageDescription
		{
			get { return _description; }
			set
			{
				_description = value;
				OnPropertyChanged("MessageDescription");
			}
		} 

		public bool DontShowAgain
		{
			get { return _dontShowAgain; }
			set
			{
				_dontShowAgain = value;
				OnPropertyChanged("DontShowAgain");
			}
		}

		void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		void Button_Click(object sender, RoutedEventArgs e)
		{
			// MessageIdentity should already be set when the box is checked, since it is the key
			// handed to the manager.
			if (DontShowAgain)
			{
				DontShowAgainManager.Manager.SupressMessageg(MessageIdentity); 
			}
			DialogResult = true;
			Close();
		}
	}
}
