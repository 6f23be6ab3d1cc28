namespace Valdaza.Kernel.Tags.Style {
    /// <summary>
    ///  Classe de resources. 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode()]
    internal class ValdazaStyleStringsBase {

        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        protected internal ValdazaStyleStringsBase() {
        }

        /// <summary>
        ///   Retourne une instance de ResourceManager avec le cache de resources utilisé par cette classe
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Resources.ResourceManager tmpResourceManager = new global::System.Resources.ResourceManager("Valdaza.Kernel.Tags.Style.ValdazaStyleStringsBase", typeof(ValdazaStyleStringsBase).Assembly);
                    _resourceManager = tmpResourceManager;
                }
                return _resourceManager;
            }
        }

        /// <summary>
        ///   Remplace la propriété CurrentCulture du thread actif pour tous
        ///   les accès aux ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        internal static string Align {
            get {
                return ResourceManager.GetString("Align", _resourceCulture);
            }
        }

        internal static string AlternateRowBgColor {
            get {
                return ResourceManager.GetString("AlternateRowBgColor", _resourceCulture);
            }
        }

        internal static string AlternateRowBgColorDescription {
            get {
                return ResourceManager.GetString("AlternateRowBgColorDescription", _resourceCulture);
            }
        }

        internal static string AlternateRowColor {
            get {
                return ResourceManager.GetString("AlternateRowColor", _resourceCulture);
            }
        }

        internal static string AlternateRowColorDescription {
            get {
                return ResourceManager.GetString("AlternateRowColorDescription", _resourceCulture);
            }
        }

        internal static string BackGroundImage {
            get {
                return ResourceManager.GetString("BackGroundImage", _resourceCulture);
            }
        }

        internal static string BackGroundImageDescription {
            get {
                return ResourceManager.GetString("BackGroundImageDescription", _resourceCulture);
            }
        }

        internal static string BackGroundPosition {
            get {
                return ResourceManager.GetString("BackGroundPosition", _resourceCulture);
            }
        }

        internal static string BackGroundRepeat {
            get {
                return ResourceManager.GetString("BackGroundRepeat", _resourceCulture);
            }
        }

        internal static string BackGroundRepeatDescription {
            get {
                return ResourceManager.GetString("BackGroundRepeatDescription", _resourceCulture);
            }
        }

        internal static string BgColor {
            get {
                return ResourceManager.GetString("BgColor", _resourceCulture);
            }
        }

        internal static string BgColorDescription {
            get {
                return ResourceManager.GetString("BgColorDescription", _resourceCulture);
            }
        }

        internal static string Border {
            get {
                return ResourceManager.GetString("Border", _resourceCulture);
            }
        }

        internal static string BorderBottom {
            get {
                return ResourceManager.GetString("BorderBottom", _resourceCulture);
            }
        }

        internal static string BorderColor {
            get {
                return ResourceManager.GetString("BorderColor", _resourceCulture);
            }
        }

        internal static string BorderDescription {
            get {
                return ResourceManager.GetString("BorderDescription", _resourceCulture);
            }
        }

        internal static string BorderLeft {
            get {
                return ResourceManager.GetString("BorderLeft", _resourceCulture);
            }
        }

        internal static string BorderRight {
            get {
                return ResourceManager.GetString("BorderRight", _resourceCulture);
            }
        }

        internal static string BorderTop {
            get {
                return ResourceManager.GetString("BorderTop", _resourceCulture);
            }
        }

        internal static string CaptionBgColor {
            get {
                return ResourceManager.GetString("CaptionBgColor", _resourceCulture);
            }
        }

        internal static string CaptionBgColorDescription {
            get {
                return ResourceManager.GetString("CaptionBgColorDescription", _resourceCulture);
            }
        }

        internal static string CaptionColor {
            get {
                return ResourceManager.GetString("CaptionColor", _resourceCulture);
            }
        }

        internal static string CaptionColorDescription {
            get {
                return ResourceManager.GetString("CaptionColorDescription", _resourceCulture);
            }
        }

        internal static string CaptionFontFamily {
            get {
                return ResourceManager.GetString("CaptionFontFamily", _resourceCulture);
            }
        }

        internal static string CaptionFontFamilyDescription {
            get {
                return ResourceManager.GetString("CaptionFontFamilyDescription", _resourceCulture);
            }
        }

        internal static string CaptionFontSize {
            get {
                return ResourceManager.GetString("CaptionFontSize", _resourceCulture);
            }
        }

        internal static string CaptionFontSizeDescription {
            get {
                return ResourceManager.GetString("CaptionFontSizeDescription", _resourceCulture);
            }
        }

        internal static string CaptionFontStyle {
            get {
                return ResourceManager.GetString("CaptionFontStyle", _resourceCulture);
            }
        }

        internal static string CaptionFontStyleDescription {
            get {
                return ResourceManager.GetString("CaptionFontStyleDescription", _resourceCulture);
            }
        }

        internal static string CaptionFontUnderline {
            get {
                return ResourceManager.GetString("CaptionFontUnderline", _resourceCulture);
            }
        }

        internal static string CaptionFontWeight {
            get {
                return ResourceManager.GetString("CaptionFontWeight", _resourceCulture);
            }
        }

        internal static string CaptionFontWeightDescription {
            get {
                return ResourceManager.GetString("CaptionFontWeightDescription", _resourceCulture);
            }
        }

        internal static string CellPadding {
            get {
                return ResourceManager.GetString("CellPadding", _resourceCulture);
            }
        }

        internal static string CellPaddingDescription {
            get {
                return ResourceManager.GetString("CellPaddingDescription", _resourceCulture);
            }
        }

        internal static string CellSpacing {
            get {
                return ResourceManager.GetString("CellSpacing", _resourceCulture);
            }
        }

        internal static string CellSpacingDescription {
            get {
                return ResourceManager.GetString("CellSpacingDescription", _resourceCulture);
            }
        }

        internal static string Color {
            get {
                return ResourceManager.GetString("Color", _resourceCulture);
            }
        }

        internal static string ColorDescription {
            get {
                return ResourceManager.GetString("ColorDescription", _resourceCulture);
            }
        }

        internal static string FontFamily {
            get {
                return ResourceManager.GetString("FontFamily", _resourceCulture);
            }
        }

        internal static string FontFamilyDescription {
            get {
                return ResourceManager.GetString("FontFamilyDescription", _resourceCulture);
            }
        }

        internal static string FontSize {
            get {
                return ResourceManager.GetString("FontSize", _resourceCulture);
            }
        }

        internal static string FontSizeDescription {
            get {
                return ResourceManager.GetString("FontSizeDescription", _resourceCulture);
            }
        }

        internal static string FontStyle {
            get {
                return ResourceManager.GetString("FontStyle", _resourceCulture);
            }
        }

        internal static string FontStyleDescription {
            get {
                return ResourceManager.GetString("FontStyleDescription", _resourceCulture);
            }
        }

        internal static string FontUnderline {
            get {
                return ResourceManager.GetString("FontUnderline", _resourceCulture);
            }
        }

        internal static string FontWeight {
            get {
                return ResourceManager.GetString("FontWeight", _resourceCulture);
            }
        }

        internal static string FontWeightDescription {
            get {
                return ResourceManager.GetString("FontWeightDescription", _resourceCulture);
            }
        }

        internal static string FooterBgColor {
            get {
                return ResourceManager.GetString("FooterBgColor", _resourceCulture);
            }
        }

        internal static string FooterBgColorDescription {
            get {
                return ResourceManager.GetString("FooterBgColorDescription", _resourceCulture);
            }
        }

        internal static string FooterColor {
            get {
                return ResourceManager.GetString("FooterColor", _resourceCulture);
            }
        }

        internal static string FooterColorDescription {
            get {
                return ResourceManager.GetString("FooterColorDescription", _resourceCulture);
            }
        }

        internal static string Height {
            get {
                return ResourceManager.GetString("Height", _resourceCulture);
            }
        }

        internal static string HeightDescription {
            get {
                return ResourceManager.GetString("HeightDescription", _resourceCulture);
            }
        }

        internal static string LineHeight {
            get {
                return ResourceManager.GetString("LineHeight", _resourceCulture);
            }
        }

        internal static string LineHeightDescription {
            get {
                return ResourceManager.GetString("LineHeightDescription", _resourceCulture);
            }
        }

        internal static string Margin {
            get {
                return ResourceManager.GetString("Margin", _resourceCulture);
            }
        }

        internal static string MarginBottom {
            get {
                return ResourceManager.GetString("MarginBottom", _resourceCulture);
            }
        }

        internal static string MarginBottomDescription {
            get {
                return ResourceManager.GetString("MarginBottomDescription", _resourceCulture);
            }
        }

        internal static string MarginDescription {
            get {
                return ResourceManager.GetString("MarginDescription", _resourceCulture);
            }
        }

        internal static string MarginLeft {
            get {
                return ResourceManager.GetString("MarginLeft", _resourceCulture);
            }
        }

        internal static string MarginLeftDescription {
            get {
                return ResourceManager.GetString("MarginLeftDescription", _resourceCulture);
            }
        }

        internal static string MarginRight {
            get {
                return ResourceManager.GetString("MarginRight", _resourceCulture);
            }
        }

        internal static string MarginRightDescription {
            get {
                return ResourceManager.GetString("MarginRightDescription", _resourceCulture);
            }
        }

        internal static string MarginTop {
            get {
                return ResourceManager.GetString("MarginTop", _resourceCulture);
            }
        }

        internal static string MarginTopDescription {
            get {
                return ResourceManager.GetString("MarginTopDescription", _resourceCulture);
            }
        }

        internal static string Padding {
            get {
                return ResourceManager.GetString("Padding", _resourceCulture);
            }
        }

        internal static string PaddingBottom {
            get {
                return ResourceManager.GetString("PaddingBottom", _resourceCulture);
            }
        }

        internal static string PaddingBottomDescription {
            get {
                return ResourceManager.GetString("PaddingBottomDescription", _resourceCulture);
            }
        }

        internal static string PaddingDescription {
            get {
                return ResourceManager.GetString("PaddingDescription", _resourceCulture);
            }
        }

        internal static string PaddingLeft {
            get {
                return ResourceManager.GetString("PaddingLeft", _resourceCulture);
            }
        }

        internal static string PaddingLeftDescription {
            get {
                return ResourceManager.GetString("PaddingLeftDescription", _resourceCulture);
            }
        }

        internal static string PaddingRight {
            get {
                return ResourceManager.GetString("PaddingRight", _resourceCulture);
            }
        }

        internal static string PaddingRightDescription {
            get {
                return ResourceManager.GetString("PaddingRightDescription", _resourceCulture);
            }
        }

        internal static string PaddingTop {
            get {
                return ResourceManager.GetString("PaddingTop", _resourceCulture);
            }
        }

        internal static string PaddingTopDescription {
            get {
                return ResourceManager.GetString("PaddingTopDescription", _resourceCulture);
            }
        }

        internal static string StandardRowBgColor {
            get {
                return ResourceManager.GetString("StandardRowBgColor", _resourceCulture);
            }
        }

        internal static string StandardRowBgColorDescription {
            get {
                return ResourceManager.GetString("StandardRowBgColorDescription", _resourceCulture);
            }
        }

        internal static string StandardRowColor {
            get {
                return ResourceManager.GetString("StandardRowColor", _resourceCulture);
            }
        }

        internal static string StandardRowColorDescription {
            get {
                return ResourceManager.GetString("StandardRowColorDescription", _resourceCulture);
            }
        }

        internal static string Style {
            get {
                return ResourceManager.GetString("Style", _resourceCulture);
            }
        }

        internal static string TextAlign {
            get {
                return ResourceManager.GetString("TextAlign", _resourceCulture);
            }
        }

        internal static string TextAlignDescription {
            get {
                return ResourceManager.GetString("TextAlignDescription", _resourceCulture);
            }
        }

        internal static string TextIndent {
            get {
                return ResourceManager.GetString("TextIndent", _resourceCulture);
            }
        }

        internal static string TextIndentDescription {
            get {
                return ResourceManager.GetString("TextIndentDescription", _resourceCulture);
            }
        }

        internal static string Valign {
            get {
                return ResourceManager.GetString("Valign", _resourceCulture);
            }
        }

        internal static string ValignDescription {
            get {
                return ResourceManager.GetString("ValignDescription", _resourceCulture);
            }
        }

        internal static string Width {
            get {
                return ResourceManager.GetString("Width", _resourceCulture);
            }
        }

        internal static string WidthDescription {
            get {
                return ResourceManager.GetString("WidthDescription", _resourceCulture);
            }
        }
    }

    /// <summary>
    ///  Classe de resources. 
    /// </summary>
    class ValdazaStylestrings : ValdazaStyleStringsBase {
        public ValdazaStylestrings(): base() {
        }
    }
}
