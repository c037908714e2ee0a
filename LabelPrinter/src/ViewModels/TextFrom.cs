namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// Whether a caption holds typed text or a client field.
    /// </summary>
    public enum TextFrom
    {
        Own,
        FromDatabase
    }
}
