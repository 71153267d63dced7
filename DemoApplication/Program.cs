/*
 * Launches the Windows Forms app, showing frmMain.
 */
using System;
using System.Windows.Forms;

namespace DemoApplication
{
    public class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Blocks until that form closes.
            Application.Run(new frmMain());
        }
    }
}
