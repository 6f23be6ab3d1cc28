/*
 * Turns four flags enums (ScheduleDayOfWeek, ThemedArea, AllowAppointmentDrag and OwnerDrawnArea)
 * into display text. If the value equals a single named member, that member's name is used.
 * Otherwise the names of all nonzero members whose bits are all set in the value are joined with
 * "; ". Null gives an empty string, and so does a value of any other enum type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
namespace Janus.Windows.Schedule
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class FlagsEnumConverter : TypeConverter
	{
		public FlagsEnumConverter()
		{
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(type);
		}


		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				return "";
			}
			Type type = value.GetType();
			string text = "";
			// The members are fetched once and shared by both passes of whichever branch runs.
			Array values = Enum.GetValues(type);

			if (type == typeof(ScheduleDayOfWeek))
			{
				// The first pass handles an exact match, including a combination that has its own
				// name or a zero member, and stops at the first one found.
				for (int i = 0; i < values.Length; i++)
				{
					if ((ScheduleDayOfWeek)value == (ScheduleDayOfWeek)values.GetValue(i))
					{
						text = values.GetValue(i).ToString();
						break;
					}
				}

				// An empty result means no member equals the value, so the value is split into
				// flags.
				if (text == "")
				{
					for (int i = 0; i < values.Length; i++)
					{
						// A member counts when all of its bits are set in the value. Zero members
						// are skipped because every value contains them. For example, with no
						// member equal to 5, a value of 5 with members 1 and 4 gives "name1;
						// name4".
						if (((ScheduleDayOfWeek)value & (ScheduleDayOfWeek)values.GetValue(i)) ==
							(ScheduleDayOfWeek)values.GetValue(i) && (int)values.GetValue(i) != 0)
						{
							// The separator goes only between names, so the text never starts with
							// "; ".
							if (text.Length > 0)
							{
								text = text + "; ";
							}
							text = text + values.GetValue(i).ToString();
						}
					}
				}
				// If nothing matched in either pass, for example 0 with no zero member, the result
				// is an empty string.
				return text;
			}
			if (type == typeof(ThemedArea))
			{
				for (int i = 0; i < values.Length; i++)
				{
					if ((ThemedArea)value == (ThemedArea)values.GetValue(i))
					{
						text = values.GetValue(i).ToString();
						break;
					}
				}

				if (text == "")
				{
					for (int i = 0; i < values.Length; i++)
					{
						if (((ThemedArea)value & (ThemedArea)values.GetValue(i)) ==
							(ThemedArea)values.GetValue(i) && (int)values.GetValue(i) != 0)
						{
							if (text.Length > 0)
							{
								text = text + "; ";
							}
							text = text + values.GetValue(i).ToString();
						}
					}
				}
				return text;
			}
			if (type == typeof(AllowAppointmentDrag))
			{
				for (int i = 0; i < values.Length; i++)
				{
					if ((AllowAppointmentDrag)value == (AllowAppointmentDrag)values.GetValue(i))
					{
						text = values.GetValue(i).ToString();
						break;
					}
				}

				if (text == "")
				{
					for (int i = 0; i < values.Length; i++)
					{
						if (((AllowAppointmentDrag)value & (AllowAppointmentDrag)values.GetValue(i)) ==
							(AllowAppointmentDrag)values.GetValue(i) && (int)values.GetValue(i) != 0)
						{
							if (text.Length > 0)
							{
								text = text + "; ";
							}
							text = text + values.GetValue(i).ToString();
						}
					}
				}
				return text;

			}
			if (type == typeof(OwnerDrawnArea))
			{
				// Only the OwnerDrawnArea branch guards its work with a try block.
				try
				{
					for (int i = 0; i < values.Length; i++)
					{
						if ((OwnerDrawnArea)value == (OwnerDrawnArea)values.GetValue(i))
						{
							text = values.GetValue(i).ToString();
							break;
						}
					}

					if (text == "")
					{
						for (int i = 0; i < values.Length; i++)
						{
							if (((OwnerDrawnArea)value & (OwnerDrawnArea)values.GetValue(i)) ==
							(OwnerDrawnArea)values.GetValue(i) && (int)values.GetValue(i) != 0)
							{
								if (text.Length > 0)
								{
									text = text + "; ";
								}
								text = text + values.GetValue(i).ToString();
							}
						}
					}
					return text;
				}
				catch (Exception ex)
				{
					// The exception's full text is shown in a message box rather than passed to
					// the caller.
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
			// After a caught exception, this returns whatever text was built up to that point, or
			// an empty string.
			return text;
		}
	}
}
