using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace nmProjInfo
{
    /// <summary>
    /// TextWriter that appends each written character to a RichTextBox, marshalling to the UI
    /// thread when called from elsewhere.
    /// </summary>
    internal class TextBoxWriter : System.IO.TextWriter
    {
        private System.Windows.Forms.RichTextBox _textBox;

        public TextBoxWriter(System.Windows.Forms.RichTextBox textbox)
        {
            _textBox = textbox;
        }

        public override void Write(char value)
        {
            // Dropping CR means a "\r\n" line end arrives as a single "\n", which is what triggers
            // the scroll in AppendText.
            if (value == '\r')
                return; // ignore CR (only '\n' usage requested caused by string format)

            base.Write(value);

            if ((_textBox.IsDisposed == true) || (_textBox.IsHandleCreated == false))
                return; // to prevent delegate to disposed object

            // Invoke is synchronous, so a writer thread blocks until the UI thread has appended
            // the character.
            if (_textBox.InvokeRequired)
                _textBox.Invoke(new addmess(AppendText), value.ToString());
            else
                AppendText(value.ToString());
        }

        private void AppendText(string message)
        {
            // Checked again here because the box can be disposed between the Invoke call and this
            // delegate running.
            if ((_textBox.IsDisposed == true) || (_textBox.IsHandleCreated == false)) 
                return; // to prevent delegate to disposed object

            _textBox.AppendText(message);

            // To alway show last txt => scroll down
            if (message == "\n")
                _textBox.ScrollToCaret();
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
