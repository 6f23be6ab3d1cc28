namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the gradiend mode used by the background of the <see cref="TimeLine"/> control.
	/// </summary>
	public enum BackgroundGradientMode
	{
		/// <summary>
		/// The background of the  <see cref="TimeLine"/> is empty. 
		/// </summary>
		Empty,
		/// <summary>
		/// The background of the  <see cref="TimeLine"/> is solid.
		/// </summary>
		Solid,
		/// <summary>
		/// The background of the <see cref="TimeLine"/> is a vertical gradient. 
		/// </summary>
		Vertical,
		/// <summary>
		/// The background of the <see cref="TimeLine"/> is an horizontal gradient. 
		/// </summary>
		Horizontal,
		/// <summary>
		/// The background of the <see cref="TimeLine"/> is a diagonal gradient. 
		/// </summary>
		Diagonal,
		/// <summary>
		/// The background of the <see cref="TimeLine"/> is a backward diagonal gradient. 
		/// </summary>
		DiagonalBackwards
	}
}
