/*
 * Turns one grid style slot, named by a StyleType and usually backed by a GridEXFormatStyle, into
 * CSS class names and rules for the rendered grid. RegisterStyleSheetDefinition builds a class
 * name for the slot from the format style's UniqueID or ClientID plus a per-type suffix, stores it
 * in styleClassName, and appends rules scoped under .GridEXCnt1 to a shared StringBuilder.
 * ClassName later reads that stored name, wrapping it in a scheme selector when a style sheet is
 * on, so registration has to run before the name is read. Row, RowCondition and CustomCell slots
 * hand their work to their IStyleClassOwner, and Row slots also walk the children that
 * GridClass.GetStyleChildrenList returns, so GridClass must be set first. The design-time methods
 * use the same dispatch on StyleType but write attributes to an HtmlTextWriter instead of CSS
 * text.
 */
using System;
using System.Text;
using Janus.Web.GridEX;
using System.Web.UI;
using System.Drawing;

namespace Janus.Web.GridEX.Internal
{
	internal partial class InternalStyleBase
	{
		/// <summary>
		/// Class name for this slot, written directly by RegisterStyleSheetDefinition for the types
		/// it names or through the ClassName setter; ClassName returns it bare or inside a scheme
		/// selector, and it is empty until one of them runs.
		/// </summary>
		protected string styleClassName = string.Empty;
		/// <summary>
		/// Second class name; in the code shown only the GroupRowDefault path of
		/// RegisterStyleSheetDefinition fills it, for the rule built from the adjusted copy of the
		/// group style.
		/// </summary>
		protected string childclassName = string.Empty;
		/// <summary>
		/// Backing value for StyleSetString; no other member here reads or writes it.
		/// </summary>
		protected string _csssetstring = string.Empty;
		protected StyleType styletype;
		/// <summary>
		/// Row or cell this slot styles. The Row, RowCondition and CustomCell paths delegate to it,
		/// and ClassName tests whether it is a GridEXRow to pick a scheme element.
		/// </summary>
		protected IStyleClassOwner owner;
		/// <summary>
		/// Table control that supplies Control, Table, TableStyle, SelectedRowStyle and the child
		/// style list; most paths that delegate or build child rules dereference it without a null
		/// check.
		/// </summary>
		protected GridEXTableControl gridclass;
		/// <summary>
		/// Set by the constructors, exposed by Parent and cleared by Dispose; no other member here
		/// reads it.
		/// </summary>
		protected InternalStyleBase parent;
		/// <summary>
		/// Source of every generated rule; the StyleSheet property reads and writes this same
		/// field, and Dispose disposes it.
		/// </summary>
		protected GridEXFormatStyle formatStyle;
		/// <summary>
		/// Once set, RegisterSelectedStyleSheetDefinition stops forwarding to the owner, so each
		/// instance forwards at most once.
		/// </summary>
		protected bool previeRowBackColorSet;
		/// <summary>
		/// Exposed as IsRegistered; the registration paths here check the owner's IsRegistered
		/// flag, not this one.
		/// </summary>
		protected bool cssFormatted;

		public InternalStyleBase()
		{
		}

		/// <summary>
		/// Leaves styletype at its default enum value; only formatStyle is set.
		/// </summary>
		public InternalStyleBase(GridEXFormatStyle formatstyle): this()
		{
			this.formatStyle = formatstyle;
		}

		public InternalStyleBase(StyleType styletype): this()
		{
			this.styletype = styletype;
		}

		/// <summary>
		/// Runs the StyleType constructor first, then attaches the format style.
		/// </summary>
		public InternalStyleBase(StyleType styletype, GridEXFormatStyle formatStyle): this(styletype)
		{
			this.formatStyle = formatStyle;
		}

		public InternalStyleBase(StyleType styletype, InternalStyleBase parent): this(styletype)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Chains through the StyleType-and-parent constructor, so styletype and parent are set
		/// before owner.
		/// </summary>
		public InternalStyleBase(IStyleClassOwner owner, StyleType styletype, InternalStyleBase parent): this(styletype, parent)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Chains through the owner constructor, so owner, styletype and parent are all set before
		/// formatStyle is assigned last.
		/// </summary>
		public InternalStyleBase(IStyleClassOwner owner, GridEXFormatStyle formatStyle, StyleType styletype, InternalStyleBase parent): this(owner, styletype, parent)
		{
			this.formatStyle = formatStyle;
		}

		/// <summary>
		/// Disposes the format style held by this slot and drops the other references. StyleSheet
		/// is null afterwards, and most typed paths of RegisterStyleSheetDefinition and
		/// AddDesignStyleAttributes read StyleSheet members without a check, so those calls belong
		/// before Dispose.
		/// </summary>
		internal void Dispose()
		{
			if (this.formatStyle != null)
			{
				this.formatStyle.Dispose();
			}

			this.formatStyle = null;
			this.parent = null;
			this.owner = null;
		}

