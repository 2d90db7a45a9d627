/*
 * Settings object for a property grid that controls how the image viewer draws its data.
 * Attributes set each property's label, description and the converter that lists its choices.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
namespace SyveNor.WinForms
{
    class ViewerProperties
    {
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Magnifying factor of each image pixel.")]
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        [DisplayName("Logical Pixel Size (Zoom)")]
        public ZoomFactorEnum Zoom { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Image width in logical pixels; Image height is defined by the file size")]
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        [DisplayName("Image Width")]
        public PixelsPerLineEnum Width { get; set; }

        /// <summary>
        /// Density and Mode have no DisplayName, so the grid labels them with their property names.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Pixel density; each image pixel represents average value of selected pixel number.")]
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        public BytesPerPixel Density { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Rendering mode. Linear - pixels are rendered sequentially in rows; Hilbert - pixels are rendered using Hilbert transform.")]
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        public HexViewer.VisualizerDisplayMode Mode { get; set; }

        /// <summary>
        /// Stored as a plain string, while ListTypeConverter supplies the choices the grid offers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Color map used to paint the image.")]
        [TypeConverter(typeof(ListTypeConverter))]
        [DisplayName("Color Map")]

        public string ColorMap { get; set; }
        /// <summary>
        /// This property is write-only and hidden from the grid. Assigning it replaces the static
        /// value list on ListTypeConverter, which every ViewerProperties instance shares.
        /// </summary>
        [Browsable(false)]
        public string[] AvailableColorMapValues { set { ListTypeConverter.AvaialbleValues = value; } }

    }
}
