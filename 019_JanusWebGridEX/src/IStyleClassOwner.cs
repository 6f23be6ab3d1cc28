/*
 * Interface for an object holding a normal and a selected InternalStyleBase style class. Its
 * members set or regenerate these classes, append their style sheet definitions to a
 * StringBuilder, and write design-time style attributes to an HtmlTextWriter. It also declares
 * begin, apply and end members for format conditions that take a GridEXFormatStyle and a merge
 * flag.
 */
using Janus.Web.GridEX.Internal;
using System.Text;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	internal interface IStyleClassOwner
	{
		InternalStyleBase StyleClass
		{
			get;
		}

		InternalStyleBase SelectedStyleClass
		{
			get;
		}

		bool ConditionalFormatting
		{
			get;
		}

		bool IsRegistered
		{
			get;
		}

		void AddDesignChildStyleAttributes(HtmlTextWriter output);

		void AddDesignStyleAttributes(HtmlTextWriter output);

		void ApplyDesignStyleSheet();

		void ApplyFormatCondition(GridEXFormatStyle style, bool allowMerge);

		void BeginFormatCondition();

		void EndFormatCondition();

		void RegenerateStyleClass();

		void RegisterSelectedStyleSheetDefinition(StringBuilder styledefinition);

		void RegisterStyleSheetDefinition(StringBuilder styledefinition);

		void SetSelectedStyleClass(InternalStyleBase selectedstyleclass);

		void SetStyleClass();

		void SetStyleClass(InternalStyleBase styleclass);
	}
}
