/*
 * Holds the JavaScript handler text for each client-side event of a calendar combo in a lazily
 * created StateBag, keyed by the event name's enum text. This lets the values take part in ASP.NET
 * view state. Every public property reads and writes that bag, and GetClientEventsString joins the
 * set values into one "name=handler" string. The IStateManager members forward to the bag, and the
 * tracking flag is kept separately so a bag created after tracking starts still tracks its
 * changes.
 */
using System.Text;
using System.Web.UI;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	public class CalendarComboClientEvents : IStateManager
	{
        /// <summary>
        /// Caches the joined output of GetClientEventsString. An empty value means "not built yet",
        /// so it is rebuilt on any call while no handler is set.
        /// </summary>
        private string _ClientEvnetsString = string.Empty;

        /// <summary>
        /// Gets or sets the javascript event fired after the CalendarCombo is completely loaded in client side.
        /// </summary>
        [Description("Gets or sets the javascript event fired after the CalendarCombo is completely loaded in client side.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Load
        {
            get
            {
                // A missing key reads as null from the bag, so both unset and cleared events come
                // back as an empty string rather than null.
                string str = (string) ClientEventsMapItems[(CalendarComboClientEventsNames.Load).ToString()];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty; 
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Empty input is stored as null, so GetClientEventsString skips it and the
                    // getter reports an empty string.
                    ClientEventsMapItems[(CalendarComboClientEventsNames.Load).ToString()] = null;
                }
                else
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.Load).ToString()] = value;
                }
            }
        }

        /// <summary>
        /// Follows the same storage pattern as Load, under the DatesChanged key.
        /// </summary>
        [DefaultValue("")]
        [Description("")]
        [NotifyParentProperty(true)]
        public string DatesChanged
        {
            get
            {
                string str = (string)ClientEventsMapItems[(CalendarComboClientEventsNames.DatesChanged).ToString()];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.DatesChanged).ToString()] = null;
                }
                else
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.DatesChanged).ToString()] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the javascript event fired after the none button is clicked in client side. 
        /// </summary>
        [Description("Gets or sets the javascript event fired after the none button is clicked in client side. ")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string NoneButtonClick
        {
            get
            {
                string str = (string)ClientEventsMapItems[(CalendarComboClientEventsNames.NoneButtonClick).ToString()];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;

            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.NoneButtonClick).ToString()] = null;
                }
                else
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.NoneButtonClick).ToString()] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the javascript event fired after the today button is clicked in client side.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("Gets or sets the javascript event fired after the today button is clicked in client side.")]
        [DefaultValue("")]
        public string TodayClick
        {
            get
            {
                string str = (string)ClientEventsMapItems[(CalendarComboClientEventsNames.TodayClick).ToString()];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;

            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.TodayClick).ToString()] = null;
                }
                else
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.TodayClick).ToString()] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the javascript event fired after a value is changed in client side. 
        /// </summary>
        [Description("Gets or sets the javascript event fired after a value is changed in client side. ")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ValueChanged
        {
            get
            {
                string str = (string)ClientEventsMapItems[(CalendarComboClientEventsNames.ValueChanged).ToString()];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;

            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.ValueChanged).ToString()] = null;
                }
                else
                {
                    ClientEventsMapItems[(CalendarComboClientEventsNames.ValueChanged).ToString()] = value;
                }
            }
        }

        /// <summary>
        /// Built once and then returned from the cache while it is non-empty. Handlers assigned
        /// after the first non-empty build do not change the returned text.
        /// </summary>
        internal string GetClientEventsString()
        {
            if (this._ClientEvnetsString.Length == 0)
            {
                StringBuilder sb = new StringBuilder();
                string str = string.Empty;
                // Order follows the bag's own key enumeration, not the order in which properties
                // were declared or set.
                foreach(string name in ClientEventsMapItems.Keys)
                {
                    str = (string)ClientEventsMapItems[name];
                    if (str != null && str.Length > 0)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("; ");
                        }
                        // For example, with Load "init()" and ValueChanged "vc()" set, the result
                        // holds "Load=init()" and "ValueChanged=vc()" joined by "; ".
                        sb.AppendFormat("{0}={1}", name, str);
                    }
                }
                this._ClientEvnetsString = sb.ToString();
            }
            return this._ClientEvnetsString;
        }

		#region" Save and Load ViewState "

		// Fields
        private bool _IsTrackingViewState;
        /// <summary>
        /// Created on first access through ClientEventsMapItems, so it stays null until a property
        /// is read or written or view state is loaded.
        /// </summary>
        private StateBag _ViewState;

        // Properties
        private StateBag ClientEventsMapItems
        {
            get
            {
                if (this._ViewState == null)
                {
                    // Passing false makes the key lookup case-sensitive, which matches the exact
                    // enum names used as keys.
                    this._ViewState = new StateBag(false);
                    // StateBag only saves entries set while it is tracking. A bag created after
                    // TrackViewState therefore starts tracking immediately, or values set later
                    // would not round-trip.
                    if (this._IsTrackingViewState)
                    {
                        ((IStateManager)this._ViewState).TrackViewState();
                    }
                }
                return this._ViewState;
            }
        }
        

        // Methods
        void IStateManager.LoadViewState(object state)
        {
            // Non-null state creates the bag through the property if needed, so loaded values are
            // available even when nothing was set beforehand.
            if (state != null)
            {
                ((IStateManager)this.ClientEventsMapItems).LoadViewState(state);
            }
        }

        object IStateManager.SaveViewState()
        {
            // Returns null when the bag was never created, meaning there is nothing to persist.
            if (this._ViewState == null)
            {
                return null;
            }
            else
            {
                return ((IStateManager)this._ViewState).SaveViewState();
            }
        }
        
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this._IsTrackingViewState;
            }
        }

        /// <summary>
        /// Only an existing bag is told to track now. A bag created later picks up tracking from
        /// the flag in the ClientEventsMapItems getter.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            this._IsTrackingViewState = true;
            if (this._ViewState != null)
            {
                ((IStateManager)this.ClientEventsMapItems).TrackViewState();
            }
        }
        
		#endregion
	}
}
