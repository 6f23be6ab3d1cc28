namespace Janus.Windows.ExplorerBar {
	using Janus.Windows.Common;
	using System.Drawing;
	using System.Resources;
	using System.Globalization;

	/// <summary>
	///	Provides the bitmaps used by the ExplorerBar.
	/// </summary>
    internal class ExplorerBarResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal ExplorerBarResources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(
            System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if ((ExplorerBarResources.resourceMan == null)) {
					ResourceManager temp = new ResourceManager(typeof(ResourceFile));
					ExplorerBarResources.resourceMan = temp;
                }
                return ExplorerBarResources.resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(
            System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return ExplorerBarResources.resourceCulture;
            }
            set {
                ExplorerBarResources.resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap CollapseBitmap
        {
            get
            {
				return ((Bitmap)(ExplorerBarResources.ResourceManager.GetObject("CollapseBitmapJanus", ExplorerBarResources.resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap ExpandBitmap
        {
            get
            {
                return ((Bitmap)(ExplorerBarResources.ResourceManager.GetObject("ExpandBitmapJanus", ExplorerBarResources.resourceCulture)));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap TirBitmap
        {
            get
            {
				return ((Bitmap)(ExplorerBarResources.ResourceManager.GetObject("tir", ExplorerBarResources.resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap CopyrightBitmap
        {
            get
            {
                return ((Bitmap)(ExplorerBarResources.ResourceManager.GetObject("©", ExplorerBarResources.resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap RegisteredBitmap
        {
            get
            {
                return ((Bitmap)(ExplorerBarResources.ResourceManager.GetObject("®", ExplorerBarResources.resourceCulture)));
            }
        }
    }
}
