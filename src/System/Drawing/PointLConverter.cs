/*
 * Converts PointL values to and from text and design-time descriptions for the component model.
 * ConvertFrom splits a string on the culture's list separator and parses each piece as a long.
 * ConvertTo writes the two coordinates joined by that separator plus a space, or builds an
 * InstanceDescriptor over the two-long constructor. CreateInstance and GetProperties let a
 * property grid edit X and Y separately and rebuild the struct from them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace System.Drawing
{
    /// <summary>
    ///    PointLConverter is a class that can be used to convert
    ///    PointL objects from one data type to another.  Access this
    ///    class through the TypeDescriptor object.
    /// </summary>
    /// <remarks>
    ///    This code has been duplicated from Point.
    /// </remarks>
    public class PointLConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {

            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }



        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            
            if (value is string)
            {

                // Trimming first means input of only whitespace counts as empty and yields null
                // rather than a PointL.
                string text = ((string)value).Trim();
                
                if (text.Length == 0)
                {
                    return null;
                }
                else
                {

                    // Parse 2 integer values.
                    if (culture == null)
                    {
                        // A null culture falls back to the current one, the same default ConvertTo
                        // uses, so text written by one parses with the other.
                        culture = CultureInfo.CurrentCulture;
                    }
                    // Only the first character of the list separator is used; with "," the string
                    // "10, 20" splits into "10" and " 20", giving PointL(10, 20).
                    char sep = culture.TextInfo.ListSeparator[0];
                    string[] tokens = text.Split(sep);
                    long[] values = new long[tokens.Length];
                    TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(long));
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Note: ConvertFromString will raise exception if value cannot be converted.
                        values[i] = (long)intConverter.ConvertFromString(context, culture, tokens[i]);
                    }

                    // Every token is parsed before the count is checked, so a bad token throws
                    // from the long converter first; otherwise exactly two values are required,
                    // and "1,2,3" or "5" throw ArgumentException.
                    if (values.Length == 2)
                    {
                        return new PointL(values[0], values[1]);
                    }
                    else
                    {
                        throw new ArgumentException("AAA");
                    }

                }

            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (value is PointL)
            {

                // With a "," separator the text form is "10, 20", which ConvertFrom reads back.
                if (destinationType == typeof(string))
                {
                    PointL pt = (PointL)value;

                    if (culture == null)
                    {
                        culture = CultureInfo.CurrentCulture;
                    }
                    string sep = culture.TextInfo.ListSeparator + " ";
                    TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(long));
                    string[] args = new string[2];
                    int nArg = 0;

                    // Note: ConvertToString will raise exception if value cannot be converted.

                    args[nArg++] = intConverter.ConvertToString(context, culture, pt.X);

                    args[nArg++] = intConverter.ConvertToString(context, culture, pt.Y);


                    return string.Join(sep, args);
                }

                // The descriptor names the PointL(long, long) constructor with the boxed X and Y,
                // so designer code can recreate the value; if no constructor is found, control
                // falls to the base converter.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    PointL pt = (PointL)value;

                    ConstructorInfo ctor = typeof(PointL).GetConstructor(new Type[] { typeof(long), typeof(long) });
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new object[] { pt.X, pt.Y });
                    }
                }


            }
            return base.ConvertTo(context, culture, value, destinationType);
        }


        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                throw new ArgumentNullException("propertyValues");
            }

            // Both entries must be boxed longs: the unboxing casts below throw if a key is missing
            // or holds another type, such as a boxed int.
            object x = propertyValues["X"];
            object y = propertyValues["Y"];

            return new PointL((long)x, (long)y);
        }


        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(PointL), attributes);
            // Sorting fixes the order to X then Y, whatever order reflection returns.
            return props.Sort(new string[] { "X", "Y" });
        }
    }
}
