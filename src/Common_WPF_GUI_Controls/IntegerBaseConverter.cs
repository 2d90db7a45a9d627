using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Converts non-negative whole numbers to and from text in bases 2 up to the length of the
    /// digit set, where a digit's position in the set is its value.
    /// </summary>
    public static class IntegerBaseConverter
    {
        public static string DefaultDigitsSet { get { return m_DefaultDigitSet; } }
        private const string m_DefaultDigitSet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+/";

        /// <summary>	Converts integer into string. </summary>
        /// <remarks>
        /// https://rosettacode.org/wiki/Non-decimal_radices/Convert#C.23
        /// https://en.wikipedia.org/wiki/Binary_prefix
        /// </remarks>
        /// <param name="value">		The value. </param>
        /// <param name="radix">		The radix. </param>
        /// <param name="digits">		Optional; The digits. </param>
        /// <returns>	The converted value. </returns>
        public static string Convert(BigInteger value, Int32 radix, string digits = m_DefaultDigitSet)
        {
            // The radix must not exceed the digit count, because each remainder from 0 to radix-1
            // indexes into the digit set.
            if (radix > digits.Length || radix < 2)
            {
                throw new ArgumentOutOfRangeException("radix", radix,
                string.Format("Radix has to be within range <2, {0}>;", digits.Length));
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            BigInteger currentValue = value;
            BigInteger remainder;
            // The do-while always emits at least one digit, so zero becomes the first digit of the
            // set, such as "0".
            do
            {
                // Each step peels off the lowest digit. For example, 255 in base 16 gives
                // remainder 15 ("F") twice, so the result is "FF".
                currentValue = BigInteger.DivRem(currentValue, radix, out remainder);
                // Digits come out lowest first, so each one is inserted at the front.
                builder.Insert(0, digits[(Int32)remainder]);
            } while (currentValue > 0);
            return builder.ToString();
        }

        /// <summary>	Query if 'number' is valid number. </summary>
        /// <param name="number">		The number. </param>
        /// <param name="digits">		Optional; The digits. </param>
        /// <returns>	True if the string 'number' is valid number, false if not. </returns>
        public static bool IsValidNumber(string number, string digits = m_DefaultDigitSet)
        {
            // An empty string passes this check, because no character fails it.
            foreach (var ch in number)
            {
                if (digits.IndexOf(ch) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>	Query if 'digits' stays unique when upper-cased. </summary>
        /// <param name="digits">		The digits. </param>
        /// <returns>	True if case insensitive parsing can be used, false if not. </returns>
        public static bool CanUseCaseInsensitiveParsingMode(string digits)
        {
            // Upper-casing must not merge two digits. In the default set, "a" and "A" would
            // collide, so this returns false.
            return new HashSet<char>(digits.ToUpper()).Count == digits.Length;
        }

        /// <summary>	Query if 'digits' is valid digit set. </summary>
        /// <param name="digits">	The digits. </param>
        /// <returns>	True if valid digit set, false if not. </returns>
        public static bool IsValidDigitSet(string digits)
        {
            HashSet<char> hasSet = new HashSet<char>();
            foreach (char ch in digits)
            {
                if (!hasSet.Add(ch))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>	Convert string into integer. </summary>
        /// <param name="value">				The value. </param>
        /// <param name="radix">				The radix. </param>
        /// <param name="result">				[out] The result. </param>
        /// <param name="digits">				Optional; The digits. </param>
        /// <param name="CaseSensitiveParsing">	Optional. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        public static bool TryParse(string value, Int32 radix, out BigInteger result,string digits = m_DefaultDigitSet, bool CaseSensitiveParsing = true)
        {
            // Every exception from Parse, including a bad radix or digit set, turns into a false
            // result.
            try
            {
                result = IntegerBaseConverter.Parse(value, radix, digits, CaseSensitiveParsing);
                return true;
            }
            catch { }

            // When parsing fails, the out value is zero.
            result = 0;
            return false;
            
        }
        public static BigInteger Parse(string value, Int32 radix, string digits = m_DefaultDigitSet, bool CaseSensitiveParsing = true)
        {
            // https://rosettacode.org/wiki/Non-decimal_radices/Convert#C.23
            if (String.IsNullOrEmpty(value))
            {
                // Null or empty input is read as the first digit, which is zero.
                value = digits[0].ToString();
            }

            if (radix > digits.Length || radix < 2)
            {
                throw new ArgumentOutOfRangeException("radix", radix, 
                    string.Format("Radix has to be within range <2, {0}>;", digits.Length));
            }
            // Only the first radix digits stay valid. For example, base 16 keeps "0"-"F", so "G"
            // is rejected even though it is in the full set.
            digits = digits.Substring(0, radix);
            if (!IsValidDigitSet(digits))
            {
                throw new ArgumentException("Invalid digit set; digit set cannot contain duplicate characters.", "digits");
            }
            // If upper-casing would merge digits, case-insensitive mode is silently dropped and
            // parsing stays case-sensitive.
            if (!CaseSensitiveParsing && CanUseCaseInsensitiveParsingMode(digits))
            {
                value = value.ToUpper();
                digits = digits.ToUpper();
            }

            BigInteger current = 0;
            BigInteger multiplier = 1;
            // The loop reads from the rightmost character. For example, "1F" in base 16 gives 15*1
            // + 1*16 = 31.
            for (Int32 i = value.Length - 1; i >= 0; i--)
            {
                var found = digits.IndexOf(value[i]);
                if (found >= radix || found < 0)
                {
                    throw new ArgumentOutOfRangeException("Value", (object)value[i], "Invalid character in the input string.");
                }
                current += found * multiplier;
                multiplier *= radix;
            }
            return current;
        }

        /// <summary>	Compares two
        /// <para>	numbers of the same base</para>
        /// <para>	</para>
        /// </summary>
        /// <param name="numberA">	The a. </param>
        /// <param name="numberB">	The b. </param>
        /// <param name="Digits">		Optional. </param>
        /// <returns>	Negative if 'numberA' is less than 'numberB'. 0 if they are equal.
        /// Positive if 'numberA' is greater than 'numberB'. </returns>
        public static Int32 Compare(string numberA, string numberB, string Digits = m_DefaultDigitSet)
        {
            // The shorter number is left-padded with the zero digit, so comparing digit by digit
            // from the left works like a numeric comparison.
            var delta = numberA.Length - numberB.Length;
            if (delta > 0)
            {
                numberB = new string(Digits[0], delta) + numberB;
            }
            else if (delta < 0)
            {
                numberA = new string(Digits[0], -delta) + numberA;
            }
            for (var i = 0; i < numberA.Length; i++)
            {
                // The first differing digit decides the result. Its sign and size are the
                // difference of the two digits' positions in the set.
                var compareResult = Compare(numberA[i], numberB[i], Digits);
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }
            return 0;
        }
        public static Int32 Compare(char digitA, char digitB, string digits = m_DefaultDigitSet)
        {

            // Both digits must be in the set. Otherwise this throws, and so does the string
            // comparison that calls it.
            var foundA = digits.IndexOf(digitA);
            if (foundA < 0)
            {
                throw new ArgumentOutOfRangeException("digitA", digitA, "Invalid character.");
            }
            var foundB = digits.IndexOf(digitB);
            if (foundB < 0)
            {
                throw new ArgumentOutOfRangeException("digitB", digitB, "Invalid character.");
            }
            return foundA - foundB;
        }


        /// <summary>	Gets a padded value. </summary>
        /// <param name="value">		The value. </param>
        /// <param name="radix">		The radix. </param>
        /// <param name="type">		The type. </param>
        /// <param name="digits">		Optional; The digits. </param>
        /// <returns>	The padded value. </returns>
        public static string GetPaddedValue(BigInteger value, Int32 radix, Type type, string digits = m_DefaultDigitSet)
        {
            // The output width follows the type's largest value. For example, a byte in base 2
            // always gives 8 characters.
            return GetPaddedValue(value, radix, MaxValue(type), digits);
        }

        /// <summary>	Gets a padded value. </summary>
        /// <param name="value">		The value. </param>
        /// <param name="radix">		The radix. </param>
        /// <param name="maxValue">	The maximum value. </param>
        /// <param name="digits">		Optional. </param>
        /// <returns>	The padded value. </returns>
        public static string GetPaddedValue(byte[] value, Int32 radix, BigInteger maxValue, string digits = m_DefaultDigitSet)
        {

            // Bytes are read big-endian, with the last element as the lowest byte. For example,
            // {0x01, 0x00} gives 256.
            BigInteger bigIntValue = 0;
            BigInteger multiplier = 1;
            for (Int32 i = value.Length - 1; i >= 0; i--)
            {
                bigIntValue += (value[i] * multiplier);
                multiplier <<= 8;
            }
            return GetPaddedValue(bigIntValue, radix, maxValue, digits);
        }


        /// <summary>	Gets a padded value. </summary>
        /// <param name="value">		The value. </param>
        /// <param name="radix">		The radix. </param>
        /// <param name="maxValue">	The maximum value. </param>
        /// <param name="digits">		Optional. </param>
        /// <returns>	The padded value. </returns>
        public static string GetPaddedValue(BigInteger value, Int32 radix, BigInteger maxValue, string digits = m_DefaultDigitSet)
        {
            var newValue = IntegerBaseConverter.Convert(value, radix, digits);
            var maxValueString = IntegerBaseConverter.Convert(maxValue, radix, digits);
            // The value may not be greater than the maximum. An equal value passes, and so does
            // one that has the same length as the maximum.
            if (Compare(newValue, maxValueString, digits) > 0)
            {
                throw new ArgumentException(string.Format("Value {0} is too big for {1}.", value, maxValue), "Value");
            }
            // Left padding with the zero digit brings the result to the width of the maximum. For
            // example, 5 in base 10 against 255 gives "005".
            var delta = maxValueString.Length - newValue.Length;
            if (delta > 0)
            {
                newValue = new string(digits[0], delta) + newValue;
            }
            else if (delta < 0)
            {
                throw new Exception("Unexpected error: Error getting padded value.");
            }
            return newValue;
        }
        public static string MaxValue(Type type, Int32 radix, string digits = m_DefaultDigitSet)
        {
            return Convert(MaxValue(type), radix, digits);
        }
        public static BigInteger MaxValue(Type type)
        {
            if (type == typeof(byte))
            {
                return byte.MaxValue;
            }
            else if (type == typeof(UInt16))
            {
                return UInt16.MaxValue;
            }
            else if (type == typeof(UInt32))
            {
                return UInt32.MaxValue;
            }
            else if (type == typeof(UInt64))
            {
                return UInt64.MaxValue;
            }
            else if (type == typeof(BigInteger))
            {
                // BigInteger has no maximum value, so 10^100 sets its padding width instead. That
                // is 101 digits in base 10.
                return BigInteger.Parse("1" + new string('0', 100));
            }
            else if (type == typeof(sbyte))
            {
                return sbyte.MaxValue;
            }
            else if (type == typeof(Int16))
            {
                return Int16.MaxValue;
            }
            else if (type == typeof(Int32))
            {
                return Int32.MaxValue;
            }
            else if (type == typeof(Int64))
            {
                return Int64.MaxValue;
            }
            // Only the built-in integer types above and BigInteger are accepted.
            throw new ArgumentException("Invalid argument.", "type");
            
        }
    }
}
