/*
 * Carries the text box content to TextValueChangedEvent handlers; Value returns the string given
 * to the constructor.
 */
namespace Syvenor.HexOrTextInputBox
{
    public class TextValueChangedEventArgs
    {
        private string m_text;

        public TextValueChangedEventArgs(string Text)
        {
            this.m_text = Text;
        }

        public string Value
        {
            get
            {
                return this.m_text;
            }
        }
    }
}
