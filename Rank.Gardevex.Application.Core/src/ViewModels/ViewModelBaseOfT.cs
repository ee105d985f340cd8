namespace Rank.Gardevex.Application.Core.ViewModels
{
	/// <summary>
	/// View model whose page passes a parameter of one known type.
	/// </summary>
	public abstract class ViewModelBase<T> : ViewModelBase
	{
		/// <summary>
		/// The value the page was opened with; default when it is not a T.
		/// </summary>
		public new T NavigationParameter
		{
			get { return base.NavigationParameter is T ? (T)base.NavigationParameter : default(T); }
		}
	}
}
