/*
 * Lets a model send its output stream to a Windows Forms rich text box.
 */
namespace nmProjInfo
{
    public interface IPythonModel
    {
        bool SetOutputStream(System.Windows.Forms.RichTextBox rtb);
    }
}
