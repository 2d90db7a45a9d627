/*
 * Shows a byte array as many read-only interpretations at once (hexadecimal, binary, octal,
 * unsigned and signed integers, float, double, decimal, ASCII and UTF-16 text), grouped by widths
 * of 1, 2, 4, 8 and 16 bytes. createPropertyBag fills a PropertyBag with one read-only spec per
 * width and format, using translated names and categories, and hooks the bag's GetValue event.
 * Setting Value stores the bytes, hands the bag to the PropertyGrid and refreshes it. The grid
 * then asks the bag for each row, and InspectorPropertiesBag_GetValue computes the text from
 * m_Value on demand, reading the endianness radio buttons each time. Toggling endianness only
 * refreshes the grid, while ApplyLanguage rebuilds the bag so names and categories follow the
 * current translation.
 */
using Common_Globalization;
using SyveNor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DateTimeConverter = SyveNor.DateTimeConverter;

namespace HexViewer
{
    /// <summary> Represents a control capable of displaying data values in different data families/types by interpreting the data 
    /// 			bytes in different manners
    /// </summary>
    public partial class DataInspector : UserControl
    {
        /// <summary> </summary>
        public DataInspector()
        {
            // Creates the grid, radio buttons and panels; createPropertyBag writes to
            // propertyGridCommonProperties, so this call must come first.
            InitializeComponent();

            createPropertyBag();
        }
        /// <summary>
        /// Builds a fresh bag on each call, so ApplyLanguage can rerun it. The size labels are
        /// translated first because each spec's category, and the later dispatch in GetValue, use
        /// these same translated strings. The method ends by clearing the grid with a null bag, and
        /// the new bag is shown only when Value is next set.
        /// </summary>
        private void createPropertyBag()
        {
            // Kept in fields because InspectorPropertiesBag_GetValue compares e.Property.Category
            // against the 1, 2 and 4 byte labels; the 8 and 16 byte labels are re-translated there
            // directly and give the same text.
            s1byte = CommonGlobalization.Instance.Translate( S1BYTE   );
            s2bytes = CommonGlobalization.Instance.Translate( S2BYTES );
            s4bytes = CommonGlobalization.Instance.Translate( S4BYTES );
            s8bytes = CommonGlobalization.Instance.Translate( S8BYTES );
            s16bytes = CommonGlobalization.Instance.Translate( S16BYTES );


            // Near-black marker colour; ShowItemsInGrey reports true only while the grid's text
            // colour equals exactly this value.
            propertyGridCommonProperties.ViewForeColor = Color.FromArgb( 1,1,1);

            //Property bag and grid
            //---------------------
            //Instantiate the PropertyBag 
            this.InspectorPropertiesBag = new PropertyBag();

            // Add properties (notice that we didn't care about order of the add while we have
            //                 PropertySort = PropertySort.Categorized)

            //because Hexa isn't a Type we do it stand-alone. Same for other 'bases'
            PropertySpec p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!--DataInspector-->Hexadecimal" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal") + " ("  + s1byte +")" ,
                                    null, "", typeof(DateTimeConverter)             );
            // Every spec gets ReadOnlyAttribute.Yes, so the grid shows the interpretations without
            // letting them be edited; their values come only from the GetValue handler.
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!--DataInspector-->Hexadecimal" ), typeof(byte),
                                                s2bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal") + " ("  + s2bytes + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!--DataInspector-->Hexadecimal" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal") + " ("  + s4bytes + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Binary rows exist only for 1, 2 and 4 bytes; the 8 and 16 byte categories have no
            // binary spec.
            p = new PropertySpec(  CommonGlobalization.Instance.Translate( "<!--DataInspector-->Binary" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary") + " ("  + s1byte + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!--DataInspector-->Binary" ), typeof(byte),
                                                s2bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary") + " ("  + s2bytes + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec(CommonGlobalization.Instance.Translate( "<!--DataInspector-->Binary" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary") + " ("  + s4bytes + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Octal is likewise offered for 1, 2 and 4 bytes, and GetValue delegates all three
            // widths to Converters.toOctal.
            p = new PropertySpec(  CommonGlobalization.Instance.Translate( "<!--DataInspector-->Octal" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal") + " ("  + s1byte + ")" ,
                                    null, "", typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!--DataInspector-->Octal" ), typeof(byte),
                                                s2bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal") + " ("  + s2bytes + ")" ,
                                    null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec(  CommonGlobalization.Instance.Translate( "<!--DataInspector-->Octal" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal") + " ("  + s4bytes + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Unsigned and signed integers cover 1, 2 and 4 bytes; the 8 byte category carries
            // only Double and the 16 byte category only Decimal.
            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Unsigned Integer" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer") + " ("  + s1byte + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Unsigned Integer" ), typeof(byte),
                                                s2bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer") + " ("  + s2bytes + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Unsigned Integer" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer") + " ("  + s4bytes + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Signed Integer" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer") + " ("  + s1byte + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Signed Integer" ), typeof(byte),
                                                s2bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer") + " ("  + s2bytes + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Signed Integer" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer") + " ("  + s4bytes + ")" ,
                                                null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Float is the only 4 byte format without a counterpart at another width; GetValue
            // decodes it with BitConverter.
            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Float" ), typeof(byte),
                                        s4bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Float") +  " ("  + s4bytes + ")" ,
                                        null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Double" ), typeof(byte),
                                         s8bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Double") + " ("  + s8bytes + ")" ,
                                        null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Decimal sits alone under 16 bytes, and GetValue fills it only when the flags word
            // passes the decimal layout check.
            p = new PropertySpec( CommonGlobalization.Instance.Translate( "<!-DataView-->Decimal" ), typeof(byte),
                                         s16bytes, CommonGlobalization.Instance.Translate("<!-DataView-->Decimal") + " ("  + s16bytes + ")" ,
                                        null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // Unicode starts at 2 bytes because one UTF-16 code unit takes two bytes; there is no
            // 1 byte Unicode row.
            p = new PropertySpec( CommonGlobalization.Instance.Translate( "Unicode" ), typeof(byte),
                                            s2bytes, CommonGlobalization.Instance.Translate( "Unicode" )+ " (" + s2bytes + ")" ,
                                        null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "Unicode" ), typeof(byte),
                                                s4bytes, CommonGlobalization.Instance.Translate( "Unicode" ) + " (" + s4bytes + ")" ,
                                            null, typeof(DateTimePickerEditor), typeof(DateTimeConverter)           );
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            // ASCII rows cover 1, 2 and 4 bytes; at 2 and 4 bytes GetValue reverses the bytes when
            // little-endian is selected.
            p = new PropertySpec( CommonGlobalization.Instance.Translate( "ASCII" ), typeof(byte),
                                                s1byte, CommonGlobalization.Instance.Translate( "ASCII" ) + " (" + s1byte + ")" , null,
                                                        "None", typeof(DateTimeConverter));
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "ASCII" ), typeof(byte),
                                         s2bytes, CommonGlobalization.Instance.Translate( "ASCII" ) + " (" + s2bytes + ")" , null,
                                                        "None", typeof(DateTimeConverter));
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            p = new PropertySpec( CommonGlobalization.Instance.Translate( "ASCII" ), typeof(byte),
                                            s4bytes, CommonGlobalization.Instance.Translate( "ASCII" )+ " (" + s4bytes + ")" ,null,
                                        "None", typeof(DateTimeConverter));
            p.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            this.InspectorPropertiesBag.Properties.Add(p);

            //Attach the GetValue event
            InspectorPropertiesBag.GetValue += new PropertySpecEventHandler(InspectorPropertiesBag_GetValue);

            // A null bag clears the grid's selection, so no rows show until the Value setter
            // assigns the bag.
            SetBagToProperyGrid( propertyGridCommonProperties, null);
        }

        #region NON-Public members
        /// <summary>
        /// Bytes under inspection, read from offset 0. Null means no data, and GetValue then leaves
        /// every row unset. It is never an empty array, because the Value setter rejects one.
        /// </summary>
        private byte[] m_Value = null;

        /// <summary>
        /// Replaced by createPropertyBag on each language change; only the Value setter points the
        /// grid at it.
        /// </summary>
        private PropertyBag InspectorPropertiesBag;

        /// <summary>
        /// Translation keys for the size categories. The leading space on single-digit sizes keeps
        /// the keys in size order when compared as text, so " 8 Bytes" sorts before "16 Bytes".
        /// </summary>
        private const string S1BYTE = " 1 Byte";
        private const string S2BYTES = " 2 Bytes";
        private const string S4BYTES = " 4 Bytes";
        private const string S8BYTES = " 8 Bytes";
        private const string S16BYTES = "16 Bytes";

        //I use string instead of some integer because it will be used to translate via RC the string - because
        //the user can see this name

        /// <summary> </summary>
        private string s1byte = S1BYTE;
        /// <summary> </summary>
        private string s2bytes = S2BYTES;
        /// <summary> </summary>
        private string s4bytes = S4BYTES;
        /// <summary> </summary>
        private string s8bytes = S8BYTES;
        /// <summary> </summary>
        private string s16bytes = S16BYTES;

        /// <summary>
        /// Same signature as SetBagToProperyGrid, so the call can be posted back to the UI thread
        /// through BeginInvoke.
        /// </summary>
        private delegate void SetProperyGridDelegate(PropertyGrid pg, PropertyBag bag);
        #endregion NON-Public members

        #region Public members
        /// <summary> </summary>
        public   bool ShowItemsInGrey
        {
            // True only while the grid's text colour equals the (1,1,1) colour that
            // createPropertyBag applies.
            get
            {
                return propertyGridCommonProperties.ViewForeColor ==
                                        Color.FromArgb( 1,1,1);
            }
            // True selects Color.Black; false restores the (1,1,1) colour.
            set
            {
                if (value             )
                    propertyGridCommonProperties.ViewForeColor = Color.Black;
                else
                    propertyGridCommonProperties.ViewForeColor = Color.FromArgb( 1,1,1);

            }
        }
        /// <summary> The value offered to Data Inspector to show it's values </summary>
        public byte[] Value
        {
            get
            {
                return m_Value;
            }
            // Null is accepted and blanks the values, while an empty array throws. Any non-empty
            // length is allowed, and widths the array cannot fill show N/A. Every assignment
            // reattaches the bag and refreshes the grid, so the rows are read again even when the
            // same array is set twice.
            set
            {
                if (value != null && value.Length == 0)
                    throw new Exception( "Something wrong" );

                m_Value = value;
                SetBagToProperyGrid( propertyGridCommonProperties, InspectorPropertiesBag);
                propertyGridCommonProperties.Refresh();
            }
        }
        #endregion Public members

        #region NON-Public methods
        /// <summary> Handler function to be called when the propery grid should be refreshed
        /// </summary>
        private void SetBagToProperyGrid(PropertyGrid pg, PropertyBag bag)
        {
            // Can be called from any thread, and leaves a disposed or disposing control untouched.
            // Off the UI thread it posts itself with BeginInvoke and returns at once, but only
            // when this control and its form already have handles; otherwise the call does
            // nothing. On the UI thread it selects the bag and switches to categorized sorting, so
            // rows group under the byte-size labels.
            if (this.Disposing || this.IsDisposed)
                return;

            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated && this.FindForm().IsHandleCreated)
                {
                    Delegate d = new SetProperyGridDelegate( SetBagToProperyGrid);
                    BeginInvoke(d, pg, bag );
                    return;
                }
            }
            else
            {
                // A null bag clears the grid, as createPropertyBag does at its end.
                pg.SelectedObject = bag ;
                pg.PropertySort = PropertySort.Categorized;
            }
        }

        //!Each time a prop is enumerated, the GetValue event is fired. You can add
        //! the event handling code to calculate/retrieve a value that will be used
        //! instead of the default one. Note, the items are enumerated only when required!!!.
        private void InspectorPropertiesBag_GetValue(object sender, PropertySpecEventArgs e)
        {
            // The handler picks the width by category, then the format by translated name. Each
            // name is re-translated on every call so that it matches specs built under the current
            // language. With no data, every row is left unset.
            if (m_Value == null)
                return;

            // One-byte rows need no length check, because the Value setter guarantees at least one
            // byte whenever m_Value is not null.
            if (e.Property.Category == s1byte)
            {
                if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal" ))
                {
                    // Converters receives offset 0, the width, and whether little-endian is
                    // checked. The radio buttons are read on every query, so a refresh after
                    // toggling them changes the text.
                    e.Value = Converters.toHex(m_Value, 0, 1, radioButtonLittleEndian.Checked, Settings.Instance.ShowHexInUpperCase);
                    e.Property.DefaultValue = e.Value;
                    return;
                }
                else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary" ))
                {
                    // The binary digits are parsed as a decimal number only so they can be padded
                    // to eight places: 5 gives "101", which parses as 101 and formats as
                    // "00000101". Endianness has no effect on a single byte.
                    e.Value = int.Parse(Convert.ToString(m_Value[0], 2)).
                                ToString("00000000" );

                    return;
                }
                else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal" ))
                {
                    e.Value = Converters.toOctal(m_Value, 0, 1, radioButtonLittleEndian.Checked,UintFormat.Normal
                                              );
                    return;
                }
                else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer" ))
                {
                    e.Value = m_Value[0];
                    return;
                }
                else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer" ))
                {
                    // The cast reinterprets the bits, so 0xFF shows as -1 here and as 255 in the
                    // unsigned row, and 0x80 shows as -128.
                    e.Value = (sbyte)m_Value[0];
                    return;
                }
                else if (e.Property.Name == CommonGlobalization.Instance.Translate("ASCII" ))
                {
                    // Decodes the whole array and keeps only its first character; with
                    // Encoding.ASCII, bytes above 0x7F come out as '?'.
                    e.Value = Encoding.ASCII.GetString(m_Value)[0];
                    return;
                }
                else
                    e.Value = "<Unknow>" ;

                return;
            }
            else if (e.Property.Category == s2bytes)
            {
                // A length above 1 means at least two bytes are present; with a single byte, every
                // 2 byte row shows N/A.
                if (m_Value.Length > 1)
                {
                    if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal" ))
                    {
                        e.Value = Converters.toHex(m_Value, 0, 2, radioButtonLittleEndian.Checked, Settings.Instance.ShowHexInUpperCase);
                        e.Property.DefaultValue = e.Value;
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer" ))
                    {
                        // The 2 and 4 byte integers come from Converters with the
                        // UintFormat.CommasFotThousands option, while the 1 byte rows box the raw
                        // value directly.
                        e.Value = Converters.toUint(m_Value, 0, 2, radioButtonLittleEndian.Checked, UintFormat.CommasFotThousands);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer" ))
                    {
                        e.Value = Converters.toInt(m_Value, 0, 2, radioButtonLittleEndian.Checked, UintFormat.CommasFotThousands);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary" ))
                    {
                        if (radioButtonBigEndian.Checked)
                        {
                            // Big-endian makes byte 0 the high byte: bytes 01 02 give 258, whose
                            // binary text "100000010" is padded by the format to "00000001
                            // 00000010". The space in the format string is a literal that splits
                            // the 16 digits into two groups.
                            e.Value = long.Parse(Convert.ToString( 256* m_Value[0] + m_Value [1], 2)).
                                        ToString("00000000 00000000" );

                            return;
                        }
                        else
                        {
                            // Little-endian swaps the roles, so the same bytes 01 02 give 513 and
                            // show as "00000010 00000001".
                            e.Value = long.Parse(Convert.ToString( 256* m_Value[1] + m_Value [0], 2)).
                                        ToString("00000000 00000000" );

                            return;
                        }
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal" ))
                    {
                        e.Value = Converters.toOctal(m_Value, 0, 2, radioButtonLittleEndian.Checked,UintFormat.Normal
                                                  );
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("ASCII" ))
                    {
                        // Little-endian reverses the pair before decoding, so bytes 41 42 read as
                        // "BA" rather than "AB".
                        if (radioButtonLittleEndian.Checked)
                        {
                            byte[] b = new byte[2];
                            for (int i = 0; i < 2; i++)
                                b[i] = m_Value[1-i];
                            e.Value = Encoding.ASCII.GetString(b, 0, 2);
                        }
                        else
                            e.Value = Encoding.ASCII.GetString(m_Value, 0,2);

                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("Unicode" ))
                    {
                        // Decodes a single UTF-16 code unit in the selected byte order: bytes 41
                        // 00 give "A" as little-endian, while big-endian reads them as U+4100.
                        if (radioButtonBigEndian.Checked)
                            e.Value = Encoding.BigEndianUnicode.GetString(m_Value, 0, 2).Substring(0,1);
                        else
                            e.Value = Encoding.Unicode.GetString(m_Value, 0,2).Substring( 0,1);
                        return;
                    }
                    else
                        e.Value = "<Unknow>" ;

                    return;
                }
                else
                    e.Value = "N/A" ;

                return;
            }
            else if (e.Property.Category == s4bytes)
            {
                // Needs at least four bytes; with fewer, every 4 byte row shows N/A, as does any
                // name that is not handled in this branch.
                if (m_Value.Length > 3)
                {
                    if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Hexadecimal" ))
                    {
                        e.Value = Converters.toHex(m_Value, 0, 4, radioButtonLittleEndian.Checked, Settings.Instance.ShowHexInUpperCase);
                        e.Property.DefaultValue = e.Value;
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer" ))
                    {
                        e.Value = Converters.toUint(m_Value, 0, 4, radioButtonLittleEndian.Checked, UintFormat.CommasFotThousands);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Signed Integer" ))
                    {
                        e.Value = Converters.toInt(m_Value, 0, 4, radioButtonLittleEndian.Checked, UintFormat.CommasFotThousands);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Octal" ))
                    {
                        e.Value = Converters.toOctal(m_Value, 0, 4, radioButtonLittleEndian.Checked, UintFormat.Normal
                                                  );
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!--DataInspector-->Binary" ))
                    {
                        string str;
                        // The long multiplier keeps byte times 2^24 from overflowing int when that
                        // byte is 0x80 or more. The binary text is then padded to a full 32
                        // digits.
                        if (radioButtonBigEndian.Checked)
                            str = Convert.ToString(16777216L* m_Value[0] + 65536* m_Value[1] + 256* m_Value[2] + m_Value[3] , 2).PadLeft(32, '0');
                        else
                            str = Convert.ToString(16777216L* m_Value[3] + 65536* m_Value[2] + 256* m_Value[1] + m_Value[0], 2).PadLeft(32, '0');
                        // Splits the digits into four 8-bit groups, each followed by a space, so
                        // the value 1 gives "00000000 00000000 00000000 00000001 ".
                        string val = "";
                        //add space after each 8 bits
                        for (int i=0;i<4;i++)
                            val += str.Substring(8*i,8) + " ";
                        e.Value = val;
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("ASCII" ))
                    {
                        // Little-endian reverses all four bytes, so 41 42 43 44 shows "DCBA".
                        if (radioButtonLittleEndian.Checked)
                        {
                            byte[] b = new byte[4];
                            for (int i = 0; i < 4; i++)
                                b[i] = m_Value[3-i];
                            e.Value = Encoding.ASCII.GetString(b, 0,4);
                        }
                        else
                            e.Value = Encoding.ASCII.GetString(m_Value, 0,4);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("Unicode" ))
                    {
                        // Four bytes decode to two UTF-16 code units, and both are kept.
                        if (radioButtonBigEndian.Checked)
                            e.Value = Encoding.BigEndianUnicode.GetString(m_Value, 0, 4).Substring(0, 2);
                        else
                            e.Value = Encoding.Unicode.GetString(m_Value, 0,4).Substring( 0,2);
                        return;
                    }
                    else if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Float" ))
                    {
                        // BitConverter reads bytes in host order, so the little-endian branch
                        // passes the data as it is and the big-endian branch reverses the four
                        // bytes first. On a little-endian host, big-endian bytes 3F 80 00 00
                        // become 00 00 80 3F and give 1.0.
                        if (radioButtonLittleEndian.Checked)
                            e.Value = BitConverter.ToSingle( m_Value,0);
                        else
                        {
                            byte[] b = new byte[4];
                            for (int i = 0; i < 4; i++)
                                b[i] = m_Value[3-i];
                            e.Value = BitConverter.ToSingle( b,0);
                        }
                        return;
                    }
                    else
                        e.Value = "N/A" ;

                    return;
                }
                else
                    e.Value = "N/A" ;

                return;
            }
            else if (e.Property.Category == CommonGlobalization.Instance.Translate( S8BYTES ))
            {
                // Only Double is handled in this category. With eight or more bytes, any other
                // name leaves the value unset, and with fewer than eight the row shows N/A.
                if (m_Value.Length > 7)
                {
                    if (e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Double" ))
                    {
                        // Same host-order handling as Float, applied to eight bytes.
                        if (radioButtonLittleEndian.Checked)
                            e.Value = BitConverter.ToDouble( m_Value,0);
                        else
                        {
                            byte[] b = new byte[8];
                            for (int i = 0; i < 8; i++)
                                b[i] = m_Value[7-i];
                            e.Value = BitConverter.ToDouble( b,0);
                        }
                        return;
                    }
                }
                else
                {
                    e.Value = "N/A" ;
                    return;
                }
            }
            else if (e.Property.Category == CommonGlobalization.Instance.Translate( S16BYTES ))
            {
                // Requires sixteen bytes and the Decimal name; if either is missing, nothing is
                // set.
                if (m_Value.Length > 15 && e.Property.Name == CommonGlobalization.Instance.Translate("<!-DataView-->Decimal" ))
                {
                    // Rebuilds the flags word of a decimal from bytes 12 to 15, least significant
                    // first, and checks it before decoding. Only the sign bit and bits 16 to 23
                    // may be set, and that scale must be at most 28. Bytes 00 00 02 80 give
                    // 0x80020000 (scale 2, negative) and pass; a scale of 29 shows N/A.
                    int lo = m_Value[12]| m_Value[13]<<8  | m_Value[14]<<16  | m_Value[15]<<24  ;
                    bool isDecimal = (lo & 0x7F00FFFF) == 0 && (lo & (ScaleMask)) <= 28 << 16;
                    if (isDecimal)
                        e.Value = BytesToDecimal( m_Value,0);
                    else
                        e.Value = "N/A" ;

                    return;
                }
            }
            else
            {
                e.Value = "N/A" ;
                return;
            }
        }
        /// <summary>  For the 128 bits data the IMHO available data structure in C# is the Decimal
        /// The bytes can be converted to a Decimal, be reflectiing on How that is done in .NET.
        /// </summary>
        private decimal BytesToDecimal(byte[] buffer,int offset = 0) {
            // Lays the 16 bytes out as the four ints that decimal's int[] constructor takes: three
            // little-endian words for the 96-bit integer, then the flags word. The buffer must
            // hold offset + 16 bytes. Bytes 39 30 followed by zeros, with flags 00 00 02 80, give
            // 12345 at scale 2 with the sign set, which is -123.45. A flags word that fails the
            // check returns 0 rather than reaching the constructor, which would throw.
            var bits = new int[4];

            bits[0] = buffer[offset+0] | buffer[offset+1]<<8  | buffer[offset+2]<<16  | buffer[offset+3]<<24  ;
            bits[1] = buffer[offset+4] | buffer[offset+5]<<8  | buffer[offset+6]<<16  | buffer[offset+7]<<24  ;
            bits[2] = buffer[offset+8] | buffer[offset+9]<<8  | buffer[offset+10]<<16 | buffer[offset+11]<<24 ;
            bits[3] = buffer[offset+12]| buffer[offset+13]<<8 | buffer[offset+14]<<16 | buffer[offset+15]<<24 ;

            // the last int holds the sign bit and the scale; all its other bits must be 0
            // and the scale can only go from 0 to 28
            bool isDecimal = (bits[3] & 0x7F00FFFF) == 0 && (bits[3] & ScaleMask) <= 28 << 16;
            if (isDecimal)
            {
                return new decimal(bits);
            }

            return 0;
        }
        /// <summary>
        /// Sign bit of the decimal flags word; ScaleMask selects bits 16 to 23, where decimal keeps
        /// its power-of-ten scale.
        /// </summary>
        private const int SignMask  = unchecked((int)0x8000_0000);
        private const int ScaleMask = 0x00FF_0000;

        #endregion NON-Public methods

        /// <summary>
        /// Each endianness button's event only refreshes the grid, which then reads each row again
        /// through GetValue, and GetValue checks the buttons anew.
        /// </summary>
        private void radioButtonLittleEndian_Click(object sender, EventArgs e)
        {
            propertyGridCommonProperties.Refresh();
        }

        /// <summary>
        /// CheckedChanged fires both when the button is checked and when it is unchecked, so every
        /// toggle between the two buttons triggers a refresh.
        /// </summary>
        private void radioButtonBigEndian_CheckedChanged(object sender, EventArgs e)
        {
            propertyGridCommonProperties.Refresh();
        }
        /// <summary> </summary>
        public void ApplyLanguage()
        {
            // Rebuilding replaces the bag and clears the grid, so the rows reappear in the new
            // language only at the next Value assignment.
            createPropertyBag();
        }
    }
}
