/*
 * Generates derived images under the dynamic image folder, split by theme name, theme color and
 * language. Callers set Name, ImageKey and options, then ask for a URL or local path; the first
 * such request runs _preRender, which validates or builds the over and off images (or one plain
 * image) and stores their URLs and paths. Validation compares a metadata record built from the
 * current settings and background file against the one loaded for the output file, and calls the
 * subclass's CreateImage when they differ. A static per-site cache skips repeat checks of an
 * output until the global or site script or data-source versions change.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
    public abstract class DynImageBuilder
	{
		public DynImageBuilder() {
			_rand = new Random();
		}
		protected static readonly string DYNAMIC_IMAGE_FOLDER = FileManager.DIR_DYNIMAGES;
		protected static readonly string DYNAMIC_IMAGE_PATH = DYNAMIC_IMAGE_FOLDER + Path.DirectorySeparatorChar;
		protected static readonly string PNG_KEY = ".png";
		protected static readonly string JPEG_KEY = ".jpg";
		protected static readonly string TIF_KEY = ".tif";
		protected static readonly string GIF_KEY = ".gif";
		/// <summary>
		/// State suffixes appended both to background lookup keys and to generated file names.
		/// </summary>
		protected static readonly string OFF_KEY = "_off";
		protected static readonly string OVER_KEY = "_over";
		/// <summary>
		/// Shared by all instances and threads: maps site name to its DynImageCacheEntry and is
		/// guarded by its SyncRoot.
		/// </summary>
		private static UbiHashtable _dynImageCache = new UbiHashtable();
        /// <summary>
        /// Remembers which output files were already checked since the last recorded set of global
        /// and site versions.
        /// </summary>
        private class DynImageCacheEntry
		{
			public DynImageCacheEntry() {
				_lock = new UbiLock();
				// -1 marks that no version has been recorded yet; the table starts empty, so the
				// first check has nothing to clear.
				_masterScriptVersion = -1;
				_masterDatasourceVersion = -1;
				_siteScriptVersion = -1;
				_siteDatasourceVersion = -1;
				// The file table is built with the entry's own lock, the same one _needVerif holds
				// while using it.
				_fileEntry = new UbiHashtable(_lock);
			}
			/// <summary>
			/// Any change in the four versions empties the table, so every output of the site is
			/// rechecked once; the new versions are stored either way. Callers hold Lock.
			/// </summary>
			internal void CheckInvalidation(FileManager fm, string siteName) {
				int masterScriptVersion = fm.GetScriptVersion("_global");
				int masterDataSourceVersion = fm.GetDataSourceVersion("_global");
				int siteScriptVersion = fm.GetScriptVersion(siteName);
				int siteDataSourceVersion = fm.GetDataSourceVersion(siteName);
				if(_masterDatasourceVersion != masterDataSourceVersion ||
					_masterScriptVersion != masterScriptVersion ||
                    _siteDatasourceVersion != siteDataSourceVersion||
					_siteScriptVersion != siteScriptVersion)
				{
					_fileEntry.Clear();
				}
				_masterScriptVersion = masterScriptVersion;
				_masterDatasourceVersion = masterDataSourceVersion;
				_siteScriptVersion = siteScriptVersion;
				_siteDatasourceVersion = siteDataSourceVersion;
			}
            /// <summary>
            /// Returns true only on the first call for a path since the last clear and marks the
            /// path as seen; the stored value is false, and only its presence matters.
            /// </summary>
            internal bool NeedVerif(string outputFile) {
				Object value = _fileEntry[outputFile];
				// On note que l'image à été checkée
                _fileEntry[outputFile] = false;
				if(value != null)
					return false;
				return true;
			}
			internal UbiLock Lock { get { return _lock;}}

			UbiHashtable _fileEntry;
			int _masterScriptVersion;
			int _masterDatasourceVersion;
			int _siteScriptVersion;
			int _siteDatasourceVersion;
			UbiLock _lock;
		}
		#region child method
		/// <summary>
		/// Called at the start of every _preRender, before any key is built.
		/// </summary>
		protected abstract void PreRenderInit ();
		/// <summary>
		/// Appended to the file name when not null, so subclasses can separate their variants.
		/// </summary>
		protected abstract String Key { get; }
		/// <summary>
		/// Properties added here take part in the metadata comparison, so changing them forces
		/// regeneration.
		/// </summary>
		protected abstract void FillMetaInfo(FileMetaInfo fmInfo, String stateKey);
		/// <summary>
		/// Must write outputFile; it runs only when the image is missing or its metadata changed.
		/// </summary>
		protected abstract void CreateImage(RenderingContext context, String stateKey, String stateKeyBis, String outputFile);
		protected class BgGetResult
		{
			public BgGetResult(FileEntry bgFileEntry, string bgFilePath, string bgFileKey) {
				_bgFileEntry = bgFileEntry;
				_bgFilePath = bgFilePath;
				_bgFileKey = bgFileKey;
			}
			public string BgFilePath { get { return _bgFilePath;}}
			public string BgFileKey { get { return _bgFileKey;}}
			public FileEntry BgFileEntry { get {return _bgFileEntry;}}

            private FileEntry _bgFileEntry;
            private string _bgFilePath;
            private string _bgFileKey;
        }
        /// <summary>
        /// True makes _getStdBased try imageKey plus stateKey, then imageKey plus stateKeyBis;
        /// false looks up imageKey alone.
        /// </summary>
        protected abstract bool UseSeparateBackgroundImage(); 
		#endregion
		public String Name {
            // A null name is replaced by "X" and part of a random double's text with dots turned
            // into 'x'; the encoded form then goes into every file key.
            set {
				_name = value;
				if (_name == null) { 
					String valStr = "" + _rand.NextDouble();
					_name = "X" +  UbiString.SubString(valStr.Replace('.','x'),1,8);
				}
				_encodeName = _encodeNameFunc(_name);
			}
		}
		public string ImageKey {
			get {return _imageKey;}
			set {_imageKey = value;}
		}
		public String MissMode { set {_missMode = value;} }
		public bool Invert { set {_invert = value;} }
		public bool NoSubState { get {return _noSubState;} set {_noSubState = value;} }
		public String DefImageKey { set {_defImgKey = value;} }

		public int Width { get { return _width;}}
		public int Height { get { return _height;}}

		/// <summary>
		/// The format follows the same device check that _getKey uses to pick the .png or .jpg
		/// extension.
		/// </summary>
		protected static void SaveToFile(RenderingContext context, Image image, string outputFile) {
			if(context.DeviceCapabilities.HasPngSupport) {
                ImageHelper.SaveToFile(image, outputFile, "png");
			}
			else {
                ImageHelper.SaveToFile(image, outputFile, "jpeg");
			}
		}

		/// <summary>
		/// Defaults of 16 hold until an image has been checked or created, which sets them from the
		/// file.
		/// </summary>
		protected int _height = 16;
		protected int _width = 16;
        /// <summary>
        /// Getters render lazily: a null field triggers _preRender, which fills all URLs and paths
        /// at once; over and on share the same file.
        /// </summary>
        public String GetOnMouseOverUrl(RenderingContext ctx)
		{
			if (_onMouseOver == null)
				_preRender(ctx);
			return _onMouseOver;
		}
        public String GetOnMouseOnUrl(RenderingContext ctx)
		{
			if (_onMouseOn == null)
				_preRender(ctx);
			return _onMouseOn;
		}
        public String GetOnMouseOutUrl(RenderingContext ctx)
		{
			if (_onMouseOut == null)
				_preRender(ctx);
			return _onMouseOut;
		}
		/// <summary>
		/// The default image is the mouse-out one.
		/// </summary>
		public String GetDefaultUrl(RenderingContext ctx)
		{
			return GetOnMouseOutUrl (ctx);
		}

        public String GetOnMouseOverPath(RenderingContext ctx)
        {
            if (_onMouseOverLocalPath == null)
                _preRender(ctx);
            return _onMouseOverLocalPath;
        }
        public String GetOnMouseOnPath(RenderingContext ctx)
        {
            if (_onMouseOnLocalPath == null)
                _preRender(ctx);
            return _onMouseOnLocalPath;
        }
        public String GetOnMouseOutPath(RenderingContext ctx)
        {
            if (_onMouseOutLocalPath == null)
                _preRender(ctx);
            return _onMouseOutLocalPath;
        }
        public String GetDefaultPath(RenderingContext ctx)
        {
            return GetOnMouseOutPath(ctx);
        }



		private String _name;
        private string _encodeName;
		private String _imageKey;
		private String _defImgKey;
		private String _missMode;
		private bool _invert;
		private String _onMouseOver;
		private String _onMouseOut;
		private String _onMouseOn;		
		private String _onMouseOverLocalPath;
		private String _onMouseOutLocalPath;
		private String _onMouseOnLocalPath;
		private bool _noSubState;
		private Random _rand;
		
		protected string _bgFilePath;
		protected string _bgFileKey;
		/// <summary>
		/// Mangles the name and keeps at most its first 8 characters.
		/// </summary>
		public static string _encodeNameFunc(string name) {
			String csname = UbiString.Mangle(name);
			if(!String.IsNullOrEmpty(csname) && csname.Length > 8)
				csname = csname.Substring(0,8);
			return csname;
		}
		protected void _preRender (RenderingContext ctx) {
			PreRenderInit();
			string offOverkey = null;

			// Directories nest as dynamic folder, theme name, theme color and language, so each
			// combination gets its own files.
			String outputDir = DYNAMIC_IMAGE_PATH;
			String outputDirSite = outputDir + ctx.Session.ThemeName + Path.DirectorySeparatorChar;
			String outputDirColor = outputDirSite + ctx.Session.ThemeColor + Path.DirectorySeparatorChar;
			String outputDirColorLang = outputDirColor + ctx.Session.Language + Path.DirectorySeparatorChar;
			if (_imageKey != null) {
				// The over image is checked before the off image, so Width and Height end up taken
				// from the off image.
				if (!_noSubState) {
					_checkAndCreateImage(outputDir, outputDirSite, outputDirColor, outputDirColorLang, OVER_KEY, OVER_KEY, ctx);
					offOverkey = _checkAndCreateImage(outputDir, outputDirSite, outputDirColor, outputDirColorLang, OFF_KEY, OFF_KEY,  ctx);
				} else {
					offOverkey = _checkAndCreateImage(outputDir, outputDirSite, outputDirColor, outputDirColorLang, "", "", ctx);
				}
				if (offOverkey == null) {
					_onMouseOver = null;
					_onMouseOut = null;
					_onMouseOn = null;
					return;
				}
			} else
				throw new UbiException(@"All dynimage must have a image-key attribut. ");

			String outputFileKey = null;
			String inputFileKey = null;
			if(!_noSubState) {
				// Invert swaps the roles: the over and on URLs then point at the off file, and the
				// out URL points at the over file.
				if (_invert) {
					outputFileKey = _getKey(ctx, OFF_KEY);
					inputFileKey = _getKey(ctx, OVER_KEY);
				} else {
					outputFileKey = _getKey(ctx, OVER_KEY);
					inputFileKey = _getKey(ctx, OFF_KEY);
				}
			}
			else {
				// With no sub-state only one file exists and outputFileKey stays null, so over and
				// on receive just the directory part.
				inputFileKey = _getKey(ctx, "");
			}

			// The URL is built with FileManager.FSc and formatted, while the local path below uses
			// FileManager.BSc.
			String urloutputDir = FileManager.FormatURI(ctx.Site.UrlPath + FileManager.FSc + outputDirColorLang);

			_onMouseOver = urloutputDir + outputFileKey;
			_onMouseOut = urloutputDir + inputFileKey;
			_onMouseOn = urloutputDir + outputFileKey;

			String lpath = ctx.Site.LocalPath + FileManager.BSc + outputDirColorLang;

			_onMouseOverLocalPath = lpath + outputFileKey;
			_onMouseOutLocalPath = lpath + inputFileKey;
			_onMouseOnLocalPath = lpath + outputFileKey;
		}
		
		/// <summary>
		/// For example, imageKey "menu/home", state "_over", encoded name "AB", null Key and null
		/// security key with PNG support give "menu_home_over_AB.png".
		/// </summary>
		private String _getKey(RenderingContext ctx, string stateKey) {
			StringBuilder buf = new StringBuilder(100);
			buf.Append(_imageKey.Replace('/', '_') + stateKey + "_" + _encodeName);
			String key = Key; 
			if (key != null)
				buf.Append("_" + key);
			ValdazaSession s = ctx.Session;
			String secKey = s.CurrentVersionSecKey;
			if (secKey != null)
				buf.Append("_" + secKey);
			if(ctx.DeviceCapabilities.HasPngSupport) {
				buf.Append(PNG_KEY);
			}
			else {
				buf.Append(JPEG_KEY);
			}
			return buf.ToString();
		}

		/// <summary>
		/// Returns the site-relative key (language directory plus file name), whether or not the
		/// image was rebuilt; a missing file always forces the check.
		/// </summary>
		private String _checkAndCreateImage(String storePath1, String storePath2, String storePath3, String storePath4, string stateKey, string stateKeyBis, RenderingContext context) {
			ValdazaCounter counters = context.Session.Counters;
			String key = storePath4 + _getKey(context, stateKey);
			String outputFile = context.Site.LocalPath + Path.DirectorySeparatorChar + key;
			bool createImage = !File.Exists(outputFile);

			// optimisation: no file date comparison if already check by _dynImageCache
			bool checkNeeded = _needVerif(context, outputFile);
			
			if(checkNeeded || createImage)
			{
				if(counters != null) counters.DoGlobalEvent(ValdazaCounter.EVT_CHECK_DYNIMAGE);
				UbiValdazaPerfMonitor.IncrementCheckDynimage(context.Site.SiteName);
				
				FileMetaInfo fmInfo = new FileMetaInfo();
				fmInfo.SetProperties("name", _encodeName); // _encodeName
                fmInfo.SetProperties("missMode", _missMode);
                fmInfo.SetProperties("defImg", _defImgKey);
                fmInfo.SetProperties("imageKey", _imageKey);
                fmInfo.SetProperties("stateKey", stateKey);
                // specific fmInfo attribute
                FillMetaInfo(fmInfo, stateKey);


				// Loads the metadata stored for this output to compare against the current
				// settings.
				FileMetaInfo oldfmInfo = new FileMetaInfo();
				oldfmInfo.LoadFromFile(outputFile);

				_bgFilePath = oldfmInfo.GetProperties("oldBgFilePath");
				_bgFileKey = oldfmInfo.GetProperties("oldBgFileKey");

				// A recorded background key is resolved again through the file entry, so the
				// current file location is used; an unknown key gives an empty path, recorded with
				// size and date -1.
				if(_bgFileKey != null) {
					FileEntry fe = context.TryGetFileEntry(_bgFileKey);
					if(fe == null) {
						_bgFilePath = "";
					}
					else {
						_bgFilePath = fe.LocalPath;
					}
				}

				// Without a known background path, size and date are left out of the record.
				if(_bgFilePath != null) {
					fmInfo.SetProperties("oldBgFilePath", _bgFilePath);
					fmInfo.SetProperties("oldBgFileKey", _bgFileKey);
					if(File.Exists(_bgFilePath)) {
						FileInfo bgfileInfo = new FileInfo(_bgFilePath);
						fmInfo.SetProperties("fileSize", "" + bgfileInfo.Length);
						fmInfo.SetProperties("fileDate", "" + bgfileInfo.LastWriteTime);
					}
					else {
						fmInfo.SetProperties("fileSize", "-1");
						fmInfo.SetProperties("fileDate", "-1");
					}
				}

				// Any difference in name, modes, keys, subclass properties or background size and
				// date triggers regeneration.
				if(!fmInfo.Equals(oldfmInfo)){
					createImage = true;
				}
				
				if(createImage)
				{
					// Création du chemin ...
					String siteLocalPath = context.Site.LocalPath + Path.DirectorySeparatorChar;
					// All four levels are created only when the deepest one is missing; creating
					// an existing directory is harmless.
					if (!Directory.Exists(siteLocalPath + storePath4))
					{
						Directory.CreateDirectory(siteLocalPath + storePath1);
						Directory.CreateDirectory(siteLocalPath + storePath2);
						Directory.CreateDirectory(siteLocalPath + storePath3);
						Directory.CreateDirectory(siteLocalPath + storePath4);
					}
					if(counters != null) counters.DoGlobalEvent(ValdazaCounter.EVT_CREATE_DYNIMAGE);
					UbiValdazaPerfMonitor.IncrementCreateDynimage(context.Site.SiteName);
					// CreateImage may set _bgFilePath and _bgFileKey to the background it used, so
					// the properties refreshed below describe that file for the next comparison.
					CreateImage(context, stateKey, stateKeyBis, outputFile);
					if(_bgFilePath != null) {
						FileInfo bgfileInfo = new FileInfo(_bgFilePath);
						fmInfo.SetProperties("fileSize", "" + bgfileInfo.Length);
						fmInfo.SetProperties("fileDate", "" + bgfileInfo.LastWriteTime);
						fmInfo.SetProperties("oldBgFilePath", _bgFilePath);
						fmInfo.SetProperties("oldBgFileKey", _bgFileKey);
					}
					fmInfo.SaveToFile(outputFile);
				} else {
					// When the image is up to date, its size comes from the file entry rather than
					// from decoding the file.
					FileEntry fileEntry = context.GetFileEntry(outputFile);
					if(fileEntry == null)
						throw new UbiException("internal error");
					ImageInfo imginfo = fileEntry.GetImageInfo(context);
					_width = imginfo.Width;
					_height = imginfo.Height;
				}
			} else {
				FileEntry fileEntry = context.GetFileEntry(outputFile);
				if(fileEntry == null)
					throw new UbiException("internal error");
				ImageInfo imginfo = fileEntry.GetImageInfo(context);
				_width = imginfo.Width;
				_height = imginfo.Height;
			}

			return key;
		}
		/// <summary>
		/// For example, imageKey "btn", state "_over" and separate backgrounds try "btn_over", then
		/// "btn" plus stateKeyBis. Miss mode "none" returns null, "empty" retries with key "empty",
		/// and "default" retries with DefImageKey, which must be set. An exception follows if
		/// nothing is found.
		/// </summary>
		protected BgGetResult _getStdBased(RenderingContext context, String stateKey, String stateKeyBis) {
			bool useStateBis = UseSeparateBackgroundImage();
			// get image
			FileEntry bgFileEntry;
			String bgActualKey;
			if(useStateBis) {
				bgActualKey = _imageKey + stateKey;
				bgFileEntry = context.TryGetFileEntry(bgActualKey);
				if(bgFileEntry == null) {
					bgActualKey = _imageKey + stateKeyBis;
					bgFileEntry = context.TryGetFileEntry(bgActualKey);
				}
			} else {
				bgActualKey = _imageKey;
				bgFileEntry = context.TryGetFileEntry(bgActualKey);
			}
			if(bgFileEntry == null) {
				if(_missMode != null) {
					string missModeKey = null;
					if(_missMode.Equals("none")) {
						return null;
					} else if(_missMode.Equals("empty")) {
						missModeKey = "empty";
					} else if(_missMode.Equals("default")) {
						if(_defImgKey == null)
							throw new UbiException(RenderLocalizedStringsBase.ERR_MISSING_DEFIMG);
						missModeKey = _defImgKey;
					} 
					if(useStateBis) {
						bgActualKey = missModeKey + stateKey;
						bgFileEntry = context.TryGetFileEntry(bgActualKey);
						if(bgFileEntry == null) {
							bgActualKey = missModeKey + stateKeyBis;
							bgFileEntry = context.TryGetFileEntry(bgActualKey);
						}
					} else {
						bgActualKey = missModeKey;
						bgFileEntry = context.TryGetFileEntry(bgActualKey);
					}
				}
				if(bgFileEntry == null)
					throw new UbiException("can't find an image to construct this dynimage with key " + _imageKey + "/" + stateKey);
			}
			return new BgGetResult(bgFileEntry, bgFileEntry.LocalPath, bgActualKey);
		}


		/// <summary>
		/// The global lock is held only to fetch or create the site entry; invalidation and marking
		/// run under that site's own lock, so different sites do not block each other.
		/// </summary>
		private static bool _needVerif(RenderingContext context, string outputFile) {
			DynImageCacheEntry dice;
			lock(_dynImageCache.SyncRoot) {
				string siteName = context.Site.SiteName;
				dice = (DynImageCacheEntry)(_dynImageCache[siteName]);
				if(dice == null) {
					dice = new DynImageCacheEntry();
					_dynImageCache[siteName]=dice;
				}
			}
			lock(dice.Lock) {
				FileManager fm = context.FileManager;
				String siteName= context.Site.SiteName;
				dice.CheckInvalidation(fm, siteName);
				return dice.NeedVerif(outputFile);
			}
		}
    }
}
