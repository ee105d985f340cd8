namespace Rank.API.Contracts.Transfer
{
    /// <summary>
    /// Response carrying a typed result alongside the base response.
    /// </summary>
    public class Response<T> : Response
    {
        T result;
        /// <summary>
        /// The result is set at construction and can also be reassigned later.
        /// </summary>
        public Response(T result)
        {
            this.Result = result;
        }
        public T Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
