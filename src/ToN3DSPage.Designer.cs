namespace GalnoNor.N3DSCameraToolbox
{
    partial class ToN3DSPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToN3DSPage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbNew = new System.Windows.Forms.ToolStripButton();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb3D = new System.Windows.Forms.ToolStripButton();
            this.tsbSwitch = new System.Windows.Forms.ToolStripButton();
            this.tsbSplit = new System.Windows.Forms.ToolStripButton();
            this.tss2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.tsbStop = new System.Windows.Forms.ToolStripButton();
            this.tss3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbOptions = new System.Windows.Forms.ToolStripButton();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tsslCurrent = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbCurrent = new System.Windows.Forms.ToolStripProgressBar();
            this.tsslRemainingCurrent = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslTotal = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbTotal = new System.Windows.Forms.ToolStripProgressBar();
            this.tsslRemainingTotal = new System.Windows.Forms.ToolStripStatusLabel();
            this.dgvMain = new System.Windows.Forms.DataGridView();
            this.dgvtbcStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvckbcDoubleSize = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ofdAdd = new System.Windows.Forms.OpenFileDialog();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.dgvtbcFilename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcResolution = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvtbcEnd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcbbcMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.bsConversionTask = new System.Windows.Forms.BindingSource(this.components);
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.tsMain.SuspendLayout();
            this.ssMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsConversionTask)).BeginInit();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbAdd,
            this.tsbRemove,
            this.tss1,
            this.tsb3D,
            this.tsbSwitch,
            this.tsbSplit,
            this.tss2,
            this.tsbStart,
            this.tsbStop,
            this.tss3,
            this.tsbOptions,
            this.tsbHelp});
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.Name = "tsMain";
            // 
            // tsbNew
            // 
            this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbNew, "tsbNew");
            this.tsbNew.Name = "tsbNew";
            this.tsbNew.Click += new System.EventHandler(this.tsbNew_Click);
            // 
            // tsbAdd
            // 
            this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbAdd, "tsbAdd");
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbRemove, "tsbRemove");
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // tss1
            // 
            this.tss1.Name = "tss1";
            resources.ApplyResources(this.tss1, "tss1");
            // 
            // tsb3D
            // 
            this.tsb3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsb3D, "tsb3D");
            this.tsb3D.Name = "tsb3D";
            this.tsb3D.Click += new System.EventHandler(this.tsb3D_Click);
            // 
            // tsbSwitch
            // 
            this.tsbSwitch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSwitch, "tsbSwitch");
            this.tsbSwitch.Name = "tsbSwitch";
            this.tsbSwitch.Click += new System.EventHandler(this.tsbSwitch_Click);
            // 
            // tsbSplit
            // 
            this.tsbSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSplit, "tsbSplit");
            this.tsbSplit.Name = "tsbSplit";
            this.tsbSplit.Click += new System.EventHandler(this.tsbSplit_Click);
            // 
            // tss2
            // 
            this.tss2.Name = "tss2";
            resources.ApplyResources(this.tss2, "tss2");
            // 
            // tsbStart
            // 
            resources.ApplyResources(this.tsbStart, "tsbStart");
            this.tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStart.Name = "tsbStart";
            this.tsbStart.Click += new System.EventHandler(this.tsbStart_Click);
            // 
            // tsbStop
            // 
            resources.ApplyResources(this.tsbStop, "tsbStop");
            this.tsbStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStop.Name = "tsbStop";
            this.tsbStop.Click += new System.EventHandler(this.tsbStop_Click);
            // 
            // tss3
            // 
            this.tss3.Name = "tss3";
            resources.ApplyResources(this.tss3, "tss3");
            // 
            // tsbOptions
            // 
            this.tsbOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbOptions, "tsbOptions");
            this.tsbOptions.Name = "tsbOptions";
            this.tsbOptions.Click += new System.EventHandler(this.tsbOptions_Click);
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslCurrent,
            this.tspbCurrent,
            this.tsslRemainingCurrent,
            this.tsslTotal,
            this.tspbTotal,
            this.tsslRemainingTotal});
            resources.ApplyResources(this.ssMain, "ssMain");
            this.ssMain.Name = "ssMain";
            // 
            // tsslCurrent
            // 
            this.tsslCurrent.Name = "tsslCurrent";
            resources.ApplyResources(this.tsslCurrent, "tsslCurrent");
            // 
            // tspbCurrent
            // 
            this.tspbCurrent.Name = "tspbCurrent";
            resources.ApplyResources(this.tspbCurrent, "tspbCurrent");
            // 
            // tsslRemainingCurrent
            // 
            this.tsslRemainingCurrent.Name = "tsslRemainingCurrent";
            resources.ApplyResources(this.tsslRemainingCurrent, "tsslRemainingCurrent");
            // 
            // tsslTotal
            // 
            this.tsslTotal.Name = "tsslTotal";
            resources.ApplyResources(this.tsslTotal, "tsslTotal");
            // 
            // tspbTotal
            // 
            this.tspbTotal.Name = "tspbTotal";
            resources.ApplyResources(this.tspbTotal, "tspbTotal");
            // 
            // tsslRemainingTotal
            // 
            this.tsslRemainingTotal.Name = "tsslRemainingTotal";
            resources.ApplyResources(this.tsslRemainingTotal, "tsslRemainingTotal");
            // 
            // dgvMain
            // 
            this.dgvMain.AllowDrop = true;
            this.dgvMain.AllowUserToAddRows = false;
            this.dgvMain.AllowUserToDeleteRows = false;
            this.dgvMain.AutoGenerateColumns = false;
            this.dgvMain.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMain.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvtbcFilename,
            this.dgvtbcResolution,
            this.dgvtbcLength,
            this.dgvtbcStart,
            this.dgvtbcEnd,
            this.dgvcbbcMode,
            this.dgvckbcDoubleSize});
            this.dgvMain.DataSource = this.bsConversionTask;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMain.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dgvMain, "dgvMain");
            this.dgvMain.Name = "dgvMain";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMain.RowHeadersVisible = false;
            this.dgvMain.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvMain_CellFormatting);
            this.dgvMain.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgvMain_CellParsing);
            this.dgvMain.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvMain_DataError);
            this.dgvMain.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvMain_CurrentCellDirtyStateChanged);
            this.dgvMain.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvMain_EditingControlShowing);
            this.dgvMain.SelectionChanged += new System.EventHandler(this.dgvMain_SelectionChanged);
            this.dgvMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvMain_DragDrop);
            this.dgvMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvMain_DragEnter);
            // 
            // dgvtbcStart
            // 
            this.dgvtbcStart.DataPropertyName = "Start";
            resources.ApplyResources(this.dgvtbcStart, "dgvtbcStart");
            this.dgvtbcStart.Name = "dgvtbcStart";
            // 
            // dgvckbcDoubleSize
            // 
            this.dgvckbcDoubleSize.DataPropertyName = "DoubleSize";
            resources.ApplyResources(this.dgvckbcDoubleSize, "dgvckbcDoubleSize");
            this.dgvckbcDoubleSize.Name = "dgvckbcDoubleSize";
            // 
            // ofdAdd
            // 
            resources.ApplyResources(this.ofdAdd, "ofdAdd");
            this.ofdAdd.Multiselect = true;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Enabled = true;
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // dgvtbcFilename
            // 
            this.dgvtbcFilename.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvtbcFilename.DataPropertyName = "Filename";
            resources.ApplyResources(this.dgvtbcFilename, "dgvtbcFilename");
            this.dgvtbcFilename.Name = "dgvtbcFilename";
            this.dgvtbcFilename.ReadOnly = true;
            // 
            // dgvtbcResolution
            // 
            this.dgvtbcResolution.DataPropertyName = "Resolution";
            resources.ApplyResources(this.dgvtbcResolution, "dgvtbcResolution");
            this.dgvtbcResolution.Name = "dgvtbcResolution";
            this.dgvtbcResolution.ReadOnly = true;
            // 
            // dgvtbcLength
            // 
            this.dgvtbcLength.DataPropertyName = "Length";
            resources.ApplyResources(this.dgvtbcLength, "dgvtbcLength");
            this.dgvtbcLength.Name = "dgvtbcLength";
            this.dgvtbcLength.ReadOnly = true;
            // 
            // dgvtbcEnd
            // 
            this.dgvtbcEnd.DataPropertyName = "End";
            resources.ApplyResources(this.dgvtbcEnd, "dgvtbcEnd");
            this.dgvtbcEnd.Name = "dgvtbcEnd";
            // 
            // dgvcbbcMode
            // 
            this.dgvcbbcMode.DataPropertyName = "Mode";
            resources.ApplyResources(this.dgvcbbcMode, "dgvcbbcMode");
            this.dgvcbbcMode.Name = "dgvcbbcMode";
            this.dgvcbbcMode.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvcbbcMode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // bsConversionTask
            // 
            this.bsConversionTask.DataSource = typeof(ToVideoTask);
            // 
            // tsbHelp
            // 
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbHelp, "tsbHelp");
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
            // 
            // ToN3DSPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvMain);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.tsMain);
            this.Name = "ToN3DSPage";
            this.Load += new System.EventHandler(this.ToN3DSPage_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsConversionTask)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbNew;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.ToolStripSeparator tss1;
        private System.Windows.Forms.ToolStripButton tsb3D;
        private System.Windows.Forms.ToolStripButton tsbSwitch;
        private System.Windows.Forms.ToolStripSeparator tss2;
        private System.Windows.Forms.ToolStripButton tsbStart;
        private System.Windows.Forms.ToolStripButton tsbStop;
        private System.Windows.Forms.ToolStripSeparator tss3;
        private System.Windows.Forms.ToolStripButton tsbOptions;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStripStatusLabel tsslCurrent;
        private System.Windows.Forms.ToolStripProgressBar tspbCurrent;
        private System.Windows.Forms.ToolStripStatusLabel tsslTotal;
        private System.Windows.Forms.ToolStripProgressBar tspbTotal;
        private System.Windows.Forms.DataGridView dgvMain;
        private System.Windows.Forms.BindingSource bsConversionTask;
        private System.Windows.Forms.ToolStripButton tsbSplit;
        private System.Windows.Forms.OpenFileDialog ofdAdd;
        private System.Windows.Forms.Timer tmrProgress;
        private System.Windows.Forms.ToolStripStatusLabel tsslRemainingCurrent;
        private System.Windows.Forms.ToolStripStatusLabel tsslRemainingTotal;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcFilename;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcResolution;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcLength;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvtbcEnd;
        private System.Windows.Forms.DataGridViewComboBoxColumn dgvcbbcMode;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgvckbcDoubleSize;
        private System.Windows.Forms.ToolStripButton tsbHelp;
    }
}
