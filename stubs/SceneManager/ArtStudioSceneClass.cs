// Stand-in for the native renderer (SceneManagerLib COM server, not rebuilt here): the scene in plain
// C# with System.Drawing. The program compiled against SceneManagerLib's interop finds this class by name.
//
// Coordinates: the scene is the working image in its own pixels (y down). At Zoom z% it is shown
// z/100 times its size; SurfaceWorkArea is where on the panel: centred on an axis where it is smaller
// than the panel, else starting at minus the scroll offset (Dx, Dy) on that axis.
//
// Scene file (SaveScene/LoadScene): UTF-8 text, one record a line, fields separated by tabs:
//   ArtStudioScene 1 | real W H | image <PNG base64> | then per layer, in order:
//   filter <name> | visible 0/1 | effect <id> | param <name> <value> ... | mask <PNG base64>
//   sprite <name> | visible 0/1 | param Image <file> | frame <seconds> <PNG base64> ... | rect L T R B
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SceneManagerLib
{
	public class ArtStudioSceneClass : IArtStudioScene, ArtStudioScene, _IArtStudioSceneEvents_Event
	{
		// Loading and saving run on a worker thread while the panel renders on the UI thread.
		private readonly object m_Sync = new object();

		private bool m_Device;
		private string m_WorkDir = "";
		private bool m_DrawWatermark;
		private string m_RegData, m_LcName;
		private int m_Days;
		private readonly Stopwatch m_Clock = new Stopwatch();

		private readonly Dictionary<uint, Bitmap> m_Images = new Dictionary<uint, Bitmap>();
		private uint m_NextImage = 1, m_Working, m_ImageLock;
		private tagSIZE m_Real;
		private readonly Dictionary<uint, Tuple<Graphics, IntPtr>> m_Locks = new Dictionary<uint, Tuple<Graphics, IntPtr>>();

		private readonly List<SceneLayerBase> m_Layers = new List<SceneLayerBase>();
		private int m_Selected = -1;
		private readonly Dictionary<string, SceneEffect> m_Effects = new Dictionary<string, SceneEffect>(StringComparer.OrdinalIgnoreCase);

		private double m_Zoom = 100;
		private int m_W, m_H, m_Dx, m_Dy;
		private sRectangleF m_Surface;
		private bool m_MaskVisible = true; // shown until hidden, as the program's toggle starts checked

		private SceneRenderParams m_Params;
		private Bitmap m_Back;
		private Graphics m_BackG;
		private readonly SceneGfx m_Gfx;

		private int m_Version;
		private string m_ComposedKey, m_OverlayKey;
		private Bitmap m_Composed, m_Overlay;

		public ArtStudioSceneClass()
		{
			m_Gfx = new SceneGfx(this);
		}

		public event _IArtStudioSceneEvents_OnLayerSelectedEventHandler OnLayerSelected;

		#region Device

		public void PutRegData(string regData, string lcName, int iDays)
		{
			m_RegData = regData;
			m_LcName = lcName;
			m_Days = iDays;
		}

		public int LoadGraphicsLibrary() => 0;

		/// <summary>Keeps the work directory (effects are read from its Effects folder) and starts the clock.</summary>
		public bool InitDevice(ulong hwWindow, string strWorkDirectory, bool bDrawWatermark)
		{
			m_WorkDir = strWorkDirectory ?? "";
			m_DrawWatermark = bDrawWatermark;
			m_Device = true;
			m_Clock.Start();
			return true;
		}

		public bool IsGraphicsLibraryLoaded => m_Device;
		public IGfx Gfx => m_Gfx;
		public bool IsEditAllowed => ImageExists && SelectedLayer is SceneFilterLayer;

		#endregion

		#region Coordinates

		public void SetViewport(tagRECT ViewportRect) =>
			Recompute(ViewportRect.Right - ViewportRect.Left, ViewportRect.Bottom - ViewportRect.Top, ViewportRect.Left, ViewportRect.Top);

		public void ComputeScreenRect(int Width, int Height, int Dx, int Dy) => Recompute(Width, Height, Dx, Dy);

		public sRectangleF SurfaceWorkArea => m_Surface;

		public double Zoom
		{
			set { m_Zoom = value; Recompute(m_W, m_H, m_Dx, m_Dy); }
		}

		private float Z => (float)(m_Zoom / 100.0);

		private void Recompute(int w, int h, int dx, int dy)
		{
			m_W = w; m_H = h; m_Dx = dx; m_Dy = dy;
			tagSIZE t = TextureImageInfo;
			float sw = t.cx * Z, sh = t.cy * Z;
			float l = sw <= w ? (float)Math.Floor((w - sw) / 2) : -dx;
			float tp = sh <= h ? (float)Math.Floor((h - sh) / 2) : -dy;
			m_Surface = new sRectangleF { Left = l, Top = tp, Right = l + sw, Bottom = tp + sh };
		}

		public sVector2 VectorToScene(sVector2 Vec) => new sVector2 { x = Vec.x / Z, y = Vec.y / Z };

		public sVector2 PointToScreen(sVector2 Point) =>
			new sVector2 { x = m_Surface.Left + Point.x * Z, y = m_Surface.Top + Point.y * Z };

		public sRectangleF RectToScreen(sRectangleF Rect) => new sRectangleF
		{
			Left = m_Surface.Left + Rect.Left * Z, Top = m_Surface.Top + Rect.Top * Z,
			Right = m_Surface.Left + Rect.Right * Z, Bottom = m_Surface.Top + Rect.Bottom * Z
		};

		#endregion

		#region Drawing

		/// <summary>Starts a frame into a back buffer the size of the panel; false without a device or size.</summary>
		public bool BeginScene(SceneRenderParams RenderParams)
		{
			if (!m_Device || RenderParams.Width <= 0 || RenderParams.Height <= 0)
				return false;
			m_Params = RenderParams;
			Recompute(RenderParams.Width, RenderParams.Height, RenderParams.Dx, RenderParams.Dy);
			if (m_Back == null || m_Back.Width != RenderParams.Width || m_Back.Height != RenderParams.Height)
			{
				m_Back?.Dispose();
				m_Back = new Bitmap(RenderParams.Width, RenderParams.Height, PixelFormat.Format32bppArgb);
			}
			m_BackG = Graphics.FromImage(m_Back);
			m_BackG.Clear(Color.Black);
			return true;
		}

		/// <summary>Draws the composed scene into SurfaceWorkArea, and the selected filter layer's mask over it when shown.</summary>
		public void DrawScene()
		{
			if (m_BackG == null)
				return;
			lock (m_Sync)
			{
				Bitmap c = Compose(m_Clock.Elapsed.TotalSeconds);
				if (c == null)
					return;
				RectangleF r = RectangleF.FromLTRB(m_Surface.Left, m_Surface.Top, m_Surface.Right, m_Surface.Bottom);
				m_BackG.InterpolationMode = m_Zoom >= 100 ? InterpolationMode.NearestNeighbor : InterpolationMode.Bilinear;
				m_BackG.PixelOffsetMode = PixelOffsetMode.Half;
				m_BackG.DrawImage(c, r);
				if (m_MaskVisible && SelectedLayer is SceneFilterLayer f)
					m_BackG.DrawImage(Overlay(f, m_Params.MaskColor), r);
			}
		}

		/// <summary>Puts the back buffer on the panel's window (params.Handle).</summary>
		public void EndScene()
		{
			if (m_BackG == null)
				return;
			m_BackG.Dispose();
			m_BackG = null;
			var hwnd = (IntPtr)(long)m_Params.Handle;
			Control target = Control.FromHandle(hwnd);
			using (Graphics g = target != null ? target.CreateGraphics() : Graphics.FromHwnd(hwnd))
				g.DrawImageUnscaled(m_Back, 0, 0);
		}

		internal Graphics Target => m_BackG;

		/// <summary>Draws the scene as composed at a time (seconds) into a device context, stretched to Width x Height.</summary>
		public void ScreenShot(double time, ulong dc, int Width, int Height)
		{
			lock (m_Sync)
			{
				Bitmap c = Compose(time);
				using (Graphics g = Graphics.FromHdc((IntPtr)(long)dc))
				{
					if (c == null)
						g.Clear(Color.Black);
					else
					{
						g.InterpolationMode = InterpolationMode.HighQualityBicubic;
						g.PixelOffsetMode = PixelOffsetMode.Half;
						g.DrawImage(c, new Rectangle(0, 0, Width, Height));
					}
				}
			}
		}

		public bool MaskVisible
		{
			set => m_MaskVisible = value;
		}

		internal void Touch() => m_Version++;

		/// <summary>
		/// The working image with every visible layer applied in order, at a time (for sprite frames);
		/// recomputed only when something changed or a sprite shows another frame.
		/// </summary>
		private Bitmap Compose(double time)
		{
			if (m_Working == 0)
				return null;
			var key = new StringBuilder().Append(m_Version);
			foreach (SceneLayerBase l in m_Layers)
				if (l is SceneSpriteLayer s)
					key.Append(',').Append(s.FrameAt(time));
			if (m_Composed != null && key.ToString() == m_ComposedKey)
				return m_Composed;

			Bitmap work = Image(m_Working);
			int w = work.Width, h = work.Height;
			int[] cur = Pix.Get(work);
			Bitmap canvas = null;
			foreach (SceneLayerBase layer in m_Layers)
			{
				if (!layer.Visible)
					continue;
				if (layer is SceneFilterLayer f && f.EffectDef != null)
				{
					Pix.Set(Image(f.InputImage), cur);
					int[] eff = f.EffectDef.Apply(cur, w, h, f.Params);
					int[] mask = Pix.Get(f.Mask);
					for (int i = 0; i < cur.Length; i++)
					{
						int m = mask[i], lum = (((m >> 16) & 255) * 77 + ((m >> 8) & 255) * 150 + (m & 255) * 29) >> 8;
						if (lum > 0)
							cur[i] = SceneEffect.Mix(cur[i], eff[i], lum / 255f);
					}
					Pix.Set(Image(f.OutputImage), cur);
				}
				else if (layer is SceneSpriteLayer s && s.Frames.Count > 0)
				{
					canvas = canvas ?? new Bitmap(w, h, PixelFormat.Format32bppArgb);
					Pix.Set(canvas, cur);
					using (Graphics g = Graphics.FromImage(canvas))
					{
						g.InterpolationMode = InterpolationMode.HighQualityBilinear;
						g.DrawImage(s.Frames[s.FrameAt(time)], Pix.Rect(s.Rectangle));
					}
					cur = Pix.Get(canvas);
				}
			}
			canvas?.Dispose();
			if (m_Composed == null || m_Composed.Width != w || m_Composed.Height != h)
			{
				m_Composed?.Dispose();
				m_Composed = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			}
			Pix.Set(m_Composed, cur);
			m_ComposedKey = key.ToString();
			return m_Composed;
		}

		/// <summary>The mask in the overlay colour, as opaque as the mask is white (times the colour's alpha).</summary>
		private Bitmap Overlay(SceneFilterLayer f, uint color)
		{
			string key = m_Version + "," + f.MaskImage + "," + color;
			if (m_Overlay != null && key == m_OverlayKey)
				return m_Overlay;
			int[] px = Pix.Get(f.Mask);
			int a = (int)(color >> 24), rgb = (int)(color & 0xFFFFFF);
			for (int i = 0; i < px.Length; i++)
			{
				int m = px[i], lum = (((m >> 16) & 255) * 77 + ((m >> 8) & 255) * 150 + (m & 255) * 29) >> 8;
				px[i] = ((lum * a / 255) << 24) | rgb;
			}
			m_Overlay?.Dispose();
			m_Overlay = new Bitmap(f.Mask.Width, f.Mask.Height, PixelFormat.Format32bppArgb);
			Pix.Set(m_Overlay, px);
			m_OverlayKey = key;
			return m_Overlay;
		}

		#endregion

		#region Images

		internal uint AddImage(Bitmap b)
		{
			lock (m_Sync)
			{
				m_Images[m_NextImage] = b;
				return m_NextImage++;
			}
		}

		internal Bitmap Image(uint h)
		{
			lock (m_Sync)
				return m_Images.TryGetValue(h, out Bitmap b) ? b : null;
		}

		internal void ReplaceImage(uint h, Bitmap b)
		{
			lock (m_Sync)
			{
				m_Images[h]?.Dispose();
				m_Images[h] = b;
				Touch();
			}
		}

		/// <summary>An HDC of the image's bitmap (Graphics.GetHdc), until Unlock; IntPtr.Zero for an unknown handle.</summary>
		internal IntPtr Lock(uint h)
		{
			lock (m_Sync)
			{
				if (m_Locks.TryGetValue(h, out var held))
					return held.Item2;
				Bitmap b = Image(h);
				if (b == null)
					return IntPtr.Zero;
				Graphics g = Graphics.FromImage(b);
				IntPtr hdc = g.GetHdc();
				m_Locks[h] = Tuple.Create(g, hdc);
				return hdc;
			}
		}

		internal void Unlock(uint h)
		{
			lock (m_Sync)
			{
				if (!m_Locks.TryGetValue(h, out var held))
					return;
				held.Item1.ReleaseHdc(held.Item2);
				held.Item1.Dispose();
				m_Locks.Remove(h);
				Touch();
			}
		}

		public bool ImageExists => m_Working != 0;
		/// <summary>The working image's handle here (from 1; the renderer counts from 0), -1 when there is none.</summary>
		public int WorkingImageIndex => m_Working == 0 ? -1 : (int)m_Working;

		public IntPtr LockImageCanvas(int ImageIndex)
		{
			m_ImageLock = (uint)ImageIndex;
			return Lock(m_ImageLock);
		}

		public void UnlockImageCanvas() => Unlock(m_ImageLock);

		public uint LoadImage(string FileName) => AddImage(Pix.Load(FileName));

		public uint CreateImage(int Width, int Height, bool bAlpha) => AddImage(Pix.Filled(Width, Height, bAlpha ? Color.Transparent : Color.Black));

		public void FreeImage(uint hImage)
		{
			lock (m_Sync)
			{
				if (m_Images.TryGetValue(hImage, out Bitmap b))
				{
					b.Dispose();
					m_Images.Remove(hImage);
				}
			}
		}

		public tagSIZE GetImageInfo(uint hImage)
		{
			Bitmap b = Image(hImage);
			return b == null ? new tagSIZE() : new tagSIZE { cx = b.Width, cy = b.Height };
		}

		/// <summary>Loads the working image; existing filter layers' masks are stretched to its size.</summary>
		public void LoadBaseImage(string FileName, int RealWidth, int RealHeight)
		{
			lock (m_Sync)
			{
				Bitmap b = Pix.Load(FileName);
				if (m_Working == 0)
					m_Working = AddImage(b);
				else
					ReplaceImage(m_Working, b);
				m_Real = new tagSIZE { cx = RealWidth, cy = RealHeight };
				foreach (SceneLayerBase l in m_Layers)
					if (l is SceneFilterLayer f)
					{
						f.ResizeMask(b.Width, b.Height);
						ReplaceImage(f.InputImage, Pix.Filled(b.Width, b.Height, Color.Black));
						ReplaceImage(f.OutputImage, Pix.Filled(b.Width, b.Height, Color.Black));
					}
				Recompute(m_W, m_H, m_Dx, m_Dy);
				Touch();
			}
		}

		public tagSIZE RealImageInfo => m_Real;
		public tagSIZE TextureImageInfo => GetImageInfo(m_Working);

		public void SaveMask(int LayerIndex, string FileName)
		{
			Bitmap mask = ((SceneFilterLayer)m_Layers[LayerIndex]).Mask;
			switch (Path.GetExtension(FileName).ToLowerInvariant())
			{
				case ".bmp": mask.Save(FileName, ImageFormat.Bmp); break;
				case ".jpg": case ".jpeg": mask.Save(FileName, ImageFormat.Jpeg); break;
				default: mask.Save(FileName, ImageFormat.Png); break;
			}
		}

		#endregion

		#region Layers and effects

		public ISceneFilterLayer AddFilterLayer(string LayerName) => (ISceneFilterLayer)Append(new SceneFilterLayer(this, LayerName));

		public ISceneSpriteLayer AddSpriteLayer(string LayerName) => (ISceneSpriteLayer)Append(new SceneSpriteLayer(this, LayerName));

		public ISceneLayer AddLayer(string LayerName, LayerType Type) =>
			Type == LayerType.lrSprite ? (ISceneLayer)AddSpriteLayer(LayerName) : AddFilterLayer(LayerName);

		private SceneLayerBase Append(SceneLayerBase layer)
		{
			lock (m_Sync)
			{
				m_Layers.Add(layer);
				Touch();
				return layer;
			}
		}

		/// <summary>Later layers move down one index; the selection stays on its layer (-1 if it was this one).</summary>
		public void DeleteLayer(int LayerIndex)
		{
			lock (m_Sync)
			{
				m_Layers[LayerIndex].Free();
				m_Layers.RemoveAt(LayerIndex);
				if (m_Selected == LayerIndex)
					m_Selected = -1;
				else if (m_Selected > LayerIndex)
					m_Selected--;
				Touch();
			}
		}

		/// <summary>Takes the layer out and inserts it at ToIndex; the selection stays on its layer.</summary>
		public void MoveLayer(int FromIndex, int ToIndex)
		{
			lock (m_Sync)
			{
				SceneLayerBase selected = SelectedLayer as SceneLayerBase, layer = m_Layers[FromIndex];
				m_Layers.RemoveAt(FromIndex);
				m_Layers.Insert(ToIndex, layer);
				if (selected != null)
					m_Selected = m_Layers.IndexOf(selected);
				Touch();
			}
		}

		public ISceneLayer GetLayer(int LayerIndex) => m_Layers[LayerIndex];
		public int LayersCount => m_Layers.Count;

		public int SelectedLayerIndex
		{
			get => m_Selected;
			set
			{
				if (value == m_Selected)
					return;
				m_Selected = value;
				OnLayerSelected?.Invoke(value);
			}
		}

		public ISceneLayer SelectedLayer => m_Selected >= 0 && m_Selected < m_Layers.Count ? m_Layers[m_Selected] : null;

		public void UpdateLayers() => Touch();

		public ISceneEffect GetBaseEffect(string effectName) => FindEffect(effectName);

		/// <summary>The effect read from Effects/&lt;name&gt;.fx in the work directory, or null.</summary>
		internal SceneEffect FindEffect(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			lock (m_Sync)
			{
				if (!m_Effects.TryGetValue(name, out SceneEffect e))
				{
					string file = Path.Combine(Path.Combine(m_WorkDir, "Effects"), name + ".fx");
					if (!File.Exists(file))
						return null;
					m_Effects[name] = e = SceneEffect.Read(file);
				}
				return e;
			}
		}

		/// <summary>Clears the working image and the layers (images loaded with LoadImage stay).</summary>
		public void FreeScene()
		{
			lock (m_Sync)
			{
				foreach (SceneLayerBase l in m_Layers)
					l.Free();
				m_Layers.Clear();
				m_Selected = -1;
				FreeImage(m_Working);
				m_Working = 0;
				m_Real = new tagSIZE();
				Recompute(m_W, m_H, m_Dx, m_Dy);
				Touch();
			}
		}

		#endregion

		#region Scene files

		public bool SaveScene(string FileName)
		{
			try
			{
				File.WriteAllText(FileName, SceneText(), Encoding.UTF8);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private string SceneText()
		{
			lock (m_Sync)
			{
				var sb = new StringBuilder();
				void Line(params object[] f) => sb.Append(string.Join("\t", Array.ConvertAll(f, o => Convert.ToString(o, CultureInfo.InvariantCulture)))).Append('\n');
				Line("ArtStudioScene", 1);
				if (m_Working != 0)
				{
					Line("real", m_Real.cx, m_Real.cy);
					Line("image", Pix.ToBase64(Image(m_Working)));
				}
				foreach (SceneLayerBase l in m_Layers)
				{
					Line(l is SceneSpriteLayer ? "sprite" : "filter", l.Name);
					Line("visible", l.Visible ? 1 : 0);
					if (l is SceneFilterLayer f)
						Line("effect", f.EffectId);
					foreach (SceneEffectParameter p in l.Params)
						Line("param", p.Name, p.GetValueString());
					if (l is SceneFilterLayer fl)
						Line("mask", Pix.ToBase64(fl.Mask));
					if (l is SceneSpriteLayer s)
					{
						for (int i = 0; i < s.Frames.Count; i++)
							Line("frame", s.Intervals[i].ToString("R", CultureInfo.InvariantCulture), Pix.ToBase64(s.Frames[i]));
						sRectangleF r = s.Rectangle;
						Line("rect", r.Left.ToString("R", CultureInfo.InvariantCulture), r.Top.ToString("R", CultureInfo.InvariantCulture),
							r.Right.ToString("R", CultureInfo.InvariantCulture), r.Bottom.ToString("R", CultureInfo.InvariantCulture));
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Replaces the scene by the file's. Succeed is false when an effect is missing from Effects/
		/// (NotFoundFilters), a parameter value does not fit its effect (BadFilters, default kept), or
		/// the file cannot be read (Messages).
		/// </summary>
		public ISceneLoadingInfo LoadScene(string FileName)
		{
			var notFound = new List<string>();
			var bad = new List<string>();
			var messages = new List<string>();
			try
			{
				lock (m_Sync)
				{
					string[] lines = File.ReadAllLines(FileName, Encoding.UTF8);
					if (lines.Length == 0 || !lines[0].StartsWith("ArtStudioScene\t"))
						throw new InvalidDataException("Not a scene file: " + FileName);
					FreeScene();
					SceneLayerBase layer = null;
					foreach (string line in lines)
					{
						string[] f = line.Split('\t');
						switch (f[0])
						{
							case "real":
								m_Real = new tagSIZE { cx = int.Parse(f[1], CultureInfo.InvariantCulture), cy = int.Parse(f[2], CultureInfo.InvariantCulture) };
								break;
							case "image":
								m_Working = AddImage(Pix.FromBase64(f[1]));
								Recompute(m_W, m_H, m_Dx, m_Dy);
								break;
							case "filter":
								layer = (SceneLayerBase)AddFilterLayer(f[1]);
								break;
							case "sprite":
								layer = (SceneLayerBase)AddSpriteLayer(f[1]);
								break;
							case "visible":
								layer.Visible = f[1] == "1";
								break;
							case "effect":
								((SceneFilterLayer)layer).SetEffect(f[1]);
								if (f[1].Length > 0 && ((SceneFilterLayer)layer).Effect == null && !notFound.Contains(f[1]))
									notFound.Add(f[1]);
								break;
							case "param":
								var p = (SceneEffectParameter)layer.GetParameterByName(f[1]);
								if (p == null)
								{
									if (!(layer is SceneFilterLayer fl) || fl.Effect != null)
										bad.Add(layer.Name + ": " + f[1] + " = " + f[2]);
								}
								else if (!p.Fits(f[2]))
									bad.Add(layer.Name + ": " + f[1] + " = " + f[2]);
								else
								{
									p.SetValueString(f[2]);
									(layer as SceneSpriteLayer)?.Free(); // its frames follow from the file
								}
								break;
							case "mask":
								Bitmap mask = ((SceneFilterLayer)layer).Mask;
								using (Bitmap b = Pix.FromBase64(f[1]))
								using (Bitmap sized = Pix.Copy(b, mask.Width, mask.Height))
									Pix.Set(mask, Pix.Get(sized));
								break;
							case "frame":
								((SceneSpriteLayer)layer).Frames.Add(Pix.FromBase64(f[2]));
								((SceneSpriteLayer)layer).Intervals.Add(float.Parse(f[1], CultureInfo.InvariantCulture));
								break;
							case "rect":
								((SceneSpriteLayer)layer).Rectangle = new sRectangleF
								{
									Left = float.Parse(f[1], CultureInfo.InvariantCulture), Top = float.Parse(f[2], CultureInfo.InvariantCulture),
									Right = float.Parse(f[3], CultureInfo.InvariantCulture), Bottom = float.Parse(f[4], CultureInfo.InvariantCulture)
								};
								break;
						}
					}
					Touch();
				}
			}
			catch (Exception e)
			{
				messages.Add(e.Message);
			}
			return new SceneLoadingInfo
			{
				Succeed = messages.Count == 0 && notFound.Count == 0 && bad.Count == 0,
				NotFoundFilters = notFound.ToArray(),
				BadFilters = bad.ToArray(),
				Messages = messages.ToArray()
			};
		}

		/// <summary>
		/// Writes the template's bytes, then the scene (as SaveScene) and the export properties; false
		/// when the template is missing. The real template is the renderer's player; here it is a placeholder.
		/// </summary>
		public bool SaveToExe(string TemplateSource, string FileName, ref sSaveMemoryProp pParams)
		{
			if (!File.Exists(TemplateSource))
				return false;
			pParams.OutFile = FileName;
			var props = new StringBuilder("\n[properties]\n");
			foreach (var field in typeof(sSaveMemoryProp).GetFields())
				props.Append(field.Name).Append('=').Append(field.GetValue(pParams)).Append('\n');
			// The logo's and the sound's bytes go in beside the scene's images: the files may be gone after the export.
			string Embedded(string name, string file) => File.Exists(file) ? name + "\t" + Convert.ToBase64String(File.ReadAllBytes(file)) + "\n" : "";
			using (var fs = File.Create(FileName))
			{
				byte[] template = File.ReadAllBytes(TemplateSource), p = Encoding.UTF8.GetBytes(props.ToString()),
					scene = Encoding.UTF8.GetBytes("\n[scene]\n" + SceneText() + Embedded("logo", pParams.LogoFile) + Embedded("sound", pParams.SoundFile));
				fs.Write(template, 0, template.Length);
				fs.Write(scene, 0, scene.Length);
				fs.Write(p, 0, p.Length);
			}
			return true;
		}

		#endregion
	}

	public class SceneLoadingInfo : ISceneLoadingInfo
	{
		public bool Succeed { get; set; }
		/// <summary>string[]: "layer: parameter = value" for each value that does not fit.</summary>
		public Array BadFilters { get; internal set; }
		/// <summary>string[]: effect names not found in Effects/.</summary>
		public Array NotFoundFilters { get; internal set; }
		/// <summary>string[]: other problems (a file that cannot be read).</summary>
		public Array Messages { get; internal set; }
	}
}
