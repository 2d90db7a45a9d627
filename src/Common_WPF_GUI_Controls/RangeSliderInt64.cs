/*
 * A two-handle slider over a long range keeps LowValue and HighValue inside [Minimum, Maximum]
 * and, through the setters and drag code, at least MinimumDelta apart. RedrawControl turns the
 * values into widths: leftTrack stands for LowValue - Minimum and middleTrack for HighValue -
 * LowValue. The scale is the control's width minus both thumbs, divided by Maximum - Minimum.
 * Dragging a thumb resizes the tracks in PreviewMouseMove, and SetValuesFromGui turns the widths
 * back into values. Clicking a track steps a value by about one percent and redraws. The value
 * setters clamp their input and raise their events only when the stored value actually changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls {
	/// <summary>
	/// Interaction logic for RangeSliderInt64.xaml
	/// </summary>
	public partial class RangeSliderInt64 : UserControl {
		#region Public Members

		/// <summary>
		/// Constructor
		/// </summary>
		public RangeSliderInt64() {
			this.InitializeComponent();
			this.IsInteractionEnabled = true;
		}

		/// <summary>
		/// Event is fired when the LowValue of the control has changed.
		/// </summary>
		public event EventHandler<EventArgs> LowValueChaged = delegate { };

		/// <summary>
		/// Event is fired when the HighValue of the control has changed.
		/// </summary>
		public event EventHandler<EventArgs> HighValueChaged = delegate { };

		/// <summary>
		/// Maximum value possible in control.
		/// </summary>
		private long m_Maximum = 10000;

		public long HighValue {
			get {
				return this.m_HighValue;
			}
			set {
				// The value is clamped to [Minimum, Maximum], e.g. 12000 with Maximum 10000
				// becomes 10000, but nothing here keeps it MinimumDelta above LowValue.
				value = (Math.Max((Math.Min(value, this.Maximum)), this.Minimum));
				if (value != this.m_HighValue) {
					this.m_HighValue = value;
					this.HighValueChaged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The value is clamped like HighValue; MinimumDelta is kept by the callers, not by this
		/// setter.
		/// </summary>
		public long LowValue {
			get {
				return this.m_LowValue;
			}
			set {
				value = (Math.Max((Math.Min(value, this.Maximum)), this.Minimum));
				if (value != this.m_LowValue) {
					this.m_LowValue = value;
					this.LowValueChaged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Maximum value possible.
		/// </summary>
		public long Maximum {
			get {
				return this.m_Maximum;
			}
			set {
				// Maximum cannot drop below Minimum + MinimumDelta, e.g. with Minimum 500 and
				// delta 100, setting 300 stores 600.
				value = (Math.Max(this.Minimum + this.m_MinimumDelta, value));
				this.m_Maximum = value;
				if (this.Minimum + this.m_MinimumDelta > this.Maximum) {
					this.Minimum = this.Maximum - this.m_MinimumDelta;
				}

				// Pulls the high handle back inside the smaller range; the HighValue setter raises
				// its event.
				if (this.Maximum < this.HighValue) {
					this.HighValue = this.Maximum;
				}

				// Keeps the low handle at least MinimumDelta below the new Maximum.
				if (this.Maximum < (this.LowValue + this.m_MinimumDelta)) {
					this.LowValue = this.Maximum - this.m_MinimumDelta;
				}
				this.RedrawControl();
			}
		}

		private long m_Minimum = 0;

		public long Minimum {
			get {
				return this.m_Minimum;
			}
			set {
				// Caps Minimum so that Minimum + MinimumDelta cannot overflow long.
				value = (Math.Min(value, long.MaxValue - this.m_MinimumDelta));
				this.m_Minimum = value;

				// Raising Minimum pushes Maximum up to keep room for MinimumDelta, then pulls
				// LowValue and HighValue along.
				if (this.Maximum < (this.Minimum + this.m_MinimumDelta)) {
					this.Maximum = this.Minimum + this.m_MinimumDelta;
				}
				if (this.Minimum > this.LowValue) {
					this.LowValue = this.Minimum;
				}
				if (this.Minimum > (this.HighValue - this.m_MinimumDelta)) {
					// The HighValue setter raises HighValueChaged when the value changes.
					this.HighValue = this.Minimum + this.m_MinimumDelta;
				}
				this.RedrawControl();
			}
		}

		private long m_MinimumDelta = 0;

		public long MinimumDelta {
			get {
				return this.m_MinimumDelta;
			}
			set {
				// Any change of delta re-runs the Minimum and Maximum setters to re-clamp the
				// range and the handles.
				if (this.MinimumDelta > value) {
					this.m_MinimumDelta = value;

					this.Maximum = this.Maximum;
					this.Minimum = this.Minimum;
				}
				else {
					this.m_MinimumDelta = value;

					this.Minimum = this.Minimum;
					this.Maximum = this.Maximum;
				}
				// Restores the gap, e.g. Low 9950, High 9980, delta 100, Maximum 10000: High is
				// clamped to 10000 (not 10050), so Low is pulled back to 9900.
				if (this.HighValue - this.LowValue < this.m_MinimumDelta) {
					this.HighValue = this.LowValue + this.m_MinimumDelta;
					this.LowValue = this.HighValue - this.m_MinimumDelta;
				}
				this.RedrawControl();
			}
		}

		private long m_LowValue = 0;
		private long m_HighValue = 200;
		/// <summary>
		/// Pixel width that MinimumDelta takes at the current scale, set by RedrawControl; drags
		/// never shrink middleTrack below it.
		/// </summary>
		private double m_MinimumTrackerWidth;
		/// <summary>
		/// False while the range has no room to move (Maximum == Minimum + MinimumDelta), which
		/// makes mouse drags do nothing.
		/// </summary>
		private bool IsInteractionEnabled { get; set; }

		#endregion // Public Members.

		#region Event Handlers

		private void rightThumb_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
			this.m_isRightThumbDown = false;
		}

		private void rightThumb_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			this.m_isRightThumbDown = true;
			this.rightThumb.Cursor = Cursors.ScrollWE;
			// The grab point, relative to the thumb, is the reference that each mouse move is
			// measured against.
			this.m_RightThumbStatDragPosition = e.MouseDevice.GetPosition((IInputElement)sender);
		}

		private void UserControl_ResetMouseUpMouseDown(object sender, MouseEventArgs e) {
			this.m_IsLeftThumbDown = false;
			this.m_isRightThumbDown = false;
		}

		private bool m_IsLeftThumbDown = false;
		private bool m_isRightThumbDown = false;
		private Point m_LeftThumbStartDragPosition;
		private Point m_RightThumbStatDragPosition;

		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
			this.RedrawControl();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			this.RedrawControl();
		}

		private void UserControl_PreviewMouseMove(object sender, MouseEventArgs e) {
			if (this.IsInteractionEnabled) {
				double totalButtonWidth = this.leftThumb.ActualWidth + this.rightThumb.ActualWidth;
				if (this.m_IsLeftThumbDown) {
					Point currentPoint = e.MouseDevice.GetPosition(this.leftThumb);
					// Distance from the grab point, relative to the thumb; it is positive when the
					// mouse moved left. Because the thumb follows its track, the offset stays
					// relative.
					int newLocator = (int)(this.m_LeftThumbStartDragPosition.X - currentPoint.X);
					if (newLocator != 0) {
						// leftTrack shrinks by the offset, but stays within 0 and the room left
						// for both thumbs and the minimum middle width.
						double newLeftWidth = Math.Min(this.ActualWidth - totalButtonWidth - this.m_MinimumTrackerWidth,
													   Math.Max(0, this.leftTrack.Width - newLocator));

						double prev = this.leftTrack.Width;
						this.leftTrack.Width = newLeftWidth;
						if (newLeftWidth != prev) {
							// middleTrack takes up whatever leftTrack gave up, so the right handle
							// stays still, e.g. left 20 to 15 px makes middle 40 to 45 px.
							this.middleTrack.Width = Math.Min(this.ActualWidth - totalButtonWidth,
															   Math.Max(this.m_MinimumTrackerWidth,
																		this.middleTrack.Width + prev - newLeftWidth));

						}

						this.SetValuesFromGui(true);
					}
				}

				if (this.m_isRightThumbDown) {
					Point currentPoint = e.MouseDevice.GetPosition(this.rightThumb);
					int newLocator = (int)(this.m_RightThumbStatDragPosition.X - currentPoint.X);
					if (newLocator != 0) {
						// The right drag only resizes middleTrack, within the minimum tracker
						// width and the space right of leftTrack.
						double newMiddleTrackWidht = Math.Max(this.m_MinimumTrackerWidth,
															   Math.Min(this.ActualWidth - totalButtonWidth - this.leftTrack.Width,
																		Math.Max(this.m_MinimumTrackerWidth,
																				 (this.middleTrack.Width - newLocator))));
						double prev = this.middleTrack.Width;
						this.middleTrack.Width = newMiddleTrackWidht;
						// When middleTrack is already at its minimum and cannot shrink, leftTrack
						// moves instead, so dragging the right thumb leftward pushes the low
						// handle along.
						if (newMiddleTrackWidht == this.m_MinimumTrackerWidth && newMiddleTrackWidht == prev) {
							this.leftTrack.Width = Math.Min(this.ActualWidth - totalButtonWidth - this.m_MinimumTrackerWidth,
															Math.Max(0, this.leftTrack.Width - newLocator));
						}

						this.SetValuesFromGui(false);
					}
				}
			}
		}


		private void leftThumb_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
			this.m_IsLeftThumbDown = false;
		}

		private void leftThumb_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			this.m_IsLeftThumbDown = true;
			this.leftThumb.Cursor = Cursors.ScrollWE;
			this.m_LeftThumbStartDragPosition = e.MouseDevice.GetPosition((IInputElement)sender);
		}

		public void RedrawControl() {
			if (this.IsVisible) {
				// With no free range the middle track fills the whole width. Skipping the other
				// branch also avoids dividing by zero when Maximum equals Minimum.
				if (this.Maximum == this.Minimum + this.m_MinimumDelta) {
					this.leftTrack.Width = 0;
					this.middleTrack.Width = this.ActualWidth - this.leftThumb.Width - this.rightThumb.Width;
					this.IsInteractionEnabled = false;
				}
				else {
					// E.g. width 220 with two 10 px thumbs over 0..10000 gives 0.02 px per unit;
					// Low 1000 becomes 20 px, High 3000 becomes a 40 px middle.
					double valueInPixel = ((this.ActualWidth - this.leftThumb.Width - this.rightThumb.Width) / (this.Maximum - this.Minimum));
					this.m_MinimumTrackerWidth = this.m_MinimumDelta * valueInPixel;
					this.leftTrack.Width = Math.Max(0, (this.LowValue - this.Minimum) * valueInPixel);
					this.middleTrack.Width = Math.Max(0, (this.HighValue - this.LowValue) * valueInPixel);
					this.IsInteractionEnabled = true;
				}
			}
		}

		private void SetValuesFromGui(bool movingLeftTrack) {
			// Decimal arithmetic keeps the pixel-to-value conversion exact enough for large long
			// ranges.
			decimal valueInPixel = (decimal)(this.ActualWidth - this.leftThumb.Width - this.rightThumb.Width) / (this.Maximum - this.Minimum);
			if (movingLeftTrack) {
				// E.g. 20 px / 0.02 = 1000, plus Minimum 0, gives LowValue 1000, capped at Maximum
				// - MinimumDelta.
				long leftValue = (long)Math.Round(Math.Min(Math.Round((decimal)this.leftTrack.Width / valueInPixel, 0)
															   + this.Minimum,
														 (decimal)(this.Maximum - this.MinimumDelta)),
													0);
				// A middle track at minimum width means the handles are being pushed together, so
				// HighValue follows LowValue.
				if (this.middleTrack.Width == this.m_MinimumTrackerWidth) {
					this.HighValue = Math.Min(leftValue
												  + (long)Math.Round((decimal)this.middleTrack.Width / valueInPixel, 0),
												this.Maximum);
				}
				this.LowValue = leftValue;
			}
			else {
				// HighValue comes from the summed widths, e.g. (20 + 40) px / 0.02 = 3000, capped
				// at Maximum.
				long highValue = (long)Math.Min((decimal)this.Minimum
													+ Math.Round((decimal)(this.middleTrack.Width + this.leftTrack.Width)
																	 / valueInPixel, 0),
												  (decimal)this.Maximum);
				if (this.middleTrack.Width == this.m_MinimumTrackerWidth) {
					this.LowValue = Math.Max(highValue
												 - (long)Math.Round((decimal)this.middleTrack.Width / valueInPixel, 0),
											   this.Minimum);
				}
				this.HighValue = highValue;

			}
		}

		private void UserControl_ToolTipOpening(object sender, ToolTipEventArgs e) {
			// Digit grouping uses the current culture, e.g. 1234567 shows as "1,234,567" with a
			// comma separator.
			this.toolTipMin.Text = string.Format("{0:###,##0}", this.Minimum);
			this.toolTipMax.Text = string.Format("{0:###,##0}", this.Maximum);
			this.toolTipLow.Text = string.Format("{0:###,##0}", this.LowValue);
			this.toolTipHigh.Text = string.Format("{0:###,##0}", this.HighValue);
			this.toolTipRange.Text = string.Format("{0:###,##0}", this.HighValue - this.LowValue);
			this.toolTipMinRange.Text = string.Format("{0:###,##0}", this.MinimumDelta);
		}

		private void leftTrack_Click(object sender, RoutedEventArgs e) {
			this.leftTrack.Cursor = Cursors.ScrollW;
			// The step is one percent of the range, at least 1, e.g. 10000 gives 100 and 50 gives
			// 1.
			long valueChange = Math.Max(1, (this.Maximum - this.Minimum) / 100);
			this.LowValue = Math.Max(this.Minimum, this.LowValue - valueChange);
			this.RedrawControl();
		}

		private void middleTrack_Click(object sender, RoutedEventArgs e) {
			Point currentPoint = Mouse.GetPosition(this.middleTrack);
			long valueChange = Math.Max(1, (this.HighValue - this.LowValue) / 100);
			// A click in the left half raises LowValue and a click in the right half lowers
			// HighValue; either way the handles stay MinimumDelta apart.
			if (currentPoint.X < this.middleTrack.Width / 2) {
				this.LowValue = Math.Min(this.LowValue + valueChange, this.HighValue - this.MinimumDelta);
				this.middleTrack.Cursor = Cursors.ScrollE;
			}
			else {
				this.HighValue = Math.Max(this.LowValue + this.MinimumDelta, this.HighValue - valueChange);
				this.middleTrack.Cursor = Cursors.ScrollW;
			}
			this.RedrawControl();
		}

		private void rightTrack_Click(object sender, RoutedEventArgs e) {
			this.rightTrack.Cursor = Cursors.ScrollE;
			long valueChange = Math.Max(1, (this.Maximum - this.Minimum) / 100);
			// The HighValue setter clamps the result to Maximum.
			this.HighValue = (long)Math.Max(this.Minimum, (decimal)this.HighValue + valueChange);
			this.RedrawControl();
		}

		private void track_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
			// The thumbs are Buttons and clear their drag flag here; any other sender is cast to
			// RepeatButton.
			if (sender is Button) {
				Button button = (Button)sender;
				button.Cursor = Cursors.Hand;
				if (button == this.leftThumb) {
					this.m_IsLeftThumbDown = false;
				}
				else if (button == this.rightThumb) {
					this.m_isRightThumbDown = false;
				}
			}
			else {
				((System.Windows.Controls.Primitives.RepeatButton)sender).Cursor = Cursors.Hand;
			}
		}

		#endregion // Event Handlers.
	}

}
