/*
 * Holds an account and a work mode as plain settable properties.
 */
namespace Valbetra.Dornezo.Configurator.Models
{

	public class ApplicationInformation : IApplicationInformation
	{
		public Policy.Account Account { get; set; }

		public AppWorkMode Mode { get; set; } 
	}
}
