using System;
using System.Windows.Forms;

namespace NT88Test
{
    static class Program
    {
        /// <summary>
        /// Starts the test form.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new NT88Form());
        }
    }
}
