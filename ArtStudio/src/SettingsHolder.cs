/*
 * Holds the application settings in one lazily created instance: the first read of Instance builds
 * it and loads the stored values from disk. Every assignment to the properties under
 * StoredProperties sets m_bDirty, even to an equal value, so the next Save rewrites the file. The
 * other properties are kept only in memory or are computed, and never mark the settings dirty.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;

using Pelravik.Common;

namespace ArtStudio
{
	/// <summary>
	/// Saved in the local application data folder as "Settings.xml"
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	class SettingsHolder : SettingsHolder_Base
	{	
		/// <summary>
		/// Stays null until Instance is first read.
		/// </summary>
		private static SettingsHolder _instance = null;

		#region StoredProperties
		private String m_strLastOpenedProject = String.Empty;
		private String m_strLastOpenedImage = String.Empty;
		private String m_strLastOpenedAudio = String.Empty;

		private String m_RegBinary = String.Empty;

		private Rectangle m_rcLayersTool = new Rectangle();
		private Rectangle m_rcParamsTool = new Rectangle();
		private Rectangle m_rcToolsTool = new Rectangle();
		private Rectangle m_rcHistoryTool = new Rectangle();

		/// <summary>
		/// Starts empty rather than null, because saving iterates over this array.
		/// </summary>
		private String[] m_RecentProjects = new String[0];

		[StoreProperty]
		public String LastOpenedProject
		{
            get { return m_strLastOpenedProject; }
            set { m_bDirty = true; m_strLastOpenedProject = value; }
		}

		[StoreProperty]
        public String LastOpenedImage
        {
            get { return m_strLastOpenedImage; }
            set { m_bDirty = true; m_strLastOpenedImage = value; }
        }

		[StoreProperty]
		public String LastOpenedAudio
		{
            get { return m_strLastOpenedAudio; }
            set { m_bDirty = true; m_strLastOpenedAudio = value; }
		}

		[StoreProperty]
        public String RegBinary
		{
            get { return m_RegBinary; }
            set
            {
                m_bDirty = true; m_RegBinary = value;
            
            }
		}

		[StoreProperty]
		public Rectangle LayersToolRect
		{
			get { return m_rcLayersTool; }
			set { m_bDirty = true; m_rcLayersTool = value; }
		}

		[StoreProperty]
		public Rectangle ParamsToolRect
		{
			get { return m_rcParamsTool; }
			set { m_bDirty = true; m_rcParamsTool = value; }
		}

		[StoreProperty]
		public Rectangle ToolsToolRect
		{
			get { return m_rcToolsTool; }
			set { m_bDirty = true; m_rcToolsTool = value; }
		}

		[StoreProperty]
		public Rectangle HistoryToolRect
		{
			get { return m_rcHistoryTool; }
			set { m_bDirty = true; m_rcHistoryTool = value; }
		}

        [StoreProperty]
        public String[] RecentProjects
        {
            get { return m_RecentProjects; }
            set { m_bDirty = true; m_RecentProjects = value; }
        }

		#endregion StoredProperties

		private String m_strStartupFile = String.Empty;
		/// <summary>
		/// Not stored. CurrentFileTitle derives the shown file name from it.
		/// </summary>
		private string m_strCurrentProjectPath = String.Empty;
		private string m_strZoom100 = "100%";

		private object m_Locker = new object();


		#region ArtStudio Specific
		
		public string DefaultNewProjectName
		{
			get { return "noname.arw"; }
		}

		public string ArtStudioVersion
        {
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

		public string DefaultFormText
		{
			get { return ArtStudio.Properties.Resources.ApplicationTitle;  }
		}
		#endregion ArtStudio Specific

		/// <summary>
		/// Set from outside and not persisted, unlike the stored properties.
		/// </summary>
		public string StartupFile
		{
			get { return m_strStartupFile; }
			set { m_strStartupFile = value; }
        }
        
        public string CurrentProjectPath
        {
            get { return m_strCurrentProjectPath; }
            set { m_strCurrentProjectPath = value; }
        }

		/// <summary>
		/// Gives the file name part of the current path, so projects/cat.arw yields cat.arw. An
		/// empty or null path yields the default new-project name.
		/// </summary>
		public string CurrentFileTitle
		{
			get     
            {
				if (!String.IsNullOrEmpty(m_strCurrentProjectPath))
					return Path.GetFileName(m_strCurrentProjectPath);

				return DefaultNewProjectName;
			}
		}
        
        /// <summary>
        /// Used in history
        /// </summary>
        public String Zoom100
        {
            get { return m_strZoom100; }
        }

        /// <summary>
        /// Exposes m_Locker for callers to lock on. Nothing in this class locks it, including the
        /// Instance getter.
        /// </summary>
        public object CS { get { return m_Locker; } }
	
		private SettingsHolder()
		{
			// Saved when the program exits, since the finalizer below may not run then.
			AppDomain.CurrentDomain.ProcessExit += delegate { Save(); };
		}

		/// <summary>
		/// Creation is followed at once by Load with fixed company and product folder names. Load's
		/// result is ignored, so an unreadable file leaves the field defaults in place.
		/// </summary>
		public static SettingsHolder Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SettingsHolder();
					_instance.Load("SampleVendor", "ArtStudio");
				}

				return _instance;
			}
		}

		/// <summary>
		/// Settings are also saved from the finalizer, which runs at an unspecified time on the
		/// finalizer thread and may not run at all; Save writes only what changed since.
		/// </summary>
		~SettingsHolder()
		{
			// save properties
			Save();
		}
	}
}
