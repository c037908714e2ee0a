/*
 * Exposes a static ClientManagementViewModel property that always returns null.
 */
namespace LabelPrinter.ViewModels
{
	public static class DesignTimeViewModelLocator
	{
		public static ClientManagementViewModel ClientManagementViewModel => null;
	}
}
