using Xamarin.Forms;

namespace IxleTro.Globals
{
    /// <summary>
    /// Keeps an entry's text in the shape of Mask: every character of the mask other than X is put
    /// in at its place as the text reaches it, and text past the mask's length is cut.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(entry.Text))
                return;

            var text = entry.Text;
            for (int i = 0; i < Mask.Length && i < text.Length; i++)
            {
                if (Mask[i] != 'X' && text[i] != Mask[i])
                    text = text.Insert(i, Mask[i].ToString());
            }

            if (text.Length > Mask.Length)
                text = text.Substring(0, Mask.Length);

            // Setting the text raises TextChanged again, which then finds nothing to change.
            if (text != entry.Text)
                entry.Text = text;
        }
    }
}
