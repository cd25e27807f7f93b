/*
 * Models one video conversion job built from one or two source clips. The constructor reads
 * resolution and length through FFMpeg.GetInfo, and Start and End then keep a trim window inside
 * that length. Combine merges a second job into this one and Split separates it again; these are
 * the only ways to enter or leave Combine mode, because the Mode setter refuses both directions.
 * Filename and GetShortenFilename build display labels from the current mode, using resource
 * format strings.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Xml = System.Xml;

namespace GalnoNor.N3DSCameraToolbox
{
	public class ToVideoTask
	{
		public enum VideoMode
		{
			Non3D,
			LeftRight,
			TopBottom,
			Combine
		}

		#region DoubleSize property

		private bool _doubleSize;

		/// <summary>
		/// In Combine mode both names are shown through the left and right resource formats. A
		/// switched LeftRight or TopBottom job gets a " &lt;-&gt;" marker. Every other case returns
		/// Filename1 alone.
		/// </summary>
		public string Filename
		{
			get
			{
				if (_mode == VideoMode.Combine)
				{
					return string.Format("{0} {1}",
						string.Format(Resource.ToVideoTask_FilenameLeftString, Filename1),
						string.Format(Resource.ToVideoTask_FilenameRightString, Filename2));
				}
				else if(_mode == VideoMode.LeftRight ||_mode == VideoMode.TopBottom)
				{
					if (Switch)
					{
						return string.Format("{0} <->", Filename1);
					}
				}

				return Filename1;
			}
		}


		/// <summary>
		/// Fits the same label into width pixels. Each name is first copied, because MeasureText
		/// with ModifyString writes the ellipsized text into the string passed to it. The result is
		/// then cut at the first '\0', since the shortened text ends before the old length.
		/// </summary>
		public string GetShortenFilename(Font font, int width)
		{
			if (_mode == VideoMode.Combine)
			{
				int spaceWidth = TextRenderer.MeasureText(" ", font).Width;
				int leftLabelWidth = TextRenderer.MeasureText(string.Format(Resource.ToVideoTask_FilenameLeftString, string.Empty), font).Width;

				// Each name gets half the width, less one space and its own label. For example,
				// width 300, space 4 and label 40 give 296 / 2 - 40 = 108 pixels. When the result
				// is zero or less, the name is left out entirely.
				int max = (width - spaceWidth) / 2 - leftLabelWidth;

				string filenameLeft;

				if (max > 0)
				{
					filenameLeft = string.Copy(Filename1);

					TextRenderer.MeasureText(
						filenameLeft,
						font,
						new Size(max, 0),
						TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);

					int index = filenameLeft.IndexOf('\0');
					if (index >= 0)
					{
						filenameLeft = filenameLeft.Substring(0, index);
					}
				}
				else
				{
					filenameLeft = string.Empty;
				}

				int rightLabelWidth = TextRenderer.MeasureText(string.Format(Resource.ToVideoTask_FilenameRightString, string.Empty), font).Width;

				max = (width - spaceWidth) / 2 - rightLabelWidth;

				string filenameRight;

				if (max > 0)
				{
					filenameRight = string.Copy(Filename2);

					TextRenderer.MeasureText(
						filenameRight,
						font,
						new Size(max, 0),
						TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);

					int index = filenameRight.IndexOf('\0');
					if (index >= 0)
					{
						filenameRight = filenameRight.Substring(0, index);
					}
				}
				else
				{
					filenameRight = string.Empty;
				}

				return string.Format("{0} {1}",
					string.Format(Resource.ToVideoTask_FilenameLeftString, filenameLeft),
					string.Format(Resource.ToVideoTask_FilenameRightString, filenameRight));
			}
			else if (_mode == VideoMode.LeftRight ||
				_mode == VideoMode.TopBottom)
			{
				if (Switch)
				{
					int markerWidth = TextRenderer.MeasureText(" <->", font).Width;

					string filenameLeft = string.Copy(Filename1);

					// If the marker alone is wider than the space, the name is fitted to the full
					// width and the marker then runs past it.
					if (markerWidth < width)
					{
						TextRenderer.MeasureText(
							filenameLeft,
							font,
							new Size(width - markerWidth, 0),
							TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);
					}
					else
					{
						TextRenderer.MeasureText(
							filenameLeft,
							font,
							new Size(width, 0),
							TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);
					}

					int index = filenameLeft.IndexOf('\0');
					if (index >= 0)
					{
						filenameLeft = filenameLeft.Substring(0, index);
					}

					return string.Format("{0} <->", filenameLeft);
				}
			}

			// Non3D jobs and unswitched LeftRight or TopBottom jobs end up here.
			string filename1 = string.Copy(Filename1);

			TextRenderer.MeasureText(
				filename1,
				font,
				new Size(width, 0),
				TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis);

			int i = filename1.IndexOf('\0');
			if (i >= 0)
			{
				filename1 = filename1.Substring(0, i);
			}

			return filename1;
		}


		public string Filename1
		{
			get;
			set;
		}

		public string Filename2
		{
			get;
			set;
		}

		public bool Switch
		{
			get;
			protected set;
		}

		/// <summary>
		/// The flag only counts in LeftRight and TopBottom. In other modes it reads false and
		/// writes are ignored, but the stored value shows again once the mode returns to a
		/// side-by-side layout.
		/// </summary>
		public bool DoubleSize
		{
			get
			{
				return (_mode == VideoMode.LeftRight || _mode == VideoMode.TopBottom) && _doubleSize;
			}
			set
			{
				if (_mode == VideoMode.LeftRight || _mode == VideoMode.TopBottom)
				{
					_doubleSize = value;
				}
			}
		}

		/// <summary>
		/// The resource key comes from the enum name, so LeftRight looks up
		/// "ToVideoTask_VideoMode_LeftRightString". No culture is passed, so the current UI culture
		/// is used.
		/// </summary>
		public static string VideoModeToString(VideoMode mode)
		{
			return Resource.ResourceManager.GetString(string.Format("ToVideoTask_VideoMode_{0}String", mode));
		}
		/// <summary>
		/// Matches localized display text back to a mode and throws FormatException when no mode's
		/// text matches.
		/// </summary>
		public static VideoMode VideoModeParse(string s)
		{
			foreach (VideoMode m in Enum.GetValues(typeof(VideoMode)))
			{
				if (Resource.ResourceManager.GetString(string.Format("ToVideoTask_VideoMode_{0}String", m)) == s)
				{
					return m;
				}
			}

			throw new FormatException();
		}

		#endregion 

		#region Mode property

		private VideoMode _mode;

		public VideoMode Mode
		{
			get
			{
				return _mode;
			}
			// Switching between Non3D, LeftRight and TopBottom is allowed; any change involving
			// Combine is ignored.
			set
			{
				//Combine
				if (_mode == VideoMode.Combine || value == VideoMode.Combine)
				{
					return;
				}

				_mode = value;
			}
		}
		#endregion

		#region Resolution property
		public Size Resolution
		{
			get;
			protected set;
		}
		#endregion

		#region Length property
		public TimeSpan Length
		{
			get;
			protected set;
		}
		#endregion

		#region Start property
		private TimeSpan _start;
		public TimeSpan Start
		{
			get
			{
				return _start;
			}
			// Negative values clamp to zero. Values at or after _end are ignored, which keeps
			// Start before End.
			set
			{
				if (value < TimeSpan.Zero)
				{
					_start = TimeSpan.Zero;
				}
				else if (value < _end)
				{
					_start = value;
				}
			}
		}
		
		#endregion

		#region End property
		private TimeSpan _end;
		public TimeSpan End
		{
			get
			{
				return _end;
			}
			// Values past Length clamp to Length. Values at or before _start are ignored.
			set
			{
				if (value > Length)
				{
					_end = Length;
				}
				else if (value > _start)
				{
					_end = value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Throws FormatException when no media info can be read. The trim window starts out as the
		/// whole clip.
		/// </summary>
		public ToVideoTask(string filename)
		{
			Filename1 = filename;

			FFMpeg.MediaInfo info = FFMpeg.GetInfo(filename);

			if (info == null)
			{
				throw new FormatException();
			}

			Resolution = info.Resolution;
			Length = info.Length;
			_start = TimeSpan.Zero;
			_end = info.Length;

			_mode = VideoMode.Non3D;
		}

		public void SwitchLeftRight()
		{
			switch (_mode)
			{
				case VideoMode.Non3D:
					break;
				case VideoMode.LeftRight:
				case VideoMode.TopBottom:
					Switch = !Switch;
					break;
				case VideoMode.Combine:
					string s = Filename1;
					Filename1 = Filename2;
					Filename2 = s;
					break;
			}
		}

		/// <summary>
		/// Keeps the shorter length, drops the resolution when the two differ, and narrows the trim
		/// window to the overlap. For example, windows 1–9s and 2–8s give 2–8s.
		/// </summary>
		public void Combine(ToVideoTask task)
		{
			Filename2 = task.Filename1;
			_mode = VideoMode.Combine;

			if (task.Length < Length)
			{
				Length = task.Length;
			}

			if (Resolution != task.Resolution)
			{
				Resolution = Size.Empty;
			}

			if (task._start > _start)
			{
				_start = task._start;
			}

			if (task._end < _end)
			{
				_end = task._end;
			}
		}

		public ToVideoTask Split()
		{
			if (_mode != VideoMode.Combine)
			{
				throw new ArgumentException();
			}

			// Opens the second file as its own job and reads the first one again before anything
			// changes, so a FormatException leaves this job unchanged.
			ToVideoTask task = new ToVideoTask(Filename2);

			FFMpeg.MediaInfo info = FFMpeg.GetInfo(Filename1);

			if (info == null)
			{
				throw new FormatException();
			}

			// The trim window is kept, while resolution and length come back from the first file
			// alone.
			Filename2 = null;

			Resolution = info.Resolution;
			Length = info.Length;

			_mode = VideoMode.Non3D;

			return task;
		}
	}
}
