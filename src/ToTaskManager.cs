/*
 * Keeps an ordered list of video conversion tasks and turns them, on a background thread, into
 * numbered AVI pieces for a 400x240 frame. The pieces go either to a chosen folder or through the
 * temp folder onto an SD card's DCIM folder. List edits are ignored while IsConverting is true;
 * Start launches StartTask once, and Stop kills FFmpeg and aborts that thread. For each task,
 * StartTask runs one or two FFmpeg conversions into temporary files, then a split pass that cuts
 * pieces of at most 9:59. It updates private pass and time fields that CurrentProgress and
 * TotalProgress read, and raises TaskFinished at the end of a run, including each early exit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GalnoNor.N3DSCameraToolbox
{
	/// <summary>
	/// Its state is shared between two threads: the caller edits the list and reads progress, while
	/// the conversion thread writes the pass, time and flag fields.
	/// </summary>
	public class ToTaskManager
	{
		/// <summary>
		/// Options is loaded once here, but StartTask reads its properties again on each run, so
		/// changes made to that object before Start apply to the next run.
		/// </summary>
		public ToTaskManager()
		{
			Tasks = new List<ToVideoTask>();
			Options = ToOptions.LoadOptions();
		}

		/// <summary>
		/// Clears every task, but only when no conversion is running; otherwise the call does
		/// nothing.
		/// </summary>
		public void New()
		{
			if (!IsConverting)
			{
				Tasks.Clear();
			}
		}

		/// <summary>
		/// Appends each name that is not already in the list, with each new task built by the
		/// ToVideoTask constructor.
		/// </summary>
		public void Add(string[] filenames)
		{
			if (!IsConverting)
			{
				foreach (string filename in filenames)
				{
					// Duplicates are detected by an exact string match on Filename, so the same
					// file given twice in one call, or again later, is added only once.
					if (Tasks.FirstOrDefault(t => t.Filename == filename) == null)
					{
						try
						{
							ToVideoTask Task = new ToVideoTask(filename);

							Tasks.Add(Task);
						}
						catch (FormatException)
						{
							MessageBox.Show(Resource.ToVideoTask_FormatErrorString);

							// A file that fails to parse stops the whole batch: tasks already
							// added in this call stay, and the remaining names are not tried.
							break;
						}
					}
				}
			}
		}

		public void Remove(ToVideoTask task)
		{
			if (!IsConverting)
			{
				Tasks.Remove(task);
			}
		}

		/// <summary>
		/// Merges task2 into task1 and then drops task2 from the list, so the merged task keeps
		/// task1's position.
		/// </summary>
		public void Combine(ToVideoTask task1, ToVideoTask task2)
		{
			if (!IsConverting)
			{
				task1.Combine(task2);
				Tasks.Remove(task2);
			}
		}

		/// <summary>
		/// Only a Combine-mode task can be split; any FormatException from ToVideoTask.Split shows
		/// a message, and the list is left unchanged.
		/// </summary>
		public void Split(ToVideoTask task)
		{
			if (!IsConverting && task.Mode == ToVideoTask.VideoMode.Combine)
			{
				try
				{
					ToVideoTask NewTask = task.Split();
					int Index = Tasks.IndexOf(task);

					// The new task is placed right after its source, so the two parts keep
					// neighbouring output numbers.
					Tasks.Insert(Index + 1, NewTask);
				}
				catch (FormatException)
				{
					MessageBox.Show(Resource.ToVideoTask_FormatErrorString);
				}
			}
		}

		/// <summary>
		/// A second call while ConvertThread is set does nothing. IsConverting becomes true only
		/// once the new thread is running StartTask.
		/// </summary>
		public void Start()
		{
			if (ConvertThread == null)
			{
				ConvertThread = new Thread(StartTask);
				ConvertThread.Start();
			}
		}

		/// <summary>
		/// Raised on the conversion thread, so handlers that touch Windows Forms controls must
		/// marshal back to the UI thread.
		/// </summary>
		public event EventHandler TaskFinished;

		/// <summary>
		/// Runs on ConvertThread. It sums the total length, prepares the output folder, finds the
		/// next free index, checks that enough four-digit numbers remain, and then converts and
		/// splits each task in list order.
		/// </summary>
		protected void StartTask()
		{
			// Emptied first so that error messages and any crash log cover only this run.
			FFMpeg.Log.Clear();

			try
			{
				#region Varibles

				DirectoryInfo Directory;
				string preFilename;
				string copyFilename = null;

				IsConverting = true;
				// TotalStart holds the length already finished; with TotalLength it feeds
				// TotalProgress, so both restart at zero.
				TotalStart = new TimeSpan();
				TotalLength = new TimeSpan();
				ConvertingTask = null;

				#endregion

				#region Calculate Length

				// LeftRight, TopBottom and Combine tasks count twice because they need two
				// conversions. For example, a 2-minute Non3D task plus a 3-minute Combine task
				// gives 8 minutes.
				foreach (ToVideoTask Task in Tasks)
				{
					if (Task.Mode == ToVideoTask.VideoMode.Non3D)
					{
						TotalLength += Task.End - Task.Start;
					}
					else
					{
						TotalLength += (Task.End - Task.Start) + (Task.End - Task.Start);
					}
				}

				#endregion

				// Dictionary mode writes straight to TargetDirectory; the other mode writes to the
				// temp folder and copies each piece to the SD card.
				if (Options.CurrentTargetDirectoryMode == ToOptions.TargetDirectoryMode.Dictionary)
				{
					try
					{
						Directory = new DirectoryInfo(Options.TargetDirectory);
					}
					catch (System.Security.SecurityException)
					{
						MessageBox.Show(Resource.ToVideoTask_NoPermissionString);

						// Early-exit pattern: pass 3 makes CurrentProgress read 1, the flags and
						// thread are reset, and TaskFinished is raised here because the return
						// skips the call at the end of the method.
						CurrentPass = 3;
						IsConverting = false;
						ConvertThread = null;

						if (TaskFinished != null)
						{
							TaskFinished(this, EventArgs.Empty);
						}

						return;
					}

					if (!Directory.Exists)
					{
						try
						{
							Directory.Create();
						}
						catch (IOException)
						{
							MessageBox.Show(Resource.ToVideoTask_DirectoryNotFoundString);

							CurrentPass = 3;
							IsConverting = false;
							ConvertThread = null;

							if (TaskFinished != null)
							{
								TaskFinished(this, EventArgs.Empty);
							}

							return;
						}
					}

					// With TargetDirectory "D:\Out" and Prefix "ABC", this gives "D:\Out\ABC_",
					// and pieces become "D:\Out\ABC_0001.avi" and so on.
					preFilename = Path.Combine(Options.TargetDirectory, Options.Prefix + "_");
				}
				else
				{
					try
					{
						Directory = new DirectoryInfo(string.Format("{0}:\\DCIM\\{1}", Options.SDCardDrive, Options.SDCardFolder));
					}
					catch (System.Security.SecurityException)
					{
						MessageBox.Show(Resource.ToVideoTask_NoPermissionString);

						CurrentPass = 3;
						IsConverting = false;
						ConvertThread = null;

						if (TaskFinished != null)
						{
							TaskFinished(this, EventArgs.Empty);
						}

						return;
					}

					// In SD mode each piece is first written under the temp path; a non-null
					// copyFilename is what later tells the split loops to copy it to the card.
					preFilename = Path.Combine(Path.GetTempPath(), Options.Prefix + "_");
					copyFilename = Path.Combine(string.Format("{0}:\\DCIM\\{1}", Options.SDCardDrive, Options.SDCardFolder), Options.Prefix + "_");

					// The card folder is created before the index search, so GetFiles below reads
					// an existing directory.
					if (!CreateSDFolder())
					{
						CurrentPass = 3;
						IsConverting = false;
						ConvertThread = null;

						if (TaskFinished != null)
						{
							TaskFinished(this, EventArgs.Empty);
						}

						return;
					}
				}

				#region Find Index

				// Matches names of the form prefix, underscore, four characters and any extension.
				// Index ends one above the largest number found, or stays 1 if none is found.
				FileInfo[] Files = Directory.GetFiles(string.Format("{0}_????.*", Options.Prefix));
				int Index = 1;

				foreach (FileInfo Item in Files)
				{
					// Reads characters 4 to 7 of the name. For "ABC_0012.avi" that is "0012",
					// which raises Index to 13; text that is not a number is skipped.
					string Value = Item.Name.Substring(4, 4);
					int Number;

					if (int.TryParse(Value, out Number) && Number >= Index)
					{
						Index = Number + 1;
					}
				}

				#endregion

				#region Determine Parts

				// 9 minutes 59 seconds is 599 seconds, or 5,990,000,000 ticks; no output piece is
				// longer than this.
				long MaximumLength = new TimeSpan(0, 9, 59).Ticks;
				int Parts = 0;

				foreach (ToVideoTask Task in Tasks)
				{
					// Pieces per task are rounded up. A 25-minute task gives 25 / 9.983, about
					// 2.5, so 3 pieces.
					Parts += (int)Math.Ceiling((double)(Task.End - Task.Start).Ticks / MaximumLength);
				}

				// Names have four digits, so the last piece may be numbered at most 9999. Index
				// 9998 with 3 pieces reaches 10000 and is refused before any work starts.
				if (Index + Parts - 1 >= 10000)
				{
					MessageBox.Show(Resource.ToVideoTask_NoEnoughIndexString);

					CurrentPass = 3;
					IsConverting = false;
					ConvertThread = null;

					if (TaskFinished != null)
					{
						TaskFinished(this, EventArgs.Empty);
					}

					return;
				}

				#endregion

				#region Convert

				foreach (ToVideoTask Task in Tasks)
				{
					// A blank line separates tasks in the log, followed by one tab-separated
					// record of the task's inputs and the current settings.
					FFMpeg.Log.Add("");
					FFMpeg.Log.Add(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}", Task.Filename1, Task.Filename2, Task.Start, Task.End, Task.Mode, Task.Resolution, Options.CurrentStretchMode, Options.VideoFrameRate, Options.VideoQuality, Options.AudioBitRate, Options.AudioChannel, Options.AudioSampleRate));

					ConvertingTask = Task;
					// This value is 1 for DoubleSize tasks and 2 otherwise; only the LeftRight and
					// TopBottom aspect calculations use it.
					float Mainfold = Task.DoubleSize ? 1 : 2;
					// CurrentProgress divides FFmpeg's current time by this length, so it must be
					// set before the first conversion starts.
					CurrentLength = Task.End - Task.Start;

					switch (Task.Mode)
					{
						case ToVideoTask.VideoMode.Non3D:
						{
							#region Determine Rectangle
							
							Rectangle Target;

							// If the size is unknown or the mode is Fill, the whole 400x240 frame
							// is used. Otherwise the video is fitted inside it, keeping its aspect
							// ratio, and centred.
							if (Task.Resolution == Size.Empty || Options.CurrentStretchMode == ToOptions.StretchMode.Fill)
							{
								Target = new Rectangle(0, 0, 400, 240);
							}
							else
							{
								// Compares aspect ratios by cross-multiplying. For 1920x1080,
								// 460800 is greater than 432000, so the height is 400*1080/1920 =
								// 225, the top is (15/2 + 0.5) = 8, and the result is (0, 8, 400,
								// 225).
								if (Task.Resolution.Width * 240 > Task.Resolution.Height * 400)
								{
									float Value = 400f * Task.Resolution.Height / Task.Resolution.Width;

									Target = new Rectangle(0, (int)((240f - Value) / 2f + 0.5f), 400, (int)(Value + 0.5f));
								}
								else
								{
									float Value = 240f * Task.Resolution.Width / Task.Resolution.Height;

									Target = new Rectangle((int)((400f - Value) / 2 + 0.5f), 0, (int)(Value + 0.5f), 240);
								}
							}
							
							#endregion

							// With Has2Part false, pass-1 progress maps FFmpeg's time straight
							// onto the first 90 percent.
							CurrentPass = 1;
							Has2Part = false;
							SecondPart = false;

							string tempFilename;

							// GetTempFileName creates a unique .tmp file. The loop deletes it,
							// swaps the extension to .avi, and retries while a file with that .avi
							// name already exists; a failed delete is ignored.
							do
							{
								tempFilename = Path.GetTempFileName();

								try
								{
									File.Delete(tempFilename);
								}
								catch
								{
								}

								tempFilename = Path.Combine(Path.GetDirectoryName(tempFilename), Path.GetFileNameWithoutExtension(tempFilename) + ".avi");
							} while (File.Exists(tempFilename));

							// Single conversion of Filename1 over the task's start and length,
							// placed at Target within a 400x240 frame.
							if (FFMpeg.Convert(Task.Filename1, tempFilename, new Size(400, 240), Target, Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
							{
								CurrentPass = 2;

								long Length = (Task.End - Task.Start).Ticks;

								// Runs once per piece, rounded up. For 25 minutes, i is 0, 1 and
								// 2, and the last piece is 25:00 minus 19:58, which is 5:02 long.
								for (int i = 0; i < (double)Length / MaximumLength; i++)
								{
									CurrentStart = new TimeSpan(MaximumLength * i);

									// Each piece starts at i times the maximum length, and its
									// length is the maximum or whatever remains, whichever is
									// smaller.
									if (FFMpeg.Split(tempFilename, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate))
									{
										if (copyFilename != null)
										{
											if (!CreateSDFolder())
											{
												// The folder is checked again before each copy,
												// because the card may have been removed during the
												// conversion. The part is then left in the temp
												// folder under its number, and Index still advances,
												// so the next piece does not overwrite it.
												Index++;
												continue;
											}


											// Copies to the card, overwriting an existing file,
											// with up to three tries. The temp piece is deleted
											// only after a successful copy.
											if (Try3Times(() =>
											 {
												 File.Copy(string.Format("{0}{1:0000}.avi", preFilename, Index), string.Format("{0}{1:0000}.avi", copyFilename, Index), true);
											 }))
											{
												Try3Times(() =>
												{
													File.Delete(string.Format("{0}{1:0000}.avi", preFilename, Index));
												});
											}
											else
											{
												// The message names the card file and the temp path
												// where the piece still remains.
												MessageBox.Show(string.Format(Resource.ToVideoTask_CopyFailedString, Path.GetFileName(string.Format("{0}{1:0000}.avi", copyFilename, Index)), string.Format("{0}{1:0000}.avi", preFilename, Index)));
											}
										}

										Index++;
									}
									else
									{
										// Index still advances when a split fails, so later pieces
										// keep the numbers reserved by the part count.
										MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));
										Index++;
									}
								}

								// The full-length temp file is removed once every piece has been
								// cut from it.
								Try3Times(() =>
								{
									File.Delete(tempFilename);
								});

								CurrentPass = 0;

								// A Non3D task adds its length once, matching how it was counted
								// in TotalLength.
								TotalStart += Task.End - Task.Start;
							}
							else
							{
								// Conversion failed: no pieces are made and Index does not
								// advance, but TotalStart still moves on so overall progress keeps
								// going.
								MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

								Try3Times(() =>
								{
									File.Delete(tempFilename);
								});

								CurrentPass = 0;

								TotalStart += Task.End - Task.Start;
							}

							break;
						}
						// Both eyes come from the one file, Filename1: one conversion per half,
						// each written to its own temp file.
						case ToVideoTask.VideoMode.LeftRight:
						{
							#region Determine Rectangle

							Rectangle Target;

							if (Task.Resolution == Size.Empty || Options.CurrentStretchMode == ToOptions.StretchMode.Fill)
							{
								Target = new Rectangle(0, 0, 400, 240);
							}
							else
							{
								// The Mainfold test uses the width divided by Mainfold. For
								// 1920x1080 with Mainfold 2, 230400 is not greater than 432000, so
								// the width is 240*1920/1080/2, about 213.3, at left (186.7/2 +
								// 0.5), about 93.8, which truncates to 93.
								if (Task.Resolution.Width * 240 / Mainfold > Task.Resolution.Height * 400)
								{
									float Value = 400f * Task.Resolution.Height / Task.Resolution.Width * Mainfold;

									Target = new Rectangle(0, (int)((240f - Value) / 2f + 0.5f), 400, (int)(Value + 0.5f));
								}
								else
								{
									float Value = 240f * Task.Resolution.Width / Task.Resolution.Height / Mainfold;

									Target = new Rectangle((int)((400f - Value) / 2 + 0.5f), 0, (int)(Value + 0.5f), 240);
								}
							}

							#endregion

							CurrentPass = 1;
							// Has2Part splits pass-1 progress into two halves; SecondPart switches
							// to the upper half once the first conversion succeeds.
							Has2Part = true;
							SecondPart = false;

							string tempFilename1;
							string tempFilename2;

							do
							{
								tempFilename1 = Path.GetTempFileName();

								try
								{
									File.Delete(tempFilename1);
								}
								catch
								{
								}

								tempFilename1 = Path.Combine(Path.GetDirectoryName(tempFilename1), Path.GetFileNameWithoutExtension(tempFilename1) + ".avi");
							} while (File.Exists(tempFilename1));

							// The second rectangle is Target widened to twice its width. By its
							// coordinates, the first rectangle covers the left half of that wider
							// box, at Target's size.
							if (FFMpeg.Convert(Task.Filename1, tempFilename1, new Size(400, 240), new Rectangle(0, 0, Target.Width, Target.Height), new Rectangle(Target.Left, Target.Top, Target.Width * 2, Target.Height), Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
							{
								SecondPart = true;

								do
								{
									tempFilename2 = Path.GetTempFileName();

									try
									{
										File.Delete(tempFilename2);
									}
									catch
									{
									}

									tempFilename2 = Path.Combine(Path.GetDirectoryName(tempFilename2), Path.GetFileNameWithoutExtension(tempFilename2) + ".avi");
								} while (File.Exists(tempFilename2));

								// Same call as the first conversion, but the first rectangle is
								// shifted right by Target.Width, covering the right half.
								if (FFMpeg.Convert(Task.Filename1, tempFilename2, new Size(400, 240), new Rectangle(Target.Width, 0, Target.Width, Target.Height), new Rectangle(Target.Left, Target.Top, Target.Width * 2, Target.Height), Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
								{
									CurrentPass = 2;

									long Length = (Task.End - Task.Start).Ticks;

									for (int i = 0; i < (double)Length / MaximumLength; i++)
									{
										CurrentStart = new TimeSpan(MaximumLength * i);

										// The && parts bind tighter than ||, so exactly one Split
										// call runs. Switch only swaps which temp file is passed
										// first.
										if (!Task.Switch && FFMpeg.Split(tempFilename1, tempFilename2, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate) || Task.Switch && FFMpeg.Split(tempFilename2, tempFilename1, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate))
										{
											if (copyFilename != null)
											{
												if (!CreateSDFolder())
												{
													Index++;
													continue;
												}

												if (Try3Times(() =>
												{
													File.Copy(string.Format("{0}{1:0000}.avi", preFilename, Index), string.Format("{0}{1:0000}.avi", copyFilename, Index), true);
												}))
												{
													Try3Times(() =>
													{
														File.Delete(string.Format("{0}{1:0000}.avi", preFilename, Index));
													});
												}
												else
												{
													MessageBox.Show(string.Format(Resource.ToVideoTask_CopyFailedString, Path.GetFileName(string.Format("{0}{1:0000}.avi", copyFilename, Index)), string.Format("{0}{1:0000}.avi", preFilename, Index)));
												}
											}

											Index++;
										}
										else
										{
											MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));
											Index++;
										}
									}

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									// Two-part tasks add twice their length, matching their double
									// count in TotalLength.
									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
								else
								{
									MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
							}
							else
							{
								// The first conversion failed before tempFilename2 was chosen, so
								// only tempFilename1 is removed.
								MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

								Try3Times(() =>
								{
									File.Delete(tempFilename1);
								});

								CurrentPass = 0;

								TotalStart += Task.End - Task.Start + Task.End - Task.Start;
							}

							break;
						}
						// Like LeftRight, but the two eyes are stacked vertically in Filename1.
						case ToVideoTask.VideoMode.TopBottom:
						{
							#region Determine Rectangle

							Rectangle Target;

							if (Task.Resolution == Size.Empty || Options.CurrentStretchMode == ToOptions.StretchMode.Fill)
							{
								Target = new Rectangle(0, 0, 400, 240);
							}
							else
							{
								// For 1920x2160 with Mainfold 2, 460800 is greater than 432000, so
								// the height is 400*2160/1920/2 = 225, and Target is (0, 8, 400,
								// 225).
								if (Task.Resolution.Width * 240 > Task.Resolution.Height * 400 / Mainfold)
								{
									float Value = 400f * Task.Resolution.Height / Task.Resolution.Width / Mainfold;

									Target = new Rectangle(0, (int)((240f - Value) / 2f + 0.5f), 400, (int)(Value + 0.5f));
								}
								else
								{
									float Value = 240f * Task.Resolution.Width / Task.Resolution.Height * Mainfold;

									Target = new Rectangle((int)((400f - Value) / 2 + 0.5f), 0, (int)(Value + 0.5f), 240);
								}
							}

							#endregion

							CurrentPass = 1;
							Has2Part = true;
							SecondPart = false;

							string tempFilename1;
							string tempFilename2;

							do
							{
								tempFilename1 = Path.GetTempFileName();

								try
								{
									File.Delete(tempFilename1);
								}
								catch
								{
								}

								tempFilename1 = Path.Combine(Path.GetDirectoryName(tempFilename1), Path.GetFileNameWithoutExtension(tempFilename1) + ".avi");
							} while (File.Exists(tempFilename1));

							// The second rectangle is Target doubled in height; the first covers
							// the top half of it.
							if (FFMpeg.Convert(Task.Filename1, tempFilename1, new Size(400, 240), new Rectangle(0, 0, Target.Width, Target.Height), new Rectangle(Target.Left, Target.Top, Target.Width, Target.Height * 2), Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
							{
								SecondPart = true;

								do
								{
									tempFilename2 = Path.GetTempFileName();

									try
									{
										File.Delete(tempFilename2);
									}
									catch
									{
									}

									tempFilename2 = Path.Combine(Path.GetDirectoryName(tempFilename2), Path.GetFileNameWithoutExtension(tempFilename2) + ".avi");
								} while (File.Exists(tempFilename2));

								// Same call as the first conversion, but the first rectangle
								// starts at Target.Height, covering the bottom half.
								if (FFMpeg.Convert(Task.Filename1, tempFilename2, new Size(400, 240), new Rectangle(0, Target.Height, Target.Width, Target.Height), new Rectangle(Target.Left, Target.Top, Target.Width, Target.Height * 2), Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
								{
									CurrentPass = 2;

									long Length = (Task.End - Task.Start).Ticks;

									for (int i = 0; i < (double)Length / MaximumLength; i++)
									{
										CurrentStart = new TimeSpan(MaximumLength * i);

										if (!Task.Switch && FFMpeg.Split(tempFilename1, tempFilename2, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate) || Task.Switch && FFMpeg.Split(tempFilename2, tempFilename1, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate))
										{
											if (copyFilename != null)
											{
												if (!CreateSDFolder())
												{
													Index++;
													continue;
												}

												if (Try3Times(() =>
												{
													File.Copy(string.Format("{0}{1:0000}.avi", preFilename, Index), string.Format("{0}{1:0000}.avi", copyFilename, Index), true);
												}))
												{
													Try3Times(() =>
													{
														File.Delete(string.Format("{0}{1:0000}.avi", preFilename, Index));
													});
												}
												else
												{
													MessageBox.Show(string.Format(Resource.ToVideoTask_CopyFailedString, Path.GetFileName(string.Format("{0}{1:0000}.avi", copyFilename, Index)), string.Format("{0}{1:0000}.avi", preFilename, Index)));
												}
											}

											Index++;
										}
										else
										{
											MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));
											Index++;
										}
									}

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
								else
								{
									MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
							}
							else
							{
								MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

								Try3Times(() =>
								{
									File.Delete(tempFilename1);
								});

								CurrentPass = 0;

								TotalStart += Task.End - Task.Start + Task.End - Task.Start;
							}

							break;
						}
						// The two eyes come from two separate files, Filename1 and Filename2, both
						// fitted to the same Target as in Non3D.
						case ToVideoTask.VideoMode.Combine:
						{
							#region Determine Rectangle

							Rectangle Target;

							if (Task.Resolution == Size.Empty || Options.CurrentStretchMode == ToOptions.StretchMode.Fill)
							{
								Target = new Rectangle(0, 0, 400, 240);
							}
							else
							{
								if (Task.Resolution.Width * 240 > Task.Resolution.Height * 400)
								{
									float Value = 400f * Task.Resolution.Height / Task.Resolution.Width;

									Target = new Rectangle(0, (int)((240f - Value) / 2f + 0.5f), 400, (int)(Value + 0.5f));
								}
								else
								{
									float Value = 240f * Task.Resolution.Width / Task.Resolution.Height;

									Target = new Rectangle((int)((400f - Value) / 2 + 0.5f), 0, (int)(Value + 0.5f), 240);
								}
							}
							
							#endregion

							CurrentPass = 1;
							Has2Part = true;
							SecondPart = false;

							string tempFilename1;
							string tempFilename2;

							do
							{
								tempFilename1 = Path.GetTempFileName();

								try
								{
									File.Delete(tempFilename1);
								}
								catch
								{
								}

								tempFilename1 = Path.Combine(Path.GetDirectoryName(tempFilename1), Path.GetFileNameWithoutExtension(tempFilename1) + ".avi");
							} while (File.Exists(tempFilename1));

							if (FFMpeg.Convert(Task.Filename1, tempFilename1, new Size(400, 240), Target, Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
							{
								SecondPart = true;

								do
								{
									tempFilename2 = Path.GetTempFileName();

									try
									{
										File.Delete(tempFilename2);
									}
									catch
									{
									}

									tempFilename2 = Path.Combine(Path.GetDirectoryName(tempFilename2), Path.GetFileNameWithoutExtension(tempFilename2) + ".avi");
								} while (File.Exists(tempFilename2));

								// The second conversion reads Filename2 with the same settings, so
								// the two temp files line up frame for frame in time.
								if (FFMpeg.Convert(Task.Filename2, tempFilename2, new Size(400, 240), Target, Options.VideoFrameRate, Options.VideoQuality, Options.AudioChannel, Options.AudioBitRate, Options.AudioSampleRate, Task.Start, Task.End - Task.Start))
								{
									CurrentPass = 2;

									long Length = (Task.End - Task.Start).Ticks;

									for (int i = 0; i < (double)Length / MaximumLength; i++)
									{
										CurrentStart = new TimeSpan(MaximumLength * i);

										// There is no Switch check here: the first file's output
										// is always passed to Split first.
										if (FFMpeg.Split(tempFilename1, tempFilename2, string.Format("{0}{1:0000}.avi", preFilename, Index), CurrentStart, new TimeSpan(Math.Min(MaximumLength, Length - MaximumLength * i)), Options.AudioBitRate))
										{
											if (copyFilename != null)
											{
												if (!CreateSDFolder())
												{
													Index++;
													continue;
												}

												if (Try3Times(() =>
												{
													File.Copy(string.Format("{0}{1:0000}.avi", preFilename, Index), string.Format("{0}{1:0000}.avi", copyFilename, Index), true);
												}))
												{
													Try3Times(() =>
													{
														File.Delete(string.Format("{0}{1:0000}.avi", preFilename, Index));
													});
												}
												else
												{
													MessageBox.Show(string.Format(Resource.ToVideoTask_CopyFailedString, Path.GetFileName(string.Format("{0}{1:0000}.avi", copyFilename, Index)), string.Format("{0}{1:0000}.avi", preFilename, Index)));
												}
											}

											Index++;
										}
										else
										{
											MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));
											Index++;
										}
									}

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
								else
								{
									MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

									Try3Times(() =>
									{
										File.Delete(tempFilename1);
									});

									Try3Times(() =>
									{
										File.Delete(tempFilename2);
									});

									CurrentPass = 0;

									TotalStart += Task.End - Task.Start + Task.End - Task.Start;
								}
							}
							else
							{
								MessageBox.Show(string.Format(Resource.ToVideoTask_FFMpegFailedString, FFMpeg.Log.LastOrDefault(l => !string.IsNullOrWhiteSpace(l))));

								Try3Times(() =>
								{
									File.Delete(tempFilename1);
								});

								CurrentPass = 0;

								TotalStart += Task.End - Task.Start + Task.End - Task.Start;
							}

							break;
						}
					}
				}

				#endregion

				// On a normal end, CurrentPass 3 makes CurrentProgress read 1. ConvertingTask
				// keeps the last task.
				CurrentPass = 3;
				IsConverting = false;
				ConvertThread = null;
			}
			catch (Exception)
			{
				// Kills any running FFmpeg process, and the log is written to application data so
				// a crash can be looked into; a copy of the log is written, because after Stop the
				// killed process may still be adding its last lines. CurrentPass is not set to 3 here.
				FFMpeg.Kill();

				// ConvertingTask is cleared here, unlike on a normal end.
				IsConverting = false;
				ConvertingTask = null;
				ConvertThread = null;

				// The folder is made first, as it is missing until the options are saved.
				string LogFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"GalnoNor\N3DS Camera Toolbox\FFMpeg.log");
				Directory.CreateDirectory(Path.GetDirectoryName(LogFilename));
				// StreamWriter(path) replaces any earlier log file, so only the latest failure is
				// kept.
				StreamWriter outputFile = new StreamWriter(LogFilename);

				// The copy is taken under the log's lock, as the killed process's last lines are
				// added under it.
				string[] Lines;
				lock (FFMpeg.Log)
					Lines = FFMpeg.Log.ToArray();

				try
				{
					foreach (string line in Lines)
					{
						outputFile.WriteLine(line);
					}
				}
				finally
				{
					if (outputFile != null)
					{
						outputFile.Dispose();
					}
				}
			}

			// Also reached after a handled exception. When the catch received the
			// ThreadAbortException raised by Stop, the runtime raises it again as the catch ends,
			// so this call is skipped.
			if (TaskFinished != null)
			{
				TaskFinished(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns true when the card folder exists or could be made; each kind of failure shows
		/// its own message and returns false.
		/// </summary>
		private bool CreateSDFolder()
		{
			// The path is drive letter, colon, then DCIM and the folder; for example drive "E" and
			// folder "X" give "E:\DCIM\X".
			if (!Directory.Exists(string.Format("{0}:\\DCIM\\{1}", Options.SDCardDrive, Options.SDCardFolder)))
			{
				try
				{
					Directory.CreateDirectory(string.Format("{0}:\\DCIM\\{1}", Options.SDCardDrive, Options.SDCardFolder));
				}
				catch (DirectoryNotFoundException)
				{
					MessageBox.Show(Resource.ToVideoTask_NoSDCardString);

					return false;
				}
				catch (UnauthorizedAccessException)
				{
					MessageBox.Show(Resource.ToVideoTask_NoPermissionString);

					return false;
				}
				catch (IOException)
				{
					MessageBox.Show(Resource.ToVideoTask_DirectoryNotFoundString);

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Runs the action up to three times and swallows every exception. It returns true at the
		/// first success and false after three failures.
		/// </summary>
		public bool Try3Times(Action action)
		{
			for (int i = 0; i < 3; i++)
			{
				try
				{
					action.Invoke();

					return true;
				}
				catch
				{
				}

				// The wait also follows the third failure, so a total failure takes about three
				// seconds. For example, two failures and then a success returns true after about
				// two seconds.
				Thread.Sleep(1000);
			}

			return false;
		}

		public void Stop()
		{
			if (ConvertThread != null)
			{
				FFMpeg.Kill();
				// Abort raises ThreadAbortException inside StartTask, whose catch block kills
				// FFmpeg again and writes the log file.
				ConvertThread.Abort();

				// CurrentPass is left as it was, so CurrentProgress keeps its last pass after a
				// stop.
				IsConverting = false;
				ConvertThread = null;
			}
		}

		public List<ToVideoTask> Tasks { get; protected set; }
		public ToOptions Options { get; protected set; }
		public bool IsConverting { get; protected set; }
		/// <summary>
		/// Progress of the current task from 0 to 1. Pass 1 fills the first 9/10 and pass 2 the
		/// last 1/10, driven by FFmpeg's reported time.
		/// </summary>
		public float CurrentProgress
		{
			get
			{
				int Weight = Pass1Weight + Pass2Weight;

				switch (CurrentPass)
				{
					case 0:
						return 0;
					case 1:
						if (!Has2Part)
						{
							return (float)FFMpeg.CurrentTime.Ticks / CurrentLength.Ticks * Pass1Weight / Weight;
						}

						if (!SecondPart)
						{
							// Two-part tasks use each conversion for half of pass 1. Halfway
							// through the second conversion, (0.25 + 0.5) * 9/10 gives 0.675.
							return (float)FFMpeg.CurrentTime.Ticks / CurrentLength.Ticks / 2 * Pass1Weight / Weight;
						}

						return ((float)FFMpeg.CurrentTime.Ticks / CurrentLength.Ticks / 2 + 1f / 2) * Pass1Weight / Weight;
					case 2:
						// CurrentStart adds the offset of the current piece. With 25 minutes in
						// total and 5 minutes into the piece starting at 9:58, (14:58 / 25:00) *
						// 0.1 + 0.9 is about 0.96.
						return ((float)FFMpeg.CurrentTime.Ticks + CurrentStart.Ticks) / CurrentLength.Ticks * Pass2Weight / Weight + (float)Pass1Weight / Weight;
					case 3:
						return 1;
					default:
						return 0;
				}
			}
		}
		/// <summary>
		/// Finished time plus the current task's progress, scaled to its counted length, over
		/// TotalLength. With 8 minutes in total, 2 done and a 3-minute two-part task at 0.5,
		/// (0.5*3*2 + 2) / 8 gives 0.625.
		/// </summary>
		public float TotalProgress
		{
			get
			{
				// TotalLength is zero before the first run, for an empty list, or when all tasks
				// have zero length; this returns 0 instead of dividing by zero.
				if (TotalLength.Ticks == 0)
				{
					return 0;
				}

				if (!Has2Part)
				{
					return ((CurrentProgress * CurrentLength.Ticks) + TotalStart.Ticks) / TotalLength.Ticks;
				}

				return ((CurrentProgress * CurrentLength.Ticks * 2) + TotalStart.Ticks) / TotalLength.Ticks;
			}
		}

		public ToVideoTask ConvertingTask { get; protected set; }

		/// <summary>
		/// Pass 1 counts for 9 parts and the split pass for 1 part of the current task's progress.
		/// </summary>
		private const int Pass1Weight = 9;
		private const int Pass2Weight = 1;

		/// <summary>
		/// Non-null only while a run is active; Start and Stop both test it.
		/// </summary>
		private Thread ConvertThread;

		/// <summary>
		/// CurrentStart is the offset of the piece being cut; CurrentLength is the full length of
		/// the current task.
		/// </summary>
		private TimeSpan CurrentStart;
		private TimeSpan CurrentLength;

		private TimeSpan TotalStart;
		private TimeSpan TotalLength;

		/// <summary>
		/// 0 between tasks or after a failed task, 1 while converting, 2 while splitting, 3 when
		/// finished or stopped early.
		/// </summary>
		private int CurrentPass;
		private bool Has2Part;
		private bool SecondPart;
	}
}
