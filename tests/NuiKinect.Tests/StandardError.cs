/*
 * Temporarily points file descriptor 2 at a temporary file and runs the action. It then restores
 * the descriptor and returns the file's text. Because the redirection works at the descriptor
 * level through libc, it catches writes from native code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NuiKinect.Tests
{
    /// <summary>
    /// Reads what native code writes to the process's standard error, where the user32 stand-in
    /// reports the key events it is given.
    /// </summary>
    internal static class StandardError
    {
        private const int StandardErrorFd = 2;
        private const int OpenWriteOnly = 1;

        internal static string Capture(Action action)
        {
            string path = Path.GetTempFileName();
            // Keeps a duplicate of the real standard error so it can be put back afterwards.
            int saved = dup(StandardErrorFd);
            // GetTempFileName has already created the file, so opening it write-only needs no
            // create flag.
            int file = open(path, OpenWriteOnly, 0);
            dup2(file, StandardErrorFd);
            // After dup2, descriptor 2 refers to the file, so the extra descriptor can be closed.
            close(file);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally puts standard error back even when the action throws.
                dup2(saved, StandardErrorFd);
                close(saved);
            }

            // The file is read only after descriptor 2 is restored, so no further writes reach it.
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int oldFd, int newFd);

        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);
    }
}
