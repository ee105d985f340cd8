namespace Rank.API.Contracts.Transfer
{
    /// <summary>
    /// Base for transfer responses; Token is a plain field with no change notification.
    /// </summary>
    public class Response
    {
        private string _token;

        public string Token
        {
            get => _token;
            set => _token = value;
        }

    }
}
