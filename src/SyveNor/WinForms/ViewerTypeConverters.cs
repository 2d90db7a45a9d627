/*
 * Converters and a menu item that let a property grid and menus offer fixed choices. Enum members
 * are shown and parsed by their Description text, string properties are held to one shared list,
 * and menu items sharing a group name act as radio buttons by unchecking each other.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Shows an enum's members by their [Description] text (e.g. "4 Screen Pixels" for z4) and
    /// reads that text back.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a value of exactly EnumType gets its description; an int or a value of another
            // enum goes to the base converter.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                // Enum.GetName gives null for a value with no named member, such as a combination
                // of flags. The empty name then finds no field, so no description is found and the
                // base converter formats the value.
                FieldInfo field = EnumType.GetField(Enum.GetName(EnumType, value) ?? "");
                DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>();
                if (description != null)
                {
                    return description.Description;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    // The match is exact and case-sensitive. Text that is no member's description
                    // falls through to the base converter, which reads member names.
                    if (field.GetCustomAttribute<DescriptionAttribute>()?.Description == text)
                    {
                        return field.GetValue(null);
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Offers the strings of AvaialbleValues as the only choices of a string property.
    /// </summary>
    public class ListTypeConverter : StringConverter
    {
        /// <summary>
        /// Static, so every property using this converter offers the same list; null offers no
        /// choices.
        /// </summary>
        public static string[] AvaialbleValues;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// True keeps the grid to a drop-down of these values, with no free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(AvaialbleValues ?? new string[0]);
        }
    }

    /// <summary>
    /// A menu item that stands for one enum value; checking it unchecks the other items of its
    /// RadioButtonGroupName in the same menu.
    /// </summary>
    public class ToolStripEnhancedMenuItem : System.Windows.Forms.ToolStripMenuItem
    {
        public object AssociatedEnumValue { get; set; }

        public string RadioButtonGroupName { get; set; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (Checked && !string.IsNullOrEmpty(RadioButtonGroupName) && Owner != null)
            {
                foreach (var item in Owner.Items)
                {
                    var other = item as ToolStripEnhancedMenuItem;
                    // Unchecking another item runs its OnCheckedChanged too, but with Checked
                    // false that call does nothing more, so there is no recursion. Only items
                    // directly in Owner are reached, not those of submenus.
                    if (other != null && other != this && other.RadioButtonGroupName == RadioButtonGroupName)
                    {
                        other.Checked = false;
                    }
                }
            }
        }
    }
}
