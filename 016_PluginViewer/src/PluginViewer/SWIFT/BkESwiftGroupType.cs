namespace PluginViewer.SWIFT
{
	/// <summary>
	/// Définit si une ligne fait partie de l'entête, des mouvements ou du pied d'un relevé
	/// </summary>
	public enum BkESwiftGroupType { Header, Body, Footer };
}
