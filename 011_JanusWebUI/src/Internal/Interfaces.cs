/*
 * Declares small internal contracts for objects that hand over their web control, return CSS text,
 * give a client script definition together with an identifier, or apply a designer style.
 */
using System.Web.UI.WebControls;

namespace Janus.Web.UI.Internal
{
	/// <summary>
	/// Represents an object that exposes its web control.
	/// </summary>
	internal interface IWebControlOwner
	{
		WebControl Control
		{
			get;
		}
	}

	/// <summary>
	/// Represents an object that supplies a css definition.
	/// </summary>
	internal interface ICssDefinitionProvider
	{
		string GetCssDefinition();
	}

	/// <summary>
	/// Represents an object that applies its designer style.
	/// </summary>
	internal interface IDesignerStyleProvider
	{
		void GetDesignerStyle();
	}

	/// <summary>
	/// Represents an object that supplies a client script definition.
	/// </summary>
	internal interface IScriptObject
	{
		string ObjectID
		{
			get;
		}

		/// <summary>
		/// GetScriptDefinition returns the script as text, and ObjectID is a separate read-only
		/// property.
		/// </summary>
		string GetScriptDefinition();
	}
}

namespace Janus.Web.UI.Internal
{
	// UIPanelManager lists it among its interfaces, and nothing calls a
	// member through it, so it declares none.
	internal interface IPanelContainer
	{
	}
}
