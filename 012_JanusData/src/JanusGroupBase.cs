using System;
using System.Collections;
using System.Globalization;

namespace Janus.Data
{
	/// <summary>
	/// Represents a grouping inside a <see cref="JanusGroupCollectionBase"/> object: the field (or custom group)
	/// whose values split the rows of a table into group rows.
	/// </summary>
	public class JanusGroupBase : JanusCollectionElement, IJanusGroup
	{
		private JanusFieldBase field;
		private JanusFieldBase[] fields;
		private JanusCustomGroupBase customGroup;
		private SortOrder sortOrder;
		private GroupInterval groupInterval;
		private FormatMode groupFormatMode;
		private string groupFormatString;
		private string multipleFieldSeparator;
		private GroupTotalVisibility totalVisibility;
		private DateTime today;

		public JanusGroupBase() : this(null)
		{
		}

		public JanusGroupBase(JanusFieldBase field) : this(field, SortOrder.Ascending)
		{
		}

		public JanusGroupBase(JanusFieldBase field, SortOrder sortOrder)
		{
			this.field = field;
			this.sortOrder = sortOrder;
			this.multipleFieldSeparator = ", ";
			this.today = DateTime.Today;
		}

		internal static JanusGroupBase Create(JanusFieldBase field)
		{
			return new JanusGroupBase(field);
		}

		internal static JanusGroupBase New()
		{
			return new JanusGroupBase();
		}

