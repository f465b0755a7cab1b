/*
 * A property-grid drop-down editor for flag enums. EditValue converts the current value to the
 * property's type, hands it to a FlagCheckedListBox shown through the Windows Forms editor
 * service, and returns the box's value once the drop-down closes. FlagCheckedListBoxItem pairs an
 * integer value with a caption and tests whether it is a single bit contained in a composite
 * value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace LorleDor.UI.Editors
{
	internal class FlagEnumUIEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// One list box is created with the editor and reused for every edit.
		/// </summary>
		private FlagCheckedListBox flagEnumCB;

		public FlagEnumUIEditor()
		{
			flagEnumCB = new FlagCheckedListBox();
			flagEnumCB.BorderStyle = BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					flagEnumCB.EnumValue = (Enum)Convert.ChangeType(value, context.PropertyDescriptor.PropertyType);
					edSvc.DropDownControl(flagEnumCB);
					return flagEnumCB.EnumValue;
				}
			}
			// Reached when the context, its instance, the provider or the editor service is
			// missing.
			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}

	class FlagCheckedListBoxItem
	{
		private int _value;
		private string _caption;

		public FlagCheckedListBoxItem(int value, string caption)
		{
			this.Value = value; this.Caption = caption;
		}
		public override string ToString()
		{
			return this.Caption;
		}
		public bool IsFlag
		{
			// Value & (Value - 1) clears the lowest set bit, so the result is zero only for a
			// single bit or for zero: 4 & 3 = 0, but 6 & 5 = 4.
			get { return ((Value & (Value - 1)) == 0); }
		}
		public bool IsMemberFlag(FlagCheckedListBoxItem composite)
		{
			// True when this item is a single flag whose bit is set in composite: 4 in 6 gives 6 &
			// 4 = 4. A value of 0 counts as a member of every composite.
			return this.IsFlag && ((this.Value & composite.Value) == this.Value);
		}
		public int Value
		{
			get { return this._value; }
			set { this._value = value; }
		}
		public string Caption
		{
			get { return this._caption; }
			set { this._caption = value; }
		}
	}

}
