using System;
using System.Windows.Forms;

namespace WordTest
{
    static class Program
    {
        /// <summary>
        /// Runs Form1 as the startup form.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
