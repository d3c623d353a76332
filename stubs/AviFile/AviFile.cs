// Replacement for the AviFile library (a wrapper over Windows' Video for Windows, avifil32.dll),
// written in plain C# so it also works under mono. It writes a RIFF AVI 1.0 file by itself with one
// video stream of uncompressed 24-bit frames (BI_RGB, bottom-up rows padded to 4 bytes) and an idx1 index.
// The codec dialog the original shows for a compressed stream has no counterpart here: the `compress`
// and `owner` arguments of AddVideoStream are accepted and ignored, and VideoStreamFormatUserCanceled
// is never thrown (the type exists so that callers' catch clauses compile).
// Only creating a new file is supported (AviManager(path, false)); reading existing files is not.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AviFile {
	/// <summary>Thrown when a frame does not fit the stream's format (e.g. another size than the first frame).</summary>
	public class VideoStreamFormatException : Exception {
		public VideoStreamFormatException() : base("The frame does not match the video stream format.") { }
		public VideoStreamFormatException(string message) : base(message) { }
		public VideoStreamFormatException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>In the original: the user canceled the codec dialog. Never thrown by this replacement.</summary>
	public class VideoStreamFormatUserCanceled : Exception {
		public VideoStreamFormatUserCanceled() : base("The user canceled the video format selection.") { }
		public VideoStreamFormatUserCanceled(string message) : base(message) { }
		public VideoStreamFormatUserCanceled(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>An AVI file being written. Frame counts and chunk sizes are filled in by Close.</summary>
	public class AviManager {
		const uint AVIF_HASINDEX = 0x10, AVIIF_KEYFRAME = 0x10;
		readonly FileStream file;
		readonly BinaryWriter w;
		VideoStream stream;
		long riffSizePos, moviSizePos, moviStart, avihFramesPos, strhLengthPos;
		readonly List<KeyValuePair<uint, uint>> index = new List<KeyValuePair<uint, uint>>(); // offset, size
		bool closed;

		/// <param name="open">true = open an existing file (not supported here), false = create a new file.</param>
		public AviManager(string fileName, bool open) {
			if (open) throw new NotSupportedException("This AviFile replacement can only create new AVI files.");
			file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
			w = new BinaryWriter(file, Encoding.ASCII);
		}

		/// <summary>Adds the (only) video stream; <paramref name="firstFrame"/> is written as frame 1.</summary>
		public VideoStream AddVideoStream(bool compress, double frameRate, Bitmap firstFrame, Control owner) {
			var s = new VideoStream(this, firstFrame.Width, firstFrame.Height, frameRate);
			WriteHeaders(s);
			stream = s;
			s.AddFrame(firstFrame);
			return s;
		}

		void Tag(string fourcc) { w.Write(Encoding.ASCII.GetBytes(fourcc)); }

		void WriteHeaders(VideoStream s) {
			uint rate = (uint)Math.Round(s.FrameRate * 1000), scale = 1000;
			Tag("RIFF"); riffSizePos = file.Position; w.Write(0u); Tag("AVI ");
			Tag("LIST"); w.Write(4u + 8 + 56 + 8 + 4 + 8 + 56 + 8 + 40); Tag("hdrl");
			Tag("avih"); w.Write(56u);
			w.Write((uint)Math.Round(1000000.0 / s.FrameRate));        // dwMicroSecPerFrame
			w.Write((uint)Math.Min(uint.MaxValue, s.FrameSize * s.FrameRate)); // dwMaxBytesPerSec
			w.Write(0u); w.Write(AVIF_HASINDEX);                        // dwPaddingGranularity, dwFlags
			avihFramesPos = file.Position; w.Write(0u);                 // dwTotalFrames (Close)
			w.Write(0u); w.Write(1u); w.Write((uint)s.FrameSize);      // dwInitialFrames, dwStreams, dwSuggestedBufferSize
			w.Write(s.Width); w.Write(s.Height); w.Write(new byte[16]);  // dwWidth, dwHeight, dwReserved[4]
			Tag("LIST"); w.Write(4u + 8 + 56 + 8 + 40); Tag("strl");
			Tag("strh"); w.Write(56u); Tag("vids"); Tag("DIB ");
			w.Write(0u); w.Write((short)0); w.Write((short)0); w.Write(0u); // dwFlags, wPriority, wLanguage, dwInitialFrames
			w.Write(scale); w.Write(rate); w.Write(0u);                  // dwScale, dwRate, dwStart
			strhLengthPos = file.Position; w.Write(0u);                  // dwLength (Close)
			w.Write((uint)s.FrameSize); w.Write(uint.MaxValue); w.Write(0u); // dwSuggestedBufferSize, dwQuality, dwSampleSize
			w.Write((short)0); w.Write((short)0); w.Write((short)s.Width); w.Write((short)s.Height); // rcFrame
			Tag("strf"); w.Write(40u);                                   // BITMAPINFOHEADER
			w.Write(40u); w.Write(s.Width); w.Write(s.Height); w.Write((short)1); w.Write((short)24);
			w.Write(0u); w.Write((uint)s.FrameSize); w.Write(0); w.Write(0); w.Write(0u); w.Write(0u);
			Tag("LIST"); moviSizePos = file.Position; w.Write(0u); moviStart = file.Position; Tag("movi");
		}

		internal void WriteFrame(byte[] dib) {
			if (file.Position + 8 + dib.Length + 8 + 16L * (index.Count + 1) > uint.MaxValue)
				throw new IOException("The AVI file would exceed 4 GB.");
			index.Add(new KeyValuePair<uint, uint>((uint)(file.Position - moviStart), (uint)dib.Length));
			Tag("00db"); w.Write((uint)dib.Length); w.Write(dib); // frame size is even (rows padded to 4)
		}

		/// <summary>Writes the index, fills in frame counts and sizes, and closes the file.</summary>
		public void Close() {
			if (closed) return;
			closed = true;
			try {
				if (stream != null) {
					Tag("idx1"); w.Write((uint)(16 * index.Count));
					foreach (var e in index) { Tag("00db"); w.Write(AVIIF_KEYFRAME); w.Write(e.Key); w.Write(e.Value); }
					long end = file.Position;
					Patch(riffSizePos, (uint)(end - 8));
					Patch(moviSizePos, (uint)(end - 8 - 16 * index.Count - moviStart));
					Patch(avihFramesPos, (uint)index.Count);
					Patch(strhLengthPos, (uint)index.Count);
				}
				w.Flush();
			}
			finally { file.Dispose(); }
		}

		void Patch(long pos, uint value) { file.Position = pos; w.Write(value); }
	}

	/// <summary>The uncompressed 24-bit video stream of an AviManager.</summary>
	public class VideoStream {
		readonly AviManager owner;
		internal VideoStream(AviManager owner, int width, int height, double frameRate) {
			this.owner = owner; Width = width; Height = height; FrameRate = frameRate;
		}
		public int Width { get; }
		public int Height { get; }
		public double FrameRate { get; }
		public int CountFrames { get; private set; }
		internal int Stride => (Width * 3 + 3) & ~3;
		internal int FrameSize => Stride * Height;

		/// <summary>Appends a frame; it must have the same size as the stream's first frame.</summary>
		public void AddFrame(Bitmap frame) {
			if (frame.Width != Width || frame.Height != Height)
				throw new VideoStreamFormatException($"The frame is {frame.Width}x{frame.Height} but the video stream is {Width}x{Height}.");
			var dib = new byte[FrameSize];
			BitmapData data = frame.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try {
				for (int y = 0; y < Height; y++) // DIB rows are bottom-up
					System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, dib, (Height - 1 - y) * Stride, Width * 3);
			}
			finally { frame.UnlockBits(data); }
			owner.WriteFrame(dib);
			CountFrames++;
		}
	}
}
