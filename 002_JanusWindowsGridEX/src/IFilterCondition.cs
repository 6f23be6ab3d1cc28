/*
 * Exposes a read-only GridEXFilterCondition from any implementing type.
 */
namespace Janus.Windows.GridEX
{
	public interface IFilterCondition
    {
        #region Properties

        GridEXFilterCondition FilterCondition { get; }

        #endregion
    }
}
