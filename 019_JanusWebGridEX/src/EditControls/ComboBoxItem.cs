namespace Janus.Web.GridEX.EditControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Janus.Windows.Common.Layouts;
    using Janus.Web.GridEX;
    using Janus.Web.GridEX.Internal;
    using Janus.Web.GridEX.Design;
    using Janus.Web.GridEX.EditControls.Design;
    using System.Web.UI;
    using System.Web.UI.WebControls;

        public class ComboBoxItem : System.Web.UI.IStateManager
    {
		/// <summary>
		/// Serves as the item's position only while it has no owner collection.
		/// </summary>
		internal int index = -1;
		/// <summary>
		/// Source for Text and Value when their keys are absent; after a load it may be the row's
		/// string form instead of the row.
		/// </summary>
		private object dataRow = null;
		internal bool force = false;
		/// <summary>
		/// jsType and jsUseValue are written only by the UseType and UseValue setters and read only
		/// by SetComplexType; the getters never return them.
		/// </summary>
		internal string jsType = null;
		internal string jsUseValue = null;
		// Fields
		private GridEXFormatStyle formatStyle = null;
		private StateBag _ViewState;
		/// <summary>
		/// Once set, a state bag or format style created later starts tracking as soon as it is
		/// made.
		/// </summary>
		private bool _IsTrackedState;
		private ComboBoxItemTemplate itemTemplate = null;
		private ComboBoxItemCollection _Owner;

		// Methods
		public ComboBoxItem()
		{
		}

		public ComboBoxItem(string text) : this(text, null)
		{
		}

		public ComboBoxItem(object value):this(value, false)
		{
		}

		/// <summary>
		/// The value becomes the data row and the text is set to null, so Text and Value both come
		/// from the row.
		/// </summary>
		internal ComboBoxItem(object value, bool force) : this(null, value)
		{
			this.force = force;
		}

		/// <summary>
		/// Text goes through its setter, which creates the state bag; empty text stores nothing, so
		/// Text falls back to the row.
		/// </summary>
		public ComboBoxItem(string text, object value)
		{
			this.Text = text;
			this.dataRow = value;
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Description("Gets the EditControlsFormatStyle object used to draw this item."), DefaultValue((string) null)]
		public GridEXFormatStyle FormatStyle
		{
			// Created on first read, so this never returns null; IsFormatStyleEmpty checks the
			// field so it does not create one.
			get
			{
				if (this.formatStyle == null)
				{
					this.formatStyle = new GridEXFormatStyle();
					if (this._IsTrackedState)
					{
						((IStateManager) this.formatStyle).TrackViewState();
					}
				}
				return this.formatStyle;
			}
		}

		internal bool IsFormatStyleEmpty()
		{
			if (this.formatStyle == null)
			{
				return true;
			}
			return this.formatStyle.IsEmpty;
		}

		/// <summary>
		/// Returns a new style: a copy of this item's style merged with the owning combo's
		/// ControlStyle, so the item needs an owner combo here.
		/// </summary>
		internal GridEXFormatStyle GetFinalStyle()
		{
			GridEXFormatStyle style = new GridEXFormatStyle(this.FormatStyle);
			style.MergeWith(this._GetParentControl().ControlStyle);
			return style;
		}

		[Editor(typeof (GridEXImageUrlEditor), typeof (UITypeEditor)), Description("Gets or sets the url image associated with the value in this ComboBoxItem."), DefaultValue("")]
		public string Image
		{
			get
			{
				string text = (string) this.GetViewState()["@Image"];
				if (text != null)
				{
					return text;
				}
				return string.Empty;
			}
			set
			{
				// Null or empty removes the key, so the getter returns an empty string and nothing
				// is saved.
				if ((value == null) || (value.Length == 0))
				{
					this.GetViewState()["@Image"] = null;
				}
				else
				{
					this.GetViewState()["@Image"] = value;
				}
			}
		}

		[Description("Gets or sets the indent level of the item."), DefaultValue(0)]
		public int IndentLevel
		{
			get
			{
				object indentLevel = this.GetViewState()["@IndentLevel"];
				if (indentLevel != null)
				{
					return (int) indentLevel;
				}
				return 0;
			}
			set
			{
				// Zero removes the key, matching the getter's default of 0.
				if (value == 0)
				{
					this.GetViewState()["@IndentLevel"] = null;
				}
				else
				{
					this.GetViewState()["@IndentLevel"] = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ComboBoxItemTemplate ItemTemplate
		{
			get
			{
				return this.itemTemplate;
			}
		}

		[Description("Gets or sets the text associated with a value in this ComboBoxItem."), DefaultValue("")]
		public string Text
		{
			// Order: a stored "@Text"; else, with a row and a non-empty DisplayMember, that
			// member's value as a string, cached; any failure there, including a null member
			// value, gives an empty string uncached; a row without a display member gives its
			// string form; no row gives an empty string. Example: DisplayMember "Name" on a row
			// whose Name is "Red" gives "Red".
			get
			{
				string singleText = (string) this.GetViewState()["@Text"];
				if (singleText != null)
				{
					return singleText;
				}
				if (this.dataRow != null)
				{
					if ((this._GetParentControl()!=null) && (this._GetParentControl().DisplayMember.Length > 0))
					{
						try
						{
							object valueDisplayMember = DataBinder.GetPropertyValue(this.dataRow, this._GetParentControl().DisplayMember);
							if (valueDisplayMember is string)
							{
								singleText = (string) valueDisplayMember;
							}
							else
							{
								singleText = valueDisplayMember.ToString();
							}
							// Caching lets later reads, and a saved state without the row, keep
							// the text.
							this.GetViewState()["@Text"] = singleText;
							return singleText;
						}
						catch
						{
							return string.Empty;
						}
					}
					else
					{
						return ("" + this.dataRow);
					}
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if ((value == null) || (value.Length == 0))
				{
					this.GetViewState()["@Text"] = null;
				}
				else
				{
					this.GetViewState()["@Text"] = value;
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataRow
		{
			get
			{
				return this.dataRow;
			}
		}

		[Description("Gets or sets the value associated to this ComboBoxItem."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), TypeConverter(typeof(StringConverter)), Editor(typeof (ObjectTypeEditor), typeof (UITypeEditor)), DefaultValue((string) null)]
		public object Value
		{
			// Order: a stored "@Value"; else the ValueMember of the row, cached; else, when there
			// is no member or reading it fails, the row itself. Because a stored null counts as
			// absent, setting null makes Value fall back to the row.
			get
			{
				object valueObject = this.GetViewState()["@Value"];
				if (valueObject != null)
				{
					return valueObject;
				}
				if ((this.dataRow != null) && (this._GetParentControl() != null)&&(this._GetParentControl().ValueMember.Length > 0))
				{
					try
					{
						valueObject = DataBinder.GetPropertyValue(this.dataRow, this._GetParentControl().ValueMember);
						this.GetViewState()["@Value"] = valueObject;
						return valueObject;
					}
					catch
					{
					}
				}
				return this.dataRow;
			}
			set
			{
					this.GetViewState()["@Value"] = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue((string)null)]
		public string UseValue
		{
			get
			{
				// Null whenever JNSBQ.IsNull reports Value as null; otherwise the string form of
				// Value from PropertyValue.ConvertObjectToString.
				if (JNSBQ.IsNull(this.Value))
				{
					return null;
				}
				return PropertyValue.ConvertObjectToString(this.Value);
			}
			set
			{
				this.jsUseValue = value;
			}
		}

		[Browsable(false), DefaultValue((string) null), EditorBrowsable(EditorBrowsableState.Never)]
		public string UseType
		{
			get
			{
				if (JNSBQ.IsNull(this.Value))
				{
					return null;
				}
				// The full name of Value's runtime type, which SetComplexType can later resolve
				// with Type.GetType.
				return this.Value.GetType().FullName;
			}
			set
			{
				this.jsType = value;
			}
		}

		internal ComboBoxItemCollection Owner
		{
			get
			{
				return this._Owner;
			}
		}
		/// <summary>
		/// Each call that finds an owner combo with an item template creates a new template
		/// instance, fills it, binds it unless the combo is ViewOnly, and adds it to the combo's
		/// Controls.
		/// </summary>
		internal void _SetOwner(ComboBoxItemCollection item)
		{
			this._Owner = item;
			if ((this._Owner != null) && (this._Owner._OwnerCombo != null) && (this._Owner._OwnerCombo.ItemTemplate != null))
			{
				this.itemTemplate = new ComboBoxItemTemplate(this);
				this._Owner._OwnerCombo.ItemTemplate.InstantiateIn(this.itemTemplate);
				if (!this._Owner._OwnerCombo.ViewOnly)
				{
					this.itemTemplate.DataBind();
				}
				this._Owner._OwnerCombo.Controls.Add(this.itemTemplate);
			}
		}

		// The position of the item in its combo's items.
		internal int Index
		{
			get { return this._Owner == null ? this.index : this._Owner.IndexOf(this); }
		}

		// Parents the item's template in its combo once the combo has an item template.
		internal void EnsureParented()
		{
			if (this.itemTemplate == null && this._Owner != null && this._Owner._OwnerCombo != null && this._Owner._OwnerCombo.ItemTemplate != null)
				this._SetOwner(this._Owner);
		}

		private ComboBox _GetParentControl()
		{
			return (this._Owner == null) ? null : this._Owner._OwnerCombo;
		}

		/// <summary>
		/// Returns IndentLevel itself when non-zero, else the combo's IndentWidth, so an owner
		/// combo is needed when the level is 0. Example: level 0 with IndentWidth 16 gives 16;
		/// level 3 gives 3.
		/// </summary>
		internal int GetIndentWidth()
		{
			int indent = this.IndentLevel;
			if (indent == 0)
			{
				return this._GetParentControl().IndentWidth;
			}
			return indent;
		}

		/// <summary>
		/// Does nothing unless UseValue was set; converts that string to the type named through
		/// UseType, or to object when none was given, and stores the result as Value.
		/// </summary>
		internal void SetComplexType()
		{
			if (this.jsUseValue != null)
			{
				if (this.jsType != null)
				{
					this.Value = PropertyValue.ConvertValue(this.jsUseValue, Type.GetType(this.jsType));
				}
				else
				{
					this.Value = PropertyValue.ConvertValue(this.jsUseValue, typeof (object));
				}
			}
		}

		/// <summary>
		/// The bag is created on first use, and starts tracking at once if tracking has already
		/// begun.
		/// </summary>
		private StateBag GetViewState()
		{
			if (this._ViewState == null)
			{
				this._ViewState = new StateBag();
				if (this._IsTrackedState)
				{
					((IStateManager) this._ViewState).TrackViewState();
				}
			}
			return this._ViewState;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set first so that the bag created here, and any format style made later,
			// also track.
			this._IsTrackedState = true;
			((IStateManager) this.GetViewState()).TrackViewState();
		}
		object IStateManager.SaveViewState()
		{
			// A bound item keeps the text and value its combo's members read from its data row, so that the
			// row itself (a DataRowView cannot be serialized) is saved only when no value member reads it,
			// and then as its text when it cannot be serialized.
			if (this.dataRow != null)
			{
				// Reading the getters writes "@Text" and "@Value" into the bag before it is saved.
				string text = this.Text;
				object value = this.Value;
			}
			// An item made by binding says so, so that the combo's next binding replaces it.
			if (this.force)
			{
				this.GetViewState()["@Bound"] = true;
			}
			 Triplet triplet1 = new Triplet();
 			triplet1.First = (this._ViewState == null) ? null : ((IStateManager) this._ViewState).SaveViewState();
			triplet1.Second = (this.formatStyle == null) ? null : ((IStateManager) this.formatStyle).SaveViewState();
			// The row is kept only when no value was stored; a serializable row is saved as is,
			// and any other row is saved as its invariant-culture string.
			triplet1.Third = ((this._ViewState["@Value"] == null) && (this.dataRow != null))
				? (this.dataRow.GetType().IsSerializable ? this.dataRow : (object)Convert.ToString(this.dataRow, System.Globalization.CultureInfo.InvariantCulture))
				: null;
			// Returning null when all three parts are empty lets the caller keep nothing for this
			// item.
			if (((triplet1.First == null) && (triplet1.Second == null)) && (triplet1.Third == null))
			{
				return null;
			}
			return triplet1;
		}
		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
			{
				Triplet savedState = (Triplet) state;
				if (savedState.First != null)
				{
					((IStateManager) this.GetViewState()).LoadViewState(savedState.First);
					if (this.GetViewState()["@Bound"] != null)
					{
						this.force = true;
					}
				}
				if (savedState.Second != null)
				{
					((IStateManager) this.FormatStyle).LoadViewState(savedState.Second);
				}
				if (savedState.Third != null)
				{
					this.dataRow = savedState.Third;
				}
			}
		}
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._IsTrackedState;
			}
		}
		/// <summary>
		/// Clears stored text, value, image and indent but keeps the row and the format style, so
		/// Text and Value are read from the row again.
		/// </summary>
		internal void RemoveViewState()
		{
			if (this._ViewState != null)
				this._ViewState.Clear();
		}
	}
}
