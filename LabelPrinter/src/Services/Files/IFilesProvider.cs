namespace LabelPrinter.Services.Files
{
    /// <summary>
    /// Where the module keeps its clients, settings, grid layouts, labels and pictures.
    /// </summary>
    public interface IFilesProvider
    {
        string ClientsFileName { get; }
        string SettingsFileName { get; }
        string LabelsFolder { get; }
        string PicturesFolder { get; }
        string ClientsGridLayoutFileName { get; }
        string ClientsSelectGridLayoutFileName { get; }
    }
}
