// Stand-in for the native renderer (SceneManagerLib COM server): animated GIF export with its own
// small encoder (GIF89a, looping; a fixed 6x7x6 colour palette with ordered dithering; LZW).
// No GIF package is used, so nothing besides this assembly has to sit beside the exe.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace SceneManagerLib
{
	public class GifAnimationExporterClass : IAnimationExporter, GifAnimationExporter
	{
		private static readonly int[,] Bayer = { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };

		private string m_File;
		private double m_Fps = 10;
		private int m_W, m_H;
		private FileStream m_Out;

		/// <summary>Starts a new file (the exporter object is reused for every export).</summary>
		public void Initialize(string FileName)
		{
			m_Out?.Dispose();
			m_Out = null;
			m_File = FileName;
			m_W = m_H = 0;
		}

		public void SetFPS(double FPS) => m_Fps = FPS;

		/// <summary>Frame size; without it the first frame's size is used. Other frames are stretched to it.</summary>
		public void SetDimensions(int Width, int Height)
		{
			m_W = Width;
			m_H = Height;
		}

		/// <summary>Ignored: the palette is fixed.</summary>
		public void SetQuality(int Quality) { }

		public void AddAudio(string FileName) => throw new NotSupportedException("A GIF has no sound.");

		/// <summary>Reads and encodes the frame at once: the caller deletes the file right after the call.</summary>
		public void AddFrame(string FileName)
		{
			using (Bitmap frame = Pix.Load(FileName))
			{
				if (m_W <= 0 || m_H <= 0)
				{
					m_W = frame.Width;
					m_H = frame.Height;
				}
				if (m_Out == null)
					WriteHeader();
				using (Bitmap sized = Pix.Copy(frame, m_W, m_H))
					WriteFrame(Pix.Get(sized));
			}
		}

		public void Finilize()
		{
			if (m_Out == null)
			{
				m_W = Math.Max(m_W, 1);
				m_H = Math.Max(m_H, 1);
				WriteHeader();
			}
			m_Out.WriteByte(0x3B);
			m_Out.Dispose();
			m_Out = null;
		}

		private void WriteHeader()
		{
			m_Out = File.Create(m_File);
			Bytes(0x47, 0x49, 0x46, 0x38, 0x39, 0x61); // GIF89a
			U16(m_W);
			U16(m_H);
			Bytes(0xF7, 0, 0); // global table of 256 colours
			for (int i = 0; i < 256; i++)
			{
				if (i < 252)
					Bytes(i / 42 * 51, (i / 6 % 7) * 255 / 6, i % 6 * 51);
				else
					Bytes(0, 0, 0);
			}
			Bytes(0x21, 0xFF, 0x0B);
			foreach (char c in "NETSCAPE2.0")
				m_Out.WriteByte((byte)c);
			Bytes(0x03, 0x01, 0, 0, 0); // loop forever
		}

		private void WriteFrame(int[] argb)
		{
			int delay = m_Fps > 0 ? Math.Max(1, (int)Math.Round(100 / m_Fps)) : 10;
			Bytes(0x21, 0xF9, 0x04, 0x04); // graphic control: keep the frame, no transparency
			U16(delay);
			Bytes(0, 0);
			m_Out.WriteByte(0x2C);
			U16(0);
			U16(0);
			U16(m_W);
			U16(m_H);
			m_Out.WriteByte(0);

			var idx = new byte[argb.Length];
			for (int y = 0, i = 0; y < m_H; y++)
				for (int x = 0; x < m_W; x++, i++)
				{
					float d = (Bayer[y & 3, x & 3] + 0.5f) / 16f;
					int c = argb[i];
					idx[i] = (byte)(Level((c >> 16) & 255, 6, d) * 42 + Level((c >> 8) & 255, 7, d) * 6 + Level(c & 255, 6, d));
				}
			WriteLzw(idx);
		}

		private static int Level(int v, int levels, float d) => Math.Min(levels - 1, (int)(v * (levels - 1) / 255f + d));

		/// <summary>GIF LZW with 8-bit symbols: codes from 9 to 12 bits, a clear code when the table is full.</summary>
		private void WriteLzw(byte[] px)
		{
			const int clear = 256, eoi = 257;
			m_Out.WriteByte(8);
			var block = new List<byte>(255);
			int bits = 0, nbits = 0, size = 9, next = 258;
			void Code(int code)
			{
				bits |= code << nbits;
				nbits += size;
				while (nbits >= 8)
				{
					block.Add((byte)bits);
					bits >>= 8;
					nbits -= 8;
					if (block.Count == 255)
					{
						m_Out.WriteByte(255);
						m_Out.Write(block.ToArray(), 0, 255);
						block.Clear();
					}
				}
			}
			var dict = new Dictionary<int, int>();
			Code(clear);
			int prefix = px[0];
			for (int i = 1; i < px.Length; i++)
			{
				int key = (prefix << 8) | px[i];
				if (dict.TryGetValue(key, out int found))
				{
					prefix = found;
					continue;
				}
				Code(prefix);
				int added = next++;
				dict[key] = added;
				if (added >= (1 << size))
					size++;
				if (added == 4095)
				{
					Code(clear);
					dict.Clear();
					size = 9;
					next = 258;
				}
				prefix = px[i];
			}
			Code(prefix);
			Code(eoi);
			if (nbits > 0)
				block.Add((byte)bits);
			for (int i = 0; i < block.Count; i += 255)
			{
				int n = Math.Min(255, block.Count - i);
				m_Out.WriteByte((byte)n);
				m_Out.Write(block.ToArray(), i, n);
			}
			m_Out.WriteByte(0);
		}

		private void U16(int v)
		{
			m_Out.WriteByte((byte)v);
			m_Out.WriteByte((byte)(v >> 8));
		}

		private void Bytes(params int[] b)
		{
			foreach (int v in b)
				m_Out.WriteByte((byte)v);
		}
	}
}
