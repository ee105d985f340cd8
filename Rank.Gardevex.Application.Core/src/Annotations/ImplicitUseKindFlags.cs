namespace Rank.Gardevex.Application.Core.Annotations
{
    /// <summary>
    /// Flags combine with bitwise OR; each member is a distinct power of two.
    /// </summary>
    [System.Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Access, assignment and instantiation with fixed constructor signature
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates implicit assignment to a member
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,

    }
}
