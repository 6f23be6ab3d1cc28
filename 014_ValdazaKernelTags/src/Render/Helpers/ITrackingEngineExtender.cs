namespace Valdaza.Kernel.Tags.Render.Helpers
{
	using Valdaza.Kernel.Core.CoreElements;
	using Valdaza.Kernel.Core.Render;
    
	/// <summary>
	/// Interface des &eacute;l&eacute;ments offrant les extensibilit&eacute;s locales
	/// </summary>
	public interface ITrackingEngineExtender : IEngineExtender {
        /// <summary>
        /// Callback du moteur principal de rendu pour r&eacute;cup&eacute;rer un r&eacute;sultat de tracking
        /// </summary>
        /// <param name="trackerId"> Identifiant du tracker &agrave; binder &agrave; la valeur</param>
        /// <returns>Retourne une valeur de tracking.</returns>
        TrackingResult TrackingCallBack(string trackerId);
    }
}
