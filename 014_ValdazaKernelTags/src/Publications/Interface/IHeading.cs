 	namespace Valdaza.Kernel.Tags.Publications.Interface
{
	
public interface IHeading : IPubObject {
 

		/// <summary>
		/// Returns the Frame Count of a Heading.
		/// </summary>
		int FrameCount {
			get;
		}

		/// <summary>
		/// Returns the Frame of the index.
		/// </summary>
		IFrame GetFrame(int index);

		/// <summary>
		/// Returns the Frame of the name.
		/// </summary>
		IFrame GetFrame(string frameName);
}
}
