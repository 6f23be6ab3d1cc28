 	namespace Valdaza.Kernel.Tags.Publications.Interface
{
	
public interface IPaper : IPubObject {
 

		/// <summary>
		/// Returns the HeadingCount of a Paper.
		/// </summary>
		int HeadingCount {
			get;
		}

		/// <summary>
		/// Returns the CurrentHeading of a Paper.
		/// </summary>
		string CurrentHeading {
			get;
		}

		/// <summary>
		/// Gets the Heading at the specified index.
		/// </summary>
		IHeading GetHeading(int index);

		/// <summary>
		/// Gets the Heading with the specified name.
		/// </summary>
		IHeading GetHeading(string headingName);
}
}
