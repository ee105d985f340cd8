/*
 * Response carries a Token. Response<T> adds a Result taken in its constructor, while Token stays
 * unset until assigned.
 */
namespace Rank.API.Contracts.Transfer
{
    public class Response
    {
        private string _token;

        public string Token
        {
            get => _token;
            set => _token = value;
        }

    }

    public class Response<T> : Response
    {
        T result;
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
