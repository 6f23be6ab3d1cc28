/*
 * Lets design-time property grids show a filter condition as text: conversion to string is
 * accepted, and the text comes from the condition's own ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Web.GridEX.Design
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
	public class FilterConditionConverter : TypeConverter
	{
		public FilterConditionConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
		{
			if (type == typeof(string))
				return true;

			return base.CanConvertTo (context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null value returns a fixed encoded placeholder instead of reaching the cast below.
			if (value == null)
				return a.asl("ᒑᓗᓘᓗᓎᒒ");
			GridEXFilterCondition fc = (GridEXFilterCondition)value;
			return fc.ToString();
		}
	}
}
