// Stand-in for the ExpandableView control package (namespace Expandable), which no registry here
// serves: only the members the app uses, written from its callers.
using Xamarin.Forms;

namespace Expandable
{
    /// <summary>
    /// Shows PrimaryView; a tap on it flips IsExpanded. While expanded, a view made from
    /// SecondaryViewTemplate shows under PrimaryView.
    /// </summary>
    public class ExpandableView : StackLayout
    {
        readonly TapGestureRecognizer tap = new TapGestureRecognizer();
        View primaryView;
        View secondaryView;
        bool isExpanded;

        public ExpandableView()
        {
            tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
        }

        public View PrimaryView
        {
            get => primaryView;
            set
            {
                if (primaryView != null)
                {
                    primaryView.GestureRecognizers.Remove(tap);
                    Children.Remove(primaryView);
                }
                primaryView = value;
                primaryView.GestureRecognizers.Add(tap);
                Children.Insert(0, primaryView);
            }
        }

        public DataTemplate SecondaryViewTemplate { get; set; }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;
                if (isExpanded)
                    Children.Add(secondaryView = (View)SecondaryViewTemplate.CreateContent());
                else
                    Children.Remove(secondaryView);
            }
        }
    }
}
