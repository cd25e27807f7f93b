/*
 * A fixed-size dialog whose OK button, or Enter, closes it with DialogResult.OK. One link shows a
 * suggestion message, and the other saves the lines of FFMpeg.Log to a file the user picks.
 * InitializeComponent, called from the constructor, creates the controls, takes their text and
 * layout from resources and attaches both link handlers.
 */
using System.IO;
using System.Windows.Forms;



namespace GalnoNor.N3DSCameraToolbox
{
    /// <summary>
    /// Dialog of finishing
    /// </summary>
    public class FinishDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblFinish;
        private LinkLabel lklCant;
        private Button btnOK;
        private LinkLabel lklSaveLog;
        /// <summary>
        /// Preset in InitializeComponent to suggest "FFMpeg.log" with the extension "log".
        /// </summary>
        private SaveFileDialog sfdLog;

        public FinishDialog()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Show suggestions on transcoding failure
        /// </summary>
        private void lklCant_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(Resource.FinishDialog_SuggestionString);
        }
        /// <summary>
        /// Save FFMpeg log
        /// </summary>
        private void lklSaveLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (sfdLog.ShowDialog() == DialogResult.OK)
            {
                // This StreamWriter constructor replaces an existing file rather than appending,
                // and the using block closes it even if a write throws.
                using (StreamWriter sw = new StreamWriter(sfdLog.FileName))
                {
                    // Writes one line per entry, in order, so an empty log gives an empty file.
                    foreach (string line in FFMpeg.Log)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishDialog));
            this.lblFinish = new Label();
            this.lklCant = new LinkLabel();
            this.btnOK = new Button();
            this.lklSaveLog = new LinkLabel();
            this.sfdLog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // lblFinish
            // 
            resources.ApplyResources(this.lblFinish, "lblFinish");
            this.lblFinish.Name = "lblFinish";
            // 
            // lklCant
            // 
            resources.ApplyResources(this.lklCant, "lklCant");
            this.lklCant.Name = "lklCant";
            this.lklCant.TabStop = true;
            this.lklCant.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lklCant_LinkClicked);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lklSaveLog
            // 
            resources.ApplyResources(this.lklSaveLog, "lklSaveLog");
            this.lklSaveLog.Name = "lklSaveLog";
            this.lklSaveLog.TabStop = true;
            this.lklSaveLog.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lklSaveLog_LinkClicked);
            // 
            // sfdLog
            // 
            this.sfdLog.DefaultExt = "log";
            this.sfdLog.FileName = "FFMpeg.log";
            resources.ApplyResources(this.sfdLog, "sfdLog");
            // 
            // FinishDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lklSaveLog);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lklCant);
            this.Controls.Add(this.lblFinish);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FinishDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
