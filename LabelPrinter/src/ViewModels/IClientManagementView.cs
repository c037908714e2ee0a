/*
 * The client page's view, which saves its grid layout to a file.
 */
namespace LabelPrinter.ViewModels
{
    public interface IClientManagementView
    {
        void SaveLayout(string fileName);
    }
}
