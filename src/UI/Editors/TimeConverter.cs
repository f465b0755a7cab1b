using System;
using System.ComponentModel;
using System.Globalization;
using LorleDor.Schedule;

namespace LorleDor.UI.Editors
{
	/// <summary>
	/// Shows a TimeValue in a property grid as "hh:mm tt" text and reads typed text back into a
	/// TimeValue; the date part of the text, if any, is dropped.
	/// </summary>
	class TimeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Text that is not a time throws FormatException, which the grid shows to the user.
				DateTime time = DateTime.Parse((string)value, culture);
				return new TimeValue(time.Hour, time.Minute);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is TimeValue)
			{
				return ((TimeValue)value).ToString("hh:mm tt", culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
