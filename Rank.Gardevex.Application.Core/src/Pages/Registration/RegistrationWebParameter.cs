using Rank.Gardevex.Application.Core.Models;

namespace Rank.Gardevex.Application.Core.Pages.Registration
{
	public class RegistrationWebParameter
	{
		/// <summary>
		/// Whether a new member signs up or a casino member links an account.
		/// </summary>
		public RegistrationMode Step { get; set; }
	}
}
