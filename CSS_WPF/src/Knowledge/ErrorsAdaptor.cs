/*
 * Logs unhandled exceptions of the AppDomain. Init subscribes the shared KBError instance, each
 * exception appends a line to errors.log, and Dispose unsubscribes.
 */
using System;
using System.IO;

namespace Knowledge
{
    /// <summary>
    /// Writes each unhandled error of the program to errors.log in the engine's data folder.
    /// </summary>
    class ErrorsAdaptor : IDisposable
    {
        public static readonly ErrorsAdaptor KBError = new ErrorsAdaptor();

        public void Init()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CustomerService");
            // Makes the folder if needed; nothing happens when it already exists.
            Directory.CreateDirectory(folder);
            // Writes the local time, then the exception object's ToString, which may span several
            // lines.
            File.AppendAllText(Path.Combine(folder, "errors.log"), DateTime.Now + " " + e.ExceptionObject + Environment.NewLine);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }
    }
}