		/// <summary>
		/// True only when a format style is attached and marks itself as a CSS class; with no
		/// format style the answer is false.
		/// </summary>
		internal virtual bool IsCustomClass
		{
			get
			{
				if (this.formatStyle != null && this.formatStyle.IsCssClass)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Builds the selector or class name used for this slot. With StyleSheetOn or
		/// DesignStyleSheetOn set, each default type maps to a scheme element. In design mode the
		/// result is only the SchemeItems entry; otherwise it is the scheme class with
		/// styleClassName as a descendant. For example, if GetClassName returns A and
		/// styleClassName holds B, the result is ".A .B". Types that match no branch fall through
		/// to the fallback at the end.
		/// </summary>
		public virtual string ClassName
		{
			get
			{
				// A null StyleSheet skips every branch below and returns styleClassName unchanged.
				if (this.StyleSheet != null)
				{
					if (this.StyleSheet.StyleSheetOn || this.StyleSheet.DesignStyleSheetOn)
					{
						if (this.StyleType == StyleType.AlternateRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.AlternateRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.AlternateRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.AlternatePreviewRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.AlternateRowPreview]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.AlternateRowPreview), this.styleClassName);
						}
						else if (this.StyleType == StyleType.FilterDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.FilterRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.FilterRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.GroupFooterRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.GroupFooterRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.GroupFooterRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.GroupRowDefault)
						{
							// The group header element depends on the visual style: Outlook2003
							// uses its own scheme entry, and every other value uses the plain
							// GroupHeaderRow entry.
							if (this.StyleSheet.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							{
								if (this.StyleSheet.DesignStyleSheetOn)
								{
									return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.GroupHeaderRowOutlook2003]);
								}

								return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.GroupHeaderRowOutlook2003), this.styleClassName);
							}
							else
							{
								if (this.StyleSheet.DesignStyleSheetOn)
								{
									return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.GroupHeaderRow]);
								}

