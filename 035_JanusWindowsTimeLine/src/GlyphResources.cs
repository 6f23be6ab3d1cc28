/*
 * Supplies bitmaps stored in the assembly's embedded resources, looked up through one
 * ResourceManager that is built from the ResourceFile type on first use. Each static bitmap
 * property asks that manager for a fixed resource name in the culture held by Culture and casts
 * the result to Bitmap.
 */
using System.Resources;

namespace Janus.Windows.TimeLine
{
    internal class GlyphResources
    {
        private static global::System.Resources.ResourceManager resourceManager;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GlyphResources()
        {
        }

        static internal global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built lazily on the first read and then kept for every later
                // lookup.
                if (object.ReferenceEquals(resourceManager, null))
                {
                    global::System.Resources.ResourceManager temp =
                        new global::System.Resources.ResourceManager(typeof(ResourceFile));
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Culture is null by default, in which case GetObject falls back to the current UI
        /// culture. Assigning a culture changes every later bitmap lookup.
        /// </summary>
        static internal global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        static internal System.Drawing.Bitmap ExpandedGlyph
        {
            get
            {
                object obj = ResourceManager.GetObject("pol", resourceCulture);
                // A missing resource gives null here, while a resource of another type makes the
                // cast throw InvalidCastException.
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        static internal System.Drawing.Bitmap CollapsedGlyph
        {
            get
            {
                object obj = ResourceManager.GetObject("pom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        static internal System.Drawing.Bitmap Image3
        {
            get
            {
                object obj = ResourceManager.GetObject("por", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        static internal System.Drawing.Bitmap Image4
        {
            get
            {
                object obj = ResourceManager.GetObject("pos", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
