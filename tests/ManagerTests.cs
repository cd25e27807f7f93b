/*
 * Exercises the task manager's list operations and its behaviour around a running conversion.
 * Remove and New are checked on an idle list. Stop must end ffmpeg and the conversion thread and
 * write the log, while New, Remove and Combine called during the run leave the list as it was. The
 * SD card target mode must copy each part into the card's DCIM folder and delete its temp copy, or
 * keep every part in the temp folder and show one message per part when the card folder is gone.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    public class ManagerTests
    {
        [Fact]
        public void RemoveTakesOutATaskAndNewEmptiesTheList()
        {
            var manager = new ToTaskManager();
            manager.Add(new[] { Clips.Make("left.avi", 320, 240, 2), Clips.Make("right.avi", 320, 240, 3) });

            manager.Remove(manager.Tasks[0]);
            Assert.Equal(Clips.Make("right.avi", 320, 240, 3), Assert.Single(manager.Tasks).Filename);
            manager.New();
            Assert.Empty(manager.Tasks);
        }

        [Fact]
        public void StopEndsFFMpegAndTheThreadWhileNewRemoveAnd3DWaitForTheEnd()
        {
            ToTaskManager manager = ConvertTests.Manager(Clips.Make("long.avi", 32, 24, 605, 1), Clips.Make("left.avi", 320, 240, 2));
            // At 30 frames per second the 605-second clip keeps ffmpeg busy long enough to be seen
            // running.
            manager.Options.VideoFrameRate = 30;
            int[] converters = null;
            manager.Start();
            // The ids of the ffmpeg processes running at that moment are recorded, so the final
            // check waits only on those and ignores any others.
            Assert.True(SpinWait.SpinUntil(() => manager.IsConverting && (converters = Process.GetProcessesByName("ffmpeg").Select(p => p.Id).ToArray()).Length > 0, TimeSpan.FromSeconds(30)));
            // The private ConvertThread field is read by reflection so the thread can be joined
            // after Stop.
            var thread = (Thread)typeof(ToTaskManager).GetField("ConvertThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);

            manager.New();
            manager.Remove(manager.Tasks[0]);
            manager.Combine(manager.Tasks[0], manager.Tasks[1]);
            // New, Remove and Combine during the run all leave both tasks in the list.
            Assert.Equal(2, manager.Tasks.Count);
            // The options were never saved, so the log's folder is missing.
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // The log's path is taken from this variable, and the assertion after Stop looks for
            // FFMpeg.log under the new folder; it is set only around Stop and restored right
            // after.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Clips.Folder, "config"));
            manager.Stop();

            Assert.False(manager.IsConverting);
            // The thread must be finished within ten seconds of Stop returning.
            Assert.True(thread.Join(TimeSpan.FromSeconds(10)));
            Assert.True(File.Exists(Path.Combine(Clips.Folder, "config", @"GalnoNor\N3DS Camera Toolbox\FFMpeg.log")));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Assert.True(SpinWait.SpinUntil(() => !Process.GetProcessesByName("ffmpeg").Any(p => converters.Contains(p.Id)), TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void SDCardModeCopiesThePartToTheCardFolderAndDeletesTheTempCopyOrKeepsEveryPartWhenTheCardIsGone()
        {
            string working = Environment.CurrentDirectory;
            // Relative paths, including the card path below, resolve against the clip folder while
            // the test runs; the finally block restores the working directory.
            Environment.CurrentDirectory = Clips.Folder;
            // Made of the drive T, DCIM and the SDCardFolder 100TESTS set below.
            string card = "T:\\DCIM\\100TESTS";
            // The two parts of the long clip that are expected to stay in the temp folder once the
            // card is gone.
            string[] kept = { Path.Combine(Path.GetTempPath(), "TST_0002.avi"), Path.Combine(Path.GetTempPath(), "TST_0003.avi") };
            try
            {
                ToTaskManager manager = ConvertTests.Manager(Clips.Make("left.avi", 320, 240, 2));
                manager.Options.CurrentTargetDirectoryMode = ToOptions.TargetDirectoryMode.SDCard;
                manager.Options.SDCardDrive = "T";
                manager.Options.SDCardFolder = "100TESTS";

                Assert.Empty(ConvertTests.Convert(manager));

                Assert.Equal(new[] { "mjpeg,400,240", "adpcm_ima_wav" }, ConvertTests.Streams(Path.GetFullPath(Path.Combine(card, "TST_0001.avi"))));
                // After a successful copy the temp copy of the part is deleted.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "TST_0001.avi")));

                // The card goes while a clip of two parts is converted: a file stands where its folder was.
                manager.New();
                manager.Add(new[] { Clips.Make("long.avi", 32, 24, 605, 1) });
                manager.Options.VideoFrameRate = 1;
                // Once any ffmpeg process is seen, the card folder is deleted and a plain file is
                // written at its path, so neither part can be copied there.
                new Thread(() =>
                {
                    SpinWait.SpinUntil(() => Process.GetProcessesByName("ffmpeg").Any(), TimeSpan.FromSeconds(30));
                    Directory.Delete(card, true);
                    File.WriteAllText(card, "");
                }).Start();

                // One DirectoryNotFound box for each of the two parts shows the run goes on to the
                // second part after the first copy fails.
                Assert.Equal(new[] { PageTests.Resource("ToVideoTask_DirectoryNotFoundString"), PageTests.Resource("ToVideoTask_DirectoryNotFoundString") }, ConvertTests.Convert(manager));
                Assert.True(kept.All(File.Exists));
            }
            finally
            {
                // The card path may hold a folder or a file at this point, so both are removed.
                if (Directory.Exists(card))
                    Directory.Delete(card, true);
                File.Delete(card);
                foreach (string part in kept)
                    File.Delete(part);
                Environment.CurrentDirectory = working;
            }
        }
    }
}
