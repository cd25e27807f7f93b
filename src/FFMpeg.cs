/*
 * Drives an external ffmpeg executable as a child process to read a media file's duration and
 * stream layout, and to convert or cut files, by parsing its text output line by line. RunFFMpeg
 * is the single entry point: it allows one run at a time through the shared CurrentProcess, blocks
 * until the converter exits, and routes every output and error line to a handler. GetInfo pairs it
 * with GetInfoHandler, which fills the shared CurrentMediaInfo. The Convert and Split overloads
 * pair it with ConvertHandler, which logs each line and updates CurrentTime so another thread can
 * show progress. Kill stops the active run from outside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace GalnoNor.N3DSCameraToolbox
{
	public static class FFMpeg
    {
		/// <summary>
		/// File name only; ExecutablePath joins it to the running application's folder once, at
		/// type initialization, so changing Executable later does not change ExecutablePath.
		/// </summary>
		public static string Executable = "ffmpeg.exe";
		public static string ExecutablePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), Executable);
		/// <summary>
		/// Set only while a run is in progress; RunFFMpeg uses it as its busy flag, and Kill reads
		/// it to find what to stop.
		/// </summary>
		private static Process CurrentProcess = null;
        /// <summary>
        /// Target that GetInfoHandler fills; GetInfo replaces it with a fresh instance before each
        /// query.
        /// </summary>
        private static MediaInfo CurrentMediaInfo = null;
		/// <summary>
		/// Position last reported by the converter during a Convert or Split; each of those resets
		/// it to zero, and it is written from the output-reading threads.
		/// </summary>
		public static TimeSpan CurrentTime = TimeSpan.Zero;
		/// <summary>
		/// Every line ConvertHandler receives, across all runs; nothing here clears it.
		/// </summary>
		public static List<string> Log = new List<string>();

        /// <summary>
        /// Returns false at once when another run is active, when starting or waiting throws, or
        /// when the converter exits with a nonzero code, and true otherwise. The handler receives
        /// both standard output and standard error lines on reader threads, not on the caller's
        /// thread.
        /// </summary>
        public static bool RunFFMpeg(string argument, DataReceivedEventHandler handler)
        {
            bool failed = false;
            if (CurrentProcess != null)
            {
                return false;
            }
            Process process = CurrentProcess = new Process();
			try
            {
                CurrentProcess.StartInfo.FileName = ExecutablePath;
                CurrentProcess.StartInfo.Arguments = argument;
                CurrentProcess.StartInfo.UseShellExecute = false;
                CurrentProcess.StartInfo.RedirectStandardInput = true;
                CurrentProcess.OutputDataReceived += handler;
                CurrentProcess.StartInfo.RedirectStandardOutput = true;
                CurrentProcess.ErrorDataReceived += handler;
                CurrentProcess.StartInfo.RedirectStandardError = true;
                CurrentProcess.StartInfo.CreateNoWindow = true;

                CurrentProcess.Start();
                CurrentProcess.BeginOutputReadLine();
                CurrentProcess.BeginErrorReadLine();
                // The parameterless wait also waits for the asynchronous readers to reach end of
                // stream, so the handler has seen every line once this returns.
                CurrentProcess.WaitForExit();
				if (CurrentProcess.ExitCode != 0)
				{
					CurrentProcess = null;
					failed = true;
				}
				// A run that ended releases its process; a stopped one is left to the garbage
				// collector, as its output may still be arriving.
				process.Dispose();
            }
            catch
            {
                // A failure after Start may leave the converter running, so it is stopped before
                // failure is reported.
                if (CurrentProcess != null && !CurrentProcess.HasExited)
                    CurrentProcess.Kill();
                return false;
            }
            finally
            {
                // Cleared on every path out of the try, so a later call is not refused as busy.
                CurrentProcess = null;
            }
            return (!failed);
        }

        /// <summary>
        /// Returns null when no duration was parsed, which also covers a refused or failed launch,
        /// since the fresh MediaInfo then keeps its zero Length.
        /// </summary>
        public static MediaInfo GetInfo(string filename)
        {
            CurrentMediaInfo = new MediaInfo();
            // Given only an input, ffmpeg prints the stream listing and exits with an error for
            // lack of an output, so the return value is ignored and the parsed lines decide the
            // result.
            RunFFMpeg(string.Format("-i \"{0}\"", filename), GetInfoHandler);
            if (CurrentMediaInfo.Length == TimeSpan.Zero)
                return null;
            return CurrentMediaInfo;
        }

        /// <summary>
        /// Runs once per line of the listing; a line is read for at most one of duration, video
        /// stream or audio stream, checked in that order.
        /// </summary>
        private static void GetInfoHandler(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.Data))
                return;
            if (CurrentMediaInfo == null)
                return;
            if (e.Data.Contains("Duration:"))
            {
                // Skips the nine characters of "Duration:"; the value runs to the next comma, so a
                // line without a comma after it throws inside the handler. A length the converter
                // gives as "N/A" reads as zero, as if no duration was found.
                int start = e.Data.IndexOf("Duration:") + 9;
                int end = e.Data.IndexOf(",", start);
                string timespan = e.Data.Substring(start, end - start);
                TimeSpan length;
                TimeSpan.TryParse(timespan, out length);
                CurrentMediaInfo.Length = length;
            }
            else if ((e.Data.Contains("Stream #0:")) && (e.Data.Contains("Video:")) && (e.Data.IndexOf("Stream #0:") < e.Data.IndexOf("Video:")))
            {
                // Ten characters skip "Stream #0:" and land on the stream index, which is taken to
                // have at least one digit and runs while digits follow. For "Stream #0:1(und):
                // Video: ..." the loop stops at '(' and the index is 1.
                int start1 = e.Data.IndexOf("Stream #0:") + 10;
                int end1 = start1 + 1;
                while (char.IsDigit(e.Data, end1))
                {
                    end1++;
                }
                string videostream = e.Data.Substring(start1, end1 - start1);
                int ivideostream = int.Parse(videostream);
                // Splits the rest of the line after "Video:" at commas and looks for the first
                // field made of digits, an 'x' and more digits, which is the frame size.
                string[] fields = e.Data.Substring(e.Data.IndexOf("Video:") + 6).Split(',');
                foreach (string s in fields)
                {
                    string field = s.Trim();
                    if (field.Contains('x'))
                    {
                        int xIndex = field.IndexOf('x');
                        int widthStart = xIndex;
                        int heightEnd = xIndex;
                        for (int i = widthStart - 1; i >= 0; i--)
                        {
                            if (!char.IsDigit(field, i))
                                break;
                            widthStart--;
                        }
                        for (int i = heightEnd + 1; i < field.Length; i++)
                        {
                            if (!char.IsDigit(field, i))
                                break;
                            heightEnd++;
                        }
                        // Accepts the field only if its width digits start the field and both
                        // sides of the 'x' have at least one digit. "1280x720 [SAR 1:1]" passes,
                        // while a field like "avc1 / 0x31637661" fails because the digits before
                        // its 'x' start partway in.
                        if ((widthStart == 0) && (widthStart < xIndex) && (xIndex < heightEnd))
                        {
                            int width = int.Parse(field.Substring(widthStart, xIndex - widthStart));
                            // heightEnd is the index of the last height digit, so heightEnd -
                            // xIndex is the digit count: for "1280x720", xIndex = 4 and
                            // heightEnd = 7, which reads three characters, "720".
                            int height = int.Parse(field.Substring(xIndex + 1, heightEnd - xIndex));
                            if ((width > 0) && (height > 0))
                            {
                                // Keeps the streams of largest area: the first sized stream sets
                                // Resolution, a larger one replaces it and restarts Videos, an
                                // equal size adds its index, and a smaller one is ignored. Streams
                                // 0 at 640x480, 1 at 1280x720 and 2 at 1280x720 leave 1280x720
                                // with Videos [1, 2].
                                if (CurrentMediaInfo.Resolution == Size.Empty)
                                {
                                    CurrentMediaInfo.Resolution = new Size(width, height);
                                    CurrentMediaInfo.Videos.Add(ivideostream);
                                    return;
                                }
                                else if (CurrentMediaInfo.Resolution.Width * CurrentMediaInfo.Resolution.Height < width * height)
                                {
                                    CurrentMediaInfo.Resolution = new Size(width, height);
                                    CurrentMediaInfo.Videos.Clear();
                                    CurrentMediaInfo.Videos.Add(ivideostream);
                                    return;
                                }
                                else if ((CurrentMediaInfo.Resolution.Width == width) && (CurrentMediaInfo.Resolution.Height == height))
                                {
                                    CurrentMediaInfo.Videos.Add(ivideostream);
                                    return;
                                }
                                return;
                            }
                        }
                    }
                }
            }
            else if ((e.Data.Contains("Stream #0:")) && (e.Data.Contains("Audio:")) && (e.Data.IndexOf("Stream #0:") < e.Data.IndexOf("Audio:")))
            {
                // Reads the stream index the same way as for video.
                int start1 = e.Data.IndexOf("Stream #0:") + 10;
                int end1 = start1 + 1;
                while (char.IsDigit(e.Data, end1))
                {
                    end1++;
                }
                string audiostream = e.Data.Substring(start1, end1 - start1);
                int iaudiostream = int.Parse(audiostream);
                // Only the first audio stream listed is kept; -1 means none has been seen yet.
                if (CurrentMediaInfo.Audio == -1)
                {
                    CurrentMediaInfo.Audio = iaudiostream;
                    return;
                }
            }
        }

		/// <summary>
		/// The picture is scaled to the region size first in the filter chain and then padded onto
		/// the full resolution at the region's offset; the other overloads drop audio with -an or
		/// crop after scaling.
		/// </summary>
		public static bool Convert(string inputFilename, string outputFilename, Size resolution, Rectangle region, float frameRate, int quality, int channel, int audioBitRate, int sample, TimeSpan start, TimeSpan length)
        {
            // Resets progress so a caller polling CurrentTime does not see the previous run's
            // position.
            CurrentTime = TimeSpan.Zero;
            // The invariant culture keeps the frame rate's decimal point a period. With resolution
            // 400x240 and a 300x240 region at (50, 0), the picture becomes 300x240 and sits 50
            // pixels from the left with black on both sides. Start and length print as hh:mm:ss,
            // so 1.5 seconds prints as 00:00:01, and -ss after -i makes the converter decode and
            // discard input up to start.
            return RunFFMpeg(string.Format(CultureInfo.InvariantCulture, "-y -i \"{0}\" -aspect 2:1 -r {3} -vcodec mjpeg -qscale {4} -vf scale={1}:{2},pad={5}:{6}:{7}:{8}:black -acodec adpcm_ima_wav -ac {9} -b:a {10}k -ar {11} -ss {12:hh\\:mm\\:ss} -t {13:hh\\:mm\\:ss} \"{14}\"",
                inputFilename, region.Width, region.Height, frameRate, quality, resolution.Width, resolution.Height, region.Left, region.Top, channel, audioBitRate, sample, start, length, outputFilename),
                ConvertHandler);
        }

        /// <summary>
        /// Same picture as the overload above, with audio removed by -an.
        /// </summary>
        public static bool Convert(string inputFilename, string outputFilename, Size resolution, Rectangle region, float frameRate, int quality, TimeSpan start, TimeSpan length)
        {
            CurrentTime = TimeSpan.Zero;
            return RunFFMpeg(string.Format(CultureInfo.InvariantCulture, "-y -i \"{0}\" -aspect 2:1 -r {3} -vcodec mjpeg -qscale {4} -vf scale={1}:{2},pad={5}:{6}:{7}:{8}:black -an -ss {9:hh\\:mm\\:ss} -t {10:hh\\:mm\\:ss} \"{11}\"",
                inputFilename, region.Width, region.Height, frameRate, quality, resolution.Width, resolution.Height, region.Left, region.Top, start, length, outputFilename),
                ConvertHandler);
        }

        /// <summary>
        /// Scales the source to the region size, cuts the crop rectangle out of that scaled
        /// picture, then pads the result onto the full resolution at the region's offset, so crop
        /// offsets are in scaled pixels, not source pixels.
        /// </summary>
        public static bool Convert(string inputFilename, string outputFilename, Size resolution, Rectangle crop, Rectangle region, float frameRate, int quality, int channel, int audioBitRate, int sample, TimeSpan start, TimeSpan length)
        {
            CurrentTime = TimeSpan.Zero;
            return RunFFMpeg(string.Format(CultureInfo.InvariantCulture, "-y -i \"{0}\" -aspect 2:1 -r {3} -vcodec mjpeg -qscale {4} -vf scale={1}:{2},crop={5}:{6}:{7}:{8},pad={9}:{10}:{11}:{12}:black -acodec adpcm_ima_wav -ac {13} -b:a {14}k -ar {15} -ss {16:hh\\:mm\\:ss} -t {17:hh\\:mm\\:ss} \"{18}\"",
                inputFilename, region.Width, region.Height, frameRate, quality, crop.Width, crop.Height, crop.Left, crop.Top, resolution.Width, resolution.Height, region.Left, region.Top, channel, audioBitRate, sample, start, length, outputFilename),
                ConvertHandler);
        }

        /// <summary>
        /// Scale, crop and pad as in the overload above, without audio.
        /// </summary>
        public static bool Convert(string inputFilename, string outputFilename, Size resolution, Rectangle crop, Rectangle region, float frameRate, int quality, TimeSpan start, TimeSpan length)
        {
            CurrentTime = TimeSpan.Zero;
            return RunFFMpeg(string.Format(CultureInfo.InvariantCulture, "-y -i \"{0}\" -aspect 2:1 -r {3} -vcodec mjpeg -qscale {4} -vf scale={1}:{2},crop={5}:{6}:{7}:{8},pad={9}:{10}:{11}:{12}:black -an -ss {13:hh\\:mm\\:ss} -t {14:hh\\:mm\\:ss} \"{15}\"",
                inputFilename, region.Width, region.Height, frameRate, quality, crop.Width, crop.Height, crop.Left, crop.Top, resolution.Width, resolution.Height, region.Left, region.Top, start, length, outputFilename),
                ConvertHandler);
        }

        /// <summary>
        /// Copies the video stream unchanged and re-encodes the audio to IMA ADPCM; only integers
        /// and times are formatted, so no culture is passed.
        /// </summary>
        public static bool Split(string inputFilename, string outputFilename, TimeSpan start, TimeSpan length, int audioBitRate)
        {
            CurrentTime = TimeSpan.Zero;
            return RunFFMpeg(string.Format("-y -i \"{0}\" -vcodec copy -acodec adpcm_ima_wav -b:a {1}k -ss {2:hh\\:mm\\:ss} -t {3:hh\\:mm\\:ss} \"{4}\"",
                inputFilename, audioBitRate, start, length, outputFilename),
                ConvertHandler);
        }

        /// <summary>
        /// The maps put streams 0 and 1 of the first input and stream 0 of the second into the
        /// output, in that order; other streams of either input are left out.
        /// </summary>
        public static bool Split(string inputFilename1, string inputFilename2, string outputFilename, TimeSpan start, TimeSpan length, int audioBitRate)
        {
            CurrentTime = TimeSpan.Zero;
            return RunFFMpeg(string.Format("-y -i \"{0}\" -i \"{1}\" -vcodec copy -acodec adpcm_ima_wav -b:a {2}k -vcodec copy -map 0:0 -map 0:1 -map 1:0 -ss {3:hh\\:mm\\:ss} -t {4:hh\\:mm\\:ss} \"{5}\"",
                inputFilename1, inputFilename2, audioBitRate, start, length, outputFilename),
                ConvertHandler);
        }

        private static void ConvertHandler(object sender, DataReceivedEventArgs e)
		{
			// Every line is logged, including null, which arrives when the stream closes. Output and
			// error arrive on two threads, so each line is added under the log's lock.
			lock (Log)
				Log.Add(e.Data);
			if (string.IsNullOrWhiteSpace(e.Data))
				return;
			// Progress lines carry "time=" followed by the position up to the next space:
			// "time=00:01:02.50 bitrate=..." sets CurrentTime to 1 minute 2.5 seconds.
			if ((e.Data.Contains("frame=")) && (e.Data.Contains("time=")))
			{
				int start = e.Data.IndexOf("time=") + 5;
				int end = e.Data.IndexOf(" ", start);
				string timespan = e.Data.Substring(start, end - start);
				CurrentTime = TimeSpan.Parse(timespan);
			}
		}

		/// <summary>
		/// Stops the running converter, if there is one; RunFFMpeg's wait then returns, and the run
		/// normally reports false because the killed process exits with a nonzero code.
		/// </summary>
		public static void Kill()
		{
			// The run may end and clear or release its process between the check and the kill.
			Process process = CurrentProcess;
			try
			{
				if (process != null && !process.HasExited)
					process.Kill();
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// Result of GetInfo: Resolution stays Size.Empty and Videos stays empty when no sized
		/// video stream was seen, a zero Length means no duration was found, and Audio is -1 when
		/// no audio stream was seen.
		/// </summary>
		public class MediaInfo
		{
			public Size Resolution { get; set; }
			public TimeSpan Length { get; set; }
			/// <summary>
			/// Indexes of the video streams that share the largest Resolution; only this class or a
			/// subclass can replace the list.
			/// </summary>
			public List<int> Videos { get; protected set; }
			public int Audio { get; set; }

			public MediaInfo()
			{
				this.Videos = new List<int>();
                this.Audio = -1;
			}
        }
    }
}
