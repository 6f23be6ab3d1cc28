/*
 * Supplies the caption-button bitmaps from embedded resources through a single, lazily created
 * ResourceManager. Every getter looks up its image by name with the Culture property, which stays
 * null unless set; with a null culture, ResourceManager uses the current UI culture.
 */
using System.Resources;
using System.Drawing;
namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a strongly typed class used for retrieving resources.
    /// </summary>
    internal class ResourceData
    {
        private static ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal ResourceData() { }


        /// <summary>
        /// Represents the resource manger for this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and reused for every later lookup.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The manager is bound to ResourceFile's type, so names are resolved against
                    // the resources of that type's base name and assembly.
                    ResourceManager temp = new ResourceManager(typeof(ResourceFile));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Represents the culture to use for retrieving resources.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // The value applies to every bitmap fetched afterwards; a change does not affect
                // bitmaps already returned.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Gets the closeButton resource.
        /// </summary>
        internal static Bitmap CloseButton
        {
            get
            {
                // If the name is missing, GetObject returns null and the cast passes it through. A
                // resource of another type makes the cast throw InvalidCastException. Every getter
                // below follows this pattern.
                object obj = ResourceManager.GetObject("CloseButton", resourceCulture);
                return ((Bitmap)(obj));
            }
        }


        /// <summary>
        /// Gets the maximizeButton resource.
        /// </summary>
        internal static Bitmap MaximizeButton
        {
            get
            {
                object obj = ResourceManager.GetObject("MaximizeButton", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        /// <summary>
        /// Gets the maximizeButton_glow resource.
        /// </summary>
        internal static Bitmap MaximizeButton_glow
        {
            get
            {
                object obj = ResourceManager.GetObject("MaximizeButton_glow", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// Gets the minimizeButton_glow resource.
        /// </summary>
        internal static Bitmap MinimizeButton_glow
        {
            get
            {
                object obj = ResourceManager.GetObject("MinimizeButton_glow", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// Gets the restoreButton_glow resource.
        /// </summary>
        internal static Bitmap RestoreButton_glow
        {
            get
            {
                object obj = ResourceManager.GetObject("RestoreButton_glow", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        /// <summary>
        /// Gets the minimizeButton resource.
        /// </summary>
        internal static Bitmap MinimizeButton
        {
            get
            {
                object obj = ResourceManager.GetObject("MinimizeButton", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        /// <summary>
        /// Gets the restoreButton resource.
        /// </summary>
        internal static Bitmap RestoreButton
        {
            get
            {
                object obj = ResourceManager.GetObject("RestoreButton", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}
