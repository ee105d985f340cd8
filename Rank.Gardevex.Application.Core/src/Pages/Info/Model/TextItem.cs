/*
 * Abstract item with a Content string; the setter compares with ordinal string equality and raises
 * a change notification only when the text differs.
 */
using System;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public abstract class TextItem : Model.GeneralItem
    {
        private string content;

        public string Content
        {
            get { return content; }
            set
            {
                if (string.Equals(content, value))
                    return;
                content = value;
                RaisePropertyChanged("Content");
            }
        }
    }
}
