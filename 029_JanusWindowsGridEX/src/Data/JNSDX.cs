/*
 * Wraps a CurrencyManager's list as a BindableList and reroutes ListChanged subscriptions. When
 * the manager's list implements IBindingList, handlers attach to that list directly; otherwise
 * they attach to the manager's own ListChanged event.
 */
using Janus.Data;
using System.Windows.Forms;
using System.ComponentModel;

namespace Janus.Windows.GridEX.Data
{
    internal class JNSDX : BindableList
    {
        /// <summary>
        /// The manager is kept so each add or remove checks its current List, not the list passed
        /// to the base constructor.
        /// </summary>
        private CurrencyManager currencyManager;
        internal JNSDX(CurrencyManager currencyManager)
            : base(currencyManager.List)
        {
            this.currencyManager = currencyManager;
        }
        public override event ListChangedEventHandler ListChanged
        {
            add
            {
                if (this.currencyManager != null
                    && this.currencyManager.List != null
                    && this.currencyManager.List is IBindingList)
                {
                    (this.currencyManager.List as IBindingList).ListChanged += value;
                }
                else
                {
                    this.currencyManager.ListChanged += value;
                }
            }
            remove
            {
                // Uses the same test as add, so a handler is removed from the source it was added
                // to.
                if (this.currencyManager != null
                && this.currencyManager.List != null
                && this.currencyManager.List is IBindingList)
                {
                    (this.currencyManager.List as IBindingList).ListChanged -= value;
                }
                else
                {
                    this.currencyManager.ListChanged -= value;
                }
            }
        }
    }
}
