namespace Common_WPF_GUI_Controls {
	/// <summary>
	/// Enum representing the options for endianess
	/// </summary>
	public enum Endianess {
		LittleEndian,
		BigEndian
	}

	/// <summary>
	/// Enum representing the character groupings avaible at the convertion widget.
	/// </summary>
	public enum CharacterGroupSize {
		/// <summary>
		/// The numeric value equals the group size in bytes, so it can be used directly as a byte
		/// count.
		/// </summary>
		OneByte = 1,
		TwoBytes = 2,
		FourBytes = 4,
		EightBytes = 8,
	}

	/// <summary>
	/// The order of these members defines their numeric values; reordering changes any stored or
	/// compared values.
	/// </summary>
	public enum DisplayStyle {
		Binary,
		Octal,
		Hexadecimal,
		Integer,
		Ascii,
		Unicode,
	}

	/// <summary>
	/// Different looks of the border of the editbox.
	/// </summary>
	public enum BorderRoundingStyle {
		All,
		None,
		LefTopAndBottom,
		RightTopAndBottom, 
		LeftTop,
		RightBottom
	}

	/// <summary>
	/// Definition of possible return vlaues of a progress dialog when it terminates
	/// </summary>
	public enum ProgressDlgResult {
		Success,		// Operation completed sucessfully
		UserCancelled,	// User canceled the operation
		/// <summary>
		/// Returned when a request arrives while another operation is still running, without
		/// starting the new one.
		/// </summary>
		CanNotStart_OperationInProgress, // Operation not started as another operation is currently in progress.
		Error			// An error occured while processing the operation.
	}

	/// <summary>
	/// Visibility of the header in the range input control
	/// </summary>
	public enum RangeInputHeaderVisibility {
		Collapsed,
		TopRow,
		InLine
	}
}