		protected JanusFieldBase BaseField
		{
			get
			{
				return this.field;
			}
			set
			{
				if (this.field != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.field = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected JanusFieldBase[] BaseFields
		{
			get
			{
				return this.fields;
			}
			set
			{
				if (!this.OnSettingsChanging())
				{
					return;
				}
				this.fields = value;
				this.OnSettingsChanged();
			}
		}

		protected JanusCustomGroupBase BaseCustomGroup
		{
			get
			{
				return this.customGroup;
			}
			set
			{
				if (this.customGroup != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.customGroup = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected SortOrder BaseSortOrder
		{
			get
			{
				return this.sortOrder;
			}
			set
			{
				if (this.sortOrder != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.sortOrder = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected GroupInterval BaseGroupInterval
		{
			get
			{
				return this.groupInterval;
			}
			set
			{
				if (this.groupInterval != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.groupInterval = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected bool ShouldSerializeBaseGroupInterval()
		{
			return this.groupInterval != GroupInterval.Default;
		}

		protected FormatMode BaseGroupFormatMode
		{
			get
			{
				return this.groupFormatMode;
			}
			set
			{
				if (this.groupFormatMode != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.groupFormatMode = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected string BaseGroupFormatString
		{
			get
			{
				return this.groupFormatString;
			}
			set
			{
				if (this.groupFormatString != value)
				{
					if (!this.OnSettingsChanging())
					{
						return;
					}
					this.groupFormatString = value;
					this.OnSettingsChanged();
				}
			}
		}

		protected string BaseMultipleFieldSeparator
		{
			get
			{
				return this.multipleFieldSeparator;
			}
			set
			{
				this.multipleFieldSeparator = value;
			}
		}

		public virtual GroupTotalVisibility TotalVisibility
		{
			get
			{
				if (this.totalVisibility != GroupTotalVisibility.Default)
				{
					return this.totalVisibility;
				}
				JanusTableBase table = this.GetPreferableTable();
				if (table == null || table.GetGroupTotalRows() == GroupTotals.Never)
				{
					return GroupTotalVisibility.Hidden;
				}
				return GroupTotalVisibility.Visible;
			}
			set
			{
				this.totalVisibility = value;
			}
		}

		protected JanusTableBase BaseTable
		{
			get
			{
				return this.CollectionOwner as JanusTableBase;
			}
		}

		#region Internal methods used by the rows
		internal JanusTableBase GetPreferableTable()
		{
			if (this.field != null && ((IJanusField)this.field).Table != null)
			{
				return (JanusTableBase)((IJanusField)this.field).Table;
			}
			return this.BaseTable;
		}

		internal JanusTableBase GetRowKeysTable()
		{
			return this.GetPreferableTable();
		}

		internal CultureInfo GetSortCulture()
		{
			JanusTableBase table = this.GetPreferableTable();
			return DataUtility.GetCulture(table == null ? null : table.DataSourceManager);
		}

		internal IComparer GetSortComparer()
		{
			if (this.field == null)
			{
				return null;
			}
			IJanusField info = this.field;
			return info.GroupComparer != null ? info.GroupComparer : info.SortComparer;
		}

		// Orders group values as the group sorts them.
		internal IComparer CreateComparer()
		{
			return new GroupValueComparer(this);
		}

		private class GroupValueComparer : IComparer
		{
			private JanusGroupBase group;

			internal GroupValueComparer(JanusGroupBase group)
			{
				this.group = group;
			}

			int IComparer.Compare(object x, object y)
			{
				int result = DataUtility.Compare(this.group.GetSortCulture(), x, y, this.group.GetSortComparer(), true, false);
				return this.group.sortOrder == SortOrder.Descending ? -result : result;
			}
		}

		internal IComparer GetKeyComparer()
		{
			if (this.field != null && this.customGroup == null && ((IJanusField)this.field).CompareIgnoreCase)
			{
				return new CaseInsensitiveComparer(this.GetSortCulture());
			}
			return null;
		}

		internal object GetRowValue(JanusRow row)
		{
			if (this.field == null)
			{
				return null;
			}
			return row.GetValue(this.field);
		}

		internal object GetRowGValue(JanusRow row)
		{
			return this.GetIntervalValue(this.GetRowValue(row));
		}

		internal object GetValue(JanusRow row)
		{
			return this.GetRowGValue(row);
		}

		internal void BeforeRefreshRows()
		{
			this.today = DateTime.Today;
		}

		internal void AfterRefreshRows()
		{
		}

		private GroupInterval GetInterval()
		{
			if (this.groupInterval == GroupInterval.Default && this.field != null)
			{
				return ((IJanusField)this.field).GroupInterval;
			}
			return this.groupInterval;
		}

		internal object GetIntervalValue(object value)
		{
			if (DataUtility.IsNull(value))
			{
				return value;
			}
			switch (this.GetInterval())
			{
				case GroupInterval.Text:
					return Convert.ToString(value, this.GetSortCulture());
				case GroupInterval.Alphabetical:
					string text = Convert.ToString(value, this.GetSortCulture());
					return text.Length == 0 ? text : text.Substring(0, 1).ToUpper(this.GetSortCulture());
			}
			if (!(value is DateTime))
			{
				return value;
			}
			DateTime date = (DateTime)value;
			switch (this.GetInterval())
			{
				case GroupInterval.Date:
					return date.Date;
				case GroupInterval.Month:
					return new DateTime(date.Year, date.Month, 1);
				case GroupInterval.Quarter:
					return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
				case GroupInterval.Year:
					return new DateTime(date.Year, 1, 1);
				case GroupInterval.Hour:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
				case GroupInterval.Minute:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
				case GroupInterval.Second:
					return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
				case GroupInterval.OutlookDates:
					return this.GetOutlookDateRange(date);
			}
			return value;
		}

		internal OutlookDateRange GetOutlookDateRange(DateTime date)
		{
			DateTime day = date.Date;
			int diff = (int)(day - this.today).TotalDays;
			DateTime weekStart = this.today.AddDays(-(int)this.today.DayOfWeek);
			int weekDiff = (int)Math.Floor((day - weekStart).TotalDays / 7.0);
			int monthDiff = (day.Year - this.today.Year) * 12 + day.Month - this.today.Month;
			if (diff == 0)
			{
				return OutlookDateRange.Today;
			}
			if (diff == -1)
			{
				return OutlookDateRange.Yesterday;
			}
			if (diff == 1)
			{
				return OutlookDateRange.Tomorrow;
			}
			if (weekDiff == 0)
			{
				return (OutlookDateRange)((int)OutlookDateRange.FirstDayCurrentWeek + (int)day.DayOfWeek);
			}
			if (weekDiff < 0)
			{
				if (weekDiff >= -3)
				{
					return weekDiff == -1 ? OutlookDateRange.LastWeek : (weekDiff == -2 ? OutlookDateRange.TwoWeeksAgo : OutlookDateRange.ThreeWeeksAgo);
				}
				if (monthDiff == 0)
				{
					return OutlookDateRange.EarlierThisMonth;
				}
				return monthDiff == -1 ? OutlookDateRange.LastMonth : OutlookDateRange.Older;
			}
			if (weekDiff <= 3)
			{
				return weekDiff == 1 ? OutlookDateRange.NextWeek : (weekDiff == 2 ? OutlookDateRange.TwoWeeksAway : OutlookDateRange.ThreeWeeksAway);
			}
			if (monthDiff == 0)
			{
				return OutlookDateRange.LaterThisMonth;
			}
			return monthDiff == 1 ? OutlookDateRange.NextMonth : OutlookDateRange.BeyondNextMonth;
		}

		internal string GetDateGroupText(object value)
		{
			if (value is OutlookDateRange)
			{
				JanusTableBase table = this.GetPreferableTable();
				if (table != null && table.DataSourceManager != null)
				{
					return table.DataSourceManager.GetOutlookRangeName((OutlookDateRange)value);
				}
				return value.ToString();
			}
			if (this.field == null)
			{
				return Convert.ToString(value);
			}
			string format = this.groupFormatString;
			if (format == null && value is DateTime)
			{
				switch (this.GetInterval())
				{
					case GroupInterval.Date:
						format = "d";
						break;
					case GroupInterval.Month:
						format = "MMMM yyyy";
						break;
					case GroupInterval.Year:
						format = "yyyy";
						break;
					case GroupInterval.Quarter:
						DateTime date = (DateTime)value;
						return "Q" + ((date.Month - 1) / 3 + 1) + " " + date.Year;
				}
			}
			if (format == null)
			{
				return this.field.ConvertValueToText(value);
			}
			return this.field.ConvertValueToText(value, this.groupFormatMode, format, null);
		}
		#endregion

		#region IJanusGroup Members
		IJanusField IJanusGroup.Field
		{
			get
			{
				return this.BaseField;
			}
			set
			{
				this.BaseField = (JanusFieldBase)value;
			}
		}

		IJanusTable IJanusGroup.Table
		{
			get
			{
				return this.GetPreferableTable();
			}
		}

		IJanusCustomGroup IJanusGroup.CustomGroup
		{
			get
			{
				return this.BaseCustomGroup;
			}
			set
			{
				this.BaseCustomGroup = (JanusCustomGroupBase)value;
			}
		}

		SortOrder IJanusGroup.SortOrder
		{
			get
			{
				return this.BaseSortOrder;
			}
			set
			{
				this.BaseSortOrder = value;
			}
		}

		GroupInterval IJanusGroup.GroupInterval
		{
			get
			{
				return this.BaseGroupInterval;
			}
			set
			{
				this.BaseGroupInterval = value;
			}
		}

		FormatMode IJanusGroup.GroupFormatMode
		{
			get
			{
				return this.BaseGroupFormatMode;
			}
			set
			{
				this.BaseGroupFormatMode = value;
			}
		}

		string IJanusGroup.GroupFormatString
		{
			get
			{
				return this.BaseGroupFormatString;
			}
			set
			{
				this.BaseGroupFormatString = value;
			}
		}

		IJanusField[] IJanusGroup.Fields
		{
			get
			{
				if (this.fields == null && this.customGroup != null && ((IJanusCustomGroup)this.customGroup).CustomGroupType == CustomGroupType.CompositeColumns)
				{
					return ((IJanusCustomGroup)this.customGroup).CompositeFields;
				}
				return this.fields;
			}
		}

		string IJanusGroup.MultipleFieldSeparator
		{
			get
			{
				return this.BaseMultipleFieldSeparator;
			}
			set
			{
				this.BaseMultipleFieldSeparator = value;
			}
		}
		#endregion
	}
}
