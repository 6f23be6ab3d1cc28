namespace Eai.Products.Welvirix.Properties {
    /// <summary>
    ///   Classe de ressource fortement typée du programme (Properties/Resources.resx) : le nom complet
    ///   de l'application, titre des messages d'erreur de Main.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Eai.Products.Welvirix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Norvane Direct.
        /// </summary>
        internal static string FullApplicationName {
            get {
                return ResourceManager.GetString("FullApplicationName");
            }
        }
    }
}
