/*
 * Immutable payload holding a label file's path, exposed as FileName, and its caption.
 */
namespace Shell.Interface.Events
{
    public class LabelFileNameChangedEventArgs
    {
        public LabelFileNameChangedEventArgs(string filePath, string caption)
        {
            Caption = caption;
            FileName = filePath;
        }

        public string FileName { get; }
        public string Caption { get; }
    }
}
