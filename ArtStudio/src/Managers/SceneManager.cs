/*
 * Manages the scene: it loads base images and project files, saves projects, and exports the scene
 * as an executable, GIF, SWF, AVI or image files. The public methods show file dialogs and
 * confirmations, then pass the real work to StartBackgroundOperation, which runs it inside a modal
 * ProcessDialog. Paths reach those parameterless operations through the m_FileName field, so the
 * field must be set before the operation starts. Results reach listeners through
 * NotificationManager notifications and the SceneSaved, SceneChanged, SceneRenderStarted and
 * SceneRenderFinished events. The GIF, SWF, AVI and image exports all go through
 * PerformExportAnimation, which renders timed frames from Scene.Instance and hands each frame to a
 * format-specific callback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using ArtStudio.Common;
using ArtStudio.Notifications;
using ArtStudio.Common.Delegates;
using ArtStudio.Managers;
using ArtStudio.UndoRedo;
using ArtStudio.Dialogs;
using ArtStudio.Properties;
using AviFile;

using SceneManagerLib;

namespace ArtStudio.Managers {
	/// <summary>
	/// Scene public interface
	/// </summary>
    class SceneManager : Singleton<SceneManager> {
        #region Delegates

        /// <summary>
        /// PerformExportAnimation calls this once per frame with its zero-based index and the frame
        /// count. The same bitmap is redrawn for the next frame, so a handler must write it out or
        /// copy it before returning.
        /// </summary>
        private delegate void ProcessRenderedImage(Image screenShot, int currentFrame, int totalFrames);

		/// <summary>
		/// currentFrame is the zero-based index of the frame just handled. ProcessStatusFrames adds
		/// one to it for display.
		/// </summary>
		public delegate void RenderingProgressHandler(int currentFrame, int totalFrames);

        #endregion
        #region Events

        /// <summary>
        /// Backing delegate for SceneSaved. The Synchronized accessors lock the instance, so
        /// subscriptions added or removed from different threads are not lost.
        /// </summary>
        private EventHandler SceneSavedHandler;

        public event EventHandler SceneSaved {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				SceneSavedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				SceneSavedHandler -= value;
			}
		}

		/// <summary>
		/// Raised through OnSceneChanged after a working image is loaded, a project is loaded, or
		/// the scene is freed.
		/// </summary>
		private EventHandler SceneChangedHandler;

		public event EventHandler SceneChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				SceneChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				SceneChangedHandler -= value;
			}
		}

		/// <summary>
		/// SceneRenderStarted and SceneRenderFinished bracket every ExportScene call. The finished
		/// event is raised from a finally block, so it also fires when the export throws.
		/// </summary>
		private EventHandler SceneRenderStartedHandler;

		public event EventHandler SceneRenderStarted {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				SceneRenderStartedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				SceneRenderStartedHandler -= value;
			}
		}

		private EventHandler SceneRenderFinishedHandler;

		public event EventHandler SceneRenderFinished {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				SceneRenderFinishedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				SceneRenderFinishedHandler -= value;
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Upper bound, in seconds, of the loop cross-fade. It is also the scene time of the first
		/// exported frame. PerformExportAnimation caps it at half the animation duration.
		/// </summary>
		private const double DefaultBlendInterval = 1.0;

		/// <summary>
		/// Parent window for every dialog and message box shown here. It stays null until
		/// OwnerWindow is assigned.
		/// </summary>
		private Form m_Owner = null;
		/// <summary>
		/// Carries the chosen path from LoadSceneFromFile and SaveSceneToFile to OperationLoadScene
		/// and OperationSaveScene, which take no arguments.
		/// </summary>
		private string m_FileName = string.Empty;

		/// <summary>
		/// Each exporter is created once and reused across exports. Each export calls Initialize,
		/// adds its frames, then calls Finilize.
		/// </summary>
		private GifAnimationExporter gifExporter = new GifAnimationExporterClass();
		private SwfAnimationExporter swfExporter = new SwfAnimationExporterClass();

		/// <summary>
		/// Folder named Resources under the application startup path. The constructor sets it, and
		/// LoadResourceTexture resolves names against it.
		/// </summary>
		private string m_dirResources = string.Empty;

		/// <summary>
		/// Created lazily. It maps each handle returned by Scene.LoadImage to the pixel size GDI+
		/// reads from the same file, and only LoadResourceTexture fills it.
		/// </summary>
		private Dictionary<uint, Size> m_Sizes;

		/// <summary>
		/// Non-null only while StartBackgroundOperation is showing the dialog. ProcessStatusFrames
		/// and ExportToVideo rely on that window.
		/// </summary>
		private ProcessDialog processDialog;
		#endregion

		#region Properties

		public Form OwnerWindow {
			get { return m_Owner; }
			set { m_Owner = value; }
		}

		#endregion

        public SceneManager()
        {
            m_dirResources = Path.Combine(Application.StartupPath, "Resources");
        }

		#region Public methods

        //*****************************************************************************************
		public UInt32 LoadResourceTexture(string ResourceName) {
			// The file is opened twice: the scene loads it to get a handle, and GDI+ loads it only
			// to read its size. Loading the same handle again overwrites the stored size.
			UInt32 result = Scene.Instance.LoadImage(Path.Combine(m_dirResources, ResourceName));
            using (Image img = Image.FromFile(Path.Combine(m_dirResources, ResourceName)))
            {
                if (m_Sizes == null)
                    m_Sizes = new Dictionary<uint, Size>();
                m_Sizes[result] = img.Size;
            }
            return result;
		}
        /// <summary>
        /// Throws KeyNotFoundException for a handle that was not loaded through
        /// LoadResourceTexture. Throws NullReferenceException if no resource has been loaded yet,
        /// because m_Sizes is still null.
        /// </summary>
        public Size GetResourceOriginalSize(uint hResource)
        {
            return m_Sizes[hResource];
        }
        //*****************************************************************************************
		public void Register() {
			// When CheckLicense succeeds, -1 is passed in place of the remaining trial days.
			int daysLeft = Singleton<Protection>.Instance.GetTrialDays();
            string strDat = Singleton<Protection>.Instance.GetCOMRegData();
            string strLic = Singleton<Protection>.Instance.GetCOMLicData();
            Scene.Instance.PutRegData(strDat, strLic, Singleton<Protection>.Instance.CheckLicense() ? -1 : daysLeft);

		}
        //*****************************************************************************************
		public void ClearScene() {
			// The short-circuit clears an empty scene without asking. A scene with layers is
			// cleared only when the user answers Yes.
			if ( (Scene.Instance.LayersCount == 0) || (MessagesManager.Instance.AskUser(m_Owner, Resources.ClearSceneConfirm) == DialogResult.Yes) ) {
                SettingsHolder.Instance.CurrentProjectPath = string.Empty;
                SettingsHolder.Instance.LastOpenedProject = string.Empty;
				Singleton<SceneManager>.Instance.FreeScene();
			}
		}
        //*****************************************************************************************
		public void LoadWorkingImage() {
			using (OpenFileDialog dlg = DialogsManager.Instance.CreateOpenImageDialog()) {
				if (dlg.ShowDialog() == DialogResult.OK) {
					LoadSceneImageFromFile(dlg.FileName);
				}
			}
		}
        //*****************************************************************************************
		public void LoadSceneImageFromFile(string FileName) {
            // The lock covers the load and the notifications that follow, so SceneChanged
            // listeners run while SettingsHolder.Instance.CS is held.
            lock (SettingsHolder.Instance.CS) {
            Image img = Image.FromFile(FileName);
            // The GDI+ image is used only for its dimensions and is disposed right after. The
            // scene loads the pixels itself from FileName.
            using (img) {
                Scene.Instance.LoadBaseImage(FileName, img.Width, img.Height);
            }
			OnSceneImageLoaded(FileName);
            } // lock
		}
        //****************************************************************************************
		public void FreeScene() {
            // Frees the scene and clears the project path under the settings lock. It then reports
            // an empty file name through OnSceneLoaded, so listeners treat the scene as unloaded.
            lock (SettingsHolder.Instance.CS) {
			Scene.Instance.FreeScene();
            SettingsHolder.Instance.CurrentProjectPath = string.Empty;
			OnSceneLoaded(string.Empty);
            } // lock
		}
        //****************************************************************************************
		private void OperationLoadScene() {
            // Undo history is cleared before the load is attempted, so it is lost even when
            // loading fails.
            Singleton<UndoRedoManager>.Instance.ClearActions();

			ISceneLoadingInfo info = Scene.Instance.LoadScene(m_FileName);
			bool fSucceed = info.Succeed;
			// A failed load that reports missing or invalid filters becomes a warning and is
			// treated as success. For example, one missing filter gives a warning, the project
			// path is set, and SceneLoaded fires. A failure with no filter details shows an error
			// and leaves the settings untouched.
			if (!fSucceed) {
				string filtersNotFound = string.Empty;
				filtersNotFound += ConstructFormatMessage(Resources.FiltersNotFound, info.NotFoundFilters);
				filtersNotFound += ConstructFormatMessage(Resources.FiltersParamsNotValid, info.BadFilters);
				if (!string.IsNullOrEmpty(filtersNotFound)) {
                    MessagesManager.Instance.ShowWarning(m_Owner, filtersNotFound);
					fSucceed = true;
				} else {
					MessagesManager.Instance.ShowError(m_Owner, Resources.OpenFileError2);
				}
			}
			// Informational messages are shown whether or not the load succeeded.
			if (info.Messages.Length > 0) {
				MessagesManager.Instance.ShowInformation(m_Owner, ConstructComplexMessage(info.Messages));
			}
			if (fSucceed) {
				SettingsHolder.Instance.LastOpenedProject = m_FileName;
                SettingsHolder.Instance.CurrentProjectPath = m_FileName;

				OnSceneLoaded(m_FileName);
			}
		}
        //****************************************************************************************
		public void LoadScene() {
			using (OpenFileDialog dlg = DialogsManager.Instance.CreateOpenSceneDialog()) {
				if (dlg.ShowDialog() == DialogResult.OK) {
					LoadSceneFromFile(dlg.FileName);
				}
			}
		}
        //****************************************************************************************
		public void LoadSceneFromFile(string FileName) {
            // The comparison ignores case, so reopening the current project with different casing
            // does nothing. An empty current path never matches a real file name.
            string currentFile = SettingsHolder.Instance.CurrentProjectPath.ToUpper();
            string newFile = FileName.ToUpper();
            if (currentFile == newFile)
                return;
			// With unsaved changes, Cancel aborts the load and Yes saves first. SaveScene runs its
			// own modal operation to completion before m_FileName is overwritten for the load. No
			// discards the changes.
			if (Singleton<UndoRedoManager>.Instance.IsDirty) {
				DialogResult result = MessagesManager.Instance.AskUser(m_Owner, Resources.strSaveprojectChanges, true);
				if (result == DialogResult.Cancel) {
					return;
				}
				if (result == DialogResult.Yes) {
					SaveScene();
				}
			}
			m_FileName = FileName;
			// No progress bar is requested, because loading reports no frame progress.
			StartBackgroundOperation(new VoidDelegate(OperationLoadScene), null, false);
		}
        //****************************************************************************************
		private void OperationSaveScene() {
			// The project path is updated only on a successful save. Later SaveScene calls then
			// write there without prompting.
			lock (SettingsHolder.Instance.CS) {
				if (Scene.Instance.SaveScene(m_FileName)) {
                    SettingsHolder.Instance.CurrentProjectPath = m_FileName;
					OnSceneSaved();
				} else {
					MessagesManager.Instance.ShowError(m_Owner, Resources.SaveError1);
				}
			}
		}
        //****************************************************************************************
		public void SaveScene() {
            // With no current project, the user picks a path. Cancelling the dialog leaves
            // everything unchanged.
            if( string.IsNullOrEmpty( SettingsHolder.Instance.CurrentProjectPath ) )
            {
                using (SaveFileDialog dlg = DialogsManager.Instance.CreateSaveSceneDialog()) {
                    if( dlg.ShowDialog() == DialogResult.OK )
                        SaveSceneToFile( dlg.FileName );
                }
            }
            else
                SaveSceneToFile( SettingsHolder.Instance.CurrentProjectPath );
        }
        //****************************************************************************************
		public void SaveSceneToFile(string FileName) {
            // An empty name opens the same save dialog. Cancelling it returns before any
            // background operation starts.
            if( string.IsNullOrEmpty( FileName ) )
            {
                using (SaveFileDialog dlg = DialogsManager.Instance.CreateSaveSceneDialog())
                {
                    if (DialogResult.OK == dlg.ShowDialog())
                        m_FileName = dlg.FileName;
                    else
                        return;
                }
            }
            else
                m_FileName = FileName;
			StartBackgroundOperation(new VoidDelegate(OperationSaveScene), null, false);
		}
        //****************************************************************************************
		private void StartBackgroundOperation(VoidDelegate work, VoidDelegate complete, bool bProgress) {
			// ShowDialog blocks the caller until the dialog closes. During that time processDialog
			// refers to the live dialog, so frame callbacks can update its status.
			using (processDialog = new ProcessDialog(work, complete, bProgress)) {
				processDialog.ShowDialog(m_Owner);
			}
			// Reset after disposal, so later ProcessStatusFrames calls skip the closed dialog
			// instead of touching it.
			processDialog = null;
		}
        //****************************************************************************************
		private void StartBackgroundOperation(VoidDelegate work, VoidDelegate complete) {
			StartBackgroundOperation(work, complete, true);
		}
        //****************************************************************************************
		private void ProcessStatusFrames(int current, int total) {
			if (processDialog != null) {
				// Shows a one-based frame number. For example, current 0 with total 50 formats the
				// values 1 and 50.
				processDialog.SetProgressStatus(string.Format(Resources.Progress_Frames, current + 1, total));
			}
		}
        //****************************************************************************************
		private string ConstructComplexMessage(Array Messages) {
			if (Messages.Length == 0) {
				return string.Empty;
			}
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < Messages.Length; ++i) {
				strBuilder.Append(" * ");
				strBuilder.Append(Messages.GetValue(i));
				strBuilder.Append("\n\t");
			}
			return strBuilder.ToString();
		}
        //****************************************************************************************
		private string ConstructFormatMessage(string format, Array Messages) {
			// An empty array leaves the string empty, so the format's heading is left out.
			// OperationLoadScene joins the two results and tests whether the combined text is
			// empty.
			string strMessage = ConstructComplexMessage(Messages);
			if (!string.IsNullOrEmpty(strMessage)) {
				strMessage = string.Format(format, strMessage);
			}
			return strMessage;
		}
        //*****************************************************************************************
		private void OnSceneImageLoaded(string FileName) {
            // The notification is fired before the SceneChanged event, so notification subscribers
            // see the new image first.
            Singleton<NotificationManager>.Instance.Fire(this, new SceneWorkingImageLoadedNotification(FileName));
            OnSceneChanged();
        }
        //*****************************************************************************************
		private void OnSceneLoaded(string FileName) {
			Singleton<NotificationManager>.Instance.Fire(this, new SceneLoadedNotification(FileName));
			OnSceneChanged();
		}
        //****************************************************************************************
		private void OnSceneSaved() {
			// The null checks here and in the other raisers skip the call when nothing is
			// subscribed.
			if (SceneSavedHandler != null) {
				SceneSavedHandler(this, EventArgs.Empty);
			}
		}
        //****************************************************************************************
		private void OnSceneChanged() {
			if (SceneChangedHandler != null) {
				SceneChangedHandler(this, EventArgs.Empty);
			}
		}
        //****************************************************************************************
		private void OnRenderStarted() {
			if (SceneRenderStartedHandler != null) {
				SceneRenderStartedHandler(this, EventArgs.Empty);
			}
		}
        //****************************************************************************************
		private void OnRenderFinished() {
			if (SceneRenderFinishedHandler != null) {
				SceneRenderFinishedHandler(this, EventArgs.Empty);
			}
		}
        //****************************************************************************************
		public void ExportScene(ExportParameters parameters) {
			// An unknown target throws NotImplementedException after the started event, and the
			// finally block still raises the finished event. Executable and ScreenSaver share one
			// path, and PerformExportToExe reads the "screensaver" flag from the parameters rather
			// than from Target.
			OnRenderStarted();
			try {
				switch (parameters.Target) {
					case ExportTarget.Executable:
					case ExportTarget.ScreenSaver:
						ExportToExe(parameters);
						break;
					case ExportTarget.Gif:
						ExportToGif(parameters);
						break;
					case ExportTarget.Flash:
						ExportToSwf(parameters);
						break;
                    case ExportTarget.AviVideo:
                        ExportToVideo(parameters);
                        break;
					case ExportTarget.Images:
						ExportToImages(parameters);
						break;
					default:
						throw new NotImplementedException();
				}
			}
			finally {
				OnRenderFinished();
			}
		}
        //****************************************************************************************
		private void ExportToExe(ExportParameters parameters) {
			StartBackgroundOperation(
				delegate {
					if (!PerformExportToExe(parameters)) {
						MessagesManager.Instance.ShowError(m_Owner, Resources.AWTPLNotFound);
					}
					// delete temporary extraction path if it has been set
					string logoFile = parameters["logo"];
					if (File.Exists(logoFile)) {
						try {
							File.Delete(logoFile);
						}
						catch (Exception) {
						}
					}
				},
				null
			);
		}
        //****************************************************************************************
		private void ExportToGif(ExportParameters parameters) {
			StartBackgroundOperation(
				delegate {
					// The error appears only when the Perform method returns false. Exceptions
					// thrown inside the delegate are not caught here.
					if (!PerformExportToGif(parameters, new RenderingProgressHandler(ProcessStatusFrames))) {
						MessagesManager.Instance.ShowError(m_Owner, Resources.ExportError1);
					}
				},
				null
			);
		}
        //****************************************************************************************
		private void ExportToSwf(ExportParameters parameters) {
			StartBackgroundOperation(
				delegate {
					if (!PerformExportToSwf(parameters, new RenderingProgressHandler(ProcessStatusFrames))) {
						MessagesManager.Instance.ShowError(m_Owner, Resources.ExportError1);
					}
				},
				null
			);
		}
        //****************************************************************************************
		private void ExportToVideo(ExportParameters parameters) {
			StartBackgroundOperation(
				delegate {
					// processDialog is read when the delegate runs, while the dialog is showing.
					// It serves as the parent window for the AVI stream setup and its error
					// messages.
					if (!PerformExportToVideo(parameters, new RenderingProgressHandler(ProcessStatusFrames), processDialog)) {
						MessagesManager.Instance.ShowError(m_Owner, Resources.ExportError1);
					}
				},
				null
			);
		}
        //****************************************************************************************
		private void ExportToImages(ExportParameters parameters) {
			StartBackgroundOperation(
				delegate {
					if (!PerformExportToImages(parameters, new RenderingProgressHandler(ProcessStatusFrames))) {
						MessagesManager.Instance.ShowError(m_Owner, Resources.ExportError1);
					}
				},
				null
			);
		}
        //****************************************************************************************
		private DirectoryInfo GetTempDirectory() {
			// A fixed subfolder under the TEMP environment folder, created when missing. Every
			// export shares it.
			string envTempDir = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "ArtStudio rendering temp");
			DirectoryInfo result = new DirectoryInfo(envTempDir);
			if (!result.Exists) {
				result.Create();
			}
			return result;
		}
        //****************************************************************************************
		private void CleanTempDirectory() {
			try {
				// Removes the folder and its contents. Failures are swallowed, so leftover files
				// never change the export's result.
				GetTempDirectory().Delete(true);
			}
			catch {
			}
		}
        //****************************************************************************************
		private void SaveImage(Image Image, string FileName, ImageFormat imageFormat, long Quality) {
			// Quality is applied only to JPEG output. BMP and PNG are saved with the plain format
			// overload, and Quality is ignored.
			if (ImageFormat.Jpeg == imageFormat) {
				// find codec
				ImageCodecInfo jpegCodec = null;
				// The JPEG encoder is found by MIME type among the installed GDI+ encoders.
				foreach (ImageCodecInfo imageCodec in ImageCodecInfo.GetImageEncoders()) {
					if (imageCodec.MimeType == "image/jpeg") {
						jpegCodec = imageCodec;
						break;
					}
				}
				if (null != jpegCodec) {
					// prepare parameters
					EncoderParameters codecParameters = new EncoderParameters(1);
					// The quality is passed as a long, which selects the long-valued
					// EncoderParameter constructor.
					codecParameters.Param[0] = new EncoderParameter(Encoder.Quality, Quality);
					// save image using JPEG codec
					Image.Save(FileName, jpegCodec, codecParameters);

                    return;
				}
			}
			else {
	            // just save an image
	            Image.Save(FileName, imageFormat);
			}
		}
        //****************************************************************************************
		private void MakeScreenShot(ref Bitmap bmpShot, double Time, int Width, int Height, PixelFormat pixelFormat) {
			// The caller's bitmap is reused when its size and pixel format match the request.
			// Otherwise it is replaced, and ref hands the new bitmap back for the next frame.
			if ( (null == bmpShot) || (bmpShot.Width != Width) || (bmpShot.Height != Height) || bmpShot.PixelFormat != pixelFormat) {
				if (null != bmpShot) {
					bmpShot.Dispose();
				}
				bmpShot = new Bitmap(Width, Height, pixelFormat);
			}
			// The scene always renders at its real image size. For another output size it renders
			// into a temporary bitmap and scales that down with bicubic filtering. For example, a
			// real size of 800x600 with a request for 400x300 renders at 800x600, then draws at
			// 400x300.
			tagSIZE realSize = Scene.Instance.RealImageInfo;
			bool fNeedStretch = false;
			Image bmpRenderShot = bmpShot;
			if ( (Width != realSize.cx) || (Height != realSize.cy) ) {
				fNeedStretch = true;
				bmpRenderShot = new Bitmap(realSize.cx, realSize.cy, pixelFormat);
			}
			using (Graphics g = Graphics.FromImage(bmpRenderShot)) {
				// The scene draws through the raw device context. ReleaseHdc must run before the
				// Graphics is disposed or drawn on again.
				IntPtr hdc = g.GetHdc();
				Scene.Instance.ScreenShot(Time, (UInt64) hdc.ToInt64(), realSize.cx, realSize.cy);
				g.ReleaseHdc();
			}
			if (fNeedStretch) {
				using (Graphics g = Graphics.FromImage(bmpShot)) {
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					g.DrawImage(bmpRenderShot, 0, 0, Width, Height);
				}
				bmpRenderShot.Dispose();
			}
		}
        //****************************************************************************************
		private void BlendImages(Image Image, Image BlendWith, double Alpha) {
			// All color matrix entries keep their identity values except Matrix33, which scales
			// alpha. BlendWith is therefore drawn over Image at Alpha opacity. For example, 0.25
			// gives a quarter-strength overlay, and Image is changed in place.
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = (float) Alpha;
			using (Graphics g = Graphics.FromImage(Image)) {
				ImageAttributes attrs = new ImageAttributes();
				attrs.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				// The source is stretched to fill the whole target, whatever its size.
				g.DrawImage(BlendWith, new Rectangle(0, 0, Image.Width, Image.Height), 0, 0, BlendWith.Width, BlendWith.Height, GraphicsUnit.Pixel, attrs);
				attrs.Dispose();
			}
		}
        //****************************************************************************************
        private Bitmap bmpOriginalSource = null;
        //****************************************************************************************
		private void PrepareScene() {
			// if there is no protection then draw a watermark on scene's surface
            if (!Singleton<Protection>.Instance.CheckLicense())
            {
                // Runs only when the license check fails. Before the watermark is drawn, the
                // working image canvas is copied into bmpOriginalSource so CleanupScene can put it
                // back.
                tagSIZE textureInfo = Scene.Instance.TextureImageInfo;

                bmpOriginalSource = new Bitmap(textureInfo.cx, textureInfo.cy);

                // The canvas stays locked through the copy and the watermark drawing. It is
                // released by UnlockImageCanvas at the end of this block.
                IntPtr sceneDC = Scene.Instance.LockImageCanvas(Scene.Instance.WorkingImageIndex);
                using (Graphics g = Graphics.FromImage(bmpOriginalSource))
                {
                    IntPtr colorDC = g.GetHdc();

                    // Copies the full texture area from the scene canvas into the backup bitmap.
                    Win32Utils.BitBlt(colorDC, 0, 0, textureInfo.cx, textureInfo.cy, sceneDC, 0, 0, 0x00CC0020);

                    g.ReleaseHdc();
                }

                using (Graphics graphics = Graphics.FromHdc(sceneDC))
                {
                    Font font = new Font("Arial", 24.0f);
                    SizeF textSize = graphics.MeasureString(SceneManager_DemoBuildText, font);
                    // Alpha 128 draws the text as half-transparent white.
                    Brush transparentWhite = new SolidBrush(Color.FromArgb(128, 255, 255, 255));
                    // Tiles the text over the canvas, with cells the size of the text plus a
                    // 5-pixel gap. For example, a 1024-pixel width and a 500-pixel text width give
                    // a bound of 3.048, so columns 0 to 3 start at x = 0, 505, 1010 and 1515.
                    for (int i = 0; i < 1 + textureInfo.cx / textSize.Width; ++i)
                    {
                        for (int j = 0; j < 1 + textureInfo.cy / textSize.Height; ++j)
                        {
                            graphics.DrawString(SceneManager_DemoBuildText, font, transparentWhite, new PointF(i * (textSize.Width + 5), j * (textSize.Height + 5)));
                        }
                    }
                }
                Scene.Instance.UnlockImageCanvas();
            }
		}
        //*****************************************************************************************
        private const string SceneManager_DemoBuildText = "Corner-A ArtStudio unregistered version";
		/// <summary>
		/// Restores the canvas saved by PrepareScene. With no backup (licensed, or PrepareScene not
		/// run), it does nothing, so the finally blocks can call it after any export.
		/// </summary>
		private void CleanupScene() {
            if( null != bmpOriginalSource )
            {
                IntPtr sceneDC = Scene.Instance.LockImageCanvas(Scene.Instance.WorkingImageIndex);
                using (Graphics colorDC = Graphics.FromHdc(sceneDC))
                {
                    colorDC.DrawImageUnscaled(bmpOriginalSource, 0, 0);
                }
                Scene.Instance.UnlockImageCanvas();
                // The backup is disposed and cleared, so a second call does nothing.
                bmpOriginalSource.Dispose();
                bmpOriginalSource = null;
            }
		}
        //****************************************************************************************
		private void PerformExportAnimation(ExportParameters parameters, bool bAnimLoop, ProcessRenderedImage imageHandler, RenderingProgressHandler progressHandler) {
			// The finally block removes the watermark even when rendering or a frame handler
			// throws.
			try {
				// prepare rendering
				PrepareScene();

				int imageWidth = parameters.GetValue<int>("width");
				int imageHeight = parameters.GetValue<int>("height");
				int animFps = parameters.GetValue<int>("fps");
				int animDuration = parameters.GetValue<int>("duration");
				// Looping exports use 32-bit ARGB so the cross-fade blends with alpha. Other
				// exports render 24-bit RGB.
				PixelFormat exportFormat = bAnimLoop ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;

				Bitmap screenShot = null;
				Bitmap loopScreenShot = null;

				// Total number of frames to render
				int totalFrames = animDuration * animFps;
				// "sequence" set to false renders one still frame. A missing key keeps duration
				// times fps. For example, 5 seconds at 4 fps gives 20 frames.
				if (parameters.ContainsValue("sequence") && !parameters.GetValue<bool>("sequence")) {
					totalFrames = 1;
				}
				double timeOffset = 1.0 / animFps;
				// With fps 4 and duration 5, timeOffset is 0.25, blendInterval is min(1.0, 2.5) =
				// 1.0, and blendFrames is 4. A 1-second duration would cap blendInterval at 0.5.
				double blendInterval = Math.Min(DefaultBlendInterval, animDuration * 0.5);
				int blendFrames = (int) (blendInterval / timeOffset);
				// Rendering starts at blendInterval rather than 0. The first blendInterval seconds
				// of the scene are kept free to serve as the loop frames blended into the tail.
				double scTime = blendInterval;
				for (int currentFrame = 0; currentFrame < totalFrames; ) {
					// Render frame with specified time
					MakeScreenShot(ref screenShot, scTime, imageWidth, imageHeight, exportFormat);
					// Check if frame needs to be blended with first frames
					int blendFrameId = currentFrame - (totalFrames - blendFrames);
					// With 20 frames and 4 blend frames, blendFrameId is currentFrame - 16. Frames
					// 17, 18 and 19 get ids 1, 2 and 3. They blend in scene times 0.25, 0.5 and
					// 0.75 at alpha 0.25, 0.5 and 0.75. The tail fades toward frame 0, which is
					// rendered at time 1.0.
					if ( (bAnimLoop) && (blendFrameId > 0) ) {
						double loopTime = blendFrameId * timeOffset;
						double alpha = ((double)blendFrameId/(double)blendFrames);
						MakeScreenShot(ref loopScreenShot, loopTime, imageWidth, imageHeight, exportFormat);
						BlendImages(screenShot, loopScreenShot, alpha);
					}
					// The frame handler runs before progress is reported, so the status shows
					// frames that are already written.
					imageHandler(screenShot, currentFrame, totalFrames);
					if (null != progressHandler) {
						progressHandler(currentFrame, totalFrames);
					}
					++currentFrame;
					// The time is recomputed from the index rather than accumulated, so
					// floating-point step errors do not build up.
					scTime = (blendInterval + currentFrame * timeOffset);
				}
				// The reused bitmaps are released once the last frame is handled.
				if (null != screenShot) {
					screenShot.Dispose();
				}
				if (null != loopScreenShot) {
					loopScreenShot.Dispose();
				}
			}
			finally {
				CleanupScene();
			}
		}
        //****************************************************************************************
		private bool PerformExportToImages(ExportParameters parameters, RenderingProgressHandler progressHandler) {
			// Splits the target path. For example, "C:\out\shot.png" gives the name "shot", the
			// extension ".png" and the folder "C:\out".
			string fullPath = parameters["path"];
			string fileName = Path.GetFileNameWithoutExtension(fullPath);
			string extension = Path.GetExtension(fullPath);
			string outputDir = Path.GetDirectoryName(fullPath);

			// Returning false makes ExportToImages show the generic export error.
			if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(extension)) {
				// can't use certain file name like empty or .jpg, .bmp, .png
				return false;
			}

            ImageFormat imageFormat;
			// Matching is case-sensitive, so ".PNG" or ".jpeg" reach the default case and fail.
			switch (extension) {
				case ".jpg":
                    imageFormat = ImageFormat.Jpeg;
					break;
				case ".bmp":
					imageFormat = ImageFormat.Bmp;
					break;
				case ".png":
					imageFormat = ImageFormat.Png;
					break;
				default:
					// unknown or unsupported image format
					return false;
			}

			// Read here but used only by SaveImage for JPEG frames.
			uint imQuality = parameters.GetValue<uint>("quality");

			PerformExportAnimation(parameters, false, 
				delegate(Image imgFrame, int currentFrame, int totalFrames) {
                    string outputFile = fullPath;
					// A single frame goes to the exact path. A sequence gets a zero-padded index,
					// such as shot000.png and shot001.png. Indices above 999 just get more digits.
					if (totalFrames > 1) {
                        outputFile = Path.Combine(outputDir, string.Format("{0}{1:000}{2}", fileName, currentFrame, extension));
					}
                    SaveImage(imgFrame, outputFile, imageFormat, imQuality);
				},
				progressHandler
			);

			// clean up temporary files (if any)
			CleanTempDirectory();

			// Reached whenever the extension is recognized. Rendering or save failures surface as
			// exceptions instead of false.
			return true;
		}
        //****************************************************************************************
		private bool PerformExportToGif(ExportParameters parameters, RenderingProgressHandler progressHandler) {
			// Each GIF frame is saved as a temporary BMP, handed to the exporter, then deleted.
			// The same temp file name is reused for every frame.
			DirectoryInfo tempDir = GetTempDirectory();

			gifExporter.Initialize(parameters["path"]);
			// The GIF exporter takes an integer fps, while the SWF path reads "fps" as a double.
			gifExporter.SetFPS(parameters.GetValue<int>("fps"));

			PerformExportAnimation(parameters, parameters.GetValue<bool>("loop"),
				delegate(Image imgFrame, int currentFrame, int totalFrames) {
                    string tempFileName = Path.Combine(tempDir.FullName, string.Format("temp.bmp", currentFrame));
                    SaveImage(imgFrame, tempFileName, ImageFormat.Bmp, 100);
					gifExporter.AddFrame(tempFileName);
					File.Delete(tempFileName);
				},
				progressHandler
			);

			// Called after the last frame so the exporter completes its output file.
			gifExporter.Finilize();

			// clean up
			CleanTempDirectory();

			return true;
		}
        //*******************************************************************************************
		private bool PerformExportToSwf(ExportParameters parameters, RenderingProgressHandler progressHandler) {
				// SWF frames are saved as numbered JPEGs (temp000.jpg, temp001.jpg and so on) in
				// the temp folder. They stay there until after Finilize, when the whole folder is
				// removed.
				DirectoryInfo tempDir = GetTempDirectory();
				string outDirectory = tempDir.FullName;

				uint imQuality = parameters.GetValue<uint>("quality");
				int imageWidth = parameters.GetValue<int>("width");
				int imageHeight = parameters.GetValue<int>("height");

				swfExporter.Initialize(parameters["path"]);
				swfExporter.SetDimensions(imageWidth, imageHeight);
				swfExporter.SetFPS(parameters.GetValue<double>("fps"));
				string audio = parameters["audio"];
				// Audio is attached only when the "audio" parameter is non-empty.
				if (!string.IsNullOrEmpty(audio))
					swfExporter.AddAudio(audio);

				PerformExportAnimation(parameters, parameters.GetValue<bool>("loop"),
					delegate(Image imgFrame, int currentFrame, int totalFrames) {
						string tempFileName = Path.Combine(outDirectory, string.Format("temp{0:000}.jpg", currentFrame));
                        SaveImage(imgFrame, tempFileName, ImageFormat.Jpeg, imQuality);
						swfExporter.AddFrame(tempFileName);
					},
					progressHandler
				);

				swfExporter.Finilize();

				CleanTempDirectory();

			return true;

		}
        //*******************************************************************************************
		private bool PerformExportToVideo(ExportParameters parameters, RenderingProgressHandler progressHandler, Control mainWindow) {
			AviManager aviManager = null;
			try {
				aviManager = new AviManager(parameters["path"], false);
				VideoStream aviStream = null;

				int animFps = parameters.GetValue<int>("fps");

				PerformExportAnimation(parameters, parameters.GetValue<bool>("loop"),
					delegate(Image imgFrame, int currentFrame, int totalFrames) {
						// should add first frame in order to specify its format and other params
						// otherwise if AddFrame called first time, aviStream is still null. 
						if (null == aviStream) {
							// The first frame creates the stream, which takes its format from that
							// bitmap. Later frames are appended to it. aviStream is a captured
							// local, so its state carries over between callback calls.
							aviStream = aviManager.AddVideoStream(true, animFps, imgFrame as Bitmap, mainWindow);
						}
						else {
							aviStream.AddFrame(imgFrame as Bitmap);
						}
					},
					progressHandler
				);
			}
			catch (VideoStreamFormatUserCanceled) {
			}
			catch (VideoStreamFormatException ex) {
				// A format error is shown to the user. A user cancellation ends the export
				// silently. Both cases still return true, so no second generic error appears.
				MessagesManager.Instance.ShowError(mainWindow, ex.Message);
			}
			finally {
				if (null != aviManager) {
					try {
						// Close always runs when the manager was created. Its failures are ignored
						// so the temp cleanup below still runs.
						aviManager.Close();
					}
					catch {
					}
				}
			}

			CleanTempDirectory();

			return true;
		}
        //*******************************************************************************************
		private bool PerformExportToExe(ExportParameters parameters) {
			// Maps the export parameters onto the structure the scene writes. Boolean flags become
			// 1 or 0, and the template file "awtpl.dat" is taken from the startup folder.
			bool fResult = false;
			try {
				PrepareScene();

				// pass export parameters
				sSaveMemoryProp memProps = new sSaveMemoryProp();

				memProps.Name = parameters["name"];
				memProps.Copyright = parameters["copyright"];
				memProps.Description = parameters["description"];
				memProps.ResolutionX = parameters.GetValue<int>("width");
				memProps.ResolutionY = parameters.GetValue<int>("height");
				memProps.ScreenSaver = parameters.GetValue<bool>("screensaver") ? 1 : 0;
				memProps.ShowLogo = parameters.GetValue<bool>("showlogo") ? 1 : 0;
				memProps.Windowed = parameters.GetValue<bool>("windowed") ? 1 : 0;
				memProps.SoundFile = parameters["audio"];
				memProps.LogoFile = parameters["logo"];

				// A false result makes ExportToExe show the Resources.AWTPLNotFound error.
				fResult = Scene.Instance.SaveToExe(Path.Combine(Application.StartupPath, "awtpl.dat"), parameters["path"], ref memProps);
			}
			finally {
				// Removes the watermark after the executable is written, even when SaveToExe
				// throws.
				CleanupScene();
			}
			return fResult;
		}

		#endregion
	}
}
