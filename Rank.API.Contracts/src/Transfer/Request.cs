namespace Rank.API.Contracts.Transfer
{
    /// <summary>
    /// Empty base type for request payloads.
    /// </summary>
    public class Request
    {
    }

    public class Request<T> : Request
    {
        private T _result;

        public Request(T result)
        {
            // This goes through the Data setter, and a null argument is stored as is.
            Data = result;
        }

        /// <summary>
        ///     Payment Request data
        /// </summary>
        public T Data
        {
            get => _result;
            set => _result = value;
        }
    }
}
