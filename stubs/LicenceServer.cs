// Stand-in for the licence server, which cannot be reached here: it refuses every serial.
namespace Knowledge
{
    internal static class LicenceServer
    {
        /// <summary>
        /// Asks the server whether the serial is valid. The answer is always no.
        /// </summary>
        public static bool Validate(string serial, out string message)
        {
            message = "序列号无效，请检查后重新输入";
            return false;
        }
    }
}
