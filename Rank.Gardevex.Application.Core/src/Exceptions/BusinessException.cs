/*
 * Abstract exception base that only derived types can construct, with no message or inner
 * exception.
 */
using System;

namespace Rank.Gardevex.Application.Core.Exceptions
{
    public abstract class BusinessException : System.Exception
    {
        protected BusinessException()
        {
            
        }
    }
}
