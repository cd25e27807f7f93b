/*
 * Holds the user's conversion settings, with defaults set in the constructor, and stores them as
 * XML in the user's application-data folder. XmlSerializer builds an instance through the
 * parameterless constructor and then sets the values found in the file, so any setting missing
 * from the file keeps its default, including a freshly generated folder name and prefix.
 * LoadOptions returns defaults when the file is absent or unreadable, while SaveOptions overwrites
 * the file and lets errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace GalnoNor.N3DSCameraToolbox
{
    public class ToOptions
    {
        public enum TargetDirectoryMode
        {
            SDCard,
            Dictionary
        }

        public enum StretchMode
        {
            Fill,
            KeepAspect
        }

        /// <summary>
        /// Private, so it is not written to the XML; both generators draw from it.
        /// </summary>
        Random rand = new Random();

        /// <summary>
        /// Defaults to the user's Videos folder as target, aspect-keeping stretch, and an SD card
        /// drive left empty until one is set.
        /// </summary>
        public ToOptions()
        {
            CurrentTargetDirectoryMode = TargetDirectoryMode.Dictionary;

            SDCardDrive = string.Empty;
            SDCardFolder = GenerateFolder();
            TargetDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            Prefix = GeneratePrefix();
            CurrentStretchMode = StretchMode.KeepAspect;

            VideoQuality = 8;
            VideoFrameRate = 20;

            AudioChannel = 2;
            AudioBitRate = 64;
            AudioSampleRate = 48000;
        }

        /// <summary>
        /// Any failure, such as a missing file, invalid XML or a DTD refused by the reader
        /// settings, is swallowed, and the default instance built before the try is returned.
        /// </summary>
        public static ToOptions LoadOptions()
        {
            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalnoNor\\N3DS Camera Toolbox\\Options.xml");
            ToOptions result = new ToOptions();
            try
            {
                using (FileStream fileStream = new FileStream(filename, FileMode.Open))
                using (XmlReader reader = XmlReader.Create(fileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {

                    XmlSerializer xs = new XmlSerializer(typeof(ToOptions));
                    result = (ToOptions)xs.Deserialize(reader);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Creates the settings folder if needed; FileMode.Create replaces an existing file, and
        /// I/O or serialization errors propagate to the caller.
        /// </summary>
        public void SaveOptions()
        {
            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalnoNor\\N3DS Camera Toolbox\\Options.xml");
            if (!Directory.Exists(Path.GetDirectoryName(filename)))
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            using (FileStream fileStream = new FileStream(filename, FileMode.Create))
            {
                XmlSerializer xs = new XmlSerializer(typeof(ToOptions));
                xs.Serialize(fileStream, this);
            }
        }

        /// <summary>
        /// Three digits followed by five capital letters, for example "042KQZTB"; 48 is the
        /// character code of '0' and 65 that of 'A'.
        /// </summary>
        private string GenerateFolder()
        {
            char[] result = new char[8];
            for (int i = 0; i < 3; i++)
            {
                result[i] = (char)(48 + rand.Next(10));
            }
            for (int i = 3; i < 8; i++)
            {
                result[i] = (char)(65 + rand.Next(26));
            }
            return new string(result);
        }

        /// <summary>
        /// Three capital letters, for example "QJD".
        /// </summary>
        private string GeneratePrefix()
        {
            char[] result = new char[3];
            for (int i = 0; i < 3; i++)
            {
                result[i] = (char)(65 + rand.Next(26));
            }
            return new string(result);
        }

        public TargetDirectoryMode CurrentTargetDirectoryMode { get; set; }

        public string SDCardDrive { get; set; }

        public string SDCardFolder { get; set; }

        public string TargetDirectory { get; set; }

        public string Prefix { get; set; }

        public StretchMode CurrentStretchMode { get; set; }

        public int VideoQuality { get; set; }

        public float VideoFrameRate { get; set; }

        public int AudioChannel { get; set; }

        public int AudioBitRate { get; set; }

        public int AudioSampleRate { get; set; }
    }
}
