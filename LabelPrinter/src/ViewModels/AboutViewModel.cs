/*
 * Exposes the activation service's version text, read once at construction, as a read-only
 * property.
 */
using LabelPrinter.Services.Activation;
using Prism.Mvvm;

namespace LabelPrinter.ViewModels
{
	public class AboutViewModel : BindableBase
	{
		public AboutViewModel(IActivationService activationService)
		{
			Version = activationService.VersionText;
		}

		public string Version { get; }
	}
}
