/*
 * Lets only one instance of the program run. On start, a named mutex shows whether another
 * instance already holds it. A later instance posts the show message to the window handle stored
 * in a four-byte named shared memory, then shuts down without building a window. Only the first
 * instance initializes the knowledge Modal and opens the main window. On exit, only it disposes
 * the Modal and releases the mutex.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Knowledge;

namespace CSS_WPF
{
    /// <summary>
    /// App.xaml 的交互逻辑。只运行一个实例：再次启动时显示已运行的主窗口后退出。
    /// </summary>
    public partial class App : Application
    {
        public SingleInstance SingleInstance { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            SingleInstance = new SingleInstance();
            if (!SingleInstance.IsFirst)
            {
                SingleInstance.ShowMainWindow();
                Shutdown();
                return;
            }
            // Only the first instance reaches this line, which is why OnExit disposes the Modal
            // only when IsFirst is true.
            KnowledbgModal.Modal.Initialize();
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (SingleInstance.IsFirst)
            {
                KnowledbgModal.Modal.Dispose();
            }
            SingleInstance.Dispose();
            base.OnExit(e);
        }
    }

    /// <summary>
    /// A named mutex tells whether the program already runs. The first instance keeps its main
    /// window's handle in named shared memory, where a second start reads it to send the window
    /// the show message 0x401.
    /// </summary>
    public class SingleInstance : IDisposable
    {
        private const string InstanceName = "CSS_WPF.SingleInstance";
        public const int WM_SHOWMAINWINDOW = 0x401;
        private readonly Mutex _mutex;
        private readonly MemoryMappedFile _mainWindow;

        public SingleInstance()
        {
            bool createdNew;
            // This asks for ownership at creation. createdNew is false when another process
            // already made the mutex, and then this instance does not own it.
            _mutex = new Mutex(true, InstanceName, out createdNew);
            IsFirst = createdNew;
            // Both instances open the same map by name. It holds one Int32 handle, which is read
            // and written through a fresh view each time.
            _mainWindow = MemoryMappedFile.CreateOrOpen(InstanceName + ".MainWindow", sizeof(int));
        }

        public bool IsFirst { get; private set; }

        public int MainWindow
        {
            get
            {
                using (MemoryMappedViewAccessor view = _mainWindow.CreateViewAccessor())
                    return view.ReadInt32(0);
            }
            set
            {
                using (MemoryMappedViewAccessor view = _mainWindow.CreateViewAccessor())
                    view.Write(0, value);
            }
        }

        public void ShowMainWindow()
        {
            PostMessage(new IntPtr(MainWindow), WM_SHOWMAINWINDOW, IntPtr.Zero, IntPtr.Zero);
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public void Dispose()
        {
            // Only the owner may release the mutex, so a later instance just closes its handle.
            if (IsFirst)
            {
                _mutex.ReleaseMutex();
            }
            _mutex.Dispose();
            _mainWindow.Dispose();
        }
    }
}
