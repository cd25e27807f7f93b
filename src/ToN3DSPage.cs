/*
 * Shows a grid of conversion tasks bound through bsConversionTask to Manager.Tasks, with toolbar
 * buttons that add, remove, pair, swap, split and run tasks on a ToTaskManager. Each action
 * changes Manager and then calls ResetBindings so the grid rebuilds from the list, and grid row
 * numbers are used directly as indexes into Manager.Tasks. Starting a run locks the grid and
 * toolbar, and a one-second timer then polls Manager for progress, selects the row being converted
 * and estimates the time left. Manager's TaskFinished event only raises a flag, and the next timer
 * tick shows the finish dialog and unlocks the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalnoNor.N3DSCameraToolbox
{
    public partial class ToN3DSPage : UserControl
    {
        #region members
        /// <summary>
        /// Public so the owner can reach the task list and options; its Tasks list becomes the
        /// grid's data source on Load.
        /// </summary>
        public ToTaskManager Manager = new ToTaskManager();
        /// <summary>
        /// One dialog kept for the page's lifetime, refilled from Manager.Options each time it
        /// opens.
        /// </summary>
        private OptionsDialog OptionsDlg = new OptionsDialog();
        /// <summary>
        /// Set when Start is clicked; the whole-run remaining-time estimate counts from it.
        /// </summary>
        private DateTime StartTime;
        /// <summary>
        /// Restarted whenever a different task starts converting or the current one still shows
        /// zero progress; the per-task estimate counts from it.
        /// </summary>
        private DateTime CurrentStartTime;
        /// <summary>
        /// Set by Manager_TaskFinished and cleared by the timer tick that handles it, so each
        /// finish event shows the dialog once.
        /// </summary>
        private bool Finished;
        #endregion

        #region constructor
        public ToN3DSPage()
        {
            InitializeComponent();

            // The combo column holds every VideoMode value so any bound Mode can be displayed; the
            // editor gets a narrower list of display strings later.
            foreach (ToVideoTask.VideoMode mode in Enum.GetValues(typeof(ToVideoTask.VideoMode)))
            {
                dgvcbbcMode.Items.Add(mode);
            }

            // The handler only sets a flag, so the work after a finished run happens on the next
            // timer tick.
            Manager.TaskFinished += new EventHandler(Manager_TaskFinished);
        }
        #endregion

        #region new，add，remove，3d，switch，split，start，stop，options，help
        private void tsbNew_Click(object sender, EventArgs e)
        {
            Manager.New();
            // ResetBindings(false) makes the grid re-read the whole list after Manager changed it,
            // keeping the same columns.
            this.bsConversionTask.ResetBindings(false);
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (ofdAdd.ShowDialog() == DialogResult.OK)
            {
                Manager.Add(ofdAdd.FileNames);
                this.bsConversionTask.ResetBindings(false);
            }
        }

        /// <summary>
        /// Collects the row index of each selected cell in column 0, the filename column, so a row
        /// counts once however many of its cells are selected. The order is that of SelectedCells,
        /// not row order, and the list is empty when no cell of column 0 is selected.
        /// </summary>
        private List<int> GetSelection()
        {
            List<int> selection = new List<int>();
            foreach (DataGridViewCell cell in this.dgvMain.SelectedCells)
            {
                if (cell.ColumnIndex == 0)
                    selection.Add(cell.RowIndex);
            }
            return selection;
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
            List<int> selection = GetSelection();
            // Sorting and then removing from the highest index down keeps the lower indexes valid;
            // with rows 1 and 3 selected, row 3 goes first and row 1 still names the same task.
            selection.Sort();
            for (int _index = selection.Count - 1; _index >= 0; _index--)
            {
                Manager.Remove(Manager.Tasks[selection[_index]]);
            }
            this.bsConversionTask.ResetBindings(false);
        }

        private void tsb3D_Click(object sender, EventArgs e)
        {
            List<int> selection = GetSelection();
            if (selection.Count == 2)
            {
                // The task from the second selection entry is passed first; the selection is
                // unsorted, so which row that is follows SelectedCells order.
                Manager.Combine(Manager.Tasks[selection[1]], Manager.Tasks[selection[0]]);
            }
            this.bsConversionTask.ResetBindings(false);
            // Clearing first and then selecting one cell in column 0 makes SelectionChanged
            // recompute the toolbar for the combined row alone.
            this.dgvMain.ClearSelection();
            // The combined task keeps its place, one row higher when the removed row stood above it.
            this.dgvMain.Rows[selection[1] > selection[0] ? selection[1] - 1 : selection[1]].Cells[0].Selected = true;
        }

        private void tsbSwitch_Click(object sender, EventArgs e)
        {
            List<int> selection = GetSelection();
            // Applies to every selected row; SelectionChanged enables this button only when a
            // LeftRight, TopBottom or Combine row is among them.
            foreach (int index in selection)
                Manager.Tasks[index].SwitchLeftRight();
            this.bsConversionTask.ResetBindings(false);
        }

        private void tsbSplit_Click(object sender, EventArgs e)
        {
            List<int> selection = GetSelection();
            foreach (int index in selection)
                Manager.Split(Manager.Tasks[index]);
            this.bsConversionTask.ResetBindings(false);
        }

        private void tsbStart_Click(object sender, EventArgs e)
        {
            StartTime = DateTime.Now;
            CurrentStartTime = DateTime.Now;

            // The toolbar and grid are locked before Manager.Start so tasks can't be edited during
            // the run; clearing the selection makes the first tick treat the first converting row
            // as new and restart its clock.
            ButtonEnableStart();
            this.dgvMain.ClearSelection();
            this.dgvMain.Enabled = false;
            Manager.Start();
        }

        /// <summary>
        /// Leaves Stop as the only usable button while converting.
        /// </summary>
        private void ButtonEnableStart()
        {
            this.tsbNew.Enabled = false;
            this.tsbAdd.Enabled = false;
            this.tsbRemove.Enabled = false;
            this.tsb3D.Enabled = false;
            this.tsbSwitch.Enabled = false;
            this.tsbSplit.Enabled = false;
            this.tsbStart.Enabled = false;
            this.tsbStop.Enabled = true;
            this.tsbOptions.Enabled = false;
        }

        /// <summary>
        /// Returns to the idle state; the buttons that depend on a selection stay off until
        /// SelectionChanged turns them on for a new selection.
        /// </summary>
        private void ButtonEnableStop()
        {
            this.tsbNew.Enabled = true;
            this.tsbAdd.Enabled = true;
            this.tsbRemove.Enabled = false;
            this.tsb3D.Enabled = false;
            this.tsbSwitch.Enabled = false;
            this.tsbSplit.Enabled = false;
            this.tsbStart.Enabled = true;
            this.tsbStop.Enabled = false;
            this.tsbOptions.Enabled = true;
        }

        private void tsbStop_Click(object sender, EventArgs e)
        {
            // Stopping unlocks the controls at once, without the finish dialog that the timer
            // shows after TaskFinished.
            Manager.Stop();
            this.dgvMain.ClearSelection();
            this.dgvMain.Enabled = true;
            ButtonEnableStop();
        }

        private void tsbOptions_Click(object sender, EventArgs e)
        {
            // Every option is copied into the dialog so it opens with current values; on OK the
            // same set is copied back and saved, and Cancel leaves Manager.Options as it was.
            OptionsDlg.CurrentTargetDirectoryMode = Manager.Options.CurrentTargetDirectoryMode;
            OptionsDlg.TargetDirectory = Manager.Options.TargetDirectory;
            OptionsDlg.SDCardDrive = Manager.Options.SDCardDrive;
            OptionsDlg.SDCardFolder = Manager.Options.SDCardFolder;
            OptionsDlg.Prefix = Manager.Options.Prefix;
            OptionsDlg.CurrentStretchMode = Manager.Options.CurrentStretchMode;
            OptionsDlg.VideoQuality = Manager.Options.VideoQuality;
            OptionsDlg.VideoFrameRate = Manager.Options.VideoFrameRate;

            OptionsDlg.AudioChannel = Manager.Options.AudioChannel;
            OptionsDlg.AudioBitRate = Manager.Options.AudioBitRate;
            OptionsDlg.AudioSampleRate = Manager.Options.AudioSampleRate;

            if (OptionsDlg.ShowDialog(this) == DialogResult.OK)
            {
                Manager.Options.CurrentTargetDirectoryMode = OptionsDlg.CurrentTargetDirectoryMode;
                Manager.Options.TargetDirectory = OptionsDlg.TargetDirectory;
                Manager.Options.SDCardDrive = OptionsDlg.SDCardDrive;
                Manager.Options.SDCardFolder = OptionsDlg.SDCardFolder;
                Manager.Options.Prefix = OptionsDlg.Prefix;
                Manager.Options.CurrentStretchMode = OptionsDlg.CurrentStretchMode;
                Manager.Options.VideoQuality = OptionsDlg.VideoQuality;
                Manager.Options.VideoFrameRate = OptionsDlg.VideoFrameRate;

                Manager.Options.AudioChannel = OptionsDlg.AudioChannel;
                Manager.Options.AudioBitRate = OptionsDlg.AudioBitRate;
                Manager.Options.AudioSampleRate = OptionsDlg.AudioSampleRate;
                Manager.Options.SaveOptions();
            }
        }

        private void ToN3DSPage_Load(object sender, EventArgs e)
        {
            // The designer only gives the binding source the ToVideoTask type for its columns; the
            // live list is attached here.
            this.bsConversionTask.DataSource = Manager.Tasks;
        }
        #endregion

        #region DataGridView

        private void dgvMain_DragEnter(object sender, DragEventArgs e)
        {
            // GetData with FileDrop yields null for drags that carry no files, leaving Effect at
            // None so the drop is refused.
            string[] FileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (FileNames != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void dgvMain_DragDrop(object sender, DragEventArgs e)
        {
            string[] FileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Reached only after DragEnter allowed a copy, so FileNames holds the dropped paths.
            Manager.Add(FileNames);
            this.bsConversionTask.ResetBindings(false);
        }

        private void dgvMain_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Converts bound values into display text column by column without changing the tasks.
            // The full path stays as the tooltip while the shown text is shortened to fit the cell
            // width in the cell's font.
            if (dgvMain.Columns[e.ColumnIndex] == dgvtbcFilename)
            {
                DataGridViewCell cell = dgvMain.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = e.Value as string;
                e.Value = Manager.Tasks[e.RowIndex].GetShortenFilename(e.CellStyle.Font, cell.Size.Width);
            }
            if (dgvMain.Columns[e.ColumnIndex] == dgvtbcResolution)
            {
                // A Size of 640 by 480 is shown as "640x480".
                Size size = (Size)e.Value;
                e.Value = string.Format("{0}x{1}", size.Width, size.Height);
            }
            if (dgvMain.Columns[e.ColumnIndex] == dgvtbcLength || dgvMain.Columns[e.ColumnIndex] == dgvtbcStart || dgvMain.Columns[e.ColumnIndex] == dgvtbcEnd)
            {
                TimeSpan span = (TimeSpan)e.Value;
                // A span of 1 minute 5.25 seconds is shown as "00:01:05.250".
                e.Value = span.ToString("hh\\:mm\\:ss\\.fff");
            }
            if (dgvMain.Columns[e.ColumnIndex] == dgvcbbcMode)
            {
                ToVideoTask.VideoMode mode = (ToVideoTask.VideoMode)e.Value;
                // Uses the same display strings the combo editor lists.
                e.Value = ToVideoTask.VideoModeToString(mode);
            }
            if (dgvMain.Columns[e.ColumnIndex] == dgvckbcDoubleSize)
            {
                // DoubleSize can be edited only for LeftRight or TopBottom tasks; this runs at
                // each formatting, so a mode change takes effect the next time the row is drawn.
                ToVideoTask.VideoMode mode = Manager.Tasks[e.RowIndex].Mode;
                if (mode == ToVideoTask.VideoMode.LeftRight || mode == ToVideoTask.VideoMode.TopBottom)
                {
                    dgvMain.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = false;
                }
                else
                {
                    dgvMain.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }
        }

        private void dgvMain_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editor list is rebuilt on every edit: a Combine task can only stay Combine, and
            // other tasks choose among Non3D, LeftRight and TopBottom, so no edit turns a task
            // into or out of Combine.
            if (dgvMain.Columns[dgvMain.CurrentCell.ColumnIndex] == dgvcbbcMode)
            {
                ComboBox cbb = e.Control as ComboBox;
                cbb.Items.Clear();
                ToVideoTask.VideoMode mode = (ToVideoTask.VideoMode)dgvMain.CurrentCell.Value;
                if (mode == ToVideoTask.VideoMode.Combine)
                {
                    cbb.Items.Add(ToVideoTask.VideoModeToString(ToVideoTask.VideoMode.Combine));
                }
                else
                {
                    cbb.Items.Add(ToVideoTask.VideoModeToString(ToVideoTask.VideoMode.Non3D));
                    cbb.Items.Add(ToVideoTask.VideoModeToString(ToVideoTask.VideoMode.LeftRight));
                    cbb.Items.Add(ToVideoTask.VideoModeToString(ToVideoTask.VideoMode.TopBottom));
                }
                cbb.SelectedItem = ToVideoTask.VideoModeToString(mode);

                // The grid can reuse its editing control between edits, so removing before adding
                // keeps a single handler attached.
                cbb.SelectionChangeCommitted -= new EventHandler(cbb_SelectionChangeCommitted);
                cbb.SelectionChangeCommitted += new EventHandler(cbb_SelectionChangeCommitted);
            }
        }

        private void cbb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Writes the chosen mode to the current row's task as soon as a choice is committed,
            // without waiting for the cell edit to end.
            Manager.Tasks[dgvMain.CurrentCell.RowIndex].Mode = ToVideoTask.VideoModeParse((sender as ComboBox).SelectedItem as string);
        }

        private void dgvMain_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // Text such as "00:01:30" becomes 90 seconds; text that throws FormatException keeps
            // the task's current Start, and ParsingApplied stops the grid's own conversion.
            if (dgvMain.Columns[e.ColumnIndex] == dgvtbcStart)
            {
                try
                {
                    e.Value = TimeSpan.Parse(e.Value as string);
                }
                catch (FormatException)
                {
                    e.Value = Manager.Tasks[e.RowIndex].Start;
                }
                e.ParsingApplied = true;
            }
            // Same handling for End, falling back to the task's current End.
            if (dgvMain.Columns[e.ColumnIndex] == dgvtbcEnd)
            {
                try
                {
                    e.Value = TimeSpan.Parse(e.Value as string);
                }
                catch (FormatException)
                {
                    e.Value = Manager.Tasks[e.RowIndex].End;
                }
                e.ParsingApplied = true;
            }
            // Turns the display string back into a VideoMode; on FormatException the grid is left
            // to convert the value itself.
            if (dgvMain.Columns[e.ColumnIndex] == dgvcbbcMode)
            {
                try
                {
                    e.Value = ToVideoTask.VideoModeParse(e.Value as string);
                    e.ParsingApplied = true;
                }
                catch (FormatException)
                {
                    e.ParsingApplied = false;
                }
            }
        }

        private void dgvMain_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Mono's grid does not raise CellParsing, so a mode name or text that is no time ends
            // here; dropping the edit leaves the cell with the task's value (the mode picked in
            // the list is already written by cbb_SelectionChangeCommitted).
            dgvMain.CancelEdit();
        }

        private void dgvMain_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check box clicks are committed at once, so DoubleSize is written when clicked rather
            // than when the cell loses focus.
            if (dgvMain.Columns[dgvMain.CurrentCell.ColumnIndex] == dgvckbcDoubleSize && dgvMain.IsCurrentCellDirty)
            {
                dgvMain.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvMain_SelectionChanged(object sender, EventArgs e)
        {
            // During a run the toolbar is locked and the timer drives the selection, so the enable
            // logic is skipped.
            if (Manager.IsConverting) return;

            List<int> selection = GetSelection();

            tsbRemove.Enabled = selection.Count > 0;
            tsb3D.Enabled = selection.Count == 2;

            bool switchable = false;
            bool splitable = false;
            // LeftRight or TopBottom rows allow switching; a Combine row allows both switching and
            // splitting and ends the scan, since nothing can change after that. A selection of a
            // Non3D row and a Combine row turns both buttons on.
            foreach (int index in selection)
            {
                if (Manager.Tasks[index].Mode == ToVideoTask.VideoMode.LeftRight || Manager.Tasks[index].Mode == ToVideoTask.VideoMode.TopBottom)
                {
                    switchable = true;
                }
                else if (Manager.Tasks[index].Mode == ToVideoTask.VideoMode.Combine)
                {
                    switchable = true;
                    splitable = true;
                    break;
                }
            }

            tsbSwitch.Enabled = switchable;
            tsbSplit.Enabled = splitable;
        }
        #endregion

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            // Runs each second from the start, as the timer is enabled with a 1000 ms interval.
            if (Manager.IsConverting)
            {
                if (Manager.ConvertingTask != null)
                {
                    // The selected row marks the converting task; when it is not selected a new
                    // task has begun, so its clock restarts and the selection moves to it.
                    int index = Manager.Tasks.IndexOf(Manager.ConvertingTask);
                    if (!dgvMain.Rows[index].Selected)
                    {
                        CurrentStartTime = DateTime.Now;
                        dgvMain.ClearSelection();
                        dgvMain.Rows[index].Selected = true;
                    }
                }

                // Progress is read as a fraction and scaled by 100 for the bar.
                tspbCurrent.Value = (int)(Manager.CurrentProgress * 100);
                if (Manager.CurrentProgress > 0)
                {
                    TimeSpan span = DateTime.Now - CurrentStartTime;
                    // The estimate is elapsed times (1 - p) / p: 60 seconds elapsed at p = 0.25
                    // gives 60 × 0.75 / 0.25 = 180 seconds, shown as "00:03:00"; no elapsed time
                    // shows placeholders.
                    if (span.Ticks > 0)
                        tsslRemainingCurrent.Text = string.Format(Resource.ToN3DSPage_RemainingString, new TimeSpan((long)((DateTime.Now - CurrentStartTime).Ticks * (1 - Manager.CurrentProgress) / Manager.CurrentProgress)).ToString(@"hh\:mm\:ss"));
                    else
                        tsslRemainingCurrent.Text = string.Format(Resource.ToN3DSPage_RemainingString, "??:??:??");
                }
                else
                {
                    tsslRemainingCurrent.Text = string.Format(Resource.ToN3DSPage_RemainingString, "??:??:??");
                    // Keeping the clock at now while progress is zero makes the estimate count
                    // from when progress first rose above zero.
                    CurrentStartTime = DateTime.Now;
                }

                tspbTotal.Value = (int)(Manager.TotalProgress * 100);
                // Same formula for the whole run, counted from StartTime.
                if (Manager.TotalProgress > 0)
                    tsslRemainingTotal.Text = string.Format(Resource.ToN3DSPage_RemainingString, new TimeSpan((long)((DateTime.Now - StartTime).Ticks * (1 - Manager.TotalProgress) / Manager.TotalProgress)).ToString(@"hh\:mm\:ss"));
                else
                    tsslRemainingTotal.Text = string.Format(Resource.ToN3DSPage_RemainingString, "??:??:??");
            }
            else
            {
                tsslRemainingCurrent.Text = string.Format(Resource.ToN3DSPage_RemainingString, "00:00:00");
                tsslRemainingTotal.Text = string.Format(Resource.ToN3DSPage_RemainingString, "00:00:00");
                // A finished run is handled here on the UI thread: both bars are forced full, the
                // modal dialog is shown, and then the grid and toolbar are unlocked as after Stop.
                if (Finished)
                {
                    Finished = false;
                    tspbCurrent.Value = 100;
                    tspbTotal.Value = 100;

                    using (FinishDialog dlg = new FinishDialog())
                    {
                        dlg.ShowDialog(this);
                    }

                    this.dgvMain.ClearSelection();
                    this.dgvMain.Enabled = true;
                    ButtonEnableStop();
                }
            }
        }

        private void Manager_TaskFinished(object sender, EventArgs e)
        {
            // Only the flag is set; the next tick does the rest.
            Finished = true;
        }

        private void tsbHelp_Click(object sender, EventArgs e)
        {
            // Mono's shell execute opens no URL, so under Mono the desktop's opener is started.
            string help = "http://help.studio.example/N3DSCameraToolbox/Help/";
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", help);
            else
                System.Diagnostics.Process.Start(help);
        }
    }
}
