/*
 * Runs whole conversions through the task manager and checks the written parts with ffprobe and
 * ffmpeg. Manager builds a manager aimed at a new folder under the clip folder. Convert starts it,
 * reads and closes every message box the run raises, and returns once TaskFinished fires. Streams
 * reads back the codec and size of each stream in a part. The facts cover the 2D output format,
 * part numbering across runs, stretch modes, a source that vanished, the three 3D modes and
 * cutting a long clip in two.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    public class ConvertTests
    {
        /// <summary>A manager whose options point at a new, empty target folder.</summary>
        internal static ToTaskManager Manager(params string[] clips)
        {
            var manager = new ToTaskManager();
            manager.Options.CurrentTargetDirectoryMode = ToOptions.TargetDirectoryMode.Dictionary;
            // A fresh GUID folder for each manager means no earlier parts are there, so the first
            // part of each test is TST_0001.avi.
            manager.Options.TargetDirectory = Path.Combine(Clips.Folder, Guid.NewGuid().ToString("N"));
            // The part names the tests assert on, TST_0001.avi and so on, are built from this
            // prefix.
            manager.Options.Prefix = "TST";
            manager.Add(clips);
            return manager;
        }

        /// <summary>
        /// Runs the conversion to its end and returns the texts of the message boxes it showed,
        /// closing each; one that hangs is stopped.
        /// </summary>
        internal static List<string> Convert(ToTaskManager manager)
        {
            var messages = new List<string>();
            using (var finished = new ManualResetEventSlim())
            {
                // The event is polled every 100 ms rather than waited on, so message boxes raised
                // by the run can be read and closed in between; two minutes is the cap.
                manager.TaskFinished += delegate { finished.Set(); };
                manager.Start();
                Stopwatch watch = Stopwatch.StartNew();
                while (!finished.Wait(100) && watch.Elapsed < TimeSpan.FromMinutes(2))
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => PageTests.IsMessageBox(f) && f.Visible);
                    if (box == null)
                        continue;
                    messages.Add(PageTests.Message(box));
                    // Close goes through Invoke so that it runs on the thread that owns the box.
                    box.Invoke(new Action(box.Close));
                }
                // If the cap was reached, Stop ends the conversion before the assertion fails, so
                // a hung run is not left going.
                if (!finished.IsSet)
                    manager.Stop();
                Assert.True(finished.IsSet, "conversion hung: " + string.Join("\n", messages));
            }
            return messages;
        }

        /// <summary>ffprobe's codec and size of each stream, one line each.</summary>
        internal static string[] Streams(string filename)
        {
            // With csv=p=0 each stream prints as bare comma-separated values with no section name,
            // e.g. "mjpeg,400,240" for a video stream and "adpcm_ima_wav" for audio, one per line.
            return Clips.Run("ffprobe", string.Format("-v error -show_entries stream=codec_name,width,height -of csv=p=0 \"{0}\"", filename))
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void TwoDGivesOneFittedMjpegStreamWithImaAdpcmAudioNumberedAfterTheFilesThere()
        {
            ToTaskManager manager = Manager(Clips.Make("c640.avi", 640, 480, 2));

            Assert.Empty(Convert(manager));
            // The second run over the same folder must write TST_0002.avi next to the 0001 that is
            // already there.
            Assert.Empty(Convert(manager));

            string first = Path.Combine(manager.Options.TargetDirectory, "TST_0001.avi");
            // A 640x480 source becomes one 400x240 MJPEG stream followed by IMA ADPCM audio.
            Assert.Equal(new[] { "mjpeg,400,240", "adpcm_ima_wav" }, Streams(first));
            Assert.True(File.Exists(Path.Combine(manager.Options.TargetDirectory, "TST_0002.avi")));
        }

        /// <summary>The mean brightness of the first frame at x = 24 to 36, inside the bar that pillarboxes a 4:3 picture.</summary>
        static double BarBrightness(ToTaskManager manager)
        {
            string part = Path.Combine(manager.Options.TargetDirectory, "TST_0001.avi"), strip = part + ".pgm";
            // crop=12:240:24:0 takes a strip 12 pixels wide and 240 high starting at x = 24 from
            // the first frame, written as an 8-bit grey PGM.
            Clips.Run("ffmpeg", string.Format("-v error -i \"{0}\" -vf crop=12:240:24:0 -frames:v 1 -pix_fmt gray \"{1}\"", part, strip));
            byte[] pixels = File.ReadAllBytes(strip);
            // The pixels are the last 12 * 240 = 2880 bytes, so skipping to them steps over the
            // PGM header whatever its length.
            return pixels.Skip(pixels.Length - 12 * 240).Average(b => b);
        }

        [Fact]
        public void FillStretchesTheClipOverTheFrameWhereKeepAspectLeavesBlackBars()
        {
            ToTaskManager fill = Manager(Clips.Make("c640.avi", 640, 480, 2)), keep = Manager(Clips.Make("c640.avi", 640, 480, 2));
            fill.Options.CurrentStretchMode = ToOptions.StretchMode.Fill;
            keep.Options.CurrentStretchMode = ToOptions.StretchMode.KeepAspect;

            Assert.Empty(Convert(fill));
            Assert.Empty(Convert(keep));

            // A 4:3 picture kept at 240 high is 320 wide, leaving (400 - 320) / 2 = 40 pixels of
            // bar on each side, so x = 24 to 36 lies in the left bar. Fill must put picture there
            // (mean 40 or more), keep aspect near black (20 or less).
            Assert.InRange(BarBrightness(fill), 40, 255);
            Assert.InRange(BarBrightness(keep), 0, 20);
        }

        [Fact]
        public void AFailedConversionShowsFFMpegsLastLineAndWritesNoPart()
        {
            string clip = Path.Combine(Clips.Folder, "gone.avi");
            // The copy exists while it is added, so probing succeeds, and is deleted before the
            // run, so ffmpeg fails when opening it.
            File.Copy(Clips.Make("left.avi", 320, 240, 2), clip, true);
            ToTaskManager manager = Manager(clip);
            File.Delete(clip);

            List<string> messages = Convert(manager);

            // Exactly one box is expected: the resource format filled with ffmpeg's last log line,
            // the path followed by ": No such file or directory".
            Assert.Equal(new[] { string.Format(PageTests.Resource("ToVideoTask_FFMpegFailedString"), clip + ": No such file or directory") }, messages);
            // GetFiles throws on a missing folder, so this also requires the target folder to
            // exist after the failed run, with no part in it.
            Assert.Empty(Directory.GetFiles(manager.Options.TargetDirectory));
        }

        [Fact]
        public void EveryThreeDModeGivesTwoVideoStreams()
        {
            ToTaskManager manager = Manager(Clips.Make("sbs.avi", 1280, 480, 2), Clips.Make("tb.avi", 640, 960, 2),
                Clips.Make("c640.avi", 640, 480, 2), Clips.Make("left.avi", 320, 240, 2));
            // Side by side on a 1280x480 clip, top and bottom on 640x960, and the last two clips
            // combined into one task, so four files give three parts.
            manager.Tasks[0].Mode = ToVideoTask.VideoMode.LeftRight;
            manager.Tasks[1].Mode = ToVideoTask.VideoMode.TopBottom;
            manager.Combine(manager.Tasks[2], manager.Tasks[3]);

            Assert.Empty(Convert(manager));

            foreach (string part in new[] { "TST_0001.avi", "TST_0002.avi", "TST_0003.avi" })
                Assert.Equal(new[] { "mjpeg,400,240", "adpcm_ima_wav", "mjpeg,400,240" }, Streams(Path.Combine(manager.Options.TargetDirectory, part)));
        }

        [Fact]
        public void AClipLongerThanNineFiftyNineIsCutIntoTwoParts()
        {
            // At 605 seconds the clip runs past 9:59, which is 599 seconds.
            ToTaskManager manager = Manager(Clips.Make("long.avi", 32, 24, 605, 1));
            manager.Options.VideoFrameRate = 1;

            Assert.Empty(Convert(manager));

            Assert.Equal(new[] { "TST_0001.avi", "TST_0002.avi" }, Directory.GetFiles(manager.Options.TargetDirectory).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
