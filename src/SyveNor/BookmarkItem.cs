/*
 * Holds one bookmarked byte range of a named stream, with its name, comment and drawing colours.
 * The StartAddress, Name and BackgroundColor setters copy the new value to an attached scroll-bar
 * marker. Serialization goes through the DataMember properties, and the backing fields, stream
 * name, marker and cache flag are excluded.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using HexViewer;
using SyveNor.WinForms;

namespace SyveNor
{
	[Serializable()]
    [DataContractAttribute()]
    public class BookmarkItem
    {
        [IgnoreDataMember]
        private Int64 m_startAddress;
        [IgnoreDataMember]
        private Int64 m_endAddress;
        [IgnoreDataMember]
        private string m_StreamName;
        [IgnoreDataMember]
        private Color m_BackgroundColor;
        [IgnoreDataMember]
        private Color m_BorderColor = Color.Gray;
        /// <summary>
        /// Alpha byte for the background fill, 0 to 255, defaulting to 48; BackgroundAlpha reads
        /// and writes this field.
        /// </summary>
        [IgnoreDataMember]
        private byte m_BackgroundTransparency = 48;
        [IgnoreDataMember]
        private byte m_BorderAlpha = 64;
        /// <summary>
        /// The setters below cast this marker to BasicShapeScrollBarBookmark, so a marker of any
        /// other type makes them throw once it is attached.
        /// </summary>
        [IgnoreDataMember]
        private SyveNor.WinForms.ScrollBarBookmark m_AssociatedScrollBarBookmark;

        [IgnoreDataMember]
        public SyveNor.WinForms.ScrollBarBookmark AssociatedScrollBarBookmark
        {
            get { return m_AssociatedScrollBarBookmark; }
            set { m_AssociatedScrollBarBookmark = value; }
        }


        [IgnoreDataMember]
        private bool m_NeedsCacheReresh;

        [XmlIgnore][IgnoreDataMember]
        public bool NeedsCacheRefresh
        {
            get { return m_NeedsCacheReresh; }
            set { m_NeedsCacheReresh = value; }
        }

        [DataMember()]
        public byte BorderAlpha
        {
            get { return m_BorderAlpha;}
            set { m_BorderAlpha = value; }
        }

        [DataMember()]
        [XmlElement(Type = typeof(XmlColor))]
        public Color BorderColor
        {
            get { return m_BorderColor; }
            set { m_BorderColor = value; }
        }

        [DataMember()]
        public byte BackgroundAlpha
        {
            get { return m_BackgroundTransparency; }
            set { m_BackgroundTransparency = value; }
        }

        [DataMember()]
        [XmlElement(Type = typeof(XmlColor))]
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                m_BackgroundColor = value;
                // Keeps the marker colour equal to the background colour; with no marker attached,
                // only the field changes.
                if (m_AssociatedScrollBarBookmark != null)
                    ((BasicShapeScrollBarBookmark)m_AssociatedScrollBarBookmark).Color = value;
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public string StreamName
        {
            get { return m_StreamName; }
            set { m_StreamName = value; }
        }

        [DataMember()]
        public long StartAddress
        {
            get { return m_startAddress; }
            set
            {
                m_startAddress = value;
                if (m_AssociatedScrollBarBookmark != null)
                    ((ScrollBarBookmark)((BasicShapeScrollBarBookmark)m_AssociatedScrollBarBookmark)).Value = (decimal)(value / (long)Settings.Instance.BytesPerLine);
            }
        }

        [DataMember()]
        public long EndAddress
        {
            get { return m_endAddress; }
            set { m_endAddress = value; }
        }

        [IgnoreDataMember]
        private string m_Name;

        [DataMember()]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value;
                // Renames the marker as well, which Bookmarks.Remove relies on when it finds
                // markers by name.
                if (m_AssociatedScrollBarBookmark != null)
                    ((ScrollBarBookmark)((BasicShapeScrollBarBookmark)m_AssociatedScrollBarBookmark)).Name = value;
            }
        }

       /// <summary>
       /// Free text that Add and Clone pass through unchanged.
       /// </summary>
       [DataMember()]
        public string Comment { get; set; }
    }
}
