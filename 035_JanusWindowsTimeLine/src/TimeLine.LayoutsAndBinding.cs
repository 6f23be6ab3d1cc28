/*
 * Lets a time-line control save and restore its layout, its items and the data binding they rest
 * on. Layouts go through one path: setLayout either writes the control's state to a
 * JanusLayoutWriter or reads it back from a JanusLayoutReader, filtered by a PersistenceMode flag
 * set. LayoutData and DesignTimeLayout use that path for designer serialization, while the file
 * methods wrap it in "TimeLineLayout" or "TimeLineItems" XML streams. Data binding runs from
 * DataMember and data-source changes through SetDataConnection. That method can defer until the
 * source finishes initializing, then resolves a CurrencyManager from a private BindingContext and
 * hands it to SetDataCurrencyManagerStateHandler, which rebuilds the items. The visual-style
 * methods pass the Office renderer to every format style, and the events are stored in the
 * control's Events list.
 */
namespace Janus.Windows.TimeLine
{
	#region usings;

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Design;
	using System.Globalization;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Timers;
	using System.Windows.Forms;
	using Janus.Data;
	using Janus.Windows.TimeLine.Data;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;

	#endregion

	public partial class TimeLine : ScrollableBase, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor
	{
        /// <summary>
        /// Loads the layout for the TimeLine.
        /// </summary>
        /// <param name="layout"><see cref="TimeLineLayout"/> object.</param>
        public void LoadLayout(TimeLineLayout layout)
        {
            // Every failure in the body is caught below and shown in a message box, including the
            // argument and compatibility checks. The method therefore always returns normally.
            try
            {
                if (layout == null || layout.LayoutString == String.Empty)
                {
                    throw new ArgumentNullException();
                }
                if (!layout.IsCompatible)
                {
                    throw new InvalidOperationException("The layout is not compatible with this version of the control.");
                }
                // Restrictions are applied to a returned copy. From here on the method reads that
                // result instead of the caller's object.
                layout = layout.GetMergedLayout();
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
                // Only the child property named "Layout" is read. GetLayoutString and
                // DesignTimeLayout both write their content under this same name.
                PropertyValue propValue = reader["Layout"];
                if(propValue != null)
                {
                    // Reads the stored state back, limited to the flags the layout was saved with.
                    ReadLayout(propValue.GetLayoutReader(), layout.Persistence);
                    // Rebinds with force set to true and the current source and member, so the
                    // items are rebuilt against the fields and groups that were just loaded.
                    SetDataConnection(dataSource, dataMember, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
            
		/// <summary>
		/// It is used internally to serialize the current <see cref="Janus.Windows.TimeLine.TimeLine"/> object as XML.
		/// </summary>
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string LayoutData
		{
			get
			{
				if (currentLayout != null)
				{
					currentLayout.Update();

					return  String.Empty;
				}

				// Writes every designer-relevant category, combined in one flag set. The setter
				// below reads with the same set, so a value written here round-trips through it.
				return GetLayoutString(PersistenceMode.Fields | PersistenceMode.StoredFilters | PersistenceMode.FilterCondition | PersistenceMode.GroupHeaderTotals | PersistenceMode.InternalImageList | PersistenceMode.FormatConditions | PersistenceMode.Groups | PersistenceMode.WorkingHourSchema);
			}

			set
			{
				if (value != null && value != String.Empty)
				{
					try
					{
						// Expects the shape GetLayoutString produces: an outer document whose
						// "Layout" property holds the real layout as raw XML.
						JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                        PropertyValue propValue = reader["Layout"];	

						ReadLayout(propValue.GetLayoutReader(), PersistenceMode.Fields | PersistenceMode.StoredFilters | PersistenceMode.FilterCondition | PersistenceMode.GroupHeaderTotals | PersistenceMode.InternalImageList | PersistenceMode.FormatConditions | PersistenceMode.Groups | PersistenceMode.WorkingHourSchema);
					}

					catch (Exception ex)
					{
						// Any parse or apply failure is rethrown with the original exception kept
						// as the inner exception.
						throw new ArgumentException("Invalid layout.", "value", ex);
					}
				}

				else
				{
					// A null or empty string resets the control by applying an empty reader with
					// no persistence flags.
					this.ReadLayout(new JanusLayoutReader(), 0);
				}
			}
		}
		/// <summary>
		/// It is used internally to serialize the layout collection as XML.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeLineLayoutCollection Layouts
		{
			get
			{
				return this.layouts;
			}
		}
		/// <summary>
		/// Used internally to serialize the design-time layout of the Control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public TimeLineLayout DesignTimeLayout
		{
			get
			{
				// Returns null when nothing needs persisting, so the designer emits no layout for
				// a control that is still in its default state.
				if (ShouldSerializeDesignTimeLayout())
				{
					TimeLineLayout layout = new TimeLineLayout();

					// The owner is set before the mode and the writing steps that follow.
					layout.ParentTimeLine = this;
					layout.Persistence = PersistenceMode.Fields | PersistenceMode.StoredFilters | PersistenceMode.FilterCondition | PersistenceMode.GroupHeaderTotals | PersistenceMode.InternalImageList | PersistenceMode.FormatConditions | PersistenceMode.Groups | PersistenceMode.WorkingHourSchema;

					JanusLayoutWriter writer = new JanusLayoutWriter();

					// Here setLayout receives a writer, so it copies the control's state out under
					// the mode just set on the layout.
					WriteLayout(writer, layout.Persistence);

					// Stores the written content under the "Layout" name that LoadLayout looks up.
					JanusLayoutWriter.StoreInLayout("Layout", writer, layout);

					layout.DataMember = DataMember;
					layout.DataSource = DataSource;

					return layout;
				}

				return null;
			}

			set
			{
				if (value != null)
				{
					// Forces the full designer flag set before loading, so the restore covers the
					// same categories the getter wrote.
					value.Persistence = PersistenceMode.Fields | PersistenceMode.StoredFilters | PersistenceMode.FilterCondition | PersistenceMode.GroupHeaderTotals | PersistenceMode.InternalImageList | PersistenceMode.FormatConditions | PersistenceMode.Groups | PersistenceMode.WorkingHourSchema;
				}

				this.LoadLayout(value);
			}
		}
		/// <summary>
		/// Determines whether the <see cref="DesignTimeLayout"/> should be serialized or not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDesignTimeLayout()
		{
			// Each check below returns true when a category holds content and the active layout
			// does not already persist it. For example, with 3 fields and an active layout whose
			// mode includes Fields, the first check passes over; if there are also 2 groups and
			// the mode lacks Groups, the method returns true.
			if (this.Fields.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.Fields) == 0)
				{
					return true;
				}
			}

			if (this.Groups.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.Groups) == 0)
				{
					return true;
				}
			}

			if (this.GroupHeaderTotals.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.GroupHeaderTotals) == 0)
				{
					return true;
				}
			}

