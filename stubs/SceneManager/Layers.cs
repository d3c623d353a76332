// Stand-in for the native renderer (SceneManagerLib COM server): filter and sprite layers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SceneManagerLib
{
	/// <summary>What filter and sprite layers share: name, visibility and parameters.</summary>
	public abstract class SceneLayerBase : ISceneLayer
	{
		internal readonly ArtStudioSceneClass Scene;
		internal List<SceneEffectParameter> Params = new List<SceneEffectParameter>();
		private bool m_Visible = true;

		internal SceneLayerBase(ArtStudioSceneClass scene, string name)
		{
			Scene = scene;
			Name = name;
		}

		public abstract LayerType TypeId { get; }
		public string Name { get; set; }

		public bool Visible
		{
			get => m_Visible;
			set { m_Visible = value; Scene.Touch(); }
		}

		public int ParamsCount => Params.Count;
		public ISceneParameter GetParameter(uint paramIndex) => Params[(int)paramIndex];
		public ISceneParameter GetParameterByName(string paramName) => Params.Find(p => p.Name == paramName);

		internal virtual void Free() { }
	}

	/// <summary>
	/// A layer that applies its effect to the picture below it, through its mask:
	/// output = input + (effect(input) - input) * mask brightness. The mask is black (no effect) when
	/// the layer is made and has the working image's size.
	/// </summary>
	public class SceneFilterLayer : SceneLayerBase, ISceneFilterLayer
	{
		private SceneEffect m_Effect;

		internal SceneFilterLayer(ArtStudioSceneClass scene, string name) : base(scene, name)
		{
			tagSIZE s = scene.TextureImageInfo;
			MaskImage = scene.AddImage(Pix.Filled(s.cx, s.cy, Color.Black));
			InputImage = scene.AddImage(Pix.Filled(s.cx, s.cy, Color.Black));
			OutputImage = scene.AddImage(Pix.Filled(s.cx, s.cy, Color.Black));
			EffectId = "";
		}

		public override LayerType TypeId => LayerType.lrFilter;
		public string EffectId { get; private set; }
		public ISceneEffect Effect => m_Effect;
		internal SceneEffect EffectDef => m_Effect;

		/// <summary>Handles into the scene's image table (usable with IGfx.DrawImage).</summary>
		public uint InputImage { get; set; }
		public uint MaskImage { get; set; }
		public uint OutputImage { get; set; }
		internal Bitmap Mask => Scene.Image(MaskImage);

		public tagSIZE MaskSize => new tagSIZE { cx = Mask.Width, cy = Mask.Height };

		/// <summary>Takes the effect's parameters with their default values; an unknown name leaves none.</summary>
		public void SetEffect(string effectName)
		{
			EffectId = effectName ?? "";
			m_Effect = Scene.FindEffect(EffectId);
			Params = new List<SceneEffectParameter>();
			if (m_Effect != null)
				foreach (SceneEffectParameter p in m_Effect.Params)
					Params.Add(p.Clone(Scene.Touch));
			Scene.Touch();
		}

		/// <summary>Replaces the mask by the file's image stretched to the mask size.</summary>
		public void ChangeMaskImage(string FileName)
		{
			Bitmap mask = Mask;
			using (Bitmap b = Pix.Load(FileName, mask.Width, mask.Height))
				Pix.Set(mask, Pix.Get(b));
			Scene.Touch();
		}

		public IntPtr LockMaskCanvas() => Scene.Lock(MaskImage);

		public void UnlockCanvas() => Scene.Unlock(MaskImage);

		/// <summary>Stretches the mask to a new working image size.</summary>
		internal void ResizeMask(int w, int h)
		{
			Bitmap old = Mask;
			Scene.ReplaceImage(MaskImage, Pix.Copy(old, w, h));
		}

		internal override void Free()
		{
			Scene.FreeImage(MaskImage);
			Scene.FreeImage(InputImage);
			Scene.FreeImage(OutputImage);
		}
	}

	/// <summary>
	/// A layer that draws an (animated) image into Rectangle, in working-image pixel coordinates.
	/// Its one parameter, "Image" (type "file"), names the image: setting it replaces the frames.
	/// </summary>
	public class SceneSpriteLayer : SceneLayerBase, ISceneSpriteLayer
	{
		internal const float DefaultInterval = 0.1f;
		internal readonly List<Bitmap> Frames = new List<Bitmap>();
		internal readonly List<float> Intervals = new List<float>();
		private sRectangleF m_Rect;

		internal SceneSpriteLayer(ArtStudioSceneClass scene, string name) : base(scene, name)
		{
			Params.Add(new SceneEffectParameter("Image", "file", "", "", "") { Changed = OnImageChanged });
		}

		public override LayerType TypeId => LayerType.lrSprite;

		public sRectangleF Rectangle
		{
			get => m_Rect;
			set { m_Rect = value; Scene.Touch(); }
		}

		public float GetAnimationInterval(uint frameIndex) => Intervals[(int)frameIndex];

		public void SetAnimationInterval(uint frameIndex, float AnimationInterval)
		{
			Intervals[(int)frameIndex] = AnimationInterval;
			Scene.Touch();
		}

		/// <summary>
		/// Appends the file's frames (every frame of an animated GIF); with bUseImageFPS their delays
		/// come from the file, else each shows DefaultInterval seconds. The first image also sets an
		/// empty Rectangle to its size, centred on the working image.
		/// </summary>
		public void AddImage(string FileName, bool bUseImageFPS)
		{
			using (var s = new MemoryStream(File.ReadAllBytes(FileName)))
			using (Image img = Image.FromStream(s))
			{
				int n = 1;
				try
				{
					n = Math.Max(1, img.GetFrameCount(FrameDimension.Time));
				}
				catch (Exception) { } // not a multi-frame format
				for (int i = 0; i < n; i++)
				{
					if (n > 1)
						img.SelectActiveFrame(FrameDimension.Time, i);
					Frames.Add(Pix.Copy(img));
					// GIF frame delays in 1/100 s: one per frame (GDI+), or the active frame's only (libgdiplus)
					int delay = 0;
					if (bUseImageFPS && Array.IndexOf(img.PropertyIdList, 0x5100) >= 0)
					{
						byte[] d = img.GetPropertyItem(0x5100).Value;
						delay = BitConverter.ToInt32(d, d.Length >= 4 * (i + 1) ? 4 * i : 0);
					}
					Intervals.Add(delay > 0 ? delay / 100f : DefaultInterval);
				}
			}
			if (m_Rect.Right == m_Rect.Left || m_Rect.Bottom == m_Rect.Top)
			{
				tagSIZE t = Scene.TextureImageInfo;
				float l = (t.cx - Frames[0].Width) / 2f, tp = (t.cy - Frames[0].Height) / 2f;
				m_Rect = new sRectangleF { Left = l, Top = tp, Right = l + Frames[0].Width, Bottom = tp + Frames[0].Height };
			}
			Scene.Touch();
		}

		/// <summary>The frame shown at a time in seconds: frames follow their intervals, looping.</summary>
		internal int FrameAt(double time)
		{
			double total = 0;
			foreach (float f in Intervals)
				total += f;
			if (Frames.Count < 2 || total <= 0)
				return 0;
			double t = time % total;
			if (t < 0)
				t += total;
			for (int i = 0; i < Intervals.Count; i++)
			{
				if (t < Intervals[i])
					return i;
				t -= Intervals[i];
			}
			return Intervals.Count - 1;
		}

		private void OnImageChanged()
		{
			Free();
			string file = Params[0].GetValueString();
			if (file.Length > 0 && File.Exists(file))
				AddImage(file, true);
			Scene.Touch();
		}

		internal override void Free()
		{
			foreach (Bitmap b in Frames)
				b.Dispose();
			Frames.Clear();
			Intervals.Clear();
		}
	}
}
