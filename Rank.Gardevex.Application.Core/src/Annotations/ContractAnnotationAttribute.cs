using System;

namespace Rank.Gardevex.Application.Core.Annotations
{
  /// <summary>
  /// Describes dependency between method input and output.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public sealed class ContractAnnotationAttribute : Attribute
  {
    /// <param name="contract">Contains clauses describing mapping between input arguments and output result.</param>
    public ContractAnnotationAttribute([NotNull] string contract)
      : this(contract, false)
    {
    }

    /// <param name="contract">Contains clauses describing mapping between input arguments and output result.</param>
    /// <param name="forceFullStates">Flag stored in <see cref="ForceFullStates"/>.</param>
    public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
    {
      // Stored as given. Several instances may sit on one method, and overrides inherit them.
      Contract = contract;
      // False unless the two-argument constructor passes true.
      ForceFullStates = forceFullStates;
    }

    /// <value><see cref="ContractAnnotationAttribute"/></value>
    public string Contract { get; private set; }

    /// <value><see cref="ContractAnnotationAttribute"/></value>
    public bool ForceFullStates { get; private set; }
  }
}
