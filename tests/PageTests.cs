using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    /// <summary>
    /// Drives the page as the main window holds it, shown under Xvfb.
    /// </summary>
    public class PageTests
    {
        static Form Show(ToN3DSPage page)
        {
            var form = new Form();
            form.Controls.Add(page);
            page.Dock = DockStyle.Fill;
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Click(ToN3DSPage page, string button)
        {
            ((ToolStrip)page.Controls["tsMain"]).Items[button].PerformClick();
        }

        [Fact]
        public void ThreeDCombinesTheTwoSelectedRowsAndSelectsTheCombinedRow()
        {
            var page = new ToN3DSPage();
            page.Manager.Add(new[] { Clips.Make("left.avi", 320, 240, 2), Clips.Make("right.avi", 320, 240, 3) });
            using (Show(page))
            {
                var grid = (DataGridView)page.Controls["dgvMain"];
                grid.ClearSelection();
                grid.Rows[0].Cells[0].Selected = true;
                grid.Rows[1].Cells[0].Selected = true;

                Click(page, "tsb3D");

                ToVideoTask task = Assert.Single(page.Manager.Tasks);
                Assert.Equal(ToVideoTask.VideoMode.Combine, task.Mode);
                Assert.True(grid.Rows[0].Cells[0].Selected);
            }
        }

        static void Edit(DataGridView grid, int row, int column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void EditingStartInTheGridTrimsTheTaskAndTextThatIsNoTimeKeepsIt()
        {
            var page = new ToN3DSPage();
            page.Manager.Add(new[] { Clips.Make("right.avi", 320, 240, 3) });
            using (Show(page))
            {
                var grid = (DataGridView)page.Controls["dgvMain"];

                Edit(grid, 0, 3, "00:00:01.5");
                Edit(grid, 0, 3, "soon");

                Assert.Equal(TimeSpan.FromSeconds(1.5), page.Manager.Tasks[0].Start);
                Assert.False(grid.IsCurrentCellInEditMode);
                Assert.Equal("00:00:01.500", grid.Rows[0].Cells[3].FormattedValue);
            }
        }

        [Fact]
        public void OptionsAcceptedInTheDialogAreReadBackAtTheNextStart()
        {
            var page = new ToN3DSPage();
            page.Manager.Options.TargetDirectory = Clips.Folder;
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                OptionsDialog dialog = Application.OpenForms.OfType<OptionsDialog>().FirstOrDefault();
                if (dialog == null || !dialog.Visible)
                    return;
                timer.Stop();
                dialog.Prefix = "xyz";
                dialog.SDCardFolder = "321ZYXWV";
                dialog.VideoFrameRate = 15;
                dialog.AudioChannel = 1;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            using (Show(page))
            {
                timer.Start();
                Click(page, "tsbOptions");
            }

            ToOptions options = new ToTaskManager().Options;
            Assert.Equal("XYZ", options.Prefix);
            Assert.Equal("321ZYXWV", options.SDCardFolder);
            Assert.Equal(Clips.Folder, options.TargetDirectory);
            Assert.Equal(15, options.VideoFrameRate);
            Assert.Equal(1, options.AudioChannel);
        }

        [Fact]
        public void HelpHandsTheHelpPageToTheDesktopsOpener()
        {
            string bin = Path.Combine(Clips.Folder, "bin"), opened = Path.Combine(Clips.Folder, "opened.txt");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Clips.Run("chmod", "+x " + Path.Combine(bin, "xdg-open"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                var page = new ToN3DSPage();
                using (Show(page))
                    Click(page, "tsbHelp");

                Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(opened) && new FileInfo(opened).Length > 0, TimeSpan.FromSeconds(10)));
                Assert.StartsWith("http://", File.ReadAllText(opened));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
