// Stand-in for the native renderer (SceneManagerLib COM server): Flash export. Finilize writes an
// uncompressed SWF (version 6): per frame a DefineBitsJPEG2 with the JPEG, a DefineShape filled with
// it at the movie size, RemoveObject2 of the previous frame, PlaceObject2 and ShowFrame; then End.
// AddAudio is accepted but the stand-in leaves the sound out of the movie.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SceneManagerLib
{
	public class SwfAnimationExporterClass : IAnimationExporter, SwfAnimationExporter
	{
		private string m_File;
		private double m_Fps = 25;
		private int m_W, m_H, m_Quality = 90;
		private readonly List<byte[]> m_Jpegs = new List<byte[]>();

		/// <summary>Starts a new movie (the exporter object is reused for every export).</summary>
		public void Initialize(string FileName)
		{
			m_File = FileName;
			m_W = m_H = 0;
			m_Jpegs.Clear();
		}

		public void SetFPS(double FPS) => m_Fps = FPS;

		public void SetDimensions(int Width, int Height)
		{
			m_W = Width;
			m_H = Height;
		}

		/// <summary>JPEG quality for frames that must be re-encoded (not JPEG, or not at the movie size).</summary>
		public void SetQuality(int Quality) => m_Quality = Quality;

		/// <summary>Left out by the stand-in: the movie has no sound.</summary>
		public void AddAudio(string FileName) { }

		/// <summary>Reads the frame at once; a JPEG at the movie size is kept as it is.</summary>
		public void AddFrame(string FileName)
		{
			byte[] data = File.ReadAllBytes(FileName);
			using (var s = new MemoryStream(data))
			using (Image img = Image.FromStream(s))
			{
				if (m_W <= 0 || m_H <= 0)
				{
					m_W = img.Width;
					m_H = img.Height;
				}
				bool jpeg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
				if (!jpeg || img.Width != m_W || img.Height != m_H)
					using (Bitmap sized = Pix.Copy(img, m_W, m_H))
					using (var o = new MemoryStream())
					{
						ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.MimeType == "image/jpeg");
						var ps = new EncoderParameters(1);
						ps.Param[0] = new EncoderParameter(Encoder.Quality, (long)m_Quality);
						sized.Save(o, codec, ps);
						data = o.ToArray();
					}
			}
			m_Jpegs.Add(data);
		}

		public void Finilize()
		{
			int w = Math.Max(m_W, 1) * 20, h = Math.Max(m_H, 1) * 20; // twips
			var body = new MemoryStream();
			Tag(body, 9, new byte[] { 0, 0, 0 }); // SetBackgroundColor black
			for (int i = 0; i < m_Jpegs.Count; i++)
			{
				int bitmapId = 2 * i + 1, shapeId = 2 * i + 2;
				var jpeg = new MemoryStream();
				U16(jpeg, bitmapId);
				jpeg.Write(m_Jpegs[i], 0, m_Jpegs[i].Length);
				Tag(body, 21, jpeg.ToArray(), true); // DefineBitsJPEG2

				var shape = new MemoryStream();
				U16(shape, shapeId);
				Rect(shape, 0, w, 0, h);
				shape.WriteByte(1); // one fill style: clipped bitmap, scaled from pixels to twips
				shape.WriteByte(0x41);
				U16(shape, bitmapId);
				var m = new Bits();
				m.U(1, 1);
				m.U(5, 23);
				m.S(23, 20 << 16);
				m.S(23, 20 << 16);
				m.U(1, 0);
				m.U(5, 0);
				m.Flush(shape);
				shape.WriteByte(0); // no line styles
				var r = new Bits();
				r.U(4, 1); // fill bits
				r.U(4, 0); // line bits
				r.U(6, 0x05); // style change: fill style 1 and move to
				r.U(5, 1);
				r.S(1, 0);
				r.S(1, 0);
				r.U(1, 1); // fill style 1
				Edge(r, false, w); // clockwise: right, down, left, up
				Edge(r, true, h);
				Edge(r, false, -w);
				Edge(r, true, -h);
				r.U(6, 0); // end of shape
				r.Flush(shape);
				Tag(body, 2, shape.ToArray()); // DefineShape

				if (i > 0)
					Tag(body, 28, new byte[] { 1, 0 }); // RemoveObject2 at depth 1
				Tag(body, 26, new byte[] { 0x02, 1, 0, (byte)shapeId, (byte)(shapeId >> 8) }); // PlaceObject2
				Tag(body, 1, new byte[0]); // ShowFrame
			}
			Tag(body, 0, new byte[0]); // End

			var head = new MemoryStream();
			Rect(head, 0, w, 0, h);
			U16(head, (int)Math.Round(Math.Max(m_Fps, 1) * 256) & 0xFFFF);
			U16(head, m_Jpegs.Count);
			using (var f = File.Create(m_File))
			{
				f.Write(new byte[] { (byte)'F', (byte)'W', (byte)'S', 6 }, 0, 4);
				uint length = (uint)(8 + head.Length + body.Length);
				f.Write(BitConverter.GetBytes(length), 0, 4);
				head.WriteTo(f);
				body.WriteTo(f);
			}
			m_Jpegs.Clear();
		}

		private static void Edge(Bits b, bool vertical, int delta)
		{
			int n = Bits.Signed(delta);
			b.U(2, 3); // edge, straight
			b.U(4, n - 2);
			b.U(1, 0); // not general: horizontal or vertical
			b.U(1, vertical ? 1 : 0);
			b.S(n, delta);
		}

		private static void Rect(Stream s, int xmin, int xmax, int ymin, int ymax)
		{
			int n = Math.Max(Math.Max(Bits.Signed(xmin), Bits.Signed(xmax)), Math.Max(Bits.Signed(ymin), Bits.Signed(ymax)));
			var b = new Bits();
			b.U(5, n);
			b.S(n, xmin);
			b.S(n, xmax);
			b.S(n, ymin);
			b.S(n, ymax);
			b.Flush(s);
		}

		private static void Tag(Stream s, int code, byte[] data, bool longForm = false)
		{
			if (data.Length < 63 && !longForm)
				U16(s, (code << 6) | data.Length);
			else
			{
				U16(s, (code << 6) | 0x3F);
				s.Write(BitConverter.GetBytes(data.Length), 0, 4);
			}
			s.Write(data, 0, data.Length);
		}

		private static void U16(Stream s, int v)
		{
			s.WriteByte((byte)v);
			s.WriteByte((byte)(v >> 8));
		}

		/// <summary>SWF bit fields: most significant bit first, padded to a byte by Flush.</summary>
		private class Bits
		{
			private readonly List<byte> m_Bytes = new List<byte>();
			private int m_Cur, m_N;

			internal static int Signed(int v)
			{
				int n = 1;
				while (v >= (1 << (n - 1)) || v < -(1 << (n - 1)))
					n++;
				return n;
			}

			internal void U(int n, int v)
			{
				for (int i = n - 1; i >= 0; i--)
				{
					m_Cur = (m_Cur << 1) | ((v >> i) & 1);
					if (++m_N == 8)
					{
						m_Bytes.Add((byte)m_Cur);
						m_Cur = m_N = 0;
					}
				}
			}

			internal void S(int n, int v) => U(n, v);

			internal void Flush(Stream s)
			{
				if (m_N > 0)
					U(8 - m_N, 0);
				s.Write(m_Bytes.ToArray(), 0, m_Bytes.Count);
			}
		}
	}
}
