/*
 * A list row that shows a text label, an arrow icon and a separator line, and resizes itself to
 * fit the label once the label has loaded. Level 0 rows use white text and even padding; deeper
 * levels use gray text and padding indented on the right. When the bound command can run on the
 * binding context, a tap runs it through the action synchronizer. The tap then asks each
 * ExpandableItemControl sibling to close and publishes three values over pub/sub: the row's
 * height, the summed height of the rows above it, and the container's total height.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class ActionListItemControl : LayoutControl, ILayoutListItem
    {
        private const double Spacing = 20;
        /// <summary>
        /// Text changes go through TextChanged, which copies the new value onto the label; Command
        /// has no change callback.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create<ActionListItemControl, string>(c => c.Text, default(string), propertyChanged: TextChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<ActionListItemControl, ICommand>(c => c.Command, null);

        private IPubSub _pubsub;

        private readonly CustomFontLabel _textLabel;
        private readonly CustomFontLabel _arrow;
        private readonly SeparatorLine _separator;

        public ActionListItemControl(int level = 0)
        {

            _pubsub = GardevexApplication.Current.Container.Resolve<IPubSub>();

            Level = level;

            // Level 0 gets 10 on every side; deeper levels get no left padding, Spacing (20) on
            // the right and a bottom of 5.
            Padding = level == 0 ? new Thickness(10, 10, 10, 10) : new Thickness(0, 10, Spacing, 5);

            // Level is assigned first because the ClassId below reads TextColor, which depends on
            // Level.
            _textLabel = new CustomFontLabel
            {
                ClassId = string.Format("futuraMedium, pageTitleFont, {0}", TextColor),
                Text = FontIcon.Close
            };

            Children.Add(_textLabel);

            _textLabel
                .Height(L.AutoSize, true)
                .Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right - L.IconSize.Width - Spacing)
                .Left(Padding.Left)
                .Top(Padding.Top);

            // The handler uses _arrow and _separator, which are assigned further down in this
            // constructor, so it relies on Loaded being raised only after construction finishes.
            _textLabel.Loaded += (s, e) =>
            {
                var height = _textLabel.Rect().Height;

                // For a label height of 30, the row becomes 50 at level 0 and 45 at deeper levels
                // (10 top plus 5 bottom).
                this.Height(height + Padding.Top + Padding.Bottom);

                _arrow.CenterY(_textLabel);

                // Pins the separator to the row's new bottom edge after the height change.
                _separator.Bottom(0, this.Rect().Height);

                Layout(this.Rect());
            };
            _arrow = new CustomFontLabel
            {
                ClassId = string.Format("iconFontFamily, iconFont, {0}", TextColor),
                Text = FontIcon.LeftArrow,
                Rotation = 180.0,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            Children.Add(_arrow);

            _arrow
                .Size(L.IconSize)
                .Right(Padding.Right)
                .Top(Padding.Top);

            _separator = new SeparatorLine
            {
                Stroke = Theme.Current.SeparatorLineColor,
                StrokeThickness = Theme.Current.InfoSeparatorThickness
            };

            Children.Add(_separator);

            _separator.Height(2).FillX().Left(Padding.Left);

            var tab = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            tab.Tapped += (sender, args) =>
            {
                // The command is skipped entirely when it is unset or refuses the current binding
                // context.
                if (Command != null && Command.CanExecute(BindingContext))
                {
                    ActionSynchronizer.Current.Sync(async () =>
                    {
                        Command.Execute(BindingContext);

                        var container = ParentView as ListItemContainerControl;

                        // Each expandable sibling is told to close before the heights are measured
                        // and published.
                        container.Children.OfType<ExpandableItemControl>().ForEach(async e =>
                        {
                            await e.SetOpened(false);
                        });

                        var index = container.Children.IndexOf(this);

                        // The condition i < index counts only the rows before this one. With child
                        // heights 40, 60, 50 and this row at index 1, this gives 40, and the total
                        // is 150.
                        var heightBefore = 0.0;
                        var totalHeight = 0.0;
                        for (var i = 0; i < container.Children.Count; i++)
                        {
                            var child = container.Children[i];

                            if (i < index)
                            {
                                heightBefore += child.Rect().Height;
                            }

                            totalHeight += child.Rect().Height;
                        }

                        _pubsub.Publish(new InfoControlExpandFinishedMessage(this.Rect().Height, heightBefore, totalHeight, false));

                        await Task.Delay(200);
                        
                    }, 200);
                }
            };

            GestureRecognizers.Add(tab);
        }

        private static void TextChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var c = (ActionListItemControl)bindable;
            c._textLabel.Text = newvalue;
        }

        #region Properties
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // Compares by reference, so assigning the same command instance does not raise
                // PropertyChanged.
                if (Command == value)
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string TextClassId
        {
            get { return _textLabel.ClassId; }
            set
            {
                // The comparison ignores case, so changing only the case of the ClassId, for
                // example "Futura" to "futura", leaves the label unchanged.
                if (string.Equals(TextClassId, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                _textLabel.ClassId = value;
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // The comparison ignores case, so setting "Save" over "SAVE" neither stores the
                // new value nor updates the label.
                if (string.Equals(Text, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        private int _level;
        public int Level
        {
            get { return _level; }
            set
            {
                if (_level == value)
                {
                    return;
                }
                _level = value;

                // TextColor is derived from Level, so bindings to it are notified whenever Level
                // changes.
                OnPropertyChanged("TextColor");
                OnPropertyChanged();
            }
        }

        public string TextColor
        {
            get { return Level == 0 ? "whiteTextColor" : "grayedTextColor"; }
        }

        /// <summary>
        /// Empty; the row sizes itself in the label's Loaded handler instead.
        /// </summary>
        public void CalculateLayout()
        {

        }
        #endregion
    }
}
