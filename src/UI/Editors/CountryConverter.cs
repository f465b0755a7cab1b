/*
 * Property-grid converter that offers Countries.All as a fixed drop-down list and turns a chosen
 * string back into its CountryDetails.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LorleDor.Common;

namespace LorleDor.UI.Editors
{
	class CountryConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// The list is exclusive, so only listed countries can be chosen, not free text.
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(Countries.All);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Matches on each entry's ToString text; the first exact match wins.
				return Countries.All.Find(delegate(CountryDetails test){ return test.ToString() == value.ToString(); });
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
