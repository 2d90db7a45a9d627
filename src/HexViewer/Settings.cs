/*
 * Holds the hex viewer's user options and shared runtime state in one lazily created object,
 * Settings.Instance. The first read of Instance builds an object with defaults and then replaces
 * it with whatever XmlSerializer reads from the per-user "<ProductName>_UserSettings.xml" file,
 * and SaveUserSettings writes the current object back to the same path. Many options sit in
 * nullable fields, strings or zero-guarded numbers whose getters substitute a default for null,
 * zero or unknown values. Members marked XmlIgnore carry in-memory state shared across the
 * program, such as edit mode, a clipboard range and the dirty flags of the open file. XmlFont and
 * XmlColor turn Font and Color into plain serializable values, and the remaining small types are
 * enums and data holders used with these settings.
 */
using SyveNor;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace HexViewer
{
	/// <summary>
	/// XmlSerializer does not need this attribute; it writes public read/write properties and
	/// public fields and skips every member marked XmlIgnore, which is how runtime-only state below
	/// stays out of the file.
	/// </summary>
	[Serializable()]
	public class Settings
	{
		/// <summary>
		/// The escaped literals evaluate to \\.\ and \\?\, the Win32 prefixes for device and volume
		/// paths.
		/// </summary>
		public const string PHYSICAL_DRIVE_SIG = "\\\\.\\";
		public const string VOLUME_SIG = "\\\\?\\";

		private static Settings m_instance = null;
		private static string m_settingsFileSpec = null;


		/// <summary>
		/// Private so that the only ways to get an object are the Instance getter and
		/// XmlSerializer; sets a default for every option before the user file is applied.
		/// </summary>
		private Settings()
		{
			LogServices.Log.AddTraceAction("Instantiating Settings");

			EditMode = HexViewer.EditMode.OVR;
			ClibboardContent = null;

			InsertOvewriteMode = OverWriteModes.Replace;
			InsertOverwriteRadioButtonInsertSelected = false;

			NonAsciCharacterReplacement = "◦";

			ActiveSelectionColor = System.Drawing.Color.LightSteelBlue;
			InActiveSelectionColor = System.Drawing.Color.AliceBlue;

			ShowHexInUpperCase = true;
			VerboseLogging = false;

			BytesPerLine = 16;

			// Visualizer: setup first, load later.
			VisualizerBytesPerLine = 256; 
			VisualizerZoomFactor = 2;
			VisualizerDensity = 1;
			

			ShowHotAddress = true;

			DataColumns = 2;

			UsageCount = 0;

			// Centres a window covering four fifths of the primary screen: on 1920x1080, X = 192,
			// Y = 108, Width = 1920/5*4 = 1536, Height = 1080/5*4 = 864, with integer division
			// done before the multiply.
			X = Screen.PrimaryScreen.Bounds.Width / 10;
			Y = Screen.PrimaryScreen.Bounds.Height / 10;
			Width = Screen.PrimaryScreen.Bounds.Width / 5 * 4;
			Height = Screen.PrimaryScreen.Bounds.Height / 5 * 4;

			AddressViewModeForXML = SyveNor.AddressViewMode.Hex.ToString();
			VisualizerAddressViewModeForXML = SyveNor.AddressViewMode.Hex.ToString();

			PagePrintPageSetupLeftMargin = 50;
			PagePrintPageSetupRightMargin = 50;
			PagePrintPageSetupTopMargin = 50;
			PagePrintPageSetupBottomMargin = 50;
			PagePrintPageSetupLanscape = false;

			LogHistoryInDays = 10;

			CaseSensitiveSearch = true;
			SearchInFilesTextEncoding = TextEncoding.ASCII;
			SearchInMemoryTextEncoding = TextEncoding.ASCII;

			OverWrittenFontStyle = System.Drawing.FontStyle.Underline;
			OverwrittenBrushColor = Color.Red;
			InsertedBrushColor = Color.Green;
			UnchangedBrushColor = Color.Black;

			SearchInFilesFileMask = "*.*";
			SearchInFilesPath = null;
			SearchInFilesIcludeDirectories = true;
			SearchInFilesIncludeADS = true;

			CultureName = "en-US";

			SaveImageInProgress = false;


			ActiveSelectionColor = Color.LightSteelBlue;
			InActiveSelectionColor = Color.AliceBlue;

		}

		/// <summary>
		/// Backed by a nullable field so a first read with nothing set yields Orange and then keeps
		/// it; marked to be written as an XmlColor element.
		/// </summary>
		[XmlElement(typeof(XmlColor))]
		public Color DefaultBookmarkColor
		{
			get
			{
				if (m_DefaultBookmarkColor == null)
				{
					m_DefaultBookmarkColor = Color.Orange;
				}

				return m_DefaultBookmarkColor.Value;
			}
			set
			{
				m_DefaultBookmarkColor = value;
			}
		}

		[XmlElement(typeof(XmlColor))]
		public Color DefaultMappedStructureColor
		{
			get
			{
				if (m_DefaultMappedeStructureColor == null)
				{
					m_DefaultMappedeStructureColor = Color.BurlyWood;
				}

				return m_DefaultMappedeStructureColor.Value;
			}
			set
			{
				m_DefaultMappedeStructureColor = value;
			}
		}

		/// <summary>
		/// Alpha is kept apart from DefaultBookmarkColor; a first read with nothing set gives 48
		/// out of 255.
		/// </summary>
		public byte DefalutBookmarkAlpha
		{
			get
			{
				if (m_DefalutBookmarkAlpha == null)
				{
					m_DefalutBookmarkAlpha = 48;
				}
				return m_DefalutBookmarkAlpha.Value;
			}
			set
			{
				m_DefalutBookmarkAlpha = value;
			}
		}

		public byte DefalutMappedStructureAlpha
		{
			get
			{
				if (m_DefalultMappedStructureAlpha == null)
				{
					m_DefalultMappedStructureAlpha = 48;
				}
				return m_DefalultMappedStructureAlpha.Value;
			}
			set
			{
				m_DefalultMappedStructureAlpha = value;
			}
		}


		/// <summary>
		/// Null means "never read or set"; the getters above fill in the default at that moment.
		/// </summary>
		private byte? m_DefalutBookmarkAlpha = null;
		private Color? m_DefaultBookmarkColor = null;
		private byte? m_DefalultMappedStructureAlpha = null;
		private Color? m_DefaultMappedeStructureColor = null;


		/// <summary>
		/// Runtime state only; it starts as OVR in the constructor and is never written to the XML
		/// file.
		/// </summary>
		[XmlIgnore()]
		public EditMode EditMode
		{
			get;
			set;
		}

		[XmlIgnore()]
		public HVClipboard ClibboardContent
		{
			get;
			set;
		}

		[XmlIgnore()]
		public bool EditingSuspended
		{ get; set; }

		[XmlIgnore()]
		public UserControl ExtendedCommonProgressDialog
		{
			get;
			set;
		}
		/// <summary>
		/// Public field rather than property, shared through the singleton so long-running work can
		/// poll it; not persisted.
		/// </summary>
		[XmlIgnore()]
		public bool GlobalCancelFlag;

		[XmlIgnore()]
		public bool SaveImageInProgress;


		public OverWriteModes InsertOvewriteMode
		{
			get;
			set;
		}

		public VisualizerDisplayMode VisualizerDisplayMode
		{
			get;
			set;
		}

		public bool InsertOverwriteRadioButtonInsertSelected
		{
			get;
			set;
		}

		private DateTime m_CheckForNewestVersionTimestamp;
		
		public string NonAsciCharacterReplacement
		{
			get;
			set;
		}

		public TextEncoding SearchInMemoryTextEncoding
		{
			get;
			set;
		}
		public TextEncoding SearchInFilesTextEncoding
		{
			get;
			set;
		}

		public System.Drawing.FontStyle OverWrittenFontStyle
		{
			get;
			set;
		}

		[XmlElement(typeof(XmlColor))]
		public System.Drawing.Color OverwrittenBrushColor
		{
			get;
			set;
		}

		private System.Drawing.FontStyle m_InsertedFontStyle;
		/// <summary>
		/// Allow only underlining and strikeout
		/// </summary>
		public System.Drawing.FontStyle InsertedFontStyle
		{
			get
			{
				return m_InsertedFontStyle;
			}
			set
			{
				// Keeps only the Underline and Strikeout bits: Bold|Underline is 1|4 = 5, masked
				// with 4|8 = 12, gives 4, plain Underline; Regular (0) stays Regular.
				m_InsertedFontStyle = value & (FontStyle.Underline | FontStyle.Strikeout);
			}
		}

		[XmlElement(typeof(XmlColor))]
		public System.Drawing.Color InsertedBrushColor
		{
			get;
			set;
		}

		private System.Drawing.FontStyle m_UnchangedFontStyle;
		/// <summary>
		/// Allow only underlining and strikeout
		/// </summary>
		public System.Drawing.FontStyle UnchangedFontStyle
		{
			get
			{
				return m_UnchangedFontStyle;
			}
			set
			{
				m_UnchangedFontStyle = value & (FontStyle.Underline | FontStyle.Strikeout);
			}
		}

		[XmlElement(typeof(XmlColor))]
		public System.Drawing.Color UnchangedBrushColor
		{
			get;
			set;
		}

		/// <summary>
		/// This and the following XmlIgnore properties forward to m_mainFileInfo, so the open-file
		/// state lives in one object owned by this settings instance.
		/// </summary>
		[XmlIgnore()]
		public bool IsFileOpen
		{
			get
			{
				return m_mainFileInfo.isFileOpen;
			}
			set
			{
				m_mainFileInfo.isFileOpen = value;
			}
		}

		[XmlIgnore()]
		public string MainFileName
		{
			get
			{
				return m_mainFileInfo.FileName;
			}
			set
			{
				m_mainFileInfo.FileName = value;
			}
		}

		[XmlIgnore()]
		public bool Dirty
		{
			get
			{
				return m_mainFileInfo.Dirty;
			}
			// Setting Dirty also sets DirtyAfterAutosave to the same value; DirtyAfterAutosave can
			// afterwards be cleared on its own while Dirty stays true.
			set
			{
				m_mainFileInfo.Dirty = value;
				m_mainFileInfo.DirtyAfterAutosave = value;
			}
		}

		[XmlIgnore()]
		public bool DirtyAfterAutosave
		{
			get
			{
				return m_mainFileInfo.DirtyAfterAutosave;
			}
			set
			{
				m_mainFileInfo.DirtyAfterAutosave = value;
			}
		}

		[XmlIgnore()]
		public string MainFileGuid
		{
			get
			{
				return m_mainFileInfo.GUID;
			}
			set
			{
				m_mainFileInfo.GUID = value;
			}
		}

		[XmlIgnore()]
		public DateTime LastAutosaveTimestamp
		{
			get
			{
				return m_mainFileInfo.LastAutosaveTimestamp;
			}
			set
			{
				m_mainFileInfo.LastAutosaveTimestamp = value;
			}
		}

		/// <summary>
		/// Replaced together with the whole settings object whenever Instance is assigned, so file
		/// state set on an earlier object is not carried over.
		/// </summary>
		private MainFileInfo m_mainFileInfo = new MainFileInfo();

		/// <summary>
		/// Most recently used file names, newest first; rebuilt as a new list by appendToMRU.
		/// </summary>
		private List<string> m_MRU = new List<string>();

		public string SearchInFilesFileMask
		{
			get;
			set;
		}

		public string SearchInFilesPath
		{
			get;
			set;
		}

		public bool SearchInFilesIcludeDirectories
		{
			get;
			set;
		}

		public bool SearchInFilesIncludeADS
		{
			get;
			set;
		}

		// Autosave
		private int m_AutoSaveInMins = 10; 
		public int AutoSaveInMins
		{
			get
			{
				return m_AutoSaveInMins;
			}
			set
			{
				m_AutoSaveInMins = value;
			}
		}

		// Save selection
		private bool m_SaveSelection_TextFormatIncludeAddressColumn = true;

		public bool SaveSelection_TextFormatIncludeAddressColumn
		{
			get { return m_SaveSelection_TextFormatIncludeAddressColumn; }
			set { m_SaveSelection_TextFormatIncludeAddressColumn = value; }
		}

		private bool m_SaveSelection_chkIgnoreNewLines;

		public bool SaveSelection_chkIgnoreNewLines
		{
			get { return m_SaveSelection_chkIgnoreNewLines; }
			set { m_SaveSelection_chkIgnoreNewLines = value; }
		}

		/// <summary>
		/// Remembered choices of the save-selection options; the field initializers are the
		/// starting values, and null is a valid stored value for each nullable one.
		/// </summary>
		private AddressViewMode? m_SaveSelection_AddressViewMode = null;

		public AddressViewMode? SaveSelection_AddressViewMode
		{
			get { return m_SaveSelection_AddressViewMode; }
			set { m_SaveSelection_AddressViewMode = value; }
		}

		private int? m_SaveSelection_comboBoxGroupPrefixIndex = 3;

		public int? SaveSelection_comboBoxGroupPrefixIndex
		{
			get { return m_SaveSelection_comboBoxGroupPrefixIndex; }
			set { m_SaveSelection_comboBoxGroupPrefixIndex = value; }
		}

		private int? m_SaveSelection_comboBoxGroupSuffixIndex = 0;

		public int? SaveSelection_comboBoxGroupSuffixIndex
		{
			get { return m_SaveSelection_comboBoxGroupSuffixIndex; }
			set { m_SaveSelection_comboBoxGroupSuffixIndex = value; }
		}

		private bool? m_SaveSelection_LittleEdianChecked = true;
		public bool? SaveSelection_LittleEdianChecked
		{
			get { return m_SaveSelection_LittleEdianChecked; }
			set { m_SaveSelection_LittleEdianChecked = value; }
		}

		private int? m_SaveSelection_comboBoxFormatStyleIndex = 1;
		public int? SaveSelection_comboBoxFormatStyleIndex
		{
			get { return m_SaveSelection_comboBoxFormatStyleIndex; }
			set { m_SaveSelection_comboBoxFormatStyleIndex = value; }
		}

		private int? m_SaveSelection_comboBoxNumberOfBytesPerGroupIndex = 1;
		public int? SaveSelection_comboBoxNumberOfBytesPerGroupIndex
		{
			get { return m_SaveSelection_comboBoxNumberOfBytesPerGroupIndex; }
			set { m_SaveSelection_comboBoxNumberOfBytesPerGroupIndex = value; }
		}

		private int? m_SaveSelection_BytesPerLine = null;
		public int? SaveSelection_BytesPerLine
		{
			get { return m_SaveSelection_BytesPerLine; }
			set { m_SaveSelection_BytesPerLine = value; }
		}

		public DateTime CheckForNewestVersionTimestamp
		{
			get
			{
				return m_CheckForNewestVersionTimestamp;
			}
			set
			{
				m_CheckForNewestVersionTimestamp = value;
			}
		}

		/// <summary>
		/// Address of the version document that ProgramVersionUpdate reads. Empty: no check runs.
		/// </summary>
		public string NewestVersionInfoAddress
		{
			get;
			set;
		}

		[XmlElement(typeof(XmlColor))]
		public Color ActiveSelectionColor
		{
			get;
			set;
		}

		[XmlElement(typeof(XmlColor))]
		public Color InActiveSelectionColor
		{
			get;
			set;
		}
		/// <summary>
		/// Always returns true; failures are only logged. Runs from the Instance getter after
		/// m_instance already holds a fresh object, so the Settings.Instance reads here do not
		/// recurse.
		/// </summary>
		private static bool LoadUserSettings()
		{
			string l_SetFileFullName = "";

			try
			{
				// initialize default in RAM settings before applying persistent user changes

				// Windows 7 / Vista, only happens at first application run. 
				// If %HOME%\XML_file_name.xml doesn't exist, then copy default values from App install folder.
				string cmn_appFolder = Path.GetDirectoryName(Application.ExecutablePath);
				// Builds "<exe folder>\Settings\" as the source of the files shipped with the
				// program.
				if (!cmn_appFolder.EndsWith("\\")) cmn_appFolder = cmn_appFolder + "\\";
				cmn_appFolder = cmn_appFolder + @"Settings\";

				l_SetFileFullName = SyveNor.Utils.getStoragePath(WorkPath.AppDataPerUser);
				// Only when the per-user storage folder has no files at all, every file from the
				// shipped Settings folder is copied there; any failure in the copy is swallowed
				// and loading carries on.
				if (Directory.GetFiles(l_SetFileFullName).Length < 1)
				{
					// try to copy them
					try
					{
						string[] files = Directory.GetFiles(cmn_appFolder);
						foreach (string file in files)
						{
							File.Copy(file, Path.Combine(l_SetFileFullName, Path.GetFileName(file)));
						}
					}
					catch (Exception)
					{  // it failed, so good bye persistence
					}
				}

				// Must match the name built by makeSettingsFileName, or saved settings would not
				// be found on the next start.
				l_SetFileFullName = Path.Combine(l_SetFileFullName, System.Windows.Forms.Application.ProductName + "_UserSettings.xml");

				// Defaults set on the fresh object before reading, so they remain in effect when
				// reading the file fails.
				Settings.Instance.AddressViewMode = AddressViewMode.Hex;
				Settings.Instance.Encoding = TextEncoding.ASCII;

				using (System.IO.FileStream fs = new FileStream(l_SetFileFullName, FileMode.Open, FileAccess.Read))
				{
					using (System.IO.StreamReader r = new System.IO.StreamReader(fs))
					{
						System.Type l_type = Settings.Instance.GetType();
						System.Xml.Serialization.XmlSerializer mySer = new System.Xml.Serialization.XmlSerializer(l_type);
						// The deserialized object replaces the singleton outright; values on the
						// object created by the getter are discarded.
						Settings.Instance = (Settings)mySer.Deserialize(r);
						r.Close();

						// Counted only when the file was read successfully, so each successful
						// load adds one.
						Settings.Instance.UsageCount++;

					}
				}
			}
			catch (InvalidOperationException ioe)
			{
				// XmlSerializer reports malformed XML as InvalidOperationException; the unreadable
				// file is then deleted so the next save writes a fresh one, with a delete failure
				// ignored.
				LogServices.Log.LogThis("Cannot retrieve user's settings from " + l_SetFileFullName + ". If this is first time application was run this error is OK. Message=" + ioe.Message, LogServices.eloglevel.error);

				if (File.Exists(l_SetFileFullName))
				{
					try
					{
						File.Delete(l_SetFileFullName);
					}
					catch
					{ }
				}
			}
			catch (Exception e)
			{
				// Other errors, such as the file not existing on first run, are logged without
				// touching the file.
				LogServices.Log.LogThis("Cannot retrieve user's settings from " + l_SetFileFullName + ". If this is first time application was run this error is OK. Message=" + e.Message, LogServices.eloglevel.error);
			}
			return true;
		}

		/// <summary>
		/// Same folder and file name as used by LoadUserSettings.
		/// </summary>
		private static string makeSettingsFileName()
		{
			string l_SetFileFullName = SyveNor.Utils.getStoragePath(WorkPath.AppDataPerUser);

			l_SetFileFullName = Path.Combine(l_SetFileFullName, System.Windows.Forms.Application.ProductName + "_UserSettings.xml");

			return l_SetFileFullName;
		}


		/// <summary>
		/// Writes the current Instance, creating the file or truncating an existing one; exceptions
		/// from file access reach the caller.
		/// </summary>
		public static void SaveUserSettings()
		{
			string l_SetFileFullName = makeSettingsFileName();

			using (System.IO.FileStream fs = new FileStream(l_SetFileFullName, FileMode.Create, FileAccess.Write))
			{
				System.IO.StreamWriter w = new System.IO.StreamWriter(fs);
				System.Xml.Serialization.XmlSerializer mySer = new System.Xml.Serialization.XmlSerializer(Instance.GetType());
				mySer.Serialize(w, Instance);
				// Closing the writer flushes the buffered XML before the FileStream is disposed.
				w.Close();
			}          
		}

		/// <summary>
		/// Lazily creates and loads the single shared object on first read; the setter replaces it
		/// without loading or saving anything.
		/// </summary>
		public static Settings Instance
		{
			get
			{
				if (m_instance == null)
				{
					// Assigned before LoadUserSettings so that the Instance reads inside it see
					// this object instead of creating another one.
					m_instance = new Settings();
					LoadUserSettings();
				}

				return m_instance;
			}
			set
			{
				m_instance = value;
			}
		}


		public bool ShowHexInUpperCase
		{
			get;
			set;
		}

		public bool VerboseLogging
		{
			get;
			set;
		}



		public bool ShowHotAddress
		{
			get;
			set;
		}


		public int DataColumns
		{
			get;
			set;
		}

		// Most recently used list
		public List<string> MRU
		{
			get
			{
				return m_MRU;
			}
		}

		/// <summary>
		/// Moves FileName to the front and keeps at most six older entries, so the list holds up to
		/// seven names; names ending in ":$Data" (any case) are not added.
		/// </summary>
		public void appendToMRU(string FileName)
		{
			// for now, exclude alternate data streams
			if (FileName.EndsWith(":$Data", StringComparison.CurrentCultureIgnoreCase))
			{
				return;
			}

			List<string> newMRu = new List<string>();
			newMRu.Add(FileName);
			// Only the first six old entries are examined and FileName is skipped among them: old
			// [a,b,c,d,e,f,g] plus c gives [c,a,b,d,e,f]; plus h gives [h,a,b,c,d,e,f]. The
			// comparison is case-sensitive.
			for (int i = 0; i < Math.Min(6, m_MRU.Count); i++)
			{
				if (m_MRU[i] != FileName)
					newMRu.Add(m_MRU[i]);
			}
			m_MRU = newMRu;
		}

		public long UsageCount
		{
			get;
			set;
		}


		public bool CaseSensitiveSearch
		{
			get;
			set;
		}

		/// <summary>
		/// Holds the TextEncoding name as a string; the public Encoding property converts in both
		/// directions.
		/// </summary>
		private string EncodingForXML
		{
			get;
			set;
		}

		[XmlIgnore()]
		public SyveNor.TextEncoding Encoding
		{
			get
			{
				// Maps the stored name back; null or any other name, including one from a
				// TextEncoding member not listed here, reads back as ASCII.
				switch (EncodingForXML)
				{
					case "ASCII":
						return SyveNor.TextEncoding.ASCII;

					case "BigEndianUnicode":
						return SyveNor.TextEncoding.BigEndianUnicode;

					case "Unicode":
						return SyveNor.TextEncoding.Unicode;

					case "UTF8":
						return SyveNor.TextEncoding.UTF8;

					default:
						return SyveNor.TextEncoding.ASCII;
				}
			}
			set
			{
				EncodingForXML = value.ToString();
			}
		}

		/// <summary>
		/// Window position and size in pixels; defaults come from the primary screen size in the
		/// constructor.
		/// </summary>
		public int X
		{
			get;
			set;
		}

		public int Y
		{
			get;
			set;
		}

		public int Width
		{
			get;
			set;
		}

		public int Height
		{
			get;
			set;
		}


		/// <summary>
		/// String storage for AddressViewMode and VisualizerAddressViewMode, set from the enum's
		/// ToString().
		/// </summary>
		private string AddressViewModeForXML
		{
			get;
			set;
		}

		private string VisualizerAddressViewModeForXML
		{
			get;
			set;
		}

		public string CultureName
		{
			get;
			set;
		}

		public SyveNor.AddressViewMode AddressViewMode
		{
			get
			{
				// Only "Hex" and "Decimal" are recognised; null or any other text reads as Hex.
				switch (AddressViewModeForXML)
				{
					case "Hex":
						return SyveNor.AddressViewMode.Hex;

					case "Decimal":
						return SyveNor.AddressViewMode.Decimal;

					default:
						return SyveNor.AddressViewMode.Hex;
				}
			}
			set
			{
				AddressViewModeForXML = value.ToString();
			}
		}

		public SyveNor.AddressViewMode VisualizerAddressViewMode
		{
			get
			{
				switch (VisualizerAddressViewModeForXML)
				{
					case "Hex":
						return SyveNor.AddressViewMode.Hex;

					case "Decimal":
						return SyveNor.AddressViewMode.Decimal;

					default:
						return SyveNor.AddressViewMode.Hex;
				}
			}
			set
			{
				VisualizerAddressViewModeForXML = value.ToString();
			}
		}

		/// <summary>
		/// Returns the first map flagged IsDefault; when none is flagged, the first map is flagged
		/// and returned, so after this call one map is marked active.
		/// </summary>
		public VisualizerColorMap ActiveVisualizerColorMap()
		{
			foreach (VisualizerColorMap vcm in VisualizerColorMaps)
			{
				if (vcm.IsDefault == true) return vcm;
			}
			// if it doesn't find an active one, set it to the first and return it.
			if (VisualizerColorMaps.Count > 0)
			{
				VisualizerColorMaps[0].IsDefault = true;
				return VisualizerColorMaps[0];
			}
			return null;
		}

		public void VisualizerSetActiveMap(VisualizerColorMap vcm)
		{
			foreach (VisualizerColorMap vcmBuff in VisualizerColorMaps)
			{
				vcmBuff.IsDefault = false;
				// Compares references, since VisualizerColorMap does not override equality;
				// passing a copy or a map not in the list leaves every map unflagged.
				if (vcmBuff == vcm) vcmBuff.IsDefault = true;
			}

		}

		public void VisualizerSetActiveMap(string vcm)
		{
			foreach (VisualizerColorMap vcmBuff in VisualizerColorMaps)
			{
				vcmBuff.IsDefault = false;
				// Every map whose Name matches becomes flagged; with no match none is flagged, and
				// ActiveVisualizerColorMap will then promote the first map.
				if (vcmBuff.Name == vcm) vcmBuff.IsDefault = true;
			}

		}

		/// <summary>
		/// Reading this never yields an empty list: when the stored list is null or empty, it is
		/// replaced by a single built-in "Standard" map, which becomes part of what is saved.
		/// </summary>
		[XmlIgnore()]
		public List<VisualizerColorMap> VisualizerColorMaps
		{
			get
			{
				if (VisualizerColorMapsForPersitor == null || VisualizerColorMapsForPersitor.Count == 0)
				{
					// The default map
					VisualizerColorMapsForPersitor = new List<VisualizerColorMap>();
					VisualizerColorMap vcm = new VisualizerColorMap();
					VisualizerColorMapsForPersitor.Add(vcm);
					vcm.Name = "Standard";
					vcm.MapDescription = "Basic predefined map";
					vcm.IsDefault = true;
					// One color and one description per byte value 0x00-0xFF: 0x00 yellow,
					// 0x01-0x1F orange, 0x20-0x7E light green, 0x7F-0xFE red, 0xFF blue.
					vcm.Colors = new System.Drawing.Color[0x100];
					vcm.ColorDescriptions = new string[0x100];
					vcm.Colors[0x00] = System.Drawing.Color.Yellow;
					vcm.ColorDescriptions[0x00] = "Null";

					for (int i = 0x01; i < 0x20; i++)
					{
						vcm.Colors[i] = System.Drawing.Color.Orange;
						vcm.ColorDescriptions[i] = "";
					}

					for (int i = 0x20; i < 0x7f; i++)
					{
						vcm.Colors[i] = System.Drawing.Color.LightGreen;
						vcm.ColorDescriptions[i] = "Printable ASCII character";
					}

					for (int i = 0x7f; i < 0xFF; i++)
					{
						vcm.Colors[i] = System.Drawing.Color.Red;
						vcm.ColorDescriptions[i] = "";
					}
					vcm.Colors[0xFF] = System.Drawing.Color.Blue;
					vcm.ColorDescriptions[0xFF] = "";

					// Written after the range loops so these three descriptions overwrite the
					// empty strings set there.
					vcm.ColorDescriptions[0x09] = "Tab";
					vcm.ColorDescriptions[0x0A] = "LF";
					vcm.ColorDescriptions[0x0D] = "CR";
				}
				return VisualizerColorMapsForPersitor;
			}
			set
			{
				VisualizerColorMapsForPersitor = value;
			}
		}

		/// <summary>
		/// The public field XmlSerializer actually reads and writes; VisualizerColorMaps is the
		/// ignored view that adds the default map.
		/// </summary>
		public List<VisualizerColorMap> VisualizerColorMapsForPersitor;

		//  *** Integer summation format ***
		
		private UintFormat? m_UnsignedIntegerFormat = null;
		/// <summary>
		/// A null value, whether never set or assigned null, is replaced by UInt32BE on the next
		/// read.
		/// </summary>
		public UintFormat? UnsignedIntegerFormat
		{
			get
			{
				if (m_UnsignedIntegerFormat == null)
				{
					// Default value
					m_UnsignedIntegerFormat = UintFormat.UInt32;

					m_UnsignedIntegerFormat = UintFormat.UInt32BE;
				}
				return m_UnsignedIntegerFormat;
			}
			set
			{
				m_UnsignedIntegerFormat = value;
			}
		}


		//  *** Data Display Modes ***
		private ColumnDisplayMode m_FirstColumnViewMode;
		private ColumnDisplayMode m_SecondColumnViewMode;

		/// <summary>
		/// A null backing field yields a BaseAddress display, one byte per item, big-endian; the
		/// setter forces any endianness other than BE or LE back to BE.
		/// </summary>
		public ColumnDisplayMode FirstColumnViewMode
		{
			get
			{
				if (m_FirstColumnViewMode == null)
				{
					m_FirstColumnViewMode = new ColumnDisplayMode();
					m_FirstColumnViewMode.Mode = HexViewerDataDispalyMode.BaseAddress;
					m_FirstColumnViewMode.SizeInBytes = 1;
					m_FirstColumnViewMode.Endianness = Endianness.BE;
				}
				return m_FirstColumnViewMode;
			}
			set
			{
				m_FirstColumnViewMode = value;

				if (m_FirstColumnViewMode.Endianness != Endianness.BE && m_FirstColumnViewMode.Endianness != Endianness.LE)
					m_FirstColumnViewMode.Endianness = Endianness.BE;
			}
		}

		/// <summary>
		/// Same rules as FirstColumnViewMode, with Ascii as the default mode.
		/// </summary>
		public ColumnDisplayMode SecondColumnViewMode
		{
			get
			{
				if (m_SecondColumnViewMode == null)
				{
					m_SecondColumnViewMode = new ColumnDisplayMode();
					m_SecondColumnViewMode.Mode = HexViewerDataDispalyMode.Ascii;
					m_SecondColumnViewMode.SizeInBytes = 1;
					m_SecondColumnViewMode.Endianness = Endianness.BE;
				}
				return m_SecondColumnViewMode;
			}
			set
			{
				m_SecondColumnViewMode = value;

				if (m_SecondColumnViewMode.Endianness != Endianness.BE && m_SecondColumnViewMode.Endianness != Endianness.LE)
					m_SecondColumnViewMode.Endianness = Endianness.BE;

			}
		}

		private ushort m_BytesPerLine = 16;
		/// <summary>
		/// Zero is never stored or returned: setting 0 stores 16 and a zero in the field reads as
		/// 16.
		/// </summary>
		public ushort BytesPerLine
		{
			get
			{
				if (m_BytesPerLine == 0)
				{
					return 16;
				}
				else
				{
					return m_BytesPerLine;
				}
			}
			set
			{
				if (value == 0)
				{
					m_BytesPerLine = 16;
				}
				else
				{
					m_BytesPerLine = value;
				}
			}
		}

		// Visualizer: setup first, load later
		private ushort m_VisualizerBytesPerLine = 0x100;
		/// <summary>
		/// Same zero guard as BytesPerLine, with 0x100 (256) as the fallback.
		/// </summary>
		public ushort VisualizerBytesPerLine
		{
			get
			{
				if (m_VisualizerBytesPerLine == 0)
				{
					return 0x100;
				}
				else
				{
					return m_VisualizerBytesPerLine;
				}
			}
			set
			{
				if (value == 0)
				{
					m_VisualizerBytesPerLine = 0x100;
				}
				else
				{
					m_VisualizerBytesPerLine = value;
				}
			}
		}

		private ushort m_VisualizerZoomFactor = 1;

		/// <summary>
		/// Zero is treated as 1 both on set and on read, so the zoom factor is at least 1.
		/// </summary>
		public ushort VisualizerZoomFactor
		{
			get
			{
				if (m_VisualizerZoomFactor == 0)
				{
					return 1;
				}
				else
				{
					return m_VisualizerZoomFactor;
				}
			}

			set
			{
				if (value == 0)
				{
					m_VisualizerZoomFactor = 1;
				}
				else
				{
					m_VisualizerZoomFactor = value;
				}
			}
		}

		private ushort m_VisualizerDensity = 1;

		/// <summary>
		/// Zero is treated as 1 both on set and on read.
		/// </summary>
		public ushort VisualizerDensity
		{
			get
			{
				if (m_VisualizerDensity == 0)
				{
					return 1;
				}
				else
				{
					return m_VisualizerDensity;
				}
			}

			set
			{
				if (value == 0)
				{
					m_VisualizerDensity = 1;
				}
				else
				{
					m_VisualizerDensity = value;
				}
			}
		}
		// Binary Viewer Font
		private XmlFont m_BinaryViewerSerializableFont;
		private XmlFont m_LoggerViewerSerializableFont;
			   

		/// <summary>
		/// The serializable form of the font; use getViewerFont and setViewerFont to work with a
		/// real Font.
		/// </summary>
		public XmlFont ViewerFont
		{
			get
			{
				return m_BinaryViewerSerializableFont;
			}
			set
			{
				m_BinaryViewerSerializableFont = value;
			}
		}

		public XmlFont LoggerFont
		{
			get
			{
				return m_LoggerViewerSerializableFont;
			}
			set
			{
				m_LoggerViewerSerializableFont = value;
			}
		}

		/// <summary>
		/// Any exception while building the font, for instance from a default XmlFont with no
		/// family name and size 0, falls back to Courier New 8.25 pt.
		/// </summary>
		public Font getViewerFont()
		{
			try
			{
				return m_BinaryViewerSerializableFont.ToFont();
			}
			catch
			{
				return new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
			}
		}

		/// <summary>
		/// Captures family name, size, style and unit of newFont; the Font object itself is not
		/// kept.
		/// </summary>
		public void setViewerFont(Font newFont)
		{
			 m_BinaryViewerSerializableFont = new XmlFont(newFont);
		}

		/// <summary>
		/// Same fallback as getViewerFont.
		/// </summary>
		public Font getLoggerFont()
		{
			try
			{
				return m_LoggerViewerSerializableFont.ToFont();
			}
			catch
			{
				return new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
			}
		}

		public void setLoggerFont(Font newFont)
		{
			 m_LoggerViewerSerializableFont = new XmlFont(newFont);
		}

		public int PagePrintPageSetupLeftMargin
		{
			get;
			set;
		}

		public int PagePrintPageSetupRightMargin
		{
			get;
			set;
		}
		public int PagePrintPageSetupTopMargin
		{
			get;
			set;
		}
		public int PagePrintPageSetupBottomMargin
		{
			get;
			set;
		}

		public bool PagePrintPageSetupLanscape
		{
			get;
			set;
		}


		public int LogHistoryInDays
		{
			get;
			set;
		}
	}

	/// <summary>
	/// A Font reduced to plain public fields so it can be written to XML.
	/// </summary>
	[System.Serializable()]
	public struct XmlFont
	{
		// Converting Font to XML
		public XmlFont(System.Drawing.Font f)
		{
			FontFamily = f.FontFamily.Name;
			GraphicsUnit = f.Unit;
			Size = f.Size;
			Style = f.Style;
		}
		// Convert as Font
		public System.Drawing.Font ToFont()
		{
			// Builds a new Font each call; the caller owns it and should dispose it.
			return new System.Drawing.Font(FontFamily, Size, Style, GraphicsUnit);
		}

		public string FontFamily;//Windows font family name

		public System.Drawing.GraphicsUnit GraphicsUnit; //System.Drawing.GraphicsUnit: unit of measure
		//Size
		public float Size;
		public System.Drawing.FontStyle Style;
	}

	/// <summary>
	/// Wraps a Color for XML as two attributes, Web and Alpha; an instance made with no color
	/// starts as LightSteelBlue.
	/// </summary>
	public class XmlColor
	{
		private System.Drawing.Color color_ = System.Drawing.Color.LightSteelBlue;
		public XmlColor() { }

		public XmlColor(System.Drawing.Color c)
		{
			color_ = c;
		}

		public System.Drawing.Color ToColor()
		{
			return color_;
		}

		public void FromColor(System.Drawing.Color c)
		{
			color_ = c;
		}

		public static implicit operator System.Drawing.Color(XmlColor x)
		{
			return x.ToColor();
		}

		public static implicit operator XmlColor(System.Drawing.Color c)
		{
			return new XmlColor(c);
		}

		/// <summary>
		/// The HTML form carries no alpha, so the setter keeps the alpha already held: when it is
		/// below 255, FromArgb applies it to the parsed color.
		/// </summary>
		[XmlAttribute()]
		public string Web
		{
			get
			{
				return System.Drawing.ColorTranslator.ToHtml(color_);
			}
			set
			{
				try
				{
					if (Alpha == 255)
					{
						color_ = System.Drawing.ColorTranslator.FromHtml(value);
					}
					else
					{
						color_ = System.Drawing.Color.FromArgb(Alpha, System.Drawing.ColorTranslator.FromHtml(value));
					}
				}
				catch (Exception)
				{
					// Any text ColorTranslator cannot parse becomes opaque Black.
					color_ = Color.Black;
				}
			}
		}

		/// <summary>
		/// Changing alpha keeps the red, green and blue of the current color.
		/// </summary>
		[XmlAttribute()]
		public Byte Alpha
		{
			get
			{
				return color_.A;
			}

			set
			{
				if (value != color_.A)
				{
					color_ = Color.FromArgb(value, color_);
				}
			}
		}
		/// <summary>
		/// XmlSerializer calls ShouldSerializeAlpha by naming convention, so the Alpha attribute is
		/// written only for colors that are not fully opaque.
		/// </summary>
		public bool ShouldSerializeAlpha()
		{
			return (Alpha < 255);
		}
	}

	// Tracks the dirty status of the text/canvas
	// so that autosave occurs only when changes take place
	internal class MainFileInfo
	{
		public string FileName;

		public bool isFileOpen;

		public string GUID;

		public bool Dirty;

		/// <summary>
		/// The Dirty setter in Settings sets this together with Dirty; it can then be cleared
		/// alone.
		/// </summary>
		public bool DirtyAfterAutosave;

		public DateTime LastAutosaveTimestamp;
	}

	/// <summary>
	/// FileName and ByFileName share File's value, FileExtension and ByExtension share Extension's,
	/// so ToString or parsing by name may show any name of the same value.
	/// </summary>
	public enum BookmarkSetAssociationType
	{
		File,
		Extension,
		None,
		FileName = File,
		FileExtension = Extension,
		ByFileName = File,
		ByExtension = Extension
	}


	/// <summary>
	/// To be used by plugins
	/// </summary>
	public interface IMainForm
	{
		void EnableInteractions();

		void DisableInteractions();
	}

	/// <summary>
	/// Refers to a byte range of a file by name, start address and length rather than holding the
	/// bytes.
	/// </summary>
	public class HVClipboard
	{
		public String FileName;

		public Int64 StartAddress;

		public Int64 Length;

		public HVClipboard()
		{
		}
	}

	public enum EditMode
	{
		INS,
		OVR,
		NotEditor, WriteShare
	} ;

	public enum OverWriteModes
	{
		Replace,
		OR,
		XOR,
		AND
	}

	public enum VisualizerDisplayMode
	{
		Linear,
		Hilbert
	}

	/// <summary>
	/// Colors and ColorDescriptions are parallel arrays indexed by byte value; the built-in map
	/// fills 256 entries in each.
	/// </summary>
	public class VisualizerColorMap
	{
		public string Name;
		public string MapDescription;
		public bool IsDefault;
		/// <summary>
		/// Each array element is marked to be written as an XmlColor element.
		/// </summary>
		[XmlElement(typeof(XmlColor))]
		public Color[] Colors;

		public string[] ColorDescriptions;

		/// <summary>
		/// Returns Name, so a list of maps can be shown by name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

	}
}
