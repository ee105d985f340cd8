/*
 * Holds a game's description and label as strings. Each setter stores a value and reports it
 * through RaisePropertyChanged only when it differs ordinally from the current one.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class Game : EntityBase
    {
        private string _description;
	    private string _label;

        public string Description
        {
            get => _description;
	        set
	        {
		        // Null replacing null is treated as unchanged and raises nothing.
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
