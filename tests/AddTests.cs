/*
 * Checks that adding a clip probes its size and length and sets the trim to the whole clip, and
 * that adding the same path a second time still leaves one task in the list.
 */
using System;
using System.Drawing;
using Xunit;

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    public class AddTests
    {
        [Fact]
        public void AddProbesTheClipAndSkipsAFileAlreadyListed()
        {
            string clip = Clips.Make("add.avi", 320, 180, 2);
            var manager = new ToTaskManager();

            manager.Add(new[] { clip });
            manager.Add(new[] { clip });

            ToVideoTask task = Assert.Single(manager.Tasks);
            Assert.Equal(new Size(320, 180), task.Resolution);
            Assert.Equal(2, Math.Round(task.Length.TotalSeconds, 1));
            Assert.Equal(TimeSpan.Zero, task.Start);
            Assert.Equal(task.Length, task.End);
        }
    }
}
