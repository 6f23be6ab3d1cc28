/*
 * Internal contract for an object that can supply an ITrialLicense.
 */
namespace Janus.Web.GridEX.EditControls.Internal
{
    internal interface ITrialLicenseProvider
    {
        ITrialLicense GetTrialLicense();
    }
}
