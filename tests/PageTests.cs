/*
 * Drives the user interface under Mono and Xvfb: the program's main window, the finish dialog,
 * dropping files on the grid, unreadable files when adding, combining rows into 3D, editing a
 * start time, the options dialog and the help button. Modal dialogs and message boxes are handled
 * by Answer, which looks through the open forms on a WinForms timer; that timer also ticks inside
 * a modal loop, so a handler registered before a blocking call acts once the dialog shows.
 * Controls are found by their names, and protected handlers and Mono's private message box text
 * are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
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
            // The page is hosted in a bare form, docked to fill it, and one round of events is
            // pumped so it is shown and laid out before the test uses it; callers dispose the
            // returned form.
            var form = new Form();
            form.Controls.Add(page);
            page.Dock = DockStyle.Fill;
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Acts on the first visible form that matches once it is shown, as in a modal loop.</summary>
        static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread inside whatever message loop is running, a
            // modal one included, which is what lets this handler reach a dialog opened by a
            // blocking call.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                // The timer is stopped before act runs, so the handler fires once even if act
                // opens another modal loop in which the timer would tick again.
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        static IEnumerable<Control> All(Control control)
        {
            // Yields every descendant depth-first, each child before its own children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        internal static bool IsMessageBox(Form form)
        {
            // Mono's message box is matched by the name of its form type.
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>The text of Mono's message box.</summary>
        internal static string Message(Form box)
        {
            // The text is read from Mono's private msgbox_text field.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>Closes the next message box once it is shown; the result gives its text.</summary>
        static Func<string> AnswerMessageBox()
        {
            string text = null;
            Answer(IsMessageBox, box =>
            {
                text = Message(box);
                box.Close();
            });
            // The returned function gives null until the box has been answered, so callers read it
            // only after the call that showed the box returns.
            return () => text;
        }

        internal static string Resource(string name)
        {
            // Looks the string up in the application's resources for the current UI culture, so
            // expected texts match what the program shows.
            return new ResourceManager("GalnoNor.N3DSCameraToolbox.Resource", typeof(FFMpeg).Assembly).GetString(name);
        }

        static void Follow(FinishDialog dialog, string link)
        {
            var label = (LinkLabel)dialog.Controls[link];
            // The protected OnLinkClicked is invoked with the label's first link, raising
            // LinkClicked as a click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
        }

        static void Click(ToN3DSPage page, string button)
        {
            ((ToolStrip)page.Controls["tsMain"]).Items[button].PerformClick();
        }

        [Fact]
        public void TheStartOpensTheMainWindowWithTheConversionPage()
        {
            string shown = null;
            // The main window is matched by its holding a ToN3DSPage; closing it after recording
            // ends the startup's message loop, so the Invoke below returns.
            Answer(f => f.Controls.OfType<ToN3DSPage>().Any(), f =>
            {
                ToN3DSPage page = f.Controls.OfType<ToN3DSPage>().Single();
                var status = (StatusStrip)page.Controls["ssMain"];
                // Joins the dock style, the number of toolbar buttons, whether dgvMain is a grid,
                // the number of progress bars and the number of status items ending in 00:00:00.
                shown = string.Join(" ", page.Dock, ((ToolStrip)page.Controls["tsMain"]).Items.OfType<ToolStripButton>().Count(), page.Controls["dgvMain"] is DataGridView,
                    status.Items.OfType<ToolStripProgressBar>().Count(), status.Items.Cast<ToolStripItem>().Count(i => i.Text.EndsWith("00:00:00")));
                f.Close();
            });

            // Runs the program's startup as a launch would and blocks until the main window is
            // closed.
            typeof(ToN3DSPage).Assembly.EntryPoint.Invoke(null, null);

            // Docked page, ten toolbar buttons, the grid, two progress bars and two remaining times.
            Assert.Equal("Fill 10 True 2 2", shown);
        }

        [Fact]
        public void FinishDialogShowsTheSuggestionsAndSavesTheLog()
        {
            FFMpeg.Log.Clear();
            // The shared log gets two known lines, which the saved file must hold in the same
            // order.
            FFMpeg.Log.AddRange(new[] { "first line", "last line" });
            string saved = Path.Combine(Clips.Folder, "saved.log");
            // Registered before the dialog is shown, so the box opened by the first link is
            // answered.
            Func<string> shown = AnswerMessageBox();

            using (var dialog = new FinishDialog())
            {
                dialog.Show();
                Follow(dialog, "lklCant");
                // The save dialog is recognised by a combo box holding the default name
                // FFMpeg.log; the path is typed there and Save clicked. It is registered before
                // the link is followed because the dialog blocks inside Follow.
                Answer(f => All(f).Any(c => c is ComboBox && c.Text == "FFMpeg.log"), f =>
                {
                    All(f).First(c => c is ComboBox && c.Text == "FFMpeg.log").Text = saved;
                    ((Button)All(f).First(c => c is Button && c.Text == "Save")).PerformClick();
                });
                Follow(dialog, "lklSaveLog");
            }

            Assert.Equal(Resource("FinishDialog_SuggestionString"), shown());
            Assert.Equal(new[] { "first line", "last line" }, File.ReadAllLines(saved));
        }

        [Fact]
        public void FilesDroppedOnTheGridAreListed()
        {
            var page = new ToN3DSPage();
            using (Show(page))
            {
                var grid = (DataGridView)page.Controls["dgvMain"];
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { Clips.Make("left.avi", 320, 240, 2) }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                // The protected handlers run in the order of a real drag: enter sets the effect to
                // Copy, then drop adds the files.
                foreach (string handler in new[] { "OnDragEnter", "OnDragDrop" })
                    typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { drop });

                Assert.Equal(DragDropEffects.Copy, drop.Effect);
                Assert.Equal(1, grid.Rows.Count);
            }
        }

        [Fact]
        public void AFileFFMpegCannotReadShowsTheFormatErrorAndStopsTheBatch()
        {
            string text = Path.Combine(Clips.Folder, "text.avi");
            // A text file under a video extension, which ffmpeg cannot read.
            File.WriteAllText(text, "not a video");
            Func<string> message = AnswerMessageBox();
            var manager = new ToTaskManager();

            // The unreadable file is first and a valid clip second; an empty list afterwards shows
            // the error stops the whole batch, not only the bad file.
            manager.Add(new[] { text, Clips.Make("left.avi", 320, 240, 2) });

            Assert.Equal(Resource("ToVideoTask_FormatErrorString"), message());
            Assert.Empty(manager.Tasks);

            // A raw stream, whose length ffmpeg gives as N/A, can't be trimmed either.
            string raw = Path.Combine(Clips.Folder, "raw.m4v");
            // A raw MPEG-4 elementary stream, 2 seconds of 320x240 at 10 frames per second.
            Clips.Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=320x240:rate=10:duration=2 -c:v mpeg4 -f m4v \"" + raw + "\"");
            message = AnswerMessageBox();
            manager.Add(new[] { raw });
            Assert.Equal(Resource("ToVideoTask_FormatErrorString"), message());
            Assert.Empty(manager.Tasks);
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
                // The two rows become one, and the first cell of that row is selected.
                Assert.True(grid.Rows[0].Cells[0].Selected);
            }
        }

        static void Edit(DataGridView grid, int row, int column, string text)
        {
            // Making the cell current, replacing the editor's text and calling EndEdit commits the
            // text through the grid's own parsing, as typing would.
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

                // Column 3 holds the start. "00:00:01.5" trims the task to 1.5 s; "soon" is not a
                // time, so the start stays 1.5 s and the cell leaves edit mode showing
                // 00:00:01.500.
                Edit(grid, 0, 3, "00:00:01.5");
                Edit(grid, 0, 3, "soon");

                Assert.Equal(TimeSpan.FromSeconds(1.5), page.Manager.Tasks[0].Start);
                Assert.False(grid.IsCurrentCellInEditMode);
                Assert.Equal("00:00:01.500", grid.Rows[0].Cells[3].FormattedValue);
            }
        }

        [Fact]
        public void OptionsStayOpenOnAMistakeAndWhatOKAcceptsIsReadBackAtTheNextStart()
        {
            var page = new ToN3DSPage();
            // The folder set here before the dialog opens must come back from the saved options.
            page.Manager.Options.TargetDirectory = Clips.Folder;
            Func<string> message = null;
            Answer(f => f is OptionsDialog, f =>
            {
                var dialog = (OptionsDialog)f;
                // "a1" is rejected when OK is pressed; the box this raises is answered by the
                // handler registered next, and the dialog stays open.
                dialog.Prefix = "a1";
                message = AnswerMessageBox();
                ((Button)dialog.AcceptButton).PerformClick();
                // Matches the same dialog again once the box is closed; valid values are then
                // entered and accepted.
                Answer(o => o is OptionsDialog, o =>
                {
                    dialog.Prefix = "xyz";
                    dialog.SDCardFolder = "321ZYXWV";
                    dialog.VideoFrameRate = 15;
                    dialog.AudioChannel = 1;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
            });
            using (Show(page))
                Click(page, "tsbOptions");

            Assert.Equal(Resource("OptionsDialog_PrefixFormatExceptionString"), message());
            // A new manager loads the options OK saved; the prefix entered as "xyz" comes back
            // upper-cased.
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
            // Putting the script's folder first in PATH makes it found before any installed
            // opener.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                var page = new ToN3DSPage();
                using (Show(page))
                    Click(page, "tsbHelp");

                // The opener runs as a separate process, so the file is polled until it has
                // content.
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
