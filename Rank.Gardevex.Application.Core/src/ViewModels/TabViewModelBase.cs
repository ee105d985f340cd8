namespace Rank.Gardevex.Application.Core.ViewModels
{
	/// <summary>
	/// View model of one tab of a tabbed page; Root is the master page's view model, set when the
	/// tab is added.
	/// </summary>
	public abstract class TabViewModelBase<TMaster> : ViewModelBase, ITabViewModel<TMaster> where TMaster : ViewModelBase
	{
		private TMaster _root;

		public TMaster Root
		{
			get { return _root; }
			set
			{
				if (_root == value)
				{
					return;
				}

				_root = value;
				RaisePropertyChanged();
			}
		}

		public abstract int TabIndex { get; }

		/// <summary>
		/// Called after this tab has become the current one.
		/// </summary>
		public virtual void OnTabSelected()
		{
		}
	}
}
