/*
 * Accumulates styling steps and then applies them to a view: arbitrary view actions, label-only
 * actions, and one shared FontBuilder that holds size and family. Apply lets a Style add its steps
 * to this builder, so several styles can be combined before Build is called on each view. Build
 * runs the view actions, then the label actions, then reconciles the font settings with a
 * CustomFontLabel, and finally sets a cached Font on a Label.
 */
using System;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Themes.Fonts;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes
{
    public class StyleBuilder
    {
        private FontBuilder _fontBuilder;

        private readonly List<Action<View>> _viewActions = new List<Action<View>>();
        private readonly List<Action<Label>> _labelActions = new List<Action<Label>>();

        public StyleBuilder() { }

        /// <summary>
        /// Created on first use by the font setters, so Build skips all font handling when no size
        /// or family was ever set.
        /// </summary>
        private FontBuilder FontBuilder => _fontBuilder ?? (_fontBuilder = new FontBuilder());

        public void Build(View view)
        {
            foreach (var viewAction in _viewActions)
            {
                viewAction.Invoke(view);
            }

            foreach (var labelAction in _labelActions)
            {
                var label = view as Label;
                if (label != null)
                {
                    labelAction.Invoke(label);
                }
            }

            if (_fontBuilder != null)
            {
                var customLabel = view as CustomFontLabel;
                if (customLabel != null)
                {
                    // A family set on the builder wins; otherwise the label's own family is copied
                    // into the builder, where it stays for later Build calls on other views.
                    if (_fontBuilder.FontFamily != null && _fontBuilder.FontFamily != Fonts.FontFamily.Default)
                    {
                        customLabel.FontFamily = _fontBuilder.FontFamily;
                    }
                    else if (customLabel.FontFamily != null)
                    {
                        _fontBuilder.FontFamily = customLabel.FontFamily;
                    }
                    // Size follows the same precedence, with 0 meaning unset on both sides.
                    if (_fontBuilder.Size != 0)
                    {
                        customLabel.FontSize = _fontBuilder.Size;
                    }
                    else if (customLabel.FontSize != 0)
                    {
                        _fontBuilder.Size = customLabel.FontSize;
                    }
                }

                var label = view as Label;
                // When ShouldBuild is false, no Font is set, so the label keeps whatever family
                // and size it already has.
                if (label != null && _fontBuilder.ShouldBuild())
                {
                    var font = FontCache.GetFont(_fontBuilder);
                    label.SetFont(font);
                }
            }
        }

        /// <summary>
        /// Invokes the style's action on this builder; steps added by earlier Apply calls remain,
        /// so the last size or family set wins.
        /// </summary>
        public void Apply(Style s)
        {
            s.BuilderAction.Invoke(this);
        }

        public StyleBuilder SetLabelColor(Color color)
        {
            _labelActions.Add(l => l.TextColor = color);
            return this;
        }

        public StyleBuilder SetFontSize(int size)
        {
            FontBuilder.Size = size;
            return this;
        }

        public StyleBuilder SetFontFamily(FontFamily family)
        {
            FontBuilder.FontFamily = family;
            return this;
        }

        public StyleBuilder SetFontBuilder(FontBuilder builder)
        {
            _fontBuilder = builder;
            return this;
        }

        public StyleBuilder AddViewAction(Action<View> viewAction)
        {
            _viewActions.Add(viewAction);
            return this;
        }

        public StyleBuilder AddLabelAction(Action<Label> labelAction)
        {
            _labelActions.Add(labelAction);
            return this;
        }
    }
}
