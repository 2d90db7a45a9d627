using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace System.Drawing
{
    /// <summary>
    ///    SizeLConverter is a class that can be used to convert
    ///    SizeL objects from one data type to another.  Access this
    ///    class through the TypeDescriptor object.
    /// </summary>
    public class SizeLConverter : TypeConverter
    {
        /// <summary>
        ///    Determines if this converter can convert an object in the given source
        ///    type to the native type of the converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {

            // Only strings are added here. Other source types fall back to TypeConverter.
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        ///    Converts the given object to the converter's native type.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {

            if (value is string)
            {
                // The text is trimmed, so whitespace alone counts as empty.
                string text = ((string)value).Trim();
                if (text.Length == 0)
                {
                    // Empty text gives null, not SizeL.Empty, so callers that unbox the result
                    // must check for null.
                    return null;
                }
                else
                {

                    // Parse 2 integer values.
                    if (culture == null)
                    {
                        culture = CultureInfo.CurrentCulture;
                    }
                    // Only the first character of the list separator is used to split. Each token
                    // is trimmed by the long converter, so the space ConvertTo writes after the
                    // separator is accepted.
                    char sep = culture.TextInfo.ListSeparator[0];
                    string[] tokens = text.Split(sep);
                    long[] values = new long[tokens.Length];
                    TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(long));
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Note: ConvertFromString will raise exception if value cannot be converted.
                        values[i] = (long)intConverter.ConvertFromString(context, culture, tokens[i]);
                    }

                    // Exactly two values must be present. Missing, extra or trailing separators
                    // throw ArgumentException.
                    if (values.Length == 2)
                    {
                        return new SizeL(values[0], values[1]);
                    }
                    else
                    {
                        throw new ArgumentException("AAA");
                    }

                }

            }
            // Source types other than string are passed to the base class, which throws
            // NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        ///    Converts the given object to another type.  The most common types to convert
        ///    are to and from a string object.  The default implementation will make a call
        ///    to ToString on the object if the object is valid and if the destination
        ///    type is string.  If this cannot convert to the desitnation type, this will
        ///    throw a NotSupportedException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (value is SizeL)
            {

                if (destinationType == typeof(string))
                {
                    SizeL size = (SizeL)value;

                    if (culture == null)
                    {
                        culture = CultureInfo.CurrentCulture;
                    }
                    // The output is "width<separator> height", for example "3, 4" in the invariant
                    // culture. ConvertFrom reads this form.
                    string sep = culture.TextInfo.ListSeparator + " ";
                    TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(long));
                    string[] args = new string[2];
                    int nArg = 0;

                    // Note: ConvertToString will raise exception if value cannot be converted.

                    args[nArg++] = intConverter.ConvertToString(context, culture, size.Width);
                    // Height is written second, matching the order ConvertFrom expects.
                    args[nArg++] = intConverter.ConvertToString(context, culture, size.Height);


                    return string.Join(sep, args);
                }

                if (destinationType == typeof(InstanceDescriptor))
                {
                    SizeL sz = (SizeL)value;

                    // The designer emits a call to the (long, long) constructor, in Width then
                    // Height order.
                    ConstructorInfo ctor = typeof(SizeL).GetConstructor(new Type[] { typeof(long), typeof(long) });
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new object[] { sz.Width, sz.Height });
                    }
                }


            }
            // Any other destination, or a value that is not a SizeL, goes to the base. For a
            // string destination the base calls ToString, which gives the "{Width=..}" form.
            return base.ConvertTo(context, culture, value, destinationType);
        }


        /// <summary>
        ///    Creates an instance of the type that this ITypeDescriptorContext
        ///    is associated with.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                throw new ArgumentNullException("propertyValues");
            }

            // The keys must match the property names exactly, including case.
            object width = propertyValues["Width"];
            object height = propertyValues["Height"];

            // Each value must be a boxed long. A boxed int, or a missing key giving null, makes
            // this unboxing throw.
            return new SizeL((long)width, (long)height);
        }

        /// <summary>
        ///    Retrieves the set of properties for this type.  By default, a type has
        ///    does not return any properties.  An easy implementation of this method
        ///    is to call TypeDescriptor.GetProperties for the correct data type.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The properties are sorted so the grid lists Width before Height.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(SizeL), attributes);
            return props.Sort(new string[] { "Width", "Height" });
        }
    }
}
