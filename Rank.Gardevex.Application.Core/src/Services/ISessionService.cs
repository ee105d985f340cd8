/*
 * Exposes NotifyActivity for reporting activity and a SessionTimeout event.
 */
using System;

namespace Rank.Gardevex.Application.Core.Services
{
	public interface ISessionService
	{
		void NotifyActivity();
		event EventHandler SessionTimeout;
	}
}
