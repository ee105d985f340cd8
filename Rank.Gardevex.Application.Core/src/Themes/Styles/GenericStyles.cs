/*
 * Contributes no styles: each read returns a new empty array.
 */
namespace Rank.Gardevex.Application.Core.Themes.Styles
{
    using System.Collections.Generic;

    public class GenericStyles : IStyleProvider
    {
        public IEnumerable<Style> Styles
        {
            get
            {
                return new Style[0];
            }
        }
    }
}
