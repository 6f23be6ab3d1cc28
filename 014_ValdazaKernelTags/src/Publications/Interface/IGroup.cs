 	namespace Valdaza.Kernel.Tags.Publications.Interface
{
	
public interface IGroup : IPubObject {
 

		/// <summary>
		/// Returns the Default Paper of the Group.
		/// </summary>
		string DefaultPaper {
			get;
		}

		/// <summary>
		/// Returns the Count of Papers of the Group.
		/// </summary>
		int PaperCount {
			get;
		}

		/// <summary>
		/// Gets the paper.
		/// </summary>
		IPaper GetPaper(int index);

		/// <summary>
		/// Gets the paper.
		/// </summary>
		IPaper GetPaper(string paperName);
}
}
