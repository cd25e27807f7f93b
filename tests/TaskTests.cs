/*
 * Checks ToVideoTask's own rules on sample clips. Trim points are clamped to the clip, and Start
 * never moves past End. Mode changes never enter or leave Combine, and DoubleSize holds only with
 * the two 3D layouts. SwitchLeftRight swaps the files of a combined task and sets Switch on a
 * layout. Split gives back the two tasks in order, each with its own length.
 */
using System;
using Xunit;

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    public class TaskTests
    {
        [Fact]
        public void TrimIsClampedToTheClipAndStartNeverCrossesEnd()
        {
            var task = new ToVideoTask(Clips.Make("left.avi", 320, 240, 2));

            task.Start = TimeSpan.FromSeconds(-1);
            task.End = TimeSpan.FromSeconds(10);
            // A start below zero becomes zero, and an end past the clip becomes its length.
            Assert.Equal(TimeSpan.Zero, task.Start);
            Assert.Equal(task.Length, task.End);

            task.End = TimeSpan.FromSeconds(1);
            task.Start = TimeSpan.FromSeconds(1.5);
            // With End at 1 s, a start of 1.5 s would pass it, and Start comes out as zero.
            Assert.Equal(TimeSpan.Zero, task.Start);
            task.Start = TimeSpan.FromSeconds(0.5);
            task.End = TimeSpan.FromSeconds(0.2);
            // An end of 0.2 s before the start of 0.5 s leaves End at 1 s.
            Assert.Equal(TimeSpan.FromSeconds(0.5), task.Start);
            Assert.Equal(TimeSpan.FromSeconds(1), task.End);
        }

        [Fact]
        public void ModeNeitherEntersNorLeavesCombineAndDoubleSizeIsForTheTwoLayoutsOnly()
        {
            var task = new ToVideoTask(Clips.Make("left.avi", 320, 240, 2));
            task.DoubleSize = true;
            task.Mode = ToVideoTask.VideoMode.Combine;
            // On a Non3D task DoubleSize ends false, and Combine cannot be set as a mode directly.
            Assert.False(task.DoubleSize);
            Assert.Equal(ToVideoTask.VideoMode.Non3D, task.Mode);

            task.Mode = ToVideoTask.VideoMode.TopBottom;
            task.DoubleSize = true;
            Assert.True(task.DoubleSize);
            task.Mode = ToVideoTask.VideoMode.Non3D;
            // DoubleSize holds in TopBottom and is cleared by going back to Non3D.
            Assert.False(task.DoubleSize);

            task.Combine(new ToVideoTask(Clips.Make("right.avi", 320, 240, 3)));
            task.Mode = ToVideoTask.VideoMode.LeftRight;
            // Once combined, the task keeps the Combine mode when a layout mode is set.
            Assert.Equal(ToVideoTask.VideoMode.Combine, task.Mode);
        }

        [Fact]
        public void SwitchSwapsTheEyesOfALayoutAndTheFilesOfACombinedTask()
        {
            string left = Clips.Make("left.avi", 320, 240, 2), right = Clips.Make("right.avi", 320, 240, 3);
            var manager = new ToTaskManager();
            manager.Add(new[] { left, right, Clips.Make("sbs.avi", 1280, 480, 2) });
            manager.Combine(manager.Tasks[0], manager.Tasks[1]);
            // After combining, index 1 is the side-by-side clip.
            manager.Tasks[1].Mode = ToVideoTask.VideoMode.LeftRight;

            manager.Tasks[0].SwitchLeftRight();
            manager.Tasks[1].SwitchLeftRight();

            Assert.Equal(right, manager.Tasks[0].Filename1);
            Assert.Equal(left, manager.Tasks[0].Filename2);
            Assert.True(manager.Tasks[1].Switch);
        }

        [Fact]
        public void SplitTurnsACombinedTaskBackIntoTwoWithTheirOwnLengths()
        {
            string right = Clips.Make("right.avi", 320, 240, 3), left = Clips.Make("left.avi", 320, 240, 2);
            var manager = new ToTaskManager();
            manager.Add(new[] { right, left });
            manager.Combine(manager.Tasks[0], manager.Tasks[1]);
            // The combined task is 2 s long, the shorter of the 3 s and 2 s clips.
            Assert.Equal(2, Math.Round(manager.Tasks[0].Length.TotalSeconds, 1));

            manager.Split(manager.Tasks[0]);

            Assert.Equal(2, manager.Tasks.Count);
            Assert.Equal(new[] { right, left }, new[] { manager.Tasks[0].Filename, manager.Tasks[1].Filename });
            Assert.Equal(ToVideoTask.VideoMode.Non3D, manager.Tasks[0].Mode);
            // After the split the first task is Non3D again and has the right clip's full 3 s.
            Assert.Equal(3, Math.Round(manager.Tasks[0].Length.TotalSeconds, 1));
        }
    }
}
