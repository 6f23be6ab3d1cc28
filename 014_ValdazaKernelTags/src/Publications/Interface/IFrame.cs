namespace Valdaza.Kernel.Tags.Publications.Interface
{
	/// <summary>
	/// A frame of a heading (ValdazaFrame, ValdazaFrameObject, valdaza_frame).
	/// </summary>
	public interface IFrame : IPubObject
	{
	}
}
