using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Composite input control that provides number input.  Number input can be in multiple units (e.g. bytes, KB, MB, GB).
    /// </summary>
    public partial class FileSizeInputBox : UserControl
    {
        public delegate void ValueChangingRoutedEventHandler(object sender, ValueChangingRoutedEventArgs e);

        /// <summary>
        /// Index of ComboBoxUnits selection before last selection.  See comboBoxUnits_SelectionChanged method where this field is used.
        /// </summary>
        private int m_PreviousComboBoxIdx = -1;

        public static readonly RoutedEvent ValueChangingEvent = EventManager.RegisterRoutedEvent("ValueChanging", RoutingStrategy.Bubble, typeof(ValueChangingRoutedEventHandler), typeof(FileSizeInputBox));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(Int64), typeof(FileSizeInputBox), new PropertyMetadata((Int64)Int64.MaxValue, OnMaximumChanged));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(Int64), typeof(FileSizeInputBox), new PropertyMetadata((Int64)0, OnMinimumChanged));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Int64), typeof(FileSizeInputBox), new PropertyMetadata((Int64)100));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FileSizeInputBox));

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((FileSizeInputBox)d).numericTextBox.Maximum = (Int64)e.NewValue;
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((FileSizeInputBox)d).numericTextBox.Minimum = (Int64)e.NewValue;
        }

        public FileSizeInputBox() {
            InitializeComponent();
            // Value starts as 100 and reads back as numericTextBox.Value times the multiplier, so
            // setting it to 0 first ensures the later set to 100 differs and actually reaches
            // numericTextBox and raises ValueChanged.
            Value = 0;
            Value = 100;
        }

        /// <summary>
        /// \brief Occurs when value is changing.
        /// <remarks>Subscribe to this event to be able to suppress changes to value.
        ///          Use \link ValueChangingRoutedEventArgs::NewValue NewValue\endlink property to give control new value.</remarks>
        /// </summary>
        public event ValueChangingRoutedEventHandler ValueChanging {
            add { AddHandler(ValueChangingEvent, value); }
            remove { RemoveHandler(ValueChangingEvent, value); }
        }

        /// <summary>
        /// \brief Gets or sets the Maximum property.
        /// <remarks>
        /// Maximum value cannot exceed about 9 exabytes (2^63).
        /// </remarks>
        /// </summary>
        public Int64 Maximum {
            get { return (Int64)GetValue(MaximumProperty); }
            set {
                SetValue(MaximumProperty, value);
                numericTextBox.Maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets the Minimum property.
        /// </summary>
        public Int64 Minimum {
            get { return (Int64)GetValue(MinimumProperty); }
            set {
                SetValue(MinimumProperty, value);
                numericTextBox.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the Value property.
        /// </summary>
        public Int64 Value {
            get { return numericTextBox.Value * Multiplier; }
            set {
                if (value != Value) {
                    //  Create routed event that is going to be raised.  The NewValue property holds new value.
                    ValueChangingRoutedEventArgs valueChangingEvent = new ValueChangingRoutedEventArgs(ValueChangingEvent, Value, value);
                    //  Raise the event, which will bubble up since the instance is registered with RoutingStrategy.Bubble.
                    RaiseEvent(valueChangingEvent);

                    if (valueChangingEvent.Handled) {
                        //  Value changing event handled.  Suppress change of value.
                        return;
                    }
                    // A handler may replace the requested value through NewValue; the replacement
                    // is what gets range-checked and stored.
                    value = valueChangingEvent.NewValue;
                }

                //  Event was not handled but check for correct range.
                if (value < Minimum || value > Maximum) {
                    throw new ArgumentOutOfRangeException(string.Format("Value {0} is out of range; Minimum={1}, Maximum={2}",
                        value.ToString("N0"), Minimum.ToString("N0"), Maximum.ToString("N0")));
                }

                // Re-compared because a ValueChanging handler may have set NewValue back to the
                // current value, in which case nothing is stored or raised.
                if (value != Value) {
                    // numericTextBox holds the number in the selected unit, so it receives the
                    // byte count divided by Multiplier; a count that is no whole number of that
                    // unit is shown in bytes.
                    if (value % Multiplier != 0)
                        comboBoxUnits.SelectedIndex = 0;
                    numericTextBox.Value = value / Multiplier;
                    SetValue(ValueProperty, value);
                    RoutedEventArgs eventArgs = new RoutedEventArgs(ValueChangedEvent);
                    RaiseEvent(eventArgs);
                }
            }
        }

        public void SelectAll() {
            numericTextBox.SelectAll();
            numericTextBox.Focus();
        }

        private void numericTextBox_ValueChanged(object sender, RoutedEventArgs e) {
            ShowSizeInBytes();
        }

        /// <summary>
        /// Invoked before the value of this control changes.  May be used for input validation if some value is assigned to this control.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">See Handled and NewValue properties.  Check if newValue * 1024* ... exceeds Int64.MaxValue.</param>
        private void numericTextBox_ValueChanging(object sender, ValueChangingRoutedEventArgs e) {
            // Validation uses the unit currently selected, so the same number can pass in bytes
            // and fail in GB.
            e.Handled = !ValidateValue(e.NewValue, numericTextBox.Minimum, numericTextBox.Maximum);

            if (e.Handled) {
                ShowError("Cannot change value because value you tried to enter is too large.");
            } else {
                HideError();
            }
        }

        /// <summary>
        /// Combo box with units selection changed.  Validate and make changes to the underlying Value (stored in numericTextBox).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments with old and new selected indices.</param>
        private void comboBoxUnits_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ComboBox cb = (ComboBox)e.Source;
            int currentIdx = cb.SelectedIndex;

            // SelectedIndex already holds the new unit when this runs, so Multiplier and
            // ValidateValue use the new unit for the existing number.
            if (!ValidateValue(numericTextBox.Value, numericTextBox.Minimum, numericTextBox.Maximum)) {
                // Reverting raises SelectionChanged again; the previous index passes validation,
                // so the reentrant call stores it and stops. On the first change
                // m_PreviousComboBoxIdx is still -1, which would clear the selection.
                comboBoxUnits.SelectedIndex = m_PreviousComboBoxIdx;
                ShowError("Cannot change units because value in bytes would be too large.");
            } else {
                m_PreviousComboBoxIdx = currentIdx;
            }

            ShowSizeInBytes();
        }

        private bool ValidateValue(Int64 value, Int64 minimum, Int64 maximum) {
            try {
                // With GB selected, any entry above Int64.MaxValue / 2^30 (about 8.6 billion)
                // overflows here and is treated as invalid rather than wrapping to a negative
                // number.
                value = checked(value * Multiplier);    //  This multiplication can create overflow exception.

                return value >= minimum && value <= maximum;

            } catch (OverflowException) {
                return false;
            }
        }

        /// <summary>
        /// Gets multiplier based on currently selected value of comboBoxUnits combo box.
        /// </summary>
        private Int64 Multiplier {
            get {
                switch (comboBoxUnits.SelectedIndex) {
                    case 0: return 1;                           //  Units are bytes.
                    case 1: return 1024;                        //  Units are Kilobytes.
                    case 2: return 1024 * 1024;                 //  Units are Megabytes.
                    // 1024^3 = 1,073,741,824 still fits in int, so the constant product does not
                    // overflow before being widened to Int64.
                    case 3: return 1024 * 1024 * 1024;          //  Units are Gigabytes.
                    default:
                        // Index -1, with nothing selected, lands here as well; falling back to 1
                        // keeps values in plain bytes.
                        System.Diagnostics.Debug.Assert(false, "Unknown ComboBoxUnits.SelectedIndex value " + comboBoxUnits.SelectedIndex.ToString());
                        return 1;
                }
            }
        }

        private void ShowSizeInBytes() {
            // SelectionChanged can fire from the XAML SelectedIndex="0" while the tree is still
            // being built, before this field is assigned.
            if (textBlockSizeInBytes != null) {
                textBlockSizeInBytes.Text = string.Format("= {0} bytes", (numericTextBox.Value * Multiplier).ToString("N0"));
            }
        }

        /// <summary>
        /// The text is set immediately and the one-second fade only changes its visibility, so
        /// HideError leaves the last message in place at zero opacity.
        /// </summary>
        private void ShowError(string text) {
            textBlockError.Text = text;
            TransitionOpacity(textBlockError, textBlockError.Opacity, 1.0);
        }

        private void HideError() {
            TransitionOpacity(textBlockError, textBlockError.Opacity, 0.0);
        }

        /// <summary>
        /// Transitions opacity of a control from one value to another opacity value.
        /// </summary>
        private void TransitionOpacity(FrameworkElement control, double fromValue, double toValue) {
            Storyboard storyBoard = new Storyboard();
            TimeSpan duration = new TimeSpan(0, 0, 1);// one second
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = fromValue;
            doubleAnimation.To = toValue;
            doubleAnimation.Duration = new Duration(duration);
            // Targeting by name requires the control to be named within this UserControl's scope,
            // because the storyboard begins against this.
            Storyboard.SetTargetName(doubleAnimation, control.Name);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(FrameworkElement.OpacityProperty));
            storyBoard.Children.Add(doubleAnimation);
            storyBoard.Begin(this);
        }
    }
}
