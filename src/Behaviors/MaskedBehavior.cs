using Xamarin.Forms;

namespace HoraDoEnem.Behaviors
{
    /// <summary>
    /// Formats what is typed into an Entry to the mask: each X takes the next typed character and
    /// the other characters are put in between, so "0930" with "XX:XX" reads "09:30".
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(entry.Text) || string.IsNullOrEmpty(Mask))
                return;

            string digitado = "";
            foreach (char c in entry.Text)
                if (Mask.IndexOf(c) < 0 || c == 'X')
                    digitado += c;

            string formatado = "";
            int i = 0;
            foreach (char m in Mask)
            {
                if (i >= digitado.Length)
                    break;
                formatado += m == 'X' ? digitado[i++] : m;
            }

            if (entry.Text != formatado)
                entry.Text = formatado;
        }
    }
}
