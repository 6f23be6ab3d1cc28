using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace PluginViewer.CFONB
{
	#region BkECFonbLigneType

	/// <summary>
	/// Type de ligne
	/// </summary>
	[Serializable]
	public enum BkECFonbLigneType { entete, mouvement, mouvementcomplement, pied };

	#endregion //BkECFonbLigneType

	#region BkECFonbChampType

	/// <summary>
	/// Type de donnée stockée par le champ
	/// </summary>
	[Serializable]
	public enum BkECFonbChampType
	{
		chaine,
		Montant14,
		Montant12,
		Montant16,
		Date8,
		Date6,
		Date5,
		DateTime14,
		RIB,
		Custom
	};

	#endregion //BkECFonbChampType

	#region BkECFonbGroupType

	/// <summary>
	/// Définit si un objet doit faire partie de l'entête,
	/// un élément d'un groupe ou du pied
	/// </summary>
	public enum BkECFonbGroupType { Header, Body, Footer, Titre };

	#endregion //BkECFonbGroupType

}
