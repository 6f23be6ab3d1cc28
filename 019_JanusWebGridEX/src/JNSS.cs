using Janus.Web.GridEX.Internal;
using System.Text;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	internal interface JNSS
	{
		JNSI StyleClass
		{
			get;
		}

		JNSI SelectedStyleClass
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

		void SetSelectedStyleClass(JNSI selectedstyleclass);

		void SetStyleClass();

		void SetStyleClass(JNSI styleclass);
	}
}
