/*
 * The empty Request is the common base type. Request<T> wraps a payload, and its constructor
 * assigns Data through the property setter.
 */
namespace Rank.API.Contracts.Transfer
{
    public class Request
    {
    }

    public class Request<T> : Request
    {
        private T _data;

        public Request(T data)
        {
            Data = data;
        }

        /// <summary>
        ///     Payment Request data
        /// </summary>
        public T Data
        {
            get => _data;
            set => _data = value;
        }
    }
}
