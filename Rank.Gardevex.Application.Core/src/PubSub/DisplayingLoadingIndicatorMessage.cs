/*
 * Pub-sub message whose IsLoading flag reports a loading indicator's state.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
	public class DisplayingLoadingIndicatorMessage : MessageBase
	{
		public DisplayingLoadingIndicatorMessage()
		{
		}

		public bool IsLoading { get; set; }
	}
}
