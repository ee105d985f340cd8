/*
 * Pairs a class id with a builder callback, which Theme.ApplyStyle runs when a view asks for that
 * id.
 */
namespace Rank.Gardevex.Application.Core.Themes
{
    using System;

    public class Style
    {
        public Style(string classId, Action<StyleBuilder> builderAction)
        {
            ClassId = classId;
            BuilderAction = builderAction;
        }

        public string ClassId { get; private set; }

        public Action<StyleBuilder> BuilderAction { get; private set; }
    }
}
