/*
 * Declares an internal interface whose only member returns a JNSAV value.
 */
namespace Janus.Web.GridEX.EditControls.Internal
{
	internal interface IJanusUITypeEditor
	{
		JNSAV GetTrialLicense();
	}
}
