/*
 * Starts bin/BRAMETIA.exe under the base directory with this launcher's executable path as a
 * quoted argument, then blocks until it exits.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BRAMETIA.Bootstrap
{
    class Program
    {
        static void Main(string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "BRAMETIA.exe");
            // An absolute FileName makes Path.Combine ignore the base directory.
            string process = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Process.GetCurrentProcess().MainModule.FileName);
            // Quotes keep a path with spaces as one argument.
            string arguments = string.Format("\"{0}\"", process);

            // Waits, so BRAMETIA.exe keeps the terminal it reads its paths from.
            Process.Start(exe, arguments).WaitForExit();
        }
    }
}
