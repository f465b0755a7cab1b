using System;
using System.Windows.Forms;

namespace LorleDor.UI.Editors
{
	/// <summary>
	/// The list that FlagEnumUIEditor drops down: one checkable item per value of a flag enum.
	/// </summary>
	class FlagCheckedListBox : CheckedListBox
	{
		private Type _enumType;

		public FlagCheckedListBox()
		{
			CheckOnClick = true;
		}

		/// <summary>
		/// Setting it lists every value of the enum's type, checked where the value holds that
		/// flag; reading it combines the checked items into a value of the same type.
		/// </summary>
		public Enum EnumValue
		{
			get
			{
				int value = 0;
				foreach (FlagCheckedListBoxItem item in CheckedItems)
					value |= item.Value;
				return (Enum)Enum.ToObject(_enumType, value);
			}
			set
			{
				_enumType = value.GetType();
				FlagCheckedListBoxItem composite = new FlagCheckedListBoxItem(Convert.ToInt32(value), value.ToString());
				Items.Clear();
				foreach (object member in Enum.GetValues(_enumType))
				{
					FlagCheckedListBoxItem item = new FlagCheckedListBoxItem(Convert.ToInt32(member), member.ToString());
					Items.Add(item, item.Value != 0 && item.IsMemberFlag(composite));
				}
			}
		}
	}
}
