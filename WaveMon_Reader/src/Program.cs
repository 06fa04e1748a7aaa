using RJCP.IO.Ports;
using System;
using System.Windows.Forms;

namespace WaveMon_Reader
{
    static class Program
    {
        /// <summary>
        /// Unlike most Windows applications WaveMon_Reader does not have a single instance.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws once one exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WavemonReaderForm(Wavemon.WavemonDevice.UseRealDevice()));
        }

    }

}
