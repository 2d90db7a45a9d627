/*
 * Defines two event argument types for a searched value, one holding bytes and one holding a
 * string; each is set only by its constructor and read through a getter.
 */
using System;
using System.Windows.Forms;

namespace Syvenor.HexOrTextInputBox
{
    public class SearchedValueChangedEventArgs : EventArgs
    {
        private byte[] m_SearchedValue;

        public SearchedValueChangedEventArgs(byte[] SearchedValue)
        {
            // The array reference is kept as given, so later changes the caller makes to its
            // elements show through SearchedValue.
            m_SearchedValue = SearchedValue;
        }

        public byte[] SearchedValue
        {
            get { 
                return m_SearchedValue; 
            }
        }
    }


    public class SearchedTextValueChangedEventArgs : EventArgs
    {
        private string m_SearchedValue;

        public SearchedTextValueChangedEventArgs(string SearchedValue)
        {
            m_SearchedValue = SearchedValue;
        }

        public string SearchedValue
        {
            get
            {
                return m_SearchedValue;
            }
        }
    }
}