			if (this.StoredFilters.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.StoredFilters) == 0)
				{
					return true;
				}
			}

			if (this.FilterCondition != null)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.FilterCondition) == 0)
				{
					return true;
				}
			}

			if (internalImageList != null && internalImageList.Images.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.InternalImageList) == 0)
				{
					return true;
				}
			}

			// The working-hour schema counts as content when it has either ranges or exceptions.
			if (workingHourSchema.WorkingHoursRange.Count > 0 || workingHourSchema.Exceptions.Count > 0)
			{
				if (currentLayout == null || (currentLayout.Persistence & PersistenceMode.WorkingHourSchema) == 0)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Gets the current layout of the Control using <see cref="Janus.Windows.TimeLine.TimeLineLayout"/> object.
		/// </summary>
		public TimeLineLayout GetLayout()
		{
			return this.GetLayout(PersistenceMode.All);
		}
        /// <summary>
        /// Builds a new layout object and fills it from the control's current state through a
        /// writer; the data source and member are copied onto the layout.
        /// </summary>
        internal TimeLineLayout GetLayout(PersistenceMode persistenceMode)
        {
            TimeLineLayout layout = new TimeLineLayout();

            
            JanusLayoutWriter writer = new JanusLayoutWriter();

            WriteLayout(writer, layout.Persistence);

            JanusLayoutWriter.StoreInLayout("Layout", writer, layout);

            layout.DataMember = DataMember;
            layout.DataSource = DataSource;

            return layout;
        }
        /// <summary>
        /// Writes the state twice. The inner writer produces the layout body, which is then
        /// embedded as raw XML in a "Layout" property and written again by the outer writer. The
        /// LayoutData setter reverses exactly this nesting.
        /// </summary>
        internal string GetLayoutString(PersistenceMode persistenceMode)
        {
            JanusLayoutWriter writer = new JanusLayoutWriter();

            WriteLayout(writer, persistenceMode);

            PropertyValue pv = new PropertyValue("Layout", new RawXML(writer.ToString()));
            JanusLayoutWriter finalWriter = new JanusLayoutWriter(pv, false);

            return finalWriter.ToString();
        }
        /// <summary>
        /// Loads the layout file of for the TimeLine.
        /// </summary>
        public void LoadLayoutFile(Stream stream)
		{
			// The stream must hold a root "TimeLineLayout" property, the one SaveLayoutFile
			// writes. When it is missing, the control is left untouched.
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);

			PropertyValue layout = reader["TimeLineLayout"];
			if (layout != null)
			{
				// The current layout is cleared before the root state is applied, and applied
				// again after the layout collection is replaced.
				this.CurrentLayout = null;
                
				JanusLayoutReader layoutReader = layout.GetLayoutReader();
				
				// Applies the root control state with no persistence flags.
				this.ReadLayout(layoutReader, 0);

				// The saved collection replaces the existing one; it does not merge into it.
				this.layouts.Clear();
				
				layout = layoutReader["Layouts"];
				if (layout != null)
				{
					layout.DeserializeObject(this.layouts);
				}

				// Restores whichever stored layout is marked as current. Only the branch with no
				// current layout raises LayoutLoad here.
				TimeLineLayout currentLayout = layouts.FindLayout();

				if (currentLayout != null)
				{
					this.CurrentLayout = currentLayout;
				}

				else
				{
					this.CurrentLayout = null;
					OnLayoutLoad(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Saves the layout file of the Control.
		/// </summary>
		public void SaveLayoutFile(Stream stream)
		{
            if (currentLayout != null)
            {
                // Updates the active layout before the control itself is serialized as the root
                // object.
                currentLayout.Update();
            }
			// The whole control is the serialized object, under the root name that LoadLayoutFile
			// reads back.
			PropertyValue layout = new PropertyValue("TimeLineLayout", this);
            
			layout.LayoutType = "Janus.Windows.TimeLine.TimeLine";

			JanusLayoutWriter writer = new JanusLayoutWriter(layout, true);
			writer.FillStream(stream);
		}
		/// <summary>
		/// Saves the items of the Control.
		/// </summary>
		public  void SaveItems(Stream stream)
		{
			// saveLayouts is false only while the writer serializes the control under
			// "TimeLineItems", so the fields and items are written instead of the layouts; it is
			// set to true once the stream is filled.
			saveLayouts = false;
			PropertyValue layout = new PropertyValue("TimeLineItems", this);
			JanusLayoutWriter writer = new JanusLayoutWriter(layout, true);
			writer.FillStream(stream);
			saveLayouts = true;
		}
		/// <summary>
		/// Loads the items of the Control.
		/// </summary>
		public  void LoadItems(Stream stream)
		{
			// Defaults to replacing the existing fields with those stored in the stream.
			LoadItems(stream, true);
		}
		/// <summary>
		/// Loads the items of the TimeLine.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="overwriteFields">Indicates whether the current fields collection should be overwrite
		/// by the fields stored in the file.</param>
		public  void LoadItems(Stream stream,  bool overwriteFields)
		{
			// These flags stay changed for the whole load and are restored at the end in reverse
			// order. An exception in between leaves them in their loading state.
			// loadLayouts is false for the load, so the control reads fields and items instead of
			// layouts.
			loadLayouts = false;
			gridFormatConditionQueue = false;
			this.loadFieldsFromLayout = overwriteFields;

			// Detaches any data source first, so the loaded items take its place instead of the
			// bound rows.
			this.DataSource = null;

			if (this.loadFieldsFromLayout)
			{
				// With overwriteFields false, the existing fields are kept and the stored items
				// are read against them.
				this.Fields.Clear();
			}

			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);

			PropertyValue layout = reader["TimeLineItems"];
			if (layout != null)
			{
				layout.DeserializeObject(this);
			}

			// The view is rebuilt from the deserialized items before ItemsLoaded is raised, so
			// handlers see the final item set.
			UnloadAndLoadItems();
			OnItemsLoaded(EventArgs.Empty);

			gridFormatConditionQueue = true;
			loadLayouts = true;
		}
		/// <summary>
		/// Indicates how the width of the time line items are calculated in case that a custom width is not specified.
		/// </summary>
		[DefaultValue(ItemSizeMode.TextBased)]
		[Category("Timeline Items")]
		[Description("Specifies how the width of the items will be calculated")]
		public ItemSizeMode ItemSizeMode
		{
			get
			{
				return itemSizeMode;
			}

			set
			{
				// Rejects any number that is not a named ItemSizeMode member, including flag
				// combinations.
				if (!Enum.IsDefined(typeof(ItemSizeMode), value))
					throw new InvalidEnumArgumentException();

				// Re-arranges and repaints only on a real change; setting the same value again
				// costs nothing.
				if (this.itemSizeMode != value)
				{					
					this.itemSizeMode = value;
					
					_RecalculateLayout();
					Render();
				}
			}
		}
		/// <summary>
		/// Finds the layout with the given key, searching the child layouts as well.
		/// </summary>
		public TimeLineLayout FindLayout(string key)
		{
			return this.FindLayout(this.Layouts, key);
		}
		/// <summary>
		/// Searches depth first: each layout is tested before its children, and the first match in
		/// collection order wins. Keys are compared case-insensitively with the invariant culture,
		/// and the method returns null when nothing matches.
		/// </summary>
		private TimeLineLayout FindLayout(TimeLineLayoutCollection searchFrom, string key)
		{
			foreach (TimeLineLayout layout in searchFrom)
			{
				if (String.Compare(layout.Key, key, true, CultureInfo.InvariantCulture) == 0)
				{
					return layout;
				}

				TimeLineLayout found = this.FindLayout(layout.ChildLayouts, key);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		/// <summary>
		/// Works out defaultTextBasedItemWidth, the item width used when items are sized by their
		/// text. It finds the widest day name and the widest month name in the bottom tier's font,
		/// builds a sample date that combines both, formats it with the smart date format and
		/// measures the result.
		/// </summary>
		private void calculateItemWidth()
		{
			DateTimeFormatInfo info = DateTimeFormatInfo.CurrentInfo; ;
            
			// setup format
			StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;

			// calculate item width			
			string testCase = String.Empty;
			string format2 = this.GetSmartDateFormat();            

			int length = 0;
			double width;
			int start = 1;
			int monthEnd = 1;
			DateTime d = new DateTime(8888, 1, 1);

			// Measures all seven weekdays and keeps the day of week whose text is widest. On equal
			// widths, the first day wins.
			for (int i = 0; i < 7; i++)
			{
				testCase = d.ToString("ddddd");
				Size tsize = TextRenderer.MeasureText(testCase, this.BottomTier.Font, System.Drawing.Size.Empty);
				width = tsize.Width+1;
				if (width > length)
				{
					length = (int)width;
					start = (int)d.DayOfWeek;
				}
				d = d.AddDays(1);
			}


			// The month loop goes on from where the day loop stopped, so d is already seven days
			// ahead. Any 12 consecutive months still cover every month number once.
			length = 0;
			for (int i = 0; i < 12; i++)
			{
				testCase = d.ToString("MMMMM");
				Size tsize = TextRenderer.MeasureText(testCase, this.BottomTier.Font, System.Drawing.Size.Empty);
				width = tsize.Width + 1;
				if (width > length)
				{
					length = (int)width;
					monthEnd = d.Month;
				}
				d = d.AddMonths(1);
			}
			
			// Day 20 is early enough that adding up to six days stays inside the chosen month,
			// since every month has at least 28 days. Seven consecutive days always include the
			// wanted weekday, so the loop below always ends on it.
			d = new DateTime(8888, monthEnd, 20, 10, 58, 58, 58);
			for (int i = 0; i < 7; i++)
			{
				if ((int)d.DayOfWeek == start)
					break;

				d = d.AddDays(1);
			}

			string testCase2 = String.Empty;

			// A format that is exactly this marker uses the abbreviated day name alone. A format
			// that only contains the marker is formatted first, then the marker is replaced with
			// that day name.
			if (format2 == "???")
			{
				testCase2 = info.GetAbbreviatedDayName((System.DayOfWeek)start);
			}

			else
			{
				try
				{
					if (format2.Length > 0)
					{
						// Formats with the application's current culture, while the day names come
						// from the thread's DateTimeFormatInfo.
						testCase2 = d.ToString(format2, System.Windows.Forms.Application.CurrentCulture);

						if (format2.IndexOf("???", 0) >= 0)
						{
							string helper = info.GetAbbreviatedDayName((System.DayOfWeek)start);
							testCase2 = testCase2.Replace("???", helper);
						}
					}

					else
					{
						testCase2 = format2;
					}
				}

				catch
				{
					// When formatting throws, the raw format string is measured instead, so a
					// width is still produced.
					testCase2 = format2;
				}
			}
			
			// Week numbers appear only on a weekly bottom tier, and then the sample text gets the
			// same prefix so the width covers it.
			if (this.showWeekNumbers && this.BottomTier.Interval == TimeLineInterval.Week)
			{
				testCase2 = this.weekText.ToString() + " - " + testCase2;
			}

			Size tsize1 = TextRenderer.MeasureText(testCase2, this.BottomTier.Font, System.Drawing.Size.Empty);
			
			// Adds 4 pixels, then another tenth, then scales by the scale value divided by 100,
			// with integer arithmetic at each step. For example, a measured 56 becomes 60, then
			// 66, and with a scale of 150 it becomes 9900 / 100 = 99.
			this.defaultTextBasedItemWidth = tsize1.Width + 4;
			this.defaultTextBasedItemWidth += this.defaultTextBasedItemWidth/10;
			
			this.defaultTextBasedItemWidth = (int)(this.defaultTextBasedItemWidth * (double)this.scale)/100;
			format.Dispose();
			format = null;

		}
		#region Databinding and security
	
		/// <summary>
		/// Indicates the name of the list in the data source that the control displays.
		/// </summary>
		[Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[Description("The name of a list in a data source from which the control displays its data.")]
		public string DataMember
		{
			get
			{
				return dataMember.BindingMember;
			}

			set
			{
				BindingMemberInfo oldBindingInfo = this.dataMember;

				try
				{
					// Outside design mode, SetDataConnection stores the member itself. In design
					// mode it does not, so the member is assigned here first.
					if (this.DesignMode)
					{
						this.dataMember = new BindingMemberInfo(value);
					}
					
					this.SetDataConnection(this.dataSource, new BindingMemberInfo(value), false);
				}
				catch (Exception)
				{
					// On any failure the previous member is restored, and the caller gets an
					// InvalidOperationException.
					this.dataMember = oldBindingInfo;
					throw new InvalidOperationException();
				}
			}
		}


		/// <summary>
		/// Runs once the deferred data source reports it is initialized. It completes the
		/// connection with force set, then unsubscribes and clears the pending fields, so a later
		/// Initialized event does nothing.
		/// </summary>
		private void OnSupportInitialized(object sender, EventArgs e)
		{
			this.SetDataConnection(this.pendingDataSource, new BindingMemberInfo(this.pendingDataMember), true);

			ISupportInitializeNotification suppInit = this.pendingDataSource as ISupportInitializeNotification;

			if (suppInit != null)
			{
				suppInit.Initialized -= new EventHandler(this.OnSupportInitialized);
			}

			this.pendingDataSource = null;
			this.pendingDataMember = null;
		}


		// Connects the control to the given data source and data member.
		// If the data source is not initialized yet, the connection is deferred until it is.
		private void SetDataConnection(object dataSource, BindingMemberInfo dataMemberInfo, bool force)
		{
			// A source that is not yet initialized is not bound now. The request is stored and
			// finished later in OnSupportInitialized, and the current binding stays as it is until
			// then.
			ISupportInitializeNotification suppInit = dataSource as ISupportInitializeNotification;
			if (suppInit != null && !suppInit.IsInitialized)
			{
				// Only one deferred request is kept. Any earlier pending source is unsubscribed,
				// so the newest request wins.
				if (pendingDataSource != null)
				{
					ISupportInitializeNotification oldSource = pendingDataSource as ISupportInitializeNotification;
					if (oldSource != null)
					{
						oldSource.Initialized -= new EventHandler(this.OnSupportInitialized);
					}
				}

				this.pendingDataSource = dataSource;
				this.pendingDataMember = dataMemberInfo.BindingMember;

				suppInit.Initialized += new EventHandler(this.OnSupportInitialized);

				return;
			}

			// The argument tells the helper whether the control is being disconnected entirely.
			DestroyCurrencyManagerHandler(dataSource == null);

			CurrencyManager oldCurrencyManager = null;

			if (!DesignMode)
			{
				if (dataSource != null)
				{
					// get the currency manager for the new data source
					oldCurrencyManager = (CurrencyManager)getBindingContext()[dataSource, dataMemberInfo.BindingMember];
				}
				
				dataMember = dataMemberInfo;
				this.dataSource = dataSource;
			}

			// We are in design mode
			else
			{
				// The first design-time connection creates the design-time list; later calls reuse
				// it.
				if (designTimeList == null)
				{				
					force = true;					
					InitializeCurrencyManagerHandler();
				}
				
				// In design mode the manager always comes from the design-time list, not from the
				// given source.
				oldCurrencyManager = (CurrencyManager)getBindingContext()[this.designTimeList];
			}

			// Does nothing when the resolved manager is the one already in use.
			this.SetDataCurrencyManagerStateHandler(oldCurrencyManager);
		}		
		
		/// <summary>
		/// Rebuilds every format style for the current VisualStyle. An Office renderer is created
		/// only for Office2010 and Office2007, using the color scheme and custom color; any other
		/// style passes null.
		/// </summary>
		private void ctrl_styleChanged()
		{
			Janus.Windows.Common.Office2007ControlRenderer renderer = null;
			if (this.VisualStyle == VisualStyle.Office2010)
			{
				renderer = Office2010SchemeInformation.GetControlRenderer((Janus.Windows.Common.OfficeColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			}
			else if (this.VisualStyle == VisualStyle.Office2007)
			{
				renderer = Office2007SchemeInformation.GetControlRenderer((Janus.Windows.Common.Office2007ColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			}

			this.lowerScaleTierFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.upperScaleTiersFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.groupRowFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.itemFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.headerFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.dropDownCalendarStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);
			this.selectedFormatStyle.ChangeVisualStyle(this.VisualStyle, this.ColorSchemeTextGet, renderer);

			if (this.dropDownCalendar != null)
			{
				this.dropDownCalendar.SetWindowsThemedVisualStyle();
			}

			this.Invalidate();
		}


		/// <summary>
		/// Restyles the control's own styles first, then the sort indicator and scroller, each
		/// through all four style inputs. The layout is recomputed only after all styles are
		/// updated.
		/// </summary>
		internal override void OnAreaStyleChanged(EventArgs e)
		{
			this.ctrl_styleChanged();

			if (this.UISortIndicatorStyle != null)
			{
				this.UISortIndicatorStyle.ChangeVisualStyle(this.VisualStyle);
				this.UISortIndicatorStyle.ChangeVisualStyle(this.OfficeScrollBarStyle);
				this.UISortIndicatorStyle.ChangeVisualStyle(this.OfficeColorScheme);
				this.UISortIndicatorStyle.ChangeVisualStyle(this.OfficeCustomColor);
			}

			if (this.Scroller != null)
			{
				this.Scroller.ChangeVisualStyle(this.VisualStyle);
				this.Scroller.ChangeVisualStyle(this.OfficeScrollBarStyle);
				this.Scroller.ChangeVisualStyle(this.OfficeColorScheme);
				this.Scroller.ChangeVisualStyle(this.OfficeCustomColor);
			}

			this._RecalculateLayout();
		}
		
		/// <summary>
		/// Restyles only when the style's visual style differs from the requested one, so repeated
		/// invalidations of the same area do no work.
		/// </summary>
		private void ApplyStyle(TimeLineFormatStyle style, VisualStyle visualStyle)
		{
			if (style.vStyle != visualStyle)
			{
				Janus.Windows.Common.Office2007ControlRenderer renderer = null;
				if (this.VisualStyle == VisualStyle.Office2010)
				{
					renderer = Office2010SchemeInformation.GetControlRenderer((Janus.Windows.Common.OfficeColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
				}
				else if (this.VisualStyle == VisualStyle.Office2007)
				{
					renderer = Office2007SchemeInformation.GetControlRenderer((Janus.Windows.Common.Office2007ColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
				}
				style.ChangeVisualStyle(visualStyle, this.ColorSchemeTextGet, renderer);
			}
		}		
		/// <summary>
		/// Border changes are handed to the base class and end with a new layout, with no repaint
		/// here. Other areas restyle only their own style; areas not listed only repaint.
		/// </summary>
		internal override void InvalidateAreasStyle(ThemedArea invalidArea)
		{
			if (invalidArea == ThemedArea.Border)
			{
				base.InvalidateAreasStyle(invalidArea);
				this._RecalculateLayout();
				
				return;
			}

			// Each area may carry its own visual style, which can differ from the control's.
			VisualStyle visualStyle = this.GetStyle(invalidArea);

			switch (invalidArea)
			{
				case ThemedArea.LowerTierScale:
					this.ApplyStyle(this.LowerScaleTierFormatStyle, visualStyle);
					break;	

				case ThemedArea.UpperTierScale:
					this.ApplyStyle(this.UpperScaleTiersFormatStyle, visualStyle);
					break;

				case ThemedArea.DropDownCalendar:
					this.dropDownCalendar.SetEditBoxStyle(visualStyle);
					this.dropDownCalendar.PropertyChanged();
					break;

				case ThemedArea.GroupRows:
					this.ApplyStyle(groupRowFormatStyle, visualStyle);
					break;
			}

			// Repaints child controls as well as the control itself.
			this.Invalidate(true);			
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged (e);

			// The renderer colors depend on system colors, so every style is rebuilt.
			this.ctrl_styleChanged();

			if (this.dropDownCalendar != null)
			{
				this.dropDownCalendar.SetWindowsThemedVisualStyle();
			}

			this.Invalidate();
		}


		/// <summary>
		/// When the bound source is disposed, the control disconnects completely. Force is set, and
		/// the binding member is empty.
		/// </summary>
		private void dataSource_Disposed(object sender, EventArgs e)
		{
			this.SetDataConnection(null, new BindingMemberInfo(String.Empty), true);
		}
		#endregion
		#region Current BindingContext and CurrencyManager		
		/// <summary>
		/// The control keeps its own BindingContext, separate from the form's. It is created on
		/// first use and reused afterwards.
		/// </summary>
		[SpecialName]
		private BindingContext getBindingContext()
		{
			if (this.bindingContext == null)
			{
				this.bindingContext = new BindingContext();
			}

			return this.bindingContext;
		}
		/// <summary>
		/// Returns true only when the bound list has a property named like the member's field. The
		/// match ignores case, and list-typed properties are skipped. Without a currency manager
		/// the result is always false.
		/// </summary>
		private bool CheckDataMember(BindingMemberInfo dataMember)
		{
			if (this.currencyManager != null)
			{
				PropertyDescriptorCollection pdc = this.currencyManager.GetItemProperties();
				int count = pdc.Count;

				bool found = false;
				for (int i = 0; i < count; i++)
				{
					if (!typeof(IList).IsAssignableFrom(pdc[i].PropertyType) && String.Compare(pdc[i].Name, dataMember.BindingField, true) == 0)
					{
						found = true;
						break;
					}
				}
				
				return found;
			}

			return false;
		}
		
		/// <summary>
		/// Gets the CurrencyManager for the collection that the control is displaying.
		/// </summary>
		[SpecialName]
		internal CurrencyManager GetDataCurrencyManager()
		{
			return this.currencyManager;
		}

		/// <summary>
		/// Swaps the active currency manager. The ItemChanged handler is moved from the old manager
		/// to the new one, so the old list can no longer trigger updates.
		/// </summary>
		[SpecialName]		
		internal void SetDataCurrencyManagerStateHandler(CurrencyManager currencyManager)
		{
			if (this.currencyManager != currencyManager)
			{
				if (this.currencyManager != null)
				{
					this.currencyManager.ItemChanged -= new ItemChangedEventHandler(this.currencyManager_ItemChanged);
				}

				this.currencyManager = currencyManager;
				
				if (this.currencyManager != null)
				{
					this.currencyManager.ItemChanged +=new ItemChangedEventHandler(this.currencyManager_ItemChanged);
					// The new manager is wrapped as the root list the internal time line reads its
					// items from.
					this.dataManager.BindableRootList = new TimeLineCurrencyManager(this.currencyManager);
				}

				// These steps also run when the new manager is null, leaving an empty, repainted
				// control.
				this.ClearTimeLineItem();
				this._RecalculateLayout();
				this.Render();
			}
		}
		#endregion

		#region Helper
		/// <summary>
		/// An index of -1 reports a change to the whole list rather than to one row. The wrapper is
		/// rebuilt only when the manager now points at a different list instance.
		/// </summary>
		private void currencyManager_ItemChanged(object sender, ItemChangedEventArgs e)
		{
			if (e.Index == -1)
			{
				TimeLineCurrencyManager ccm2 = this.dataManager.BindableRootList as TimeLineCurrencyManager;
				if (ccm2 != null && ccm2.List != this.currencyManager.List)
				{
					this.dataManager.BindableRootList = new TimeLineCurrencyManager(this.currencyManager);
				}
			}
		}
		#endregion
		#region public
		/// <summary>
		/// Gets the Groups collection of the TimeLine.
		/// </summary>
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TimeLineGroupCollection Groups
		{
			get
			{
				// The collection belongs to the internal time line's root table; this property
				// only exposes it with its concrete type.
				return (TimeLineGroupCollection)this.dataManager.RootTable.Groups;
			}
		}
		/// <summary>
		/// Indicates whether last <see cref="TimeLineGroup"/> in the <see cref="Groups"/> collection can be expanded and collapsed.
		/// </summary>
		[Description("Specifies whether the last group in the TimeLine can be expanded and collapsed.")]
		[DefaultValue(true)]
		[Category("Groups and Filter")]
		public bool AllowExpandRowHeader
		{
			get
			{
				return this.allowExpandLastGroup;
			}

			set
			{
				// Any change re-arranges the contents; setting the same value again does nothing.
				if (this.allowExpandLastGroup != value)
				{			
					this.allowExpandLastGroup = value;
					this._RecalculateLayout();
				}
			}
		}
		/// <summary>
		/// Gets or sets the width of the <see cref="TimeLineRowHeader"/>. 
		/// </summary>
		[DefaultValue(120)]
		[Description("Specifies the width of the row headers.")]
		[Category("Groups and Filter")]
		public int RowHeaderWidth
		{
			get
			{
				return this.rowHeaderWidth;
			}

			set
			{
				// Any change triggers a new layout; setting the same value again does nothing.
				if (this.rowHeaderWidth != value)
				{			
					this.rowHeaderWidth = value;
					this._RecalculateLayout();
				}
			}
		}
		/// <summary>
		/// Represent the current collapsed state of the <see cref="Janus.Windows.TimeLine.TimeLineRowHeader"/> control.
		/// </summary>
		[DefaultValue(GroupMode.Default)]
		[Category("Groups and Filter")]
		[Description("Determines whether row headers are collapsed or expanded.")]
		public GroupMode RowHeaderGroupMode
		{
			get
			{
				return this.allRowsCollapsed;
			}

			set
			{
				// A change reloads every item instead of only re-arranging, since the collapsed
				// state is applied when rows are built.
				if (this.allRowsCollapsed != value)
				{
					this.allRowsCollapsed = value;
					this.UnloadAndLoadItems();
				}
			}
		}

		[SpecialName]
		internal GroupMode GetRowHeaderGroupMode()
		{
			// Default resolves to the control's default collapsed state, so callers never receive
			// Default from this method.
			if (this.allRowsCollapsed == GroupMode.Default)
			{
				return this.defaultRowAreCollapsed;
			}

			return this.allRowsCollapsed;
		}

		/// <summary>
		/// Determines whether the last group in the TimeLine is displayed as a <see cref="TimeLineRowHeader"/> or as a <see cref="TimeLineGroupRow"/>.
		/// </summary>
		[Category("Groups and Filter")]
		[Description("Specifies whether the last group of the TimeLine should be displayed as a row header or as a group row.")]
		[DefaultValue(false)]
		public bool ShowLastGroupAsRowHeader
		{
			get
			{
				return this.showLastGroupAsRowHeader;
			}

			set
			{
				if (this.showLastGroupAsRowHeader != value)
				{			
					this.showLastGroupAsRowHeader = value;
					this._RecalculateLayout();
				}
			}
		}

		/// <summary>
		/// It is used internally during deserialization.
		/// </summary>
		internal  void SetItemStyleFromLayoutReader(TimeLineItem item, JanusLayoutReader reader)
		{
			// Copies the deserialized item's values into its backing row in one BeginEdit/EndEdit
			// batch: first the five time and text values, then one value per field.
			JanusRow r = item.dataRow;
			r.BeginEdit();
			r.SetValue(this.GetStartTimeMemberField, item.StartTime);
			r.SetValue(this.GetEndTimeMemberField, item.EndTime);
			r.SetValue(this.GetTitleMemberField, item.Text);
            r.SetValue(this.GetStartDateMemberField, item.EstimatedStartTime);
            r.SetValue(this.GetEndDateMemberField, item.EstimatedEndTime);
			int count = 0;
			foreach (TimeLineField field in this.Fields)
			{
                // Field values are found by position ("Field0", "Field1", ...) in the current
                // Fields order, so the order must match the order used when the items were saved.
                // A missing or null value leaves that row cell unchanged.
                object value = JanusLayoutReader.GetPropertyValue(reader, "Field" + count, field.Type, null);
				if (value != null)
				{
					r.SetValue(field, value);
				}
				count++;
			}
			r.EndEdit();
		}
		#endregion

		#region events

		#region DrawTimeLineArea
		/// <summary>
		/// Occurs when the control has to draw custom content of an area.
		/// </summary>
		public event DrawTimeLineEventHandler DrawTimeLineArea
		{
			add
			{
				// Handlers are kept in the control's Events list under a static key, so unused
				// events add no storage per instance.
				this.Events.AddHandler(EventDrawTimeLineArea,value);
			}
			remove
			{
				this.Events.RemoveHandler(EventDrawTimeLineArea,value);
			}
		}

		/// <summary>
		/// Raises the <see cref="DrawTimeLineArea"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnDrawTimeLineArea(DrawTimeLineAreaEventArgs e)
		{
			// The same key reads back every handler added above, combined into one delegate.
			DrawTimeLineEventHandler handler = (DrawTimeLineEventHandler) this.Events[EventDrawTimeLineArea];

			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// It is used internally to raise the DrawTimeLineArea event.
		/// </summary>
		internal void RaiseDrawTimeLineArea(DrawTimeLineAreaEventArgs e)
		{
			// Raised only when the area's flags overlap the ownerDrawArea mask. For example, a
			// mask that holds only the lower scale never raises the event for group rows.
			if ((this.ownerDrawnArea & e.OwnerDrawnArea) != 0)
				OnDrawTimeLineArea(e);
		}
		#endregion


		#region SelectedItemsChanged
		/// <summary>
		/// Occurs when the selected items collection has changed.
		/// </summary>
		[Description("Event fired when the SelectedItems collection of the TimeLine is changed.")]
		public event EventHandler SelectedItemsChanged
		{
			add
			{
				// Handlers share the Events list, keyed by this event's own key.
				this.Events.AddHandler(EventSelectedItemsChanged,value);
			}
			remove
			{
				this.Events.RemoveHandler(EventSelectedItemsChanged,value);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedItemsChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedItemsChanged(EventArgs e)
		{
			// Reads back the combined handler stored under this event's key.
			EventHandler handler = (EventHandler) this.Events[EventSelectedItemsChanged];

			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// It is used internally to raise the SelectedItemsChanged event.
		/// </summary>
		internal void RaiseSelectedItemsChanged()
		{
			// Raised only while isSelectionChanged is set; otherwise the call does nothing.
			if (this.isSelectionChanged == true)
				OnSelectedItemsChanged(EventArgs.Empty);
		}
		#endregion

		#region Editing item
        /// <summary>
        /// Occurs when user is editing a item by mouse-clicking the item.
        /// </summary>
		[Description("Event raised when a TimeLineItem in the TimeLine control is clicked in the edit area.")]
		public event ItemCancelEventHandler EditingItem
		{
			add
			{
				// Stored in the Events list like the other events of this control.
				Events.AddHandler(EventEditingItem,value);
			}
			remove
			{
				Events.RemoveHandler(EventEditingItem,value);
			}
		}

		/// <summary>
		/// Raises the <see cref="EditingItem"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnEditingItem(ItemCancelEventArgs e)
		{
			// The same args object goes to every handler, so a cancel set by one handler is seen
			// by the handlers that run after it.
			ItemCancelEventHandler handler = (ItemCancelEventHandler) Events[EventEditingItem];

			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region FormattingGroupRow
		/// <summary>
		/// Occurs before a TimeLineGroupRow instance is loaded in the current view. 
		/// </summary>
		[Description("Event fired each time a TimeLineGroupRow is loaded for display")]
		public event FormattingGroupRowEventHandler FormattingGroupRow
		{
			// Handlers receive the row before it is displayed and can change how it looks.
			add{Events.AddHandler(EventFormattingGroupRow, value);}
			remove{Events.RemoveHandler(EventFormattingGroupRow , value);}
		}

		/// <summary>
		/// Raises the <see cref="FormattingGroupRow"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormattingGroupRow(FormattingGroupRowEventArgs e)
		{
			// Invoked once for each group row as it is loaded.
			FormattingGroupRowEventHandler handler=(FormattingGroupRowEventHandler)Events[EventFormattingGroupRow];
			if (handler!=null) 
				handler(this, e);
		}
		#endregion

		#region FilterApplied
		/// <summary>
		/// Occurs after the filter has been applied.  
		/// </summary>
		public event EventHandler FilterApplied
		{
			add
			{
				// Raised after filtering, so handlers see the filtered state.
				Events.AddHandler(EventFilterApplied, value);
			}
			remove
			{
				Events.RemoveHandler(EventFilterApplied, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="FilterApplied"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFilterApplied(EventArgs e)
		{
			// Nothing happens when no handler is attached.
			EventHandler handler = (EventHandler)Events[EventFilterApplied];

			if (handler != null) handler(this, e);
		}
		#endregion

		#region ItemRead
		/// <summary>
		/// Occurs when an item is read from the data source. 
		/// </summary>
		[Description("Event fired when a row in the data source is read resulting in the creation of a new TimeLineItem.")]
		public event ItemEventHandler ItemRead
		{
			add
			{
				// Raised once for each data-source row that becomes an item.
				Events.AddHandler(EventItemRead, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemRead, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemRead"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemRead(ItemEventArgs e)
		{
			// Every handler gets the same ItemEventArgs instance.
			ItemEventHandler handler = (ItemEventHandler)Events[EventItemRead];

			if (handler != null) handler(this, e);
		}
		#endregion

		#region ApplyingFilter
		/// <summary>
		/// Occurs before the TimeLine is filtered.
		/// </summary>
		[Description("Occurs before the items in the control are filtered.")]	
		public event CancelEventHandler ApplyingFilter
		{
			add
			{
				// Handlers receive CancelEventArgs and may set Cancel on them before the filter
				// runs.
				Events.AddHandler(EventApplyingFilter, value);
			}
			
			remove
			{
				// Removes the handler from the same key used by add.
				Events.RemoveHandler(EventApplyingFilter, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ApplyingFilter"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnApplyingFilter(CancelEventArgs e)
		{
			// Ping the delegate of this event.
			CancelEventHandler handler =	(CancelEventHandler) Events[EventApplyingFilter];

			// Raise the event.
			if (handler != null) handler(this, e);
		}
		#endregion

		#endregion
	}
}
