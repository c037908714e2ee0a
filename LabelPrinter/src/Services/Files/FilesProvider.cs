/*
 * Resolves the folders the module uses and creates them. A per-machine application-data folder
 * holds the client, settings and grid-layout XML files. A common-documents folder holds labels and
 * also serves as the pictures folder. The folders are created in the constructor, so construction
 * can fail on access errors, while the file-name properties only combine paths.
 */
using System;
using System.IO;

namespace LabelPrinter.Services.Files
{
    public class FilesProvider : IFilesProvider
    {
        private const string _aposFolderName = "Apos";
        private const string _moduleName = "LabelPrinter";
        private readonly string _finalFolder;

        public FilesProvider()
        {
            var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            _finalFolder = Path.Combine(applicationData, _aposFolderName, _moduleName);
            // CreateDirectory does nothing when the folder already exists, so constructing this
            // repeatedly leaves existing folders untouched.
            Directory.CreateDirectory(_finalFolder);

            var commonDocuments = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            LabelsFolder = Path.Combine(commonDocuments, _aposFolderName, "Štítky");
            PicturesFolder = LabelsFolder;
            Directory.CreateDirectory(LabelsFolder);
        }

        public string ClientsFileName => Path.Combine(_finalFolder, "Clients.xml");

        public string SettingsFileName => Path.Combine(_finalFolder, "Settings.xml");
        public string LabelsFolder { get; }
        public string PicturesFolder { get; }

        public string ClientsGridLayoutFileName => Path.Combine(_finalFolder, "ClientGridLayout.xml");
        public string ClientsSelectGridLayoutFileName => Path.Combine(_finalFolder, "ClientSelectGridLayout.xml");
    }
}
