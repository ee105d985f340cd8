using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn.Model
{
    /// <summary>
    /// A casino of the What's On page with its events of the chosen category; IsOpen shows them.
    /// </summary>
    public class Casino : PropertyChangedBase
    {
        private bool _isOpen;

        public string Name { get; set; }

        public string LimitedDistance { get; set; }

        public double? Distance { get; set; }

        public Event[] Events { get; set; }

        public int MaxGroupEventCount { get; set; }

        public int Index { get; set; }

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value) return;
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }
    }
}
