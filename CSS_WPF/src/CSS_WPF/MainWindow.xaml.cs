/*
 * Hosts the main window: a frame whose page is picked from a MainWindowStatus value, toggle
 * buttons that act as a one-selection group, and a lifetime in which closing only hides the
 * window. Setting MainWindowStatus raises PropertyChanged, and OnWindowStatusChanged turns that
 * into a page navigation plus restoring and activating the window. It can be set directly, through
 * CommandNavigateWindow or through the FAQ helpers. After load, a window hook listens for the
 * single-instance show message to bring a hidden window back. Load also applies global shortcuts,
 * hands the window handle to the app's SingleInstance object and starts an update check.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;
using System.ComponentModel.Design;
using System.Windows.Controls.Primitives;

namespace CSS_WPF
{
	/// <summary>
	/// MainWindow.xaml 的互动逻辑
	/// </summary>
	public partial class MainWindow : Window, INotifyPropertyChanged, IDisposable
	{
		ToggleButton _currentButton;
		ChatWindowTracker _chatWindowTracker;
		MainWindowStatus _status;

		public MainWindow()
		{
			// On systems whose build is below 6000, the default font family of every TextBlock and
			// TextElement becomes the named font, set before InitializeComponent creates any
			// elements.
			if (Environment.OSVersion.Version.Build < 6000)
			{
				TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(new FontFamily("宋体")));
				TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(new FontFamily("宋体")));
			}

			InitializeComponent();
			_chatWindowTracker = new ChatWindowTracker();

			// The handler is attached only afterwards, so this initial value does not go through
			// OnWindowStatusChanged.
			MainWindowStatus = MainWindowStatus.ShowFaq;

			PropertyChanged += OnWindowStatusChanged;
		}

		void buttonMenu_Click(object sender, RoutedEventArgs e)
		{
			// If the resource is missing or is not a ContextMenu, nothing opens; otherwise the
			// menu is placed against buttonMenu before opening.
			ContextMenu menu = FindResource("popupMenu") as ContextMenu;
			if (menu == null)
			{
				return;
			}
			menu.PlacementTarget = buttonMenu;
			menu.IsOpen = true;

		}

		private void ImageButtonUserControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}

        void ToggleButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            if (button == null)
            {
                return;
            }
            if (button.IsChecked == null)
            {
                return;
            }

            // A press on the already checked button is marked handled, so it cannot uncheck
            // itself. A press on an unchecked one unchecks the previous button and records the new
            // one, so this handler keeps at most one button checked.
            if (button.IsChecked == true)
            {
                // 是安钮被按下的状态
                e.Handled = (bool)button.IsChecked;
            }
            else
            {
                // 切换状态为选中
                if (_currentButton != null)
                {
                    _currentButton.IsChecked = false;
                }
                _currentButton = button;
            }
        }

		void ToggleButton_Click(object sender, RoutedEventArgs e)
		{
			frame.Source = new Uri("pack://application:,,,/PageSetup.xaml");
		}

		void ToggleButton_PreviewMouseDown_1(object sender, MouseButtonEventArgs e)
		{
		}

		void ToggleButton_ImportHistory_Click(object sender, RoutedEventArgs e)
		{
            frame.Source = new Uri("pack://application:,,,/ImportHistory.xaml");
		}

		void ToggleButton_FapManage_Click(object sender, RoutedEventArgs e)
		{
			ShowFaqMamage();
		}

		void ToggleButton_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Space is swallowed so the keyboard cannot toggle the button around the mouse-down
			// logic above.
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

		void ShowFaqMamage()
		{
			frame.Source = new Uri("pack://application:,,,/PageFaqManage.xaml");

			// Besides the direct navigation, this raises PropertyChanged, so OnWindowStatusChanged
			// loads the same page again and restores, shows and activates the window.
			MainWindowStatus = MainWindowStatus.ShowFaq;
		}

		void OnNewFaq()
		{
			if (this.WindowState == WindowState.Minimized)
			{
				this.WindowState = WindowState.Normal;
			}
			this.Activate();
			ShowFaqMamage();
		}

		public MainWindowStatus MainWindowStatus
		{
			get { return _status; }
			set
			{
				_status = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("MainWindowStatus"));
				}
			}
		}

		// 窗口状态改变时触发
		void OnWindowStatusChanged(object sender, PropertyChangedEventArgs arg)
		{
			// Only MainWindowStatus changes are acted on. ShowNone and ShowAccounts have no case,
			// so the frame keeps its page while the window is still restored, shown and activated.
			if (arg.PropertyName == "MainWindowStatus")
			{
				switch (MainWindowStatus)
				{
					case MainWindowStatus.ShowFaq:
						frame.Source = new Uri("pack://application:,,,/PageFaqManage.xaml");
						break;
					case MainWindowStatus.ShowImport:
					case MainWindowStatus.ShowImportQQ:
					case MainWindowStatus.ShowImportFAQ:
                    case MainWindowStatus.ShowExportFAQ:
                    case MainWindowStatus.ShowImportChatHistory:
						frame.Source = new Uri("pack://application:,,,/ImportHistory.xaml");
						break;
					case MainWindowStatus.ShowSetup:
					case MainWindowStatus.ShowSetupOnlineShop:
                    case MainWindowStatus.ShowSetupNetwork:
                    case MainWindowStatus.ShowSetupMisc:
					case MainWindowStatus.ShowSetupAutoService:
					case MainWindowStatus.ShowSetupAccount:
						frame.Source = new Uri("pack://application:,,,/PageSetup.xaml");
						break;
					case MainWindowStatus.ShowAutoService:
						frame.Source = new Uri("pack://application:,,,/PageAutoService.xaml");
						break;
				}

				if (this.WindowState == WindowState.Minimized)
				{
					this.WindowState = WindowState.Normal;
				}

				if (this.Visibility != Visibility.Visible)
				{
					this.Visibility = Visibility.Visible;
				}

				// 设置TopMost属性,避免闪烁效果
				Topmost = true;
				Topmost = false;

                Activate();
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		protected override void OnClosing(CancelEventArgs e)
		{
			bool closeWindow = true;
			// The confirmation dialog appears only while the manager still wants the message
			// shown. In that case, only a true dialog result lets the window hide, and any other
			// result leaves it visible. Without the dialog the window hides directly.
			if(DontShowAgainManager.Manager.IfShowMessage(MessageMainWindowClosed.DontShowAgainMainWindowClosing))
			{
				closeWindow = false;
				MessageMainWindowClosed dialog = new MessageMainWindowClosed();
				dialog.Owner = this;

				var result = dialog.ShowDialog();
				if (result != null && result == true)
				{
					closeWindow = true;
				}
			}

			if (closeWindow)
			{
				this.Visibility = Visibility.Hidden;	
			}
			// Closing is always cancelled, so the window is never destroyed here; it stays alive
			// hidden, and WindowProc can show it again.
			e.Cancel = true;
		}

		void NavigateWindow(MainWindowStatus targetWindow)
		{
			MainWindowStatus = targetWindow;
		}

		public System.Windows.Input.ICommand CommandNavigateWindow
		{
			get
			{
				// Created once on first access; the command parameter is the target status passed
				// to NavigateWindow.
				if(_CommandNavigateWindow == null)
				{
					_CommandNavigateWindow = new Command<MainWindowStatus>(NavigateWindow);
				}
				return _CommandNavigateWindow;
			}
		}

		Common.Command<MainWindowStatus> _CommandNavigateWindow;

		// 侦听全局热键消息
		private void ThisWindow_Loaded(object sender, RoutedEventArgs e)
		{
			InitHotkey();

			// The window handle exists once the window has loaded, so the message hook is added
			// here. The same handle is stored as an int on the app's SingleInstance object.
			WindowInteropHelper wih = new WindowInteropHelper(this);
			HwndSource hs = HwndSource.FromHwnd(wih.Handle);
			hs.AddHook(new HwndSourceHook(WindowProc));

			// 设置主窗口句柄
            (Application.Current as App).SingleInstance.MainWindow = (int)wih.Handle;

            Knowledge.AutoUpdate update = new Knowledge.AutoUpdate();
            update.Check();
		}

        public void InitHotkey()
        {
            // 设置快捷键
            Knowledge.ShortcutManager manager = new Knowledge.ShortcutManager();
            // Settings are loaded before they are applied, and the manager is disposed right after
            // applying.
            manager.Load();
            manager.ApplyShortcutKey();
            manager.Dispose();
        }

        /// <summary>
        /// Leaves handled false and returns zero, so every message, the show message included,
        /// still gets default processing.
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
            if (msg == SingleInstance.WM_SHOWMAINWINDOW) // 显示主窗口消息
			{
				// Only a Hidden window is made visible again; a Collapsed one is left as is, but
				// Activate runs either way.
				if (this.Visibility == System.Windows.Visibility.Hidden)
				{
					this.Visibility = System.Windows.Visibility.Visible;
				}
				Activate(); 
			}
			return IntPtr.Zero;
		}

		public void Dispose()
		{
			// Clearing the hyperlink's command drops its reference to the command object.
			hypeLinkHomePage.Command = null;
		}
	}

	/// <summary>
	/// 标志主窗口的士状态
	/// </summary>
	public enum MainWindowStatus
	{
		/// <summary>
		/// Members take implicit values from their order, starting at zero with ShowNone, so
		/// inserting or reordering members changes their numbers.
		/// </summary>
		ShowNone,
		ShowFaq,
		ShowImport,
		ShowAutoService,
		ShowSetup,
		ShowAccounts,

        //设置页面状态
		ShowSetupAccount,

		ShowSetupAutoService,
        ShowSetupNetwork,
        ShowSetupMisc,
        ShowSetupOnlineShop,


        // 导入库
        ShowImportChatHistory,
		ShowImportFAQ,
        ShowExportFAQ,
		ShowImportQQ
	};
}
