using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace GalnoNor.N3DSCameraToolbox
{
    /// <summary>
    /// Dialog for options setting
    /// </summary>
    public partial class OptionsDialog : Form
    {
        public OptionsDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Current target mode
        /// </summary>
        public ToOptions.TargetDirectoryMode CurrentTargetDirectoryMode
        {
            get
            {
                // The mode reads as SD card whenever the directory button is unchecked.
                if (rbDirectory.Checked) return ToOptions.TargetDirectoryMode.Dictionary;
                return ToOptions.TargetDirectoryMode.SDCard;
            }
            set
            {
                // Every value other than Dictionary selects the SD card button.
                if (value == ToOptions.TargetDirectoryMode.Dictionary) rbDirectory.Checked = true;
                else rbSD.Checked = true;
            }
        }
        /// <summary>
        /// SD card disk
        /// </summary>
        public string SDCardDrive
        {
            get
            {
                // Drive names from DriveInfo end in ":\", so the last two characters are cut, e.g.
                // "E:\" gives "E". With no selection this returns an empty string.
                if (cbbSD.SelectedItem != null) return (cbbSD.SelectedItem as string).Substring(0, (cbbSD.SelectedItem as string).Length - 2);
                else return string.Empty;
            }
            set
            {
                // The drive letter gets back the ":\" that the getter cut. Only a name already in
                // the list is selected; any other value is ignored and the current selection stays.
                if (cbbSD.Items.Contains(value + ":\\"))
                {
                    cbbSD.SelectedItem = value + ":\\";
                }
            }
        }
        /// <summary>
        /// Store folder
        /// </summary>
        public string SDCardFolder { get { return tbFolder.Text.ToUpper(); } set { tbFolder.Text = value.ToUpper(); } }
        /// <summary>
        /// Target directory
        /// </summary>
        public string TargetDirectory { get { return tbDirectory.Text; } set { tbDirectory.Text = value; } }
        /// <summary>
        /// File prefix
        /// </summary>
        public string Prefix { get { return tbPrefix.Text.ToUpper(); } set { tbPrefix.Text = value.ToUpper(); } }
        /// <summary>
        /// Stretch mode
        /// </summary>
        public ToOptions.StretchMode CurrentStretchMode
        {
            get
            {
                if (rbFill.Checked) return ToOptions.StretchMode.Fill;
                else return ToOptions.StretchMode.KeepAspect;
            }
            set
            {
                if (value == ToOptions.StretchMode.Fill) rbFill.Checked = true;
                else rbAspect.Checked = true;
            }
        }
        /// <summary>
        /// Video compression quality
        /// </summary>
        public int VideoQuality { get { return (int)nudQuality.Value; } set { nudQuality.Value = value; } }
        /// <summary>
        /// Video frame rate
        /// </summary>
        public float VideoFrameRate { get { return float.Parse((cbbRate.SelectedItem as string), CultureInfo.InvariantCulture); } set { cbbRate.SelectedItem = value.ToString("0.##", CultureInfo.InvariantCulture); } }
        /// <summary>
        /// Audio channel
        /// </summary>
        public int AudioChannel { get { if (rbMono.Checked) return 1; return 2; } set { if (value == 1) rbMono.Checked = true; else rbStereo.Checked = true; } }
        /// <summary>
        /// Audio bit rate
        /// </summary>
        public int AudioBitRate { get { return int.Parse((cbbBitrate.SelectedItem as string)); } set { cbbBitrate.SelectedItem = value.ToString(); } }
        /// <summary>
        /// Audio sample rate
        /// </summary>
        public int AudioSampleRate { get { return int.Parse((cbbSample.SelectedItem as string)); } set { cbbSample.SelectedItem = value.ToString(); } }

        /// <summary>
        /// Select a folder
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The browser opens at the current path. The text box is read-only, so the user can
            // change it only through this handler.
            fbdDirectory.SelectedPath = tbDirectory.Text;
            if (fbdDirectory.ShowDialog() == DialogResult.OK) tbDirectory.Text = fbdDirectory.SelectedPath;
        }
        /// <summary>
        /// When dialog load
        /// </summary>
        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            DriveInfo[] infos = DriveInfo.GetDrives();
            // Load runs when the dialog is first shown, so the drive list is rebuilt then and any
            // earlier selection is replaced.
            cbbSD.Items.Clear();
            foreach (var info in infos)
            {
                if (info.DriveType == DriveType.Removable) cbbSD.Items.Add(info.Name);
            }
            // With no removable drive nothing is selected, and SD card mode then fails validation.
            if (cbbSD.Items.Count > 0) cbbSD.SelectedIndex = 0;
        }
        /// <summary>
        /// Confirm
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only when the options are valid and stays open on a
            // mistake. The button sets no DialogResult of its own: Mono closes a dialog as soon
            // as one is set, and resetting it to None afterwards does not keep it open.
            DialogResult = ValidateOptions() ? DialogResult.OK : DialogResult.None;
        }
        /// <summary>
        /// The current selections are valid
        /// </summary>
        private bool ValidateOptions()
        {
            // The target directory must exist in both modes.
            if (!Directory.Exists(TargetDirectory))
            {
                MessageBox.Show(string.Format(Resource.OptionsDialog_DirectoryNotFoundExceptionString, TargetDirectory));
                return false;
            }
            if (CurrentTargetDirectoryMode == ToOptions.TargetDirectoryMode.SDCard &&
                SDCardDrive == string.Empty)
            {
                MessageBox.Show(Resource.OptionsDialog_SDCardNotFoundExceptionString);
                return false;
            }
            // The folder name must be three ASCII digits followed by five letters A to Z, e.g.
            // "101ABCDE". The length check comes first so the index loops stay in range. Lowercase
            // input passes because the property upper-cases it.
            if (SDCardFolder.Length != 8)
            {
                MessageBox.Show(Resource.OptionsDialog_SDCardFolderFomatExceptionString);
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (SDCardFolder[i] < '0' || SDCardFolder[i] > '9')
                {
                    MessageBox.Show(Resource.OptionsDialog_SDCardFolderFomatExceptionString);
                    return false;
                }
            }
            for (int i = 3; i < 8; i++)
            {
                if (SDCardFolder[i] < 'A' || SDCardFolder[i] > 'Z')
                {
                    MessageBox.Show(Resource.OptionsDialog_SDCardFolderFomatExceptionString);
                    return false;
                }
            }
            // The prefix must be exactly three letters A to Z, e.g. "ABC". It is also upper-cased
            // by its property.
            if (Prefix.Length != 3)
            {
                MessageBox.Show(Resource.OptionsDialog_PrefixFormatExceptionString);
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (Prefix[i] < 'A' || Prefix[i] > 'Z')
                {
                    MessageBox.Show(Resource.OptionsDialog_PrefixFormatExceptionString);
                    return false;
                }
            }
            return true;
        }
    }
}
