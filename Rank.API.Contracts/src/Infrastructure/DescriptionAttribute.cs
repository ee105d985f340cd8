using System;

namespace Rank.API.Contracts.Infrastructure
{
	/// <summary>
	///     Attribute to customise the description associated with an enum value.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class DescriptionAttribute : Attribute
	{
		/// <summary>
		/// This is set only in the constructor, so the description cannot change after the
		/// attribute is applied, and a null is kept as given.
		/// </summary>
		private readonly string _description;

		/// <summary>
		///     Constructor taking the text to associate with the enum value.
		/// </summary>
		public DescriptionAttribute(string description)
		{
			_description = description;
		}

		/// <summary>
		///     The description associated with the enum value.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}
	}
}
