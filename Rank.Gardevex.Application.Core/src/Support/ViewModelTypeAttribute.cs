using System;

namespace Rank.Gardevex.Application.Core.Support
{
	/// <summary>
	/// Names the view model a page creates and binds to when it is built.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ViewModelTypeAttribute : Attribute
	{
		public ViewModelTypeAttribute(Type viewModelType)
		{
			ViewModelType = viewModelType;
		}

		public Type ViewModelType { get; private set; }
	}
}
