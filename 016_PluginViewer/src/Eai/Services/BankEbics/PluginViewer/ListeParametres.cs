/*
 * Holds four string constants used as keys: one for a colour theme and three report parameter
 * names prefixed "Report_Parameter_". The class has no constructors or methods.
 */
using PluginViewer.SWIFT;


namespace Eai.Services.BankEbics.PluginViewer
{
    internal static class ListeParametres
    {
        #region Constructeurs

        #endregion


        #region Membres

        internal const string ThemeCouleur = "ThemeCouleur";
        internal const string SansAuxiliaire = "Report_Parameter_SansAuxiliaire";
        internal const string PlanDePaie = "Report_Parameter_PlanDePaie";
        internal const string EtatDesChargesDUCS = "Report_Parameter_DUCS";
        #endregion


        #region Méthodes

	
		#endregion
    }
}
