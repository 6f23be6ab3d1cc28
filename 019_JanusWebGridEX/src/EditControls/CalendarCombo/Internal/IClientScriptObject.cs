/*
 * Contract for objects exposing an ID and a script definition string.
 */
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls.CalendarCombo.Internal
{
	internal interface IClientScriptObject
	{
		string ObjectID { get; }

		string GetScriptDefinition();
	}
}
