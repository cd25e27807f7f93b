using System;
using System.Windows.Forms;

namespace GalnoNor.N3DSCameraToolbox
{
    partial class OptionsDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.gbTarget = new GroupBox();
            this.tbPrefix = new TextBox();
            this.lbDrive = new Label();
            this.lblPrefix = new Label();
            this.tbFolder = new TextBox();
            this.lblFolder = new Label();
            this.cbbSD = new ComboBox();
            this.rbSD = new RadioButton();
            this.btnBrowse = new Button();
            this.tbDirectory = new TextBox();
            this.rbDirectory = new RadioButton();
            this.gbVideo = new GroupBox();
            this.cbbRate = new ComboBox();
            this.lblRate = new Label();
            this.nudQuality = new NumericUpDown();
            this.lblQuality = new Label();
            this.rbAspect = new RadioButton();
            this.rbFill = new RadioButton();
            this.lblStretch = new Label();
            this.gbAudio = new GroupBox();
            this.cbbSample = new ComboBox();
            this.lblSample = new Label();
            this.cbbBitrate = new ComboBox();
            this.lblBitrate = new Label();
            this.rbStereo = new RadioButton();
            this.rbMono = new RadioButton();
            this.lblChannel = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.fbdDirectory = new FolderBrowserDialog();
            this.gbTarget.SuspendLayout();
            this.gbVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQuality)).BeginInit();
            this.gbAudio.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTarget
            // 
            this.gbTarget.Controls.Add(this.tbPrefix);
            this.gbTarget.Controls.Add(this.lbDrive);
            this.gbTarget.Controls.Add(this.lblPrefix);
            this.gbTarget.Controls.Add(this.tbFolder);
            this.gbTarget.Controls.Add(this.lblFolder);
            this.gbTarget.Controls.Add(this.cbbSD);
            this.gbTarget.Controls.Add(this.rbSD);
            this.gbTarget.Controls.Add(this.btnBrowse);
            this.gbTarget.Controls.Add(this.tbDirectory);
            this.gbTarget.Controls.Add(this.rbDirectory);
            resources.ApplyResources(this.gbTarget, "gbTarget");
            this.gbTarget.Name = "gbTarget";
            this.gbTarget.TabStop = false;
            // 
            // tbPrefix
            // 
            resources.ApplyResources(this.tbPrefix, "tbPrefix");
            this.tbPrefix.Name = "tbPrefix";
            // 
            // lbDrive
            // 
            resources.ApplyResources(this.lbDrive, "lbDrive");
            this.lbDrive.Name = "lbDrive";
            // 
            // lblPrefix
            // 
            resources.ApplyResources(this.lblPrefix, "lblPrefix");
            this.lblPrefix.Name = "lblPrefix";
            // 
            // tbFolder
            // 
            resources.ApplyResources(this.tbFolder, "tbFolder");
            this.tbFolder.Name = "tbFolder";
            // 
            // lblFolder
            // 
            resources.ApplyResources(this.lblFolder, "lblFolder");
            this.lblFolder.Name = "lblFolder";
            // 
            // cbbSD
            // 
            this.cbbSD.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbSD.FormattingEnabled = true;
            resources.ApplyResources(this.cbbSD, "cbbSD");
            this.cbbSD.Name = "cbbSD";
            // 
            // rbSD
            // 
            resources.ApplyResources(this.rbSD, "rbSD");
            this.rbSD.Name = "rbSD";
            this.rbSD.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // tbDirectory
            // 
            resources.ApplyResources(this.tbDirectory, "tbDirectory");
            this.tbDirectory.Name = "tbDirectory";
            this.tbDirectory.ReadOnly = true;
            // 
            // rbDirectory
            // 
            resources.ApplyResources(this.rbDirectory, "rbDirectory");
            this.rbDirectory.Checked = true;
            this.rbDirectory.Name = "rbDirectory";
            this.rbDirectory.TabStop = true;
            this.rbDirectory.UseVisualStyleBackColor = true;
            // 
            // gbVideo
            // 
            this.gbVideo.Controls.Add(this.cbbRate);
            this.gbVideo.Controls.Add(this.lblRate);
            this.gbVideo.Controls.Add(this.nudQuality);
            this.gbVideo.Controls.Add(this.lblQuality);
            this.gbVideo.Controls.Add(this.rbAspect);
            this.gbVideo.Controls.Add(this.rbFill);
            this.gbVideo.Controls.Add(this.lblStretch);
            resources.ApplyResources(this.gbVideo, "gbVideo");
            this.gbVideo.Name = "gbVideo";
            this.gbVideo.TabStop = false;
            // 
            // cbbRate
            // 
            this.cbbRate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbRate.FormattingEnabled = true;
            this.cbbRate.Items.AddRange(new object[] {
            resources.GetString("cbbRate.Items"),
            resources.GetString("cbbRate.Items1"),
            resources.GetString("cbbRate.Items2"),
            resources.GetString("cbbRate.Items3"),
            resources.GetString("cbbRate.Items4"),
            resources.GetString("cbbRate.Items5"),
            resources.GetString("cbbRate.Items6"),
            resources.GetString("cbbRate.Items7"),
            resources.GetString("cbbRate.Items8")});
            resources.ApplyResources(this.cbbRate, "cbbRate");
            this.cbbRate.Name = "cbbRate";
            // 
            // lblRate
            // 
            resources.ApplyResources(this.lblRate, "lblRate");
            this.lblRate.Name = "lblRate";
            // 
            // nudQuality
            // 
            resources.ApplyResources(this.nudQuality, "nudQuality");
            this.nudQuality.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.nudQuality.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudQuality.Name = "nudQuality";
            this.nudQuality.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblQuality
            // 
            resources.ApplyResources(this.lblQuality, "lblQuality");
            this.lblQuality.Name = "lblQuality";
            // 
            // rbAspect
            // 
            resources.ApplyResources(this.rbAspect, "rbAspect");
            this.rbAspect.Name = "rbAspect";
            this.rbAspect.UseVisualStyleBackColor = true;
            // 
            // rbFill
            // 
            resources.ApplyResources(this.rbFill, "rbFill");
            this.rbFill.Checked = true;
            this.rbFill.Name = "rbFill";
            this.rbFill.TabStop = true;
            this.rbFill.UseVisualStyleBackColor = true;
            // 
            // lblStretch
            // 
            resources.ApplyResources(this.lblStretch, "lblStretch");
            this.lblStretch.Name = "lblStretch";
            // 
            // gbAudio
            // 
            this.gbAudio.Controls.Add(this.cbbSample);
            this.gbAudio.Controls.Add(this.lblSample);
            this.gbAudio.Controls.Add(this.cbbBitrate);
            this.gbAudio.Controls.Add(this.lblBitrate);
            this.gbAudio.Controls.Add(this.rbStereo);
            this.gbAudio.Controls.Add(this.rbMono);
            this.gbAudio.Controls.Add(this.lblChannel);
            resources.ApplyResources(this.gbAudio, "gbAudio");
            this.gbAudio.Name = "gbAudio";
            this.gbAudio.TabStop = false;
            // 
            // cbbSample
            // 
            this.cbbSample.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbSample.FormattingEnabled = true;
            this.cbbSample.Items.AddRange(new object[] {
            resources.GetString("cbbSample.Items"),
            resources.GetString("cbbSample.Items1"),
            resources.GetString("cbbSample.Items2"),
            resources.GetString("cbbSample.Items3"),
            resources.GetString("cbbSample.Items4"),
            resources.GetString("cbbSample.Items5")});
            resources.ApplyResources(this.cbbSample, "cbbSample");
            this.cbbSample.Name = "cbbSample";
            // 
            // lblSample
            // 
            resources.ApplyResources(this.lblSample, "lblSample");
            this.lblSample.Name = "lblSample";
            // 
            // cbbBitrate
            // 
            this.cbbBitrate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbBitrate.FormattingEnabled = true;
            this.cbbBitrate.Items.AddRange(new object[] {
            resources.GetString("cbbBitrate.Items"),
            resources.GetString("cbbBitrate.Items1"),
            resources.GetString("cbbBitrate.Items2"),
            resources.GetString("cbbBitrate.Items3"),
            resources.GetString("cbbBitrate.Items4"),
            resources.GetString("cbbBitrate.Items5"),
            resources.GetString("cbbBitrate.Items6"),
            resources.GetString("cbbBitrate.Items7"),
            resources.GetString("cbbBitrate.Items8"),
            resources.GetString("cbbBitrate.Items9"),
            resources.GetString("cbbBitrate.Items10"),
            resources.GetString("cbbBitrate.Items11"),
            resources.GetString("cbbBitrate.Items12")});
            resources.ApplyResources(this.cbbBitrate, "cbbBitrate");
            this.cbbBitrate.Name = "cbbBitrate";
            // 
            // lblBitrate
            // 
            resources.ApplyResources(this.lblBitrate, "lblBitrate");
            this.lblBitrate.Name = "lblBitrate";
            // 
            // rbStereo
            // 
            resources.ApplyResources(this.rbStereo, "rbStereo");
            this.rbStereo.Checked = true;
            this.rbStereo.Name = "rbStereo";
            this.rbStereo.TabStop = true;
            this.rbStereo.UseVisualStyleBackColor = true;
            // 
            // rbMono
            // 
            resources.ApplyResources(this.rbMono, "rbMono");
            this.rbMono.Name = "rbMono";
            this.rbMono.UseVisualStyleBackColor = true;
            // 
            // lblChannel
            // 
            resources.ApplyResources(this.lblChannel, "lblChannel");
            this.lblChannel.Name = "lblChannel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbAudio);
            this.Controls.Add(this.gbVideo);
            this.Controls.Add(this.gbTarget);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.OptionsDialog_Load);
            this.gbTarget.ResumeLayout(false);
            this.gbTarget.PerformLayout();
            this.gbVideo.ResumeLayout(false);
            this.gbVideo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQuality)).EndInit();
            this.gbAudio.ResumeLayout(false);
            this.gbAudio.PerformLayout();
            this.ResumeLayout(false);
        }

        private GroupBox gbTarget;
        private Label lbDrive;
        private TextBox tbFolder;
        private Label lblFolder;
        private ComboBox cbbSD;
        private RadioButton rbSD;
        private Button btnBrowse;
        private TextBox tbDirectory;
        private RadioButton rbDirectory;
        private Label lblPrefix;
        private TextBox tbPrefix;
        private GroupBox gbVideo;
        private ComboBox cbbRate;
        private Label lblRate;
        private NumericUpDown nudQuality;
        private Label lblQuality;
        private RadioButton rbAspect;
        private RadioButton rbFill;
        private Label lblStretch;
        private GroupBox gbAudio;
        private ComboBox cbbSample;
        private Label lblSample;
        private ComboBox cbbBitrate;
        private Label lblBitrate;
        private RadioButton rbStereo;
        private RadioButton rbMono;
        private Label lblChannel;
        private Button btnOK;
        private Button btnCancel;
        private FolderBrowserDialog fbdDirectory;
    }
}
