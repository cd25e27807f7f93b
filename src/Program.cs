using System;
using System.Windows.Forms;

namespace GalnoNor.N3DSCameraToolbox
{
    static class Program
    {
        /// <summary>
        /// Opens the main window with the conversion page filling it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form main = new Form { Text = "Convert videos for the 3DS camera", Size = new System.Drawing.Size(800, 500) };
            main.Controls.Add(new ToN3DSPage { Dock = DockStyle.Fill });
            Application.Run(main);
        }
    }
}
