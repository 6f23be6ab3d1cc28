// The grid's customized built-in texts as markup persists them: GridEX.StoredBuiltInTexts fills it through
// GridEXBuiltInTextList.SaveCustomizedText.
using System.Collections;

namespace Janus.Web.GridEX
{
	public class GridEXStoredBuiltInTextCollection : CollectionBase
	{
		public GridEXStoredBuiltInText this[int index]
		{
			get { return (GridEXStoredBuiltInText)List[index]; }
		}

		public int Add(GridEXStoredBuiltInText text)
		{
			return List.Add(text);
		}
	}
}
