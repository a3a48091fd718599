/*
 * Starts the program by running the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace eSW7
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
