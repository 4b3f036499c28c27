/*
 * Runs a CADKitFrame as the main window on the Windows Forms message loop.
 */
using System;
using System.Windows.Forms;

namespace CADKit
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new CADKitFrame());
        }
    }
}
