using System;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using FontFamily = Rank.Gardevex.Application.Core.Themes.Fonts.FontFamily;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// Label drawn in one of the theme's font files. The platform renderer measures it, sets its
    /// height when it is auto sized and raises Loaded.
    /// </summary>
    public class CustomFontLabel : Label, IAutoSizeView
    {
        private FontFamily _fontFamily;
        private int _fontSize;
        private float _lineHeight;
        private double _truncateToWidth;
        private CustomFontLabel _truncateRemainder;

        public CustomFontLabel()
        {
        }

        public event EventHandler Loaded;

        public bool Completed { get; set; }

        public bool IsAutoSized { get; set; }

        public new FontFamily FontFamily
        {
            get { return _fontFamily; }
            set
            {
                if (_fontFamily == value)
                {
                    return;
                }

                _fontFamily = value;
                OnPropertyChanged("FontFamily");
            }
        }

        public new int FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize == value)
                {
                    return;
                }

                _fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        public new float LineHeight
        {
            get { return _lineHeight; }
            set
            {
                if (_lineHeight == value)
                {
                    return;
                }

                _lineHeight = value;
                OnPropertyChanged("LineHeight");
            }
        }

        /// <summary>
        /// A width above zero cuts the text with "..." until it fits.
        /// </summary>
        public double TruncateToWidth
        {
            get { return _truncateToWidth; }
            set
            {
                if (_truncateToWidth == value)
                {
                    return;
                }

                _truncateToWidth = value;
                OnPropertyChanged("TruncateToWidth");
            }
        }

        /// <summary>
        /// Receives the words that do not fit in this label's height.
        /// </summary>
        public CustomFontLabel TruncateRemainder
        {
            get { return _truncateRemainder; }
            set
            {
                if (_truncateRemainder == value)
                {
                    return;
                }

                _truncateRemainder = value;
                OnPropertyChanged("TruncateRemainder");
            }
        }

        public void RaiseLoaded()
        {
            Completed = true;

            EventHandler handler = this.Loaded;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
