using Xamarin.Forms;

namespace HoraDoEnem.Controls
{
    /// <summary>
    /// A Picker whose items are shown by the property that ItemDisplayField names, e.g. "Value".
    /// </summary>
    public class Pickerbox : Picker
    {
        public static readonly BindableProperty ItemDisplayFieldProperty =
            BindableProperty.Create(nameof(ItemDisplayField), typeof(string), typeof(Pickerbox),
                propertyChanged: (bindable, antigo, novo) =>
                    ((Pickerbox)bindable).ItemDisplayBinding = string.IsNullOrEmpty((string)novo) ? null : new Binding((string)novo));

        public string ItemDisplayField
        {
            get => (string)GetValue(ItemDisplayFieldProperty);
            set => SetValue(ItemDisplayFieldProperty, value);
        }
    }
}
