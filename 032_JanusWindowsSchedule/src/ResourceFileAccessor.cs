/*
 * Exposes resources from the ResourceFile type's resource set through static properties. Each
 * property looks up one resource by name for the current Culture value and casts the result to
 * byte[] or Bitmap. The shared ResourceManager is created on first use and reused afterwards.
 * Culture can be set at any time and affects every later lookup.
 */
namespace Janus.Windows.Schedule
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    internal class ResourceFileAccessor
    {
        /// <summary>
        /// Filled lazily by the ResourceManager property. The getters below always go through that
        /// property, never through this field.
        /// </summary>
        private static ResourceManager resourceManager;
        /// <summary>
        /// Null by default. ResourceManager.GetObject with a null culture uses the current UI
        /// culture and falls back to neutral resources.
        /// </summary>
        private static CultureInfo culture;

        internal ResourceFileAccessor()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created only on first access, so nothing is loaded until a resource is read.
                if (object.ReferenceEquals(resourceManager, null))
                {
                    ResourceManager manager = new ResourceManager(typeof(ResourceFile));
                    resourceManager = manager;
                }
                return resourceManager;
            }
        }

        internal static CultureInfo Culture
        {
            get
            {
                return culture;
            }
            set
            {
                culture = value;
            }
        }

        internal static byte[] Data
        {
            get
            {
                // GetObject returns null for a name that does not exist, so the cast yields null;
                // an object of another type throws InvalidCastException.
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒪᓛᓛᓘᓠ"), culture);
                return (byte[]) obj2;
            }
        }

        internal static Bitmap Bitmap1
        {
            get
            {
                // Each Bitmap getter does its own lookup on every call and returns whatever
                // GetObject hands back, with the same null and cast rules as Data.
                object obj2 = ResourceManager.GetObject(global::a.bck("ᓌᓕᓘᓌᓔᓍᓊᓢ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap2
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᓌᓕᓘᓌᓔᓗᓒᓐᓑᓝ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap3
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒵᓎᓏᓝᓁᒹ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap4
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap5
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒮᓡᓌᓎᓙᓝᓒᓘᓗ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap6
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒻᓎᓖᓒᓗᓍᓎᓛ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap Bitmap7
        {
            get
            {
                object obj2 = ResourceManager.GetObject(global::a.bck("ᒻᓒᓐᓑᓝᓁᒹ"), culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap AppointmentFormattingIcon
        {
            get
            {
                // These three look up plain literal names, with the same null-on-missing and cast
                // rules as the getters above.
                object obj2 = ResourceManager.GetObject("AppointmentFormattingIcon", culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap TaskIcon
        {
            get
            {
                object obj2 = ResourceManager.GetObject("TaskIcon", culture);
                return (Bitmap) obj2;
            }
        }

        internal static Bitmap TaskFormattingIcon
        {
            get
            {
                object obj2 = ResourceManager.GetObject("TaskFormattingIcon", culture);
                return (Bitmap) obj2;
            }
        }
    }
}
