/*
 * Chooses when combo items load; OnDemand, being zero, is the default.
 */
namespace Janus.Web.GridEX.EditControls
{
    #region ComboBoxLoadingMode
    public enum ComboBoxLoadingMode
    {
        OnDemand = 0,
        OnPageLoad = 1,
    }
    #endregion
}
