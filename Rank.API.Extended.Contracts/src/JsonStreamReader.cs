/*
 * A class with nothing but an empty parameterless constructor.
 */
namespace Rank.API.Extended.Contracts
{
    public class JsonStreamReader
    {
        public JsonStreamReader()
        {

        }
    }
}
