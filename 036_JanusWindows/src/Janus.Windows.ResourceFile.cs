using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Janus.Windows
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class ResourceFile
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ResourceFile()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager(global::a.cxq("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒻᓎᓜᓘᓞᓛᓌᓎᒯᓒᓕᓎ"), typeof(ResourceFile).Assembly);
                    resourceMan = resourceManager;
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap Image01
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒪᓌᓝᓒᓟᓎᒯᓒᓕᓎᓜ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image02
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒪᓛᓛᓘᓠᓜᒚ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image03
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒪᓛᓛᓘᓠᓜᒛ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image04
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒪᓛᓛᓘᓠᒽᒫᒵᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image05
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓑᓎᓌᓔ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image06
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓑᓎᓟᓛᓘᓗᒭᓘᓠᓗᓁᒹ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image07
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓑᓎᓟᓛᓘᓗᒸᓞᓝᓕᓘᓘᓔ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image08
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓑᓎᓟᓛᓘᓗᒻᓒᓐᓑᓝ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image09
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓕᓘᓜᓎ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image10
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓘᓙᓢ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image11
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒬᓞᓝ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image12
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓘᓠᓗᒪᓛᓛᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static byte[] Data1
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓊᓐᒹᓊᓐᓎ"), resourceCulture);
                return (byte[])@object;
            }
        }

        internal static Bitmap Image13
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒪᓕᓕ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image14
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒫᓘᓝᓝᓘᓖ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image15
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒵᓎᓏᓝ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image16
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒻᓒᓐᓑᓝ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image17
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒼᓝᓊᓝᓒᓌ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image18
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒭᓛᓘᓙᒽᓊᓛᓐᓎᓝᒽᓘᓙ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image19
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒬᓕᓘᓜᓎ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image20
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒭᓘᓠᓗᒪᓛᓛᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image21
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒸᓏᓏᓒᓌᓎᒹᓒᓗ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image22
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒸᓏᓏᓒᓌᓎᒾᓗᓙᓒᓗ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image23
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒹᓒᓗ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image24
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒲᓖᓊᓐᓎᒾᓗᓙᓒᓗ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image25
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒶᓒᓗᓒᓖᓒᓣᓎ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static byte[] Data2
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒷᓘᒭᓛᓊᓐᒹᓊᓐᓎ"), resourceCulture);
                return (byte[])@object;
            }
        }

        internal static Bitmap Image26
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒸᓞᓝᒹᓊᓗᓎᓕᒭᓘᓠᓗᒪᓛᓛᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image27
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒸᓞᓝᒹᓊᓗᓎᓕᒾᓙᒪᓛᓛᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image28
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒹᓊᓜᓝᓎ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image29
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒻᓎᓜᓝᓘᓛᓎ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static byte[] Data3
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒽᓘᓘᓕᒫᓊᓛᒭᓛᓊᓐ"), resourceCulture);
                return (byte[])@object;
            }
        }

        internal static byte[] Data4
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒽᓘᓘᓕᒫᓊᓛᒲᓗᓟᓊᓕᓒᓍᒭᓛᓊᓐ"), resourceCulture);
                return (byte[])@object;
            }
        }

        internal static byte[] Data5
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒽᓘᓘᓕᒫᓊᓛᒶᓘᓟᓎ"), resourceCulture);
                return (byte[])@object;
            }
        }

        internal static Bitmap Image30
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒽᓛᓞᓎᒽᓢᓙᓎᒛᒙᒙᒠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image31
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒽᒽᒯᓘᓗᓝ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image32
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒾᓗᓍᓘ"), resourceCulture);
                return (Bitmap)@object;
            }
        }

        internal static Bitmap Image33
        {
            get
            {
                object @object = ResourceManager.GetObject(global::a.cxq("ᒾᓙᒪᓛᓛᓘᓠ"), resourceCulture);
                return (Bitmap)@object;
            }
        }
    }
}
