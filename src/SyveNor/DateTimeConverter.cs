/*
 * Lets a PropertyGrid show property-bag values as text and pick dates from a drop-down. When
 * parsing text, the converter chooses by the property's declared type. When formatting, it chooses
 * by the value's runtime type. For standard values it defers to the declared type's own converter,
 * and answers false or null when the context has no property descriptor. The picker editor acts
 * only on DateTime values and needs the grid's editor service.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SyveNor
{
    /// <summary>
    /// Type converter of the property-bag rows. Dates are shown with date and time, WMI (DMTF)
    /// date strings as dates, arrays as their elements separated by commas; any other type is
    /// handed to the converter of the property's own type, which also offers its standard values
    /// (e.g. True/False for a bool).
    /// </summary>
    public class DateTimeConverter : TypeConverter
    {
        /// <summary>
        /// A DMTF datetime: 14 digits, a dot, 6 digits and a signed three-digit offset.
        /// </summary>
        private static readonly Regex Dmtf = new Regex(@"^\d{14}\.\d{6}[+-]\d{3}$");

        private static TypeConverter OwnConverter(ITypeDescriptorContext context)
        {
            // Null without a context or property descriptor, which switches standard values off
            // below.
            Type type = context?.PropertyDescriptor?.PropertyType;
            return type == null ? null : TypeDescriptor.GetConverter(type);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s == null)
                return base.ConvertFrom(context, culture, value);

            // Parsing follows the declared type, not the current value. Unknown, string and object
            // types keep the text. Other types use their own converter, which may throw on text it
            // rejects.
            Type type = context?.PropertyDescriptor?.PropertyType;
            if (type == typeof(DateTime))
                return DateTime.Parse(s.Trim(), culture ?? CultureInfo.CurrentCulture);
            if (type == null || type == typeof(string) || type == typeof(object))
                return s;
            return TypeDescriptor.GetConverter(type).ConvertFrom(context, culture, s);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only string targets are handled here; other targets go to the base converter.
            if (destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);

            culture = culture ?? CultureInfo.CurrentCulture;
            // A null value shows as an empty cell rather than throwing.
            if (value == null)
                return "";
            // "G" gives the culture's short date followed by its long time.
            if (value is DateTime)
                return ((DateTime)value).ToString("G", culture);
            if (value is string)
                return Dmtf.IsMatch((string)value) ? ManagementDateTimeConverter.ToDateTime((string)value).ToString("G", culture) : value;
            if (value is Array)
                return string.Join(", ", ((Array)value).Cast<object>().Select(o => Convert.ToString(o, culture)));
            // Uses the converter of the value's runtime type, not of the declared property type.
            return TypeDescriptor.GetConverter(value).ConvertToString(context, culture, value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            TypeConverter own = OwnConverter(context);
            // Answers false when there is no declared type, so no list is offered.
            return own != null && own.GetStandardValuesSupported(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            TypeConverter own = OwnConverter(context);
            return own != null && own.GetStandardValuesExclusive(context);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            TypeConverter own = OwnConverter(context);
            return own == null ? null : own.GetStandardValues(context);
        }
    }

    /// <summary>
    /// Drop-down editor of date and time values in a PropertyGrid. Values of other types are
    /// returned unchanged.
    /// </summary>
    public class DateTimePickerEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Outside a grid, or for a value that is not a DateTime, nothing is edited.
            if (service == null || !(value is DateTime))
                return value;

            using (DateTimePicker picker = new DateTimePicker())
            {
                picker.Format = DateTimePickerFormat.Custom;
                // Shows the same pieces as the "G" format that ConvertTo uses.
                picker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                      CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                picker.ShowUpDown = true;
                picker.Value = (DateTime)value;
                // Blocks until the drop-down closes; the picker's value is then returned whether
                // or not it changed.
                service.DropDownControl(picker);
                return picker.Value;
            }
        }
    }
}
