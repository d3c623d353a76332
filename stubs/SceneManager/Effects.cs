// Stand-in for the native renderer (SceneManagerLib COM server): effects read from Effects/<name>.fx
// and their parameters, in plain C#.
//
// .fx format: one "key=value" per line, '#' starts a comment line. The effect's name is the file name.
//   caption=...  category=...  description=...
//   operation=brightness | tint | blend
//   param=<name>;<type>;<default>;<min>;<max>      (repeat per parameter, in order)
// Types: "float" (one number), "color" (r,g,b,a in 0..1), "file" (a file name; min and max empty).
// brightness adds the first float parameter (x 255) to r, g and b; tint mixes luminance x the first
// color parameter into the picture by that colour's alpha; blend mixes the image named by the first
// file parameter, stretched over the picture, by the first float parameter (1 when absent).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace SceneManagerLib
{
	public class SceneEffect : ISceneEffect
	{
		internal string Operation = "";
		internal readonly List<SceneEffectParameter> Params = new List<SceneEffectParameter>();

		public string Name { get; internal set; }
		public string Caption { get; internal set; }
		public string Category { get; internal set; }
		public string Description { get; internal set; }
		public int ParamsCount => Params.Count;
		public ISceneEffectParameter GetParameter(uint paramIndex) => Params[(int)paramIndex];

		internal static SceneEffect Read(string file)
		{
			var e = new SceneEffect { Name = Path.GetFileNameWithoutExtension(file), Caption = "", Category = "", Description = "" };
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq < 0)
					continue;
				string key = line.Substring(0, eq).Trim().ToLowerInvariant(), val = line.Substring(eq + 1).Trim();
				switch (key)
				{
					case "caption": e.Caption = val; break;
					case "category": e.Category = val; break;
					case "description": e.Description = val; break;
					case "operation": e.Operation = val.ToLowerInvariant(); break;
					case "param":
						string[] f = (val + ";;;;").Split(';');
						e.Params.Add(new SceneEffectParameter(f[0].Trim(), f[1].Trim().ToLowerInvariant(), f[2].Trim(), f[3].Trim(), f[4].Trim()));
						break;
				}
			}
			return e;
		}

		/// <summary>Effect of this operation on the whole picture (ARGB pixels); alpha is kept.</summary>
		internal int[] Apply(int[] src, int w, int h, List<SceneEffectParameter> ps)
		{
			SceneEffectParameter num = ps.Find(p => p.Type == "float"), col = ps.Find(p => p.Type == "color"), file = ps.Find(p => p.Type == "file");
			int[] dst = new int[src.Length];
			switch (Operation)
			{
				case "brightness":
				{
					int add = (int)Math.Round((num != null ? num.Value.x : 0f) * 255f);
					for (int i = 0; i < src.Length; i++)
					{
						int c = src[i];
						dst[i] = (c & unchecked((int)0xFF000000)) | (Clamp(((c >> 16) & 255) + add) << 16) | (Clamp(((c >> 8) & 255) + add) << 8) | Clamp((c & 255) + add);
					}
					break;
				}
				case "tint":
				{
					sVector4 t = col != null ? col.Value : new sVector4 { x = 1, y = 1, z = 1, w = 0 };
					for (int i = 0; i < src.Length; i++)
					{
						int c = src[i], r = (c >> 16) & 255, g = (c >> 8) & 255, b = c & 255;
						float lum = 0.299f * r + 0.587f * g + 0.114f * b;
						dst[i] = (c & unchecked((int)0xFF000000))
							| (Clamp((int)(r + (lum * t.x - r) * t.w)) << 16) | (Clamp((int)(g + (lum * t.y - g) * t.w)) << 8) | Clamp((int)(b + (lum * t.z - b) * t.w));
					}
					break;
				}
				case "blend":
				{
					int[] img = file != null ? file.ImagePixels(w, h) : null;
					if (img == null)
						return (int[])src.Clone();
					float op = num != null ? num.Value.x : 1f;
					for (int i = 0; i < src.Length; i++)
						dst[i] = (src[i] & unchecked((int)0xFF000000)) | (Mix(src[i], img[i], op * ((img[i] >> 24) & 255) / 255f) & 0xFFFFFF);
					break;
				}
				default:
					return (int[])src.Clone();
			}
			return dst;
		}

		internal static int Clamp(int v) => v < 0 ? 0 : (v > 255 ? 255 : v);

		/// <summary>Per channel a + (b - a) * t, alpha included.</summary>
		internal static int Mix(int a, int b, float t)
		{
			int r = 0;
			for (int s = 0; s < 32; s += 8)
			{
				int ca = (a >> s) & 255, cb = (b >> s) & 255;
				r |= Clamp((int)(ca + (cb - ca) * t + 0.5f)) << s;
			}
			return r;
		}
	}

	/// <summary>
	/// A parameter of an effect (defaults) or of a layer (copied from its effect); also the sprite
	/// layer's "Image" file parameter. Types: "float", "color", "file".
	/// </summary>
	public class SceneEffectParameter : ISceneEffectParameter
	{
		internal Action Changed;
		private string m_File = "";
		private string m_ImageKey;
		private int[] m_ImagePixels;

		internal SceneEffectParameter(string name, string type, string def, string min, string max)
		{
			Name = name;
			Type = type;
			if (type == "file")
				m_File = def;
			else
			{
				Default = Vec(def);
				Min = Vec(min);
				Max = Vec(max);
				m_Value = Default;
			}
		}

		internal SceneEffectParameter Clone(Action changed)
		{
			var p = (SceneEffectParameter)MemberwiseClone();
			p.Changed = changed;
			p.m_Value = Default;
			p.m_ImageKey = null;
			p.m_ImagePixels = null;
			return p;
		}

		public string Name { get; }
		public string Type { get; }
		public sVector4 Default { get; }
		public sVector4 Min { get; }
		public sVector4 Max { get; }

		private sVector4 m_Value;
		public sVector4 Value
		{
			get => m_Value;
			set { m_Value = value; Changed?.Invoke(); }
		}

		public string GetValueString()
		{
			if (Type == "file")
				return m_File;
			if (Type == "color")
				return string.Join(",", F(m_Value.x), F(m_Value.y), F(m_Value.z), F(m_Value.w));
			return F(m_Value.x);
		}

		public void SetValueString(string strValue)
		{
			if (Type == "file")
				m_File = strValue ?? "";
			else
				m_Value = Vec(strValue);
			Changed?.Invoke();
		}

		/// <summary>Whether a saved value string parses and lies within Min..Max.</summary>
		internal bool Fits(string s)
		{
			if (Type == "file")
				return true;
			string[] parts = s.Split(',');
			if (parts.Length != (Type == "color" ? 4 : 1))
				return false;
			float[] lo = { Min.x, Min.y, Min.z, Min.w }, hi = { Max.x, Max.y, Max.z, Max.w };
			for (int i = 0; i < parts.Length; i++)
				if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) || v < lo[i] || v > hi[i])
					return false;
			return true;
		}

		public string GetValueCustom(string PropName) => string.Empty;

		public void SetValueMatrix(sMatrix3x3 mValue) => throw new NotSupportedException("The renderer stand-in has no matrix parameters.");

		/// <summary>The file parameter's image stretched to w x h (ARGB), or null when there is none.</summary>
		internal int[] ImagePixels(int w, int h)
		{
			string key = m_File + "|" + w + "x" + h;
			if (key != m_ImageKey)
			{
				m_ImageKey = key;
				m_ImagePixels = null;
				if (m_File.Length > 0 && File.Exists(m_File))
					using (Bitmap b = Pix.Load(m_File, w, h))
						m_ImagePixels = Pix.Get(b);
			}
			return m_ImagePixels;
		}

		private static string F(float v) => v.ToString("R", CultureInfo.InvariantCulture);

		private static sVector4 Vec(string s)
		{
			float[] v = new float[4];
			string[] parts = (s ?? "").Split(',');
			for (int i = 0; i < 4 && i < parts.Length; i++)
				float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
			return new sVector4 { x = v[0], y = v[1], z = v[2], w = v[3] };
		}
	}
}
