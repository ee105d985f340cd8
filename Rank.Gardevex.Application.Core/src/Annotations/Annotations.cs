using System;

namespace Rank.Gardevex.Application.Core.Annotations
{
    /// <summary>
    ///     Indicates that the value of the marked element could be <c>null</c> sometimes,
    ///     so a check for <c>null</c> is necessary before its usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>
    ///     Indicates that the function argument should be string literal and match one
    ///     of the parameters of the caller function. For example, <see cref="ArgumentNullException" /> have such parameter.
    ///     <para>
    ///         Use this annotation for custom wrappers around <c>NotifyPropertyChanged</c>-like methods
    ///     </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    ///     This attribute allows to define a format string parameter for <see cref="string.Format(string,object[])" /> like methods.
    ///     <para>
    ///         For example, in method declaration
    ///         <code>void TraceError(string format, params object[] args)</code>
    ///         <code>[StringFormatMethod("format")]</code>
    ///         specifies that the first argument of string type is for a format string
    ///     </para>
    ///     <para>Standard format methods will be highlighted automatically, but method marking is required
    ///         in the following two cases:
    ///         <list type="bullet">
    ///             <item>
    ///                 In method declaration, when a parameter of string type is used to pass format for the call to <see
    ///                     cref="string.Format(string,object[])" />
    ///             </item>
    ///             <item>
    ///                 In representative short-handed methods, which just pass format and parameters to a normal
    ///                 (and standard-highlighted) wrapped method
    ///             </item>
    ///         </list>
    ///     </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Like the other attributes here, this holds metadata only; the constructor just stores
        /// the name as given, with no check that such a parameter exists.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Name of the method parameter that holds the format string; it is fixed once the
        /// attribute is constructed.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    ///     Tells the annotator or compiler that its allways necessary to provide not null return or parameter
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    ///     Indicates that the marked method is used to notify that a property value has changed,
    ///     optionally naming the parameter that carries the property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        /// <summary>
        /// Used when no parameter is named; ParameterName then stays null.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        /// <summary>
        /// Names the parameter that carries the changed property's name.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }

    /// <summary>
    /// Marks elements whose text needs, or explicitly does not need, localization. It can target
    /// any kind of element but only once per element.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form means localization is required, the same as passing true.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        /// <summary>
        /// False marks an element as exempt from localization.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    ///     Indicates that the value of the marked type (or its derivatives) cannot be compared using '==' or '!=' operators and Equals()
    ///     should be used instead. However, using '==' or '!=' for comparison with null is always permitted.
    /// </summary>
    /// <example><code>
    /// [CannotApplyEqualityOperator]
    /// class NoEquality { }
    /// class UsesNoEquality {
    ///   public void Test() {
    ///     var ca1 = new NoEquality();
    ///     var ca2 = new NoEquality();
    ///     if (ca1 != null) { // OK
    ///       bool condition = ca1 == ca2; // Warning
    ///     }
    ///   }
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface |
                    AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
    }
	
	/// <summary>
	/// When applied to target attribute, specifies a requirement for any type marked
	/// with the target attribute to implement or inherit specific type or types.
	/// </summary>
	/// <example>
	/// <code>
	/// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
	/// public class ComponentAttribute : Attribute {}
	/// 
	/// [Component] // ComponentAttribute requires implementing IComponent interface
	/// public class MyComponent : IComponent {}
	/// </code>
	/// </example>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		/// <summary>
		/// Records the type that classes marked with the target attribute must implement or
		/// inherit. The value is stored without a null check; NotNull only states the expectation.
		/// </summary>
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			BaseType = baseType;
		}
	
		/// <summary>
		/// Several of these may be stacked on one attribute class, each adding one required base
		/// type. Its own BaseTypeRequired mark limits it to attribute classes.
		/// </summary>
		[NotNull] public Type BaseType { get; private set; }
	}
}
