namespace LabelPrinter.Services.Activation
{
    /// <summary>
    /// Whether this installation holds an accepted serial number; until then previews and prints
    /// are crossed out.
    /// </summary>
    public interface IActivationService
    {
        bool IsActivated { get; }

        string VersionText { get; }

        /// <summary>
        /// Only a number the licence check accepts is saved; the answer is returned.
        /// </summary>
        bool Activate(string serialNumber);
    }
}
