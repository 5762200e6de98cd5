/*
 * Starts the application by running the main form's message loop on a single-threaded apartment
 * thread.
 */
using System;
using System.Windows.Forms;

namespace ADFolder
{
    /// <summary>
    /// ADFolder 起動処理
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new FormMainForm());
        }
    }
}
