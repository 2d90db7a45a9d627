using System;
using System.Drawing;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;
using Syvenor.HexOrTextInputBox;

namespace HexViewer
{
	/// <summary>
	/// Edit ▸ Find (Ctrl+F) shows the search input, HexOrTextInputBoxExtended (text in the chosen
	/// encoding, a hex sequence or a bit pattern with wildcard bits), in a small window; Find Next
	/// (F3) and Find Previous (Shift+F3) search the open file's engine from the caret and select
	/// the match. The encoding and the case choice are kept in the settings.
	/// </summary>
	public partial class FormMain
	{
		private const int SearchChunkSize = 65536;
		private Form m_FindDialog;
		private HexOrTextInputBoxExtended m_SearchInput;
		private long m_LastMatchAddress = -1;
		private long m_LastMatchLength;
		private byte[] m_SearchPattern;
		private byte[] m_SearchMask;

		/// <summary>
		/// The search input shown by Edit ▸ Find.
		/// </summary>
		internal HexOrTextInputBoxExtended SearchInput
		{
			get { return m_SearchInput; }
		}

		private void InitializeSearch()
		{
			CommonGlobalization cg = Controller.CG;
			m_SearchInput = new HexOrTextInputBoxExtended { Dock = DockStyle.Fill };
			m_SearchInput.Encoding = Settings.Instance.SearchInMemoryTextEncoding;
			m_SearchInput.CaseSensitiveSearch = Settings.Instance.CaseSensitiveSearch;
			m_SearchInput.ViewMode = HexOrTextViewMode.Text;
			m_SearchInput.EncodingChanged += e => Settings.Instance.SearchInMemoryTextEncoding = e.Encoding;
			m_SearchInput.CaseSensitiveChanged += e => Settings.Instance.CaseSensitiveSearch = e.CaseSensitive;
			// The pattern is taken as it is typed: under Mono the bit mask editor's text loses its
			// wildcards once it loses the focus, so BytePatternToSearch read later would cut it short.
			m_SearchInput.SearchedBinaryPatternChanged += e => { m_SearchPattern = e.Pattern; m_SearchMask = e.Mask; };

			Button next = new Button { Text = cg.Translate("Find &Next"), Width = 100 };
			Button previous = new Button { Text = cg.Translate("Find &Previous"), Width = 100 };
			Button close = new Button { Text = cg.Translate("&Close"), Width = 100, DialogResult = DialogResult.Cancel };
			next.Click += (s, e) => FindNext(true);
			previous.Click += (s, e) => FindNext(false);
			close.Click += (s, e) => m_FindDialog.Hide();
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			buttons.Controls.AddRange(new Control[] { close, previous, next });

			m_FindDialog = new Form
			{
				Text = cg.Translate("Find"),
				FormBorderStyle = FormBorderStyle.SizableToolWindow,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.CenterParent,
				ClientSize = new Size(460, 250),
				AcceptButton = next,
				CancelButton = close
			};
			m_FindDialog.Controls.Add(m_SearchInput);
			m_FindDialog.Controls.Add(buttons);
			m_FindDialog.FormClosing += (s, e) =>
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					m_FindDialog.Hide();
				}
			};

			editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripSeparator(),
				new ToolStripMenuItem(cg.Translate("&Find..."), null, (s, e) => ShowFindDialog()) { ShortcutKeys = Keys.Control | Keys.F },
				new ToolStripMenuItem(cg.Translate("Find &Next"), null, (s, e) => FindNext(true)) { ShortcutKeys = Keys.F3 },
				new ToolStripMenuItem(cg.Translate("Find &Previous"), null, (s, e) => FindNext(false)) { ShortcutKeys = Keys.Shift | Keys.F3 } });
		}

		private void ShowFindDialog()
		{
			if (!m_FindDialog.Visible)
			{
				m_FindDialog.Show(this);
			}
			m_FindDialog.Activate();
			m_SearchInput.FocusActiveBox();
		}

		/// <summary>
		/// Searches the open file for what the search input holds, forward from the caret or
		/// backward from it, and selects the match; says so in the status bar when there is none.
		/// Returns the match's address or -1.
		/// </summary>
		internal long FindNext(bool forward)
		{
			CommonGlobalization cg = Controller.CG;
			if (m_HexView.Data == null)
			{
				return -1;
			}
			byte[] pattern;
			byte[] alternative;
			byte[] mask;
			if (m_SearchInput.ViewMode == HexOrTextViewMode.BinaryPattern)
			{
				pattern = m_SearchPattern ?? new byte[0];
				mask = m_SearchMask;
				alternative = pattern;
			}
			else
			{
				pattern = m_SearchInput.SequenceToSearchFor ?? new byte[0];
				alternative = pattern;
				mask = null;
				if (m_SearchInput.ViewMode == HexOrTextViewMode.Text && !m_SearchInput.CaseSensitiveSearch)
				{
					System.Text.Encoding encoding = GetSearchEncoding(m_SearchInput.Encoding);
					string text = encoding.GetString(pattern);
					byte[] lower = encoding.GetBytes(text.ToLowerInvariant());
					byte[] upper = encoding.GetBytes(text.ToUpperInvariant());
					if (lower.Length == pattern.Length && upper.Length == pattern.Length)
					{
						pattern = lower;
						alternative = upper;
					}
				}
			}
			if (pattern.Length == 0)
			{
				toolStripStatusLabelMain.Text = cg.Translate("Nothing to search for.");
				ShowFindDialog();
				return -1;
			}

			// A repeated search starts past the match it selected last.
			long selectionStart = m_HexView.SelectionStart;
			bool onLastMatch = selectionStart == m_LastMatchAddress && m_HexView.SelectionLength == m_LastMatchLength;
			long from = forward ? (onLastMatch ? selectionStart + 1 : selectionStart) : selectionStart - 1;
			long found = FindInData(m_HexView.Data, pattern, alternative, mask, from, forward);
			if (found < 0)
			{
				toolStripStatusLabelMain.Text = cg.Translate("Not found.");
				return -1;
			}
			m_LastMatchAddress = found;
			m_LastMatchLength = pattern.Length;
			m_HexView.Select(found, pattern.Length);
			toolStripStatusLabelMain.Text = string.Format(cg.Translate("Found at {0}."), m_HexView.FormatAddress(found));
			return found;
		}

		private static System.Text.Encoding GetSearchEncoding(TextEncoding encoding)
		{
			switch (encoding)
			{
				case TextEncoding.Unicode: return System.Text.Encoding.Unicode;
				case TextEncoding.BigEndianUnicode: return System.Text.Encoding.BigEndianUnicode;
				case TextEncoding.UTF8: return System.Text.Encoding.UTF8;
				default: return System.Text.Encoding.ASCII;
			}
		}

		/// <summary>
		/// The address of the first match at or after from (forward), or of the last match at or
		/// before it (backward); -1 if none. A byte matches when, under mask (all bits when null),
		/// it equals the byte of pattern or of alternative at its place. The engine is read in
		/// chunks that overlap by the pattern's length, so a match across two blocks or chunks is
		/// found.
		/// </summary>
		public static long FindInData(IntervalDataBlocksWithHistory data, byte[] pattern, byte[] alternative, byte[] mask, long from, bool forward)
		{
			int n = pattern.Length;
			long size = data.Size;
			ByteType[] types;
			if (n == 0 || from < 0 || size < n)
			{
				return -1;
			}
			long last = size - n;
			if (forward)
			{
				for (long start = from; start <= last; start += SearchChunkSize)
				{
					byte[] buffer = data.GetValues(start, Math.Min(SearchChunkSize + n - 1, size - start), out types);
					for (int i = 0; i + n <= buffer.Length; i++)
					{
						if (IsMatchAt(buffer, i, pattern, alternative, mask))
						{
							return start + i;
						}
					}
				}
			}
			else
			{
				for (long end = Math.Min(from, last); end >= 0; end -= SearchChunkSize)
				{
					long start = Math.Max(0, end - SearchChunkSize + 1);
					byte[] buffer = data.GetValues(start, end - start + n, out types);
					for (int i = (int)(end - start); i >= 0; i--)
					{
						if (i + n <= buffer.Length && IsMatchAt(buffer, i, pattern, alternative, mask))
						{
							return start + i;
						}
					}
				}
			}
			return -1;
		}

		private static bool IsMatchAt(byte[] buffer, int index, byte[] pattern, byte[] alternative, byte[] mask)
		{
			for (int j = 0; j < pattern.Length; j++)
			{
				int m = mask == null ? 0xFF : mask[j];
				int value = buffer[index + j] & m;
				if (value != (pattern[j] & m) && value != (alternative[j] & m))
				{
					return false;
				}
			}
			return true;
		}
	}
}
