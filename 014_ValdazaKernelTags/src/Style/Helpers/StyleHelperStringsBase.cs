namespace Valdaza.Kernel.Tags.Style.Helpers {
    /// <summary>
    ///  Classe de resources. 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode()]
    internal class StyleHelperStringsBase {

        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        protected internal StyleHelperStringsBase() {
        }

        /// <summary>
        ///   Retourne une instance de ResourceManager avec le cache de resources utilisé par cette classe
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Resources.ResourceManager tmpResourceManager = new global::System.Resources.ResourceManager("Valdaza.Kernel.Tags.Style.Helpers.StyleHelperStringsBase", typeof(StyleHelperStringsBase).Assembly);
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

        internal static string PREVIEW_CELL_ALTERNATE {
            get {
                return ResourceManager.GetString("PREVIEW_CELL_ALTERNATE", _resourceCulture);
            }
        }

        internal static string PREVIEW_CELL_FOOTER {
            get {
                return ResourceManager.GetString("PREVIEW_CELL_FOOTER", _resourceCulture);
            }
        }

        internal static string PREVIEW_CELL_HEADING {
            get {
                return ResourceManager.GetString("PREVIEW_CELL_HEADING", _resourceCulture);
            }
        }

        internal static string PREVIEW_CELL_STANDARD {
            get {
                return ResourceManager.GetString("PREVIEW_CELL_STANDARD", _resourceCulture);
            }
        }

        internal static string PREVIEW_LINK {
            get {
                return ResourceManager.GetString("PREVIEW_LINK", _resourceCulture);
            }
        }

        internal static string PREVIEW_SAMPLE_TEXT {
            get {
                return ResourceManager.GetString("PREVIEW_SAMPLE_TEXT", _resourceCulture);
            }
        }

        internal static string PREVIEW_VISITED {
            get {
                return ResourceManager.GetString("PREVIEW_VISITED", _resourceCulture);
            }
        }
    }

    /// <summary>
    ///  Classe de resources. 
    /// </summary>
    class StyleHelperStrings : StyleHelperStringsBase {
        public StyleHelperStrings(): base() {
        }
    }
}
