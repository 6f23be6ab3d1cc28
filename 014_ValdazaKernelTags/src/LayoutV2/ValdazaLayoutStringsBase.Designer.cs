namespace Valdaza.Kernel.Tags.LayoutV2 {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ValdazaLayoutStringsBase {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        public ValdazaLayoutStringsBase() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Valdaza.Kernel.Tags.LayoutV2.ValdazaLayoutStringsBase", typeof(ValdazaLayoutStringsBase).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Align {
            get {
                return ResourceManager.GetString("Align", resourceCulture);
            }
        }

        internal static string AternateRowClass {
            get {
                return ResourceManager.GetString("AternateRowClass", resourceCulture);
            }
        }

        internal static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }

        internal static string BackgroundPosition {
            get {
                return ResourceManager.GetString("BackgroundPosition", resourceCulture);
            }
        }

        internal static string BgColor {
            get {
                return ResourceManager.GetString("BgColor", resourceCulture);
            }
        }

        internal static string Border {
            get {
                return ResourceManager.GetString("Border", resourceCulture);
            }
        }

        internal static string BorderColor {
            get {
                return ResourceManager.GetString("BorderColor", resourceCulture);
            }
        }

        internal static string BorderColorDark {
            get {
                return ResourceManager.GetString("BorderColorDark", resourceCulture);
            }
        }

        internal static string BorderColorLight {
            get {
                return ResourceManager.GetString("BorderColorLight", resourceCulture);
            }
        }

        internal static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }

        internal static string CellPadding {
            get {
                return ResourceManager.GetString("CellPadding", resourceCulture);
            }
        }

        internal static string CellSpacing {
            get {
                return ResourceManager.GetString("CellSpacing", resourceCulture);
            }
        }

        internal static string Class {
            get {
                return ResourceManager.GetString("Class", resourceCulture);
            }
        }

        internal static string ColSpan {
            get {
                return ResourceManager.GetString("ColSpan", resourceCulture);
            }
        }

        public static string EditHtml {
            get {
                return ResourceManager.GetString("EditHtml", resourceCulture);
            }
        }

        public static string EditText {
            get {
                return ResourceManager.GetString("EditText", resourceCulture);
            }
        }

        internal static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }

        internal static string HtmlFile {
            get {
                return ResourceManager.GetString("HtmlFile", resourceCulture);
            }
        }

        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }

        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }

        internal static string NoWrap {
            get {
                return ResourceManager.GetString("NoWrap", resourceCulture);
            }
        }

        internal static string Overflow {
            get {
                return ResourceManager.GetString("Overflow", resourceCulture);
            }
        }

        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }

        internal static string RowSpan {
            get {
                return ResourceManager.GetString("RowSpan", resourceCulture);
            }
        }

        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }

        internal static string TextFile {
            get {
                return ResourceManager.GetString("TextFile", resourceCulture);
            }
        }

        internal static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }

        internal static string VAlign {
            get {
                return ResourceManager.GetString("VAlign", resourceCulture);
            }
        }

        internal static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }

        internal static string ZoneName {
            get {
                return ResourceManager.GetString("ZoneName", resourceCulture);
            }
        }
    }
}
