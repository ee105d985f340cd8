/*
 * Holds a facility's description and label. Each setter returns early on an ordinally equal value,
 * so only an actual change is stored and reported through RaisePropertyChanged.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class Facility : EntityBase
    {
        private string _description;
	    private string _label;

        public string Description
        {
            get => _description;
			set
			{
				if (string.Equals(_description, value, StringComparison.Ordinal))
				{
					return;
				}

				_description = value;
				RaisePropertyChanged(nameof(Description));
			}
        }

        public string Label
        {
            get => _label;
	        set
	        {
		        // Case matters here: "Pool" replacing "pool" counts as a change.
		        if (string.Equals(_label, value, StringComparison.Ordinal))
		        {
			        return;
		        }

		        _label = value;

		        RaisePropertyChanged(nameof(Label));
	        }
        }
    }
}
