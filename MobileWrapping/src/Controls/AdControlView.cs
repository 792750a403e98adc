/*
 * A Xamarin.Forms view that carries one ad unit identifier, stored as a one-way bindable property
 * that defaults to null.
 */
using Xamarin.Forms;

namespace MobileWrapping.Controls
{
    public class AdControlView : View
    {
        public static readonly BindableProperty AdUnitIdProperty =
          BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdControlView), default(string), BindingMode.OneWay);

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }
    }
}
