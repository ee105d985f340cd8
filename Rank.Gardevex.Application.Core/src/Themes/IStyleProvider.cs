/*
 * Supplies a read-only sequence of Style objects for the theme.
 */
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Themes
{
    public interface IStyleProvider
    {
        IEnumerable<Style> Styles {get;}
    }
    
}
