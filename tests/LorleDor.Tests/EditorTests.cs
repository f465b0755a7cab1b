/*
 * Drives the custom property-grid editors without showing a grid. It covers the flag-enum
 * drop-down editor on a weekly recurrence's Days, the country converter on Account and the time
 * converter on Scheduled.SendTime. DropDown acts as both the descriptor context and the editor
 * service, so the editor hands its checked list straight to DropDownControl. The test changes a
 * check there before the edit returns.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LorleDor.Common;
using LorleDor.Schedule;
using LorleDor.UI.Editors;
using Xunit;

namespace LorleDor.Tests
{
    public class EditorTests
    {
        /// <summary>A property grid's side of a drop-down edit: the user checks Wednesday.</summary>
        class DropDown : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            /// <summary>
            /// Returning itself for every service type is how the editor obtains this object as its
            /// IWindowsFormsEditorService.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.OK; }
            /// <summary>
            /// Runs while the editor waits. The list must show all seven days with Monday and
            /// Friday already checked, and checking item 2 is expected to add Wednesday.
            /// </summary>
            public void DropDownControl(Control control)
            {
                CheckedListBox list = (CheckedListBox)control;
                Assert.Equal(7, list.Items.Count);
                Assert.Equal(2, list.CheckedItems.Count);
                list.SetItemChecked(2, true);
            }
        }

        [Fact]
        public void FlagEnumEditorDropsDownTheFlagsAndCombinesTheChecked()
        {
            WeeklyRecurrence weekly = new WeeklyRecurrence { Days = DaysOfWeekMask.Monday | DaysOfWeekMask.Friday };
            PropertyDescriptor days = TypeDescriptor.GetProperties(weekly)["Days"];
            UITypeEditor editor = (UITypeEditor)days.GetEditor(typeof(UITypeEditor));
            DropDown grid = new DropDown { PropertyDescriptor = days, Instance = weekly };

            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(grid));
            // The grid is passed as both context and provider, so the editor's service lookup
            // lands on DropDownControl above, and the result is the OR of the checked flags.
            object edited = editor.EditValue(grid, grid, weekly.Days);

            Assert.Equal(DaysOfWeekMask.Monday | DaysOfWeekMask.Wednesday | DaysOfWeekMask.Friday, edited);
        }

        [Fact]
        public void CountryConverterOffersTheCountriesByName()
        {
            StandIn.Reset();
            TypeConverter converter = TypeDescriptor.GetProperties(typeof(Account))["Country"].Converter;

            Assert.Contains(Countries.UK, converter.GetStandardValues().Cast<CountryDetails>());
            Assert.Same(Countries.NZ, converter.ConvertFrom("New Zealand"));
            // An unknown name converts to null rather than throwing.
            Assert.Null(converter.ConvertFrom("Narnia"));
            Assert.Equal("New Zealand", converter.ConvertToString(Countries.NZ));
        }

        [Fact]
        public void TimeConverterReadsAndShowsTheSendTime()
        {
            Scheduled schedule = new Scheduled { StartDate = DateTime.Today.AddDays(1) };
            TypeConverter converter = TypeDescriptor.GetProperties(schedule)["SendTime"].Converter;

            schedule.SendTime = (TimeValue)converter.ConvertFrom(null, CultureInfo.InvariantCulture, "2:45 PM");

            // The displayed form pads the hour to two digits, so "2:45 PM" comes back as "02:45
            // PM".
            Assert.Equal("02:45 PM", converter.ConvertTo(null, CultureInfo.InvariantCulture, schedule.SendTime, typeof(string)));
            // The start date is tomorrow, so FirstDelay should be the seconds from now to 14:45
            // tomorrow (14.75 hours past midnight), with two seconds of slack for the test's own
            // run time.
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(14.75), DateTime.Now.AddSeconds(schedule.FirstDelay), TimeSpan.FromSeconds(2));
            // Text that isn't a time must throw FormatException rather than return a default.
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "teatime"));
        }
    }
}
