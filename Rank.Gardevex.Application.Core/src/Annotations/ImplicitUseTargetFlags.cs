using System;

namespace Rank.Gardevex.Application.Core.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Same as Itself
        /// </summary>
        Default = Itself,
        /// <summary>
        /// Entity marked with attribute considered used
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members of the entity marked with attribute considered used
        /// </summary>
        Members = 2,
        /// <summary>
        /// Entity marked with attribute and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