								return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.GroupHeaderRow), this.styleClassName);
							}
						}
						else if (this.StyleType == StyleType.NewRecordDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.NewRecord]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.NewRecord), this.styleClassName);
						}
						else if (this.StyleType == StyleType.PreviewRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.RowPreview]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.RowPreview), this.styleClassName);
						}
						else if (this.StyleType == StyleType.RowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.Row]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.Row), this.styleClassName);
						}
						else if (this.StyleType == StyleType.RowHot)
						{
							// Hot and pressed rows get a name only in design mode; at run time
							// these two return an empty string, not styleClassName.
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.RowHot], this.styleClassName).Trim();
							}

							return string.Empty;
						}
						else if (this.StyleType == StyleType.RowPressed)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.RowPressed], this.styleClassName).Trim();
							}

							return string.Empty;
						}
						else if (this.StyleType == StyleType.SelectedRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.SelectedRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.SelectedRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.SelectedGroupRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.SelectedGroupRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.SelectedGroupRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.TotalRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0}", this.StyleSheet.SchemeItems[GridEXSchemeItem.TotalRow]);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.TotalRow), this.styleClassName);
						}
						else if (this.StyleType == StyleType.Row || this.StyleType == StyleType.RowCondition)
						{
							if (this.owner is GridEXRow)
							{
								GridEXRow r = (GridEXRow) this.owner;

								if (r.RowType == RowType.GroupHeader)
								{
									if (this.StyleSheet.DesignStyleSheetOn)
									{
										return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.GroupHeaderRow], this.styleClassName);
									}

									return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.GroupHeaderRow), this.styleClassName);
								}
								else if (r.RowType == RowType.GroupFooter)
								{
									if (this.StyleSheet.DesignStyleSheetOn)
									{
										return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.GroupFooterRow], this.styleClassName);
									}

									return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.GroupFooterRow), this.styleClassName);
								}
								else if (r.RowType == RowType.FilterRow)
								{
									if (this.StyleSheet.DesignStyleSheetOn)
									{
										return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.FilterRow], this.styleClassName);
									}

									return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.FilterRow), this.styleClassName);
								}
								else if (r.RowType == RowType.NewRecord)
								{
									if (this.StyleSheet.DesignStyleSheetOn)
									{
										return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.NewRecord], this.styleClassName);
									}

									return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.NewRecord), this.styleClassName);
								}
								else if (r.RowType == RowType.TotalRow)
								{
									if (this.StyleSheet.DesignStyleSheetOn)
									{
										return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.TotalRow], this.styleClassName);
									}

									return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.TotalRow), this.styleClassName);
								}
								else if (r.RowType == RowType.Record)
								{
									if (r.AlternateRow)
									{
										if (this.StyleSheet.DesignStyleSheetOn)
										{
											return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.AlternateRow], this.styleClassName);
										}

										return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.AlternateRow), this.styleClassName);
									}
									else
									{
										if (this.StyleSheet.DesignStyleSheetOn)
										{
											return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.Row], this.styleClassName);
										}

										return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.Row), this.styleClassName);
									}
								}
							}
						}
						else if (this.StyleType == StyleType.SelectedRow && this.owner is GridEXRow)
						{
							GridEXRow r = (GridEXRow) this.owner;

							if (r.RowType == RowType.Record)
							{
								if (this.StyleSheet.DesignStyleSheetOn)
								{
									return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.SelectedRow], this.styleClassName);
								}

								return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.SelectedRow), this.styleClassName);
							}
						}
						else if (this.StyleType == StyleType.SelectedPreviewRowDefault)
						{
							if (this.StyleSheet.DesignStyleSheetOn)
							{
								return string.Format(".{0} .{1}", this.StyleSheet.SchemeItems[GridEXSchemeItem.SelectedRow], this.styleClassName);
							}

							return string.Format(".{0} .{1}", this.StyleSheet.Scheme.GetClassName(GridEXSchemeElement.SelectedRow), this.styleClassName);
						}
					}
				}

				// A slot with no format style falls back to the generated name here.
				if (this.StyleSheet != null && this.StyleSheet.IsCssClass)
				{
					// When the format style names an external CSS class, that class replaces the
					// generated name, including for types above that found no branch.
					return this.StyleSheet.CssClass;
				}

				// Reached when no style sheet is on, when StyleSheet is null, or when a type
				// matched nothing above.
				return this.styleClassName;
			}
			set
			{
				// Stored after passing through CssClassNameHelper.NormalizeClassName;
				// RegisterStyleSheetDefinition later overwrites the field for the types it names,
				// bypassing this normalization.
				this.styleClassName = CssClassNameHelper.NormalizeClassName(value, false);
			}
		}

		/// <summary>
		/// Raw stored name without the scheme prefix that ClassName may add.
		/// </summary>
		public string StyleClassName
		{
			get
			{
				return this.styleClassName;
			}
		}

		public virtual string ChildClassName
		{
			get
			{
				return this.childclassName;
			}
			set
			{
				// Normalized the same way as the ClassName setter.
				this.childclassName = CssClassNameHelper.NormalizeClassName(value, false);
			}
		}

		public string StyleSetString
		{
			get
			{
				return this._csssetstring;
			}
			set
			{
				this._csssetstring = value;
			}
		}

		/// <summary>
		/// Same object as formatStyle; assigning a new one does not dispose the old one.
		/// </summary>
		public GridEXFormatStyle StyleSheet
		{
			get
			{
				return this.formatStyle;
			}
			set
			{
				this.formatStyle = value;
			}
		}

		/// <summary>
		/// Returns null while no table control is attached.
		/// </summary>
		public GridEX Control
		{
			get
			{
				if (gridclass == null)
				{
					return null;
				}

				return gridclass.Control;
			}
		}

		/// <summary>
		/// Goes through Control without a null check, so it needs gridclass to be set.
		/// </summary>
		protected GridEXScheme resUtils
		{
			get
			{
				return this.Control.Utilities;
			}
		}

		public IStyleClassOwner Owner
		{
			get
			{
				return owner;
			}
		}

		/// <summary>
		/// The base slot has no owner parent; the member is virtual so other classes can supply
		/// one.
		/// </summary>
		public virtual object OwnerParent
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Dereferences gridclass directly, so reading this before GridClass is set throws.
		/// </summary>
		public GridEXTable Table
		{
			get
			{
				return gridclass.ParentTable;
			}
		}

		public InternalStyleBase Parent
		{
			get
			{
				return this.parent;
			}
		}

		public GridEXTableControl GridClass
		{
			get
			{
				return gridclass;
			}
			set
			{
				gridclass = value;
			}
		}

		public StyleType StyleType
		{
			get
			{
				return styletype;
			}
			set
			{
				styletype = value;
			}
		}

		/// <summary>
		/// Plain flag; setting it here does not register or unregister any CSS.
		/// </summary>
		public bool IsRegistered
		{
			get
			{
				return cssFormatted;
			}
			set
			{
				cssFormatted = value;
			}
		}

		/// <summary>
		/// Asks a row or cell owner to reset its own class; a null owner or any other owner type is
		/// ignored.
		/// </summary>
		public virtual void ClearStyleClass()
		{
			if (owner != null)
			{
				if (owner is GridEXRow)
				{
					((GridEXRow) owner).ResetStyleClass();
				}
				else if (owner is GridEXCell)
				{
					((GridEXCell) owner).ResetStyleClass();
				}
			}
		}

		/// <summary>
		/// On the first call, Row, RowCondition, SelectedLinkCell and CustomCell slots forward the
		/// builder to their owner. The selectedclass argument is not passed on.
		/// </summary>
		public virtual void RegisterSelectedStyleSheetDefinition(InternalStyleBase selectedclass, StringBuilder styledefinition)
		{
			if (this.previeRowBackColorSet == false)
			{
				switch (this.styletype)
				{
					case StyleType.RowCondition:
					case StyleType.Row:

						if (this.owner != null)
						{
							this.owner.RegisterSelectedStyleSheetDefinition(styledefinition);
						}

						break;


					case StyleType.SelectedLinkCell:
					case StyleType.CustomCell:

						if (this.owner != null)
						{
							this.owner.RegisterSelectedStyleSheetDefinition(styledefinition);
						}

						break;
				}
			}

			// Set whether or not anything was forwarded, so a second call does nothing even if the
			// first call's type had no case.
			this.previeRowBackColorSet = true;
		}

		/// <summary>
		/// Design-time counterpart of registration: a Row slot applies its owner's design sheet and
		/// then recurses into its child styles, a CustomCell slot applies only its owner's sheet,
		/// and every other type does nothing.
		/// </summary>
		public virtual void ApplyDesignStyleSheet()
		{
			StyleType t = this.styletype;

			switch (t)
			{
				case StyleType.Row:
					// Children are visited only when an owner exists, and GridClass must be set to
					// list them.
					if (this.owner != null)
					{
						this.owner.ApplyDesignStyleSheet();

						foreach (InternalStyleBase child in this.GridClass.GetStyleChildrenList(this))
						{
							child.ApplyDesignStyleSheet();
						}
					}

					break;
				case StyleType.CustomCell:
					if (this.owner != null)
					{
						this.owner.ApplyDesignStyleSheet();
					}

					break;
			}
		}

		/// <summary>
		/// Empty in the base slot; derived slots may add extra design attributes here.
		/// </summary>
		public virtual void AddDesignExtraStyleAttributes(HtmlTextWriter output)
		{
		}

		/// <summary>
		/// Writes design-time attributes for this slot to the writer. Default row types take their
		/// colours from the scheme element that matches their type and then render the format
		/// style. CustomCell delegates to its owner, RowCondition renders its own format style, and
		/// Row renders its owner and then each child.
		/// </summary>
		public virtual void AddDesignStyleAttributes(HtmlTextWriter output)
		{
			GridEXSchemeElement element;

			switch (this.styletype)
			{
				case StyleType.RowDefault:
				case StyleType.AlternateRowDefault:
				case StyleType.AlternatePreviewRowDefault:
				case StyleType.PreviewRowDefault:
				case StyleType.TotalRowDefault:
				case StyleType.GroupRowDefault:
				case StyleType.NewRecordDefault:
				case StyleType.FilterDefault:
				case StyleType.GroupFooterRowDefault:


					// The default types read StyleSheet without a null check, so they need a
					// format style attached.
					if (this.StyleSheet.DesignStyleSheetOn)
					{
						switch (this.styletype)
						{
							case StyleType.AlternateRowDefault:
								element = GridEXSchemeElement.AlternateRow;
								break;
							case StyleType.AlternatePreviewRowDefault:
								element = GridEXSchemeElement.AlternateRowPreview;
								break;
							case StyleType.GroupRowDefault:
								element = GridEXSchemeElement.GroupHeaderRow;
								break;
							case StyleType.PreviewRowDefault:
								element = GridEXSchemeElement.RowPreview;
								break;
							case StyleType.TotalRowDefault:
								element = GridEXSchemeElement.TotalRow;
								break;
							case StyleType.GroupFooterRowDefault:
								element = GridEXSchemeElement.GroupFooterRow;
								break;
							case StyleType.NewRecordDefault:
								element = GridEXSchemeElement.NewRecord;
								break;
							case StyleType.FilterDefault:
								element = GridEXSchemeElement.FilterRow;
								break;
							case StyleType.RowDefault:
							// Only RowDefault reaches this arm from the outer case list; the
							// default label also routes any other value to the plain Row element.
							default:
								element = GridEXSchemeElement.Row;
								break;
						}

						// GetColors receives formatStyle before it is rendered, so whatever
						// GetColors sets on it appears in the attributes written next.
						this.GridClass.Control.Utilities.GetColors(this.formatStyle, element);
					}

					// Runs whether or not design mode is on; outside design mode the format style
					// renders as it stands.
					this.formatStyle.AddAttributesToRender(output);

					break;

				case StyleType.CustomCell:

					if (this.owner != null)
					{
						this.owner.AddDesignStyleAttributes(output);
					}

					break;
				case StyleType.RowCondition:

					// A format condition's class holds the row's style merged with the condition's.
					this.formatStyle.AddAttributesToRender(output);

					break;
				// Owner attributes go out first and child attributes after, so later children's
				// attributes follow earlier ones in the output.
				case StyleType.Row:

					if (this.owner != null)
					{
						this.owner.AddDesignStyleAttributes(output);

						foreach (InternalStyleBase child in this.GridClass.GetStyleChildrenList(this))
						{
							child.AddDesignStyleAttributes(output);
						}
					}

					break;
			}
		}

		/// <summary>
		/// Forwards to the owner; with no owner nothing is written.
		/// </summary>
		public virtual void AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
			if (this.owner != null)
			{
				this.owner.AddDesignChildStyleAttributes(output);
			}
		}

		/// <summary>
		/// Sets bevel border colours and styles on the given format style from its Appearance.
		/// Custom appearance leaves the style untouched, HasInternalBorder included. Every other
		/// appearance darkens the top edge and lightens the left edge, or the right edge when
		/// addTrailingBorder is true, and each case sets its own bottom border style. The style
		/// passed in is changed directly; the callers here pass a GridEXFormatStyle built from the
		/// slot's StyleSheet.
		/// </summary>
		internal static void GetGradientColor(GridEXFormatStyle styleClone, bool addTrailingBorder, bool addInternalBorder)
		{
			if (styleClone.Appearance != Appearance.Custom)
			{
				styleClone.HasInternalBorder = addInternalBorder;

				switch (styleClone.Appearance)
				{
					case Appearance.Sunken:
					case Appearance.Raised:

						// For Sunken and Raised the right edge starts as BorderColor, so the
						// trailing-border branch below can replace it with the light colour.
						styleClone.SetStyleAttribute("border-right-color", styleClone.BorderColor);
						styleClone.SetStyleAttribute("border-top-color", styleClone.DarkenColor);

						if (!addTrailingBorder)
						{
							styleClone.SetStyleAttribute("border-left-color", styleClone.LightenColor);
						}
						else
						{
							styleClone.SetStyleAttribute("border-right-color", styleClone.LightenColor);
						}

						styleClone.SetStyleAttribute("border-bottom-style", "solid");

						break;

					// Unlike Sunken and Raised, the right edge is not first set to BorderColor, so
					// without a trailing border it keeps whatever value it already had.
					case Appearance.SunkenLight:

						styleClone.SetStyleAttribute("border-top-color", styleClone.DarkenColor);

						if (!addTrailingBorder)
						{
							styleClone.SetStyleAttribute("border-left-color", styleClone.LightenColor);
						}
						else
						{
							styleClone.SetStyleAttribute("border-right-color", styleClone.LightenColor);
						}

						styleClone.SetStyleAttribute("border-bottom-style", "solid solid outset solid");

						break;


					// Sets the same values as the Sunken and Raised case.
					case Appearance.RaisedLight:

						styleClone.SetStyleAttribute("border-right-color", styleClone.BorderColor);
						styleClone.SetStyleAttribute("border-top-color", styleClone.DarkenColor);

						if (!addTrailingBorder)
						{
							styleClone.SetStyleAttribute("border-left-color", styleClone.LightenColor);
						}
						else
						{
							styleClone.SetStyleAttribute("border-right-color", styleClone.LightenColor);
						}
						styleClone.SetStyleAttribute("border-bottom-style", "solid");

						break;

					// Appearance values not listed above use the double-bottom variant.
					default:

						styleClone.SetStyleAttribute("border-top-color", styleClone.DarkenColor);

						if (!addTrailingBorder)
						{
							styleClone.SetStyleAttribute("border-left-color", styleClone.LightenColor);
						}
						else
						{
							styleClone.SetStyleAttribute("border-right-color", styleClone.LightenColor);
						}
						styleClone.SetStyleAttribute("border-bottom-style", "outset outset double outset");

						break;
				}
			}
		}

		/// <summary>
		/// Same as the three-argument form with no internal border.
		/// </summary>
		internal static void GetGradientColor(GridEXFormatStyle styleClone, bool addTrailingBorder)
		{
			InternalStyleBase.GetGradientColor(styleClone, addTrailingBorder, false);
		}

		/// <summary>
		/// Appends this slot's CSS to styledefinition and, for most default types, creates and
		/// stores the slot's class name as "r" plus the format style's UniqueID (ClientID for the
		/// filter row) plus a type suffix. For example, with UniqueID 7 the name passed to
		/// CreateClassName for a total row is "r7t". Each branch takes its CSS source from
		/// CssStyleSheetDefinition in design mode and from CsStyleSheet or GetCsStyleSheet(true)
		/// otherwise. Row, RowCondition and CustomCell slots register their owner instead.
		/// </summary>
		public virtual void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			// A format style that names an external CSS class needs no generated rule, so nothing
			// is appended and styleClassName is left as it was.
			if (this.StyleSheet != null)
			{
				if (this.StyleSheet.IsCssClass)
				{
					return;
				}
			}

			string csssrc, cssColumnSrc, altCsssrc, altrPreviewSrc, previewSrc, selpreviewCsssrc, selCsssrc, fcellCsssrc, headerCsssrc;
			InternalStyleBase parentStyle;
			StringBuilder _bstr;
			string gcss;
			GridEXFormatStyle cleanStyle;
			string borderies;

			switch (this.styletype)
			{
				// Hot and pressed slots use the CSS source as a bare colour value. An empty source
				// or a lone "#" (compared case-insensitively) emits nothing, though the class name
				// is still set. Otherwise the rule is either a plain background-color or a
				// gradient block, both marked !important.
				case StyleType.RowPressed:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}p", this.StyleSheet.UniqueID));

					// Both arms read the same source; only the shape of the rule differs, chosen
					// by the nested format style's ApplyGradientColor.
					if (this.StyleSheet.FormatStyle.ApplyGradientColor == false)
					{
						string backcolor = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							backcolor = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							backcolor = this.StyleSheet.GetCsStyleSheet(true);
						}

						if (string.IsNullOrEmpty(backcolor) || string.Compare(backcolor, "#", true) == 0)
						{
							break;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{background-color: {1} !important}}", this.styleClassName, backcolor);

						break;
					}
					else
					{
						string backcolor1 = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							backcolor1 = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							backcolor1 = this.StyleSheet.GetCsStyleSheet(true);
						}

						if (string.IsNullOrEmpty(backcolor1) || string.Compare(backcolor1, "#", true) == 0)
						{
							break;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{background: {1} !important; background: -moz-linear-gradient(top, #ffffff 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -webkit-gradient(linear, left top, left bottom, color-stop(0%, #ffffff), color-stop(50%, {1}), color-stop(50%, {1}), color-stop(100%, {1})) !important; background: -webkit-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -o-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -ms-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: linear-gradient(top,  {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; filter: progid:DXImageTransform.Microsoft.gradient( startColorstr=#ffffff, endColorstr={1}, GradientType=0 ) !important;}}", this.styleClassName, backcolor1);

						break;
					}

				case StyleType.RowHot:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}h", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						string backcolor = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							backcolor = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							backcolor = this.StyleSheet.GetCsStyleSheet(true);
						}

						if (string.IsNullOrEmpty(backcolor) || string.Compare(backcolor, "#", true) == 0)
						{
							break;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{background-color: {1} !important}}", this.styleClassName, backcolor);

						break;
					}
					else
					{
						string backcolor = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							backcolor = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							backcolor = this.StyleSheet.GetCsStyleSheet(true);
						}

						if (string.IsNullOrEmpty(backcolor) || string.Compare(backcolor, "#", true) == 0)
						{
							break;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{background: {1} !important; background: -moz-linear-gradient(top, #ffffff 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -webkit-gradient(linear, left top, left bottom, color-stop(0%, #ffffff), color-stop(50%, {1}), color-stop(50%, {1}), color-stop(100%, {1})) !important; background: -webkit-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -o-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: -ms-linear-gradient(top, {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; background: linear-gradient(top,  {1} 0%, {1} 37%, {1} 88%, {1} 100%) !important; filter: progid:DXImageTransform.Microsoft.gradient( startColorstr=#ffffff, endColorstr={1}, GradientType=0 ) !important;}}", this.styleClassName, backcolor);

						break;
					}

				// The default row rule drops the whole CSS source into the declaration block, so
				// the source must be a declaration list, not a single colour.
				case StyleType.RowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}w", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						csssrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}
					else
					{
						cssColumnSrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							cssColumnSrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							cssColumnSrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, cssColumnSrc);

						if (this.StyleSheet.FormatStyle.BinverseColor)
						{
							styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, cssColumnSrc);
						}
					}

					break;

				// Group rows get a main rule and, outside design mode, a child rule built from an
				// adjusted copy of the style. GetGradientColor runs on that copy with the trailing
				// border tied to ApplyGradientColor and the internal border tied to Outlook2003;
				// then one border side is made dotted.
				case StyleType.GroupRowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					gcss = string.Empty;
					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}wg", this.StyleSheet.UniqueID));

					if (this.StyleSheet.DesignStyleSheetOn)
					{
						gcss = this.StyleSheet.CssStyleSheetDefinition;
					}
					else
					{
						gcss = this.StyleSheet.GetCsStyleSheet(true);
					}

					styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, gcss);

					// In design mode only the main rule is written; the child class and its rule
					// are skipped, so childclassName keeps its earlier value.
					if (this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					cleanStyle = new GridEXFormatStyle(this.StyleSheet);

					InternalStyleBase.GetGradientColor(cleanStyle, this.StyleSheet.ApplyGradientColor, this.StyleSheet.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003);

					if (!this.StyleSheet.ApplyGradientColor)
					{
						cleanStyle.SetStyleAttribute("border-bottom-style", "dotted");
					}
					else if (this.StyleSheet.ApplyGradientColor || this.StyleSheet.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
					{
						cleanStyle.SetStyleAttribute("border-right-style", "dotted");
					}

					// The table-level style decides which overrides apply; GridClass, its
					// TableStyle and that style's StyleSheet must all be non-null here.
					parentStyle = this.GridClass.TableStyle;

					// An override is written only when the group style serializes a value the
					// table style does not. Each of these three overrides combines the table's
					// BorderStyle, the group back colour as HTML and one corner property of the
					// table style.
					if (cleanStyle.ShouldSerializeBorderColor() && !parentStyle.StyleSheet.ShouldSerializeBorderColor())
					{
						cleanStyle.SetStyleAttribute("border-top-color", string.Format("{1} {2} {0}", parentStyle.StyleSheet.CornerStyle.ToString(), parentStyle.StyleSheet.BorderStyle, System.Drawing.ColorTranslator.ToHtml(cleanStyle.BackColor)));
					}

					if (cleanStyle.ShouldSerializeBackColor() && !parentStyle.StyleSheet.ShouldSerializeBackColor())
					{
						cleanStyle.SetStyleAttribute("border-left-color", string.Format("{1} {2} {0}", parentStyle.StyleSheet.RoundedCornerBottomRight.ToString(), parentStyle.StyleSheet.BorderStyle, System.Drawing.ColorTranslator.ToHtml(cleanStyle.BackColor)));
					}

					if (cleanStyle.ShouldSerializeForeColor() && !parentStyle.StyleSheet.ShouldSerializeForeColor())
					{
						cleanStyle.SetStyleAttribute("border-bottom-color", string.Format("{1} {2} {0}", parentStyle.StyleSheet.RoundedCornerBottomLeft.ToString(), parentStyle.StyleSheet.BorderStyle, System.Drawing.ColorTranslator.ToHtml(cleanStyle.BackColor)));
					}

					if (this.StyleSheet.ApplyGradientColor)
					{
						cleanStyle.SetStyleAttribute("border-left-style", "dotted");
					}

					// Goes through the ChildClassName setter, so this name is normalized, unlike
					// styleClassName above.
					this.ChildClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}wgc", this.StyleSheet.UniqueID));
					styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.childclassName, cleanStyle.CsStyleSheet);

					break;

				// Without a gradient the total row uses the CsStyleSheet property; with one it
				// uses GetCsStyleSheet(true).
				case StyleType.TotalRowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					csssrc = string.Empty;

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}t", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}
					else
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}

					break;

				// Both arms write the same rule from the same source, so ApplyGradientColor
				// changes nothing for new-record rows.
				case StyleType.NewRecordDefault:
					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}n", this.StyleSheet.UniqueID));

					csssrc = string.Empty;

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}
					else
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}

					break;

				case StyleType.FilterDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					csssrc = string.Empty;

					// The filter row name uses ClientID where the other defaults use UniqueID.
					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}f", this.StyleSheet.ClientID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}
					else
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}

					break;

				// Unlike its neighbours, this case has no IsCssClass check of its own and relies
				// on the early return above.
				case StyleType.GroupFooterRowDefault:
					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}wf", this.StyleSheet.UniqueID));

					csssrc = string.Empty;

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}
					else
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							csssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							csssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, csssrc);
					}

					break;

				case StyleType.AlternateRowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					altCsssrc = string.Empty;

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}a", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							altCsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							altCsssrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, altCsssrc);
					}
					else
					{
						if (this.StyleSheet.DesignStyleSheetOn)
						{
							altCsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							altCsssrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, altCsssrc);
					}

					break;

				// Only the class suffix depends on the gradient flag ("aw" or "awg"); the rule
				// body comes from the same source either way.
				case StyleType.AlternatePreviewRowDefault:
					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}aw", this.StyleSheet.UniqueID));
					}
					else
					{
						this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}awg", this.StyleSheet.UniqueID));
					}

					altrPreviewSrc = string.Empty;

					if (this.StyleSheet.DesignStyleSheetOn)
					{
						altrPreviewSrc = this.StyleSheet.CssStyleSheetDefinition;
					}
					else
					{
						altrPreviewSrc = this.StyleSheet.CsStyleSheet;
					}

					styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, altrPreviewSrc);

					break;

				case StyleType.PreviewRowDefault:

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}pw", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						previewSrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							previewSrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							previewSrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, previewSrc);
					}
					else
					{
						string prevcsssrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							prevcsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							prevcsssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, prevcsssrc);
					}

					break;

				// Without a gradient the rule applies to this class under the selected row's
				// class, so SelectedRowStyle must be registered first, or its ClassName is empty
				// or a fallback and the selector does not match the intended rows.
				case StyleType.SelectedPreviewRowDefault:

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}pws", this.StyleSheet.UniqueID));

					if (this.StyleSheet.FormatStyle.ApplyGradientColor == false)
					{
						selpreviewCsssrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							// Fills an empty nested FormatStyle with the style sheet itself before
							// CssStyleSheetDefinition is read.
							if (this.StyleSheet.FormatStyle == null)
							{
								this.StyleSheet.FormatStyle = this.StyleSheet;
							}

							selpreviewCsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							selpreviewCsssrc = this.StyleSheet.CsStyleSheet;
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0} .{1}{{{2}}}", this.styleClassName, this.GridClass.SelectedRowStyle.ClassName, selpreviewCsssrc);

						break;
					}
					else
					{
						string prevcsssrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							prevcsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							prevcsssrc = this.StyleSheet.CsStyleSheet;
						}

						// With a gradient the rule is a plain class rule and does not depend on
						// the selected row style.
						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, prevcsssrc);

						break;
					}

				case StyleType.SelectedAlternateRowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}as", this.StyleSheet.UniqueID));

					if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
					{
						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, this.StyleSheet.CsStyleSheet);
					}
					else
					{
						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, this.StyleSheet.GetCsStyleSheet(true));
					}

					break;

				// Selected rows and selected group rows share the guard and naming; the suffix is
				// "s" or "sg", and the branches that follow differ.
				case StyleType.SelectedRowDefault:
				case StyleType.SelectedGroupRowDefault:

					if (this.StyleSheet.IsCssClass && !this.StyleSheet.DesignStyleSheetOn)
					{
						break;
					}

					if (this.StyleType == StyleType.SelectedRowDefault)
					{
						this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}s", this.StyleSheet.UniqueID));
					}
					else
					{
						this.styleClassName = CssClassNameHelper.CreateClassName(string.Format("r{0}sg", this.StyleSheet.UniqueID));
					}

					if (this.StyleType == StyleType.SelectedRowDefault)
					{
						if (!this.StyleSheet.FormatStyle.ApplyGradientColor)
						{
							selCsssrc = string.Empty;

							if (this.StyleSheet.DesignStyleSheetOn)
							{
								selCsssrc = this.StyleSheet.CssStyleSheetDefinition;
							}
							else
							{
								selCsssrc = this.StyleSheet.CsStyleSheet;
							}

							styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, selCsssrc);

							// A left or right border setting adds a rule on the first or last
							// visible column's cell class inside the selected row; the column
							// index comes from GetFirstVisibleIndex or GetVisibleLastIndex.
							if (!string.IsNullOrEmpty(this.StyleSheet.BorderLeft))
							{
								// fcellCsssrc already starts with a dot, which is why the format
								// string below puts none before it.
								fcellCsssrc = string.Format(".{0} .{1}", this.styleClassName, this.StyleSheet.Columns[this.StyleSheet.Columns.GetFirstVisibleIndex()].ColumnIDFS);
								headerCsssrc = "border-left:" + this.StyleSheet.BorderLeft + ";";
								styledefinition.AppendFormat(".GridEXCnt1 {0}{{{1}}}", fcellCsssrc, headerCsssrc);
							}

							if (!string.IsNullOrEmpty(this.StyleSheet.BorderRight))
							{
								fcellCsssrc = string.Format(".{0} .{1}", this.styleClassName, this.StyleSheet.Columns[this.StyleSheet.Columns.GetVisibleLastIndex()].ColumnIDFS);
								headerCsssrc = "border-right:" + this.StyleSheet.BorderRight + ";";
								styledefinition.AppendFormat(".GridEXCnt1 {0}{{{1}}}", fcellCsssrc, headerCsssrc);
							}
						}
						else
						{
							selCsssrc = string.Empty;

							if (this.StyleSheet.DesignStyleSheetOn)
							{
								selCsssrc = this.StyleSheet.CssStyleSheetDefinition;
							}
							else
							{
								selCsssrc = this.StyleSheet.GetCsStyleSheet(true);
							}

							styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, selCsssrc);

							// With any edge border set, each column gets its own rule listing only
							// the edges it sits on. Columns outside a column set get no
							// declarations and so no rule.
							if (this.StyleSheet.BorderBottom.Length > 0 || this.StyleSheet.BorderLeft.Length > 0 || this.StyleSheet.BorderRight.Length > 0 || this.StyleSheet.BorderTop.Length > 0)
							{
								foreach (GridEXColumn syc in this.StyleSheet.Columns)
								{
									_bstr = new StringBuilder();
									_bstr.Append("");

									if (syc.ColumnSet != null)
									{
										// The top-left cell of the first visible column set takes
										// the left border colour, written as border-right-color
										// when the style sheet's ApplyGradientColor is set.
										if (syc.Table.ColumnSets.PRIVGETPOSFIRSTVISIBLE() == syc.ColumnSet.Position && syc.ColumnSetColumn == 0 && syc.ColumnSetRow == 0)
										{
											if (!this.StyleSheet.ApplyGradientColor)
											{
												if (this.StyleSheet.BorderLeft.Length > 0)
												{
													_bstr.AppendFormat("border-left-color:{0};", this.StyleSheet.BorderLeft);
												}
											}
											else
											{
												if (this.StyleSheet.BorderLeft.Length > 0)
												{
													_bstr.AppendFormat("border-right-color:{0};", this.StyleSheet.BorderLeft);
												}
											}

											_bstr.Append("border-bottom-style:solid;");
										}

										if (syc.ColumnSetRow == 0 && this.StyleSheet.BorderTop.Length > 0)
										{
											_bstr.AppendFormat("border-top-color:{0};", this.StyleSheet.BorderTop);
										}

										// A cell touches the bottom edge when its row plus its
										// span reaches the set's row count: for example, row 1
										// with RowSpan 2 in a three-row set gives 1 + 2 = 3.
										if (syc.ColumnSetRow + syc.RowSpan == syc.Table.ColumnSetRowCount && this.StyleSheet.BorderBottom.Length > 0)
										{
											_bstr.AppendFormat("border-bottom-color:{0};", this.StyleSheet.BorderBottom);
										}

										if (syc.Table.ColumnSets.PRIVGETPOSLASTVISIBLE() == syc.ColumnSet.Position)
										{
											// The right edge is the last visible set's final
											// column, matched either by the column index itself or
											// by its index plus ColSpan.
											if (syc.ColumnSetColumn == syc.ColumnSet.ColumnCount || syc.ColumnSetColumn + syc.ColSpan == syc.ColumnSet.ColumnCount)
											{
												if (!this.StyleSheet.ApplyGradientColor)
												{
													if (this.StyleSheet.BorderRight.Length > 0)
													{
														_bstr.AppendFormat("border-right-color:{0};", this.StyleSheet.BorderRight);
													}
												}
												else
												{
													if (this.StyleSheet.BorderRight.Length > 0)
													{
														_bstr.AppendFormat("border-left-color:{0};", this.StyleSheet.BorderRight);
													}
												}
											}
										}
									}

									_bstr.Append("");

									// The empty appends add nothing and every declaration is
									// longer than two characters, so this emits a rule only for
									// columns that received at least one edge.
									if (_bstr.Length > 2)
									{
										styledefinition.AppendFormat(".GridEXCnt1 .{0} .{1}{{ {2}}}", this.styleClassName, syc.ColumnIDFS, _bstr.ToString());
									}
								}
							}

							if (this.StyleSheet.BinverseColor)
							{
								styledefinition.AppendFormat(".GridEXCnt1 .{0} {{{1}}}", this.styleClassName, this.StyleSheet.GetCsStyleSheet(true));
							}

							if (this.StyleSheet.PreviewRow && this.StyleSheet.HasPreviewBackColor)
							{
								// The two classes are joined with no space, so this matches an
								// element that carries both the selected class and the preview row
								// class.
								styledefinition.AppendFormat(".GridEXCnt1 .{0}.{1}{{{2}}}", this.styleClassName, this.StyleSheet.PreviewRowClassName, this.StyleSheet.GetCsStyleSheet(true));
							}
						}

						break;
					}
					else
					{
						// Selected group rows write the main rule and, outside design mode, rules
						// for the group cell classes derived from ClientID.
						selCsssrc = string.Empty;

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							selCsssrc = this.StyleSheet.CssStyleSheetDefinition;
						}
						else
						{
							selCsssrc = this.StyleSheet.GetCsStyleSheet(true);
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, selCsssrc);

						if (this.StyleSheet.DesignStyleSheetOn)
						{
							break;
						}

						// Alignment is cleared on this copy so the "dg1o" and "dg2o" cells get
						// borders without the row's alignment.
						cleanStyle = new GridEXFormatStyle(this.StyleSheet);

						cleanStyle.TextAlign = "";
						cleanStyle.VerticalAlign = "";

						cleanStyle.SetStyleAttribute("border-bottom-style", "dotted");

						// The right border style depends on the border flags: double when the
						// style has no border style or no group border, and with a group border
						// solid for Outlook2003 or four doubles otherwise.
						if (!this.StyleSheet.HasBorderStyle)
						{
							cleanStyle.SetStyleAttribute("border-right-style", "double");
						}
						else if (this.StyleSheet.HasGroupBorder)
						{
							if (this.StyleSheet.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							{
								cleanStyle.SetStyleAttribute("border-right-style", "solid");
							}
							else
							{
								cleanStyle.SetStyleAttribute("border-right-style", "double double double double");
							}
						}
						else
						{
							cleanStyle.SetStyleAttribute("border-right-style", "double");
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0} .{1}{{{2}}}", this.styleClassName, CssClassNameHelper.CreateClassName(this.StyleSheet.ClientID + "dg1o"), cleanStyle.CsStyleSheet);
						styledefinition.AppendFormat(".GridEXCnt1 .{0} .{1}{{{2}}}", this.styleClassName, CssClassNameHelper.CreateClassName(this.StyleSheet.ClientID + "dg2o"), cleanStyle.CsStyleSheet);

						// A new copy is built so the alignment and bottom style cleared for the
						// cells above do not carry into the "dgc1" rule.
						cleanStyle = new GridEXFormatStyle(this.StyleSheet);
						cleanStyle.SetStyleAttribute("border-right-style", "dotted");

						if (this.StyleSheet.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
						{
							cleanStyle.VerticalAlign = "bottom";
						}

						styledefinition.AppendFormat(".GridEXCnt1 .{0} .{1}{{{2}}}", this.styleClassName, CssClassNameHelper.CreateClassName(this.StyleSheet.ClientID + "dgc1"), cleanStyle.CsStyleSheet);

						break;
					}

				// Per-row styles register their owner once, guarded by the owner's IsRegistered
				// flag, but always register every child style, even when the owner was already
				// registered.
				case StyleType.Row:
				case StyleType.RowCondition:

					if (this.owner != null)
					{
						if (!this.owner.IsRegistered)
						{
							this.owner.RegisterStyleSheetDefinition(styledefinition);
						}

						foreach (InternalStyleBase child in this.GridClass.GetStyleChildrenList(this))
						{
							child.RegisterStyleSheetDefinition(styledefinition);
						}
					}

					break;

				// The focused cell does not generate a name; it reuses whatever styleClassName
				// already holds, and formatStyle must be non-null.
				case StyleType.FocusCell:

					if (this.formatStyle.IsCssClass)
					{
						break;
					}

					styledefinition.AppendFormat(".GridEXCnt1 .{0}{{{1}}}", this.styleClassName, this.formatStyle.CsStyleSheet);

					break;

				// With no border colour nothing is written; otherwise all four sides become dotted
				// in that colour, given as an HTML colour string.
				case StyleType.FocusRow:

					if (this.formatStyle.BorderColor.IsEmpty)
					{
						break;
					}

					borderies = string.Format("border-top-color:{0};border-left-color:{0};border-bottom-color:{0};border-right-color:{0};border-top-style:dotted;border-left-style:dotted;border-bottom-style:dotted;border-right-style:dotted;", System.Drawing.ColorTranslator.ToHtml(this.formatStyle.BorderColor));

					borderies = borderies + ";";

					styledefinition.AppendFormat(".GridEXCnt1 .{0}{{ {1}}}", this.styleClassName, borderies);

					break;

				// Custom cells register only their owner and have no child styles to walk.
				case StyleType.CustomCell:

					if (this.owner != null)
					{
						if (!this.owner.IsRegistered)
						{
							this.owner.RegisterStyleSheetDefinition(styledefinition);
						}
					}

					break;
			}
		}

		internal static System.Drawing.Color DefaultColor = System.Drawing.ColorTranslator.FromHtml("");
	}
}
