/*
 * Presents a CurrencyManager as a BindableList built over the manager's list. ListChanged
 * subscriptions go to that list when it implements IBindingList, and to the CurrencyManager's own
 * ListChanged event otherwise.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
    internal class CurrencyManagerBindableList : BindableList
    {
        private CurrencyManager currencyManager;

        internal CurrencyManagerBindableList(CurrencyManager currencyManager) : base(currencyManager.List)
        {
            this.currencyManager = currencyManager;
        }

        public override event ListChangedEventHandler ListChanged
        {
            add
            {
                // The list is checked again on every add and remove, so a handler is attached to
                // and later detached from the same source only while the list's type stays the
                // same between the two calls.
                if (this.currencyManager != null && this.currencyManager.List != null && this.currencyManager.List is IBindingList)
                {
                    ((IBindingList)this.currencyManager.List).ListChanged += value;
                }
                else
                {
                    this.currencyManager.ListChanged += value;
                }
            }
            remove
            {
                if (this.currencyManager != null && this.currencyManager.List != null && this.currencyManager.List is IBindingList)
                {
                    ((IBindingList)this.currencyManager.List).ListChanged -= value;
                }
                else
                {
                    this.currencyManager.ListChanged -= value;
                }
            }
        }
    }
}
