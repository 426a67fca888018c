// Stand-in for Behaviors.BindableObjectCollection: the actions an EventHandlerBehavior runs.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Behaviors
{
    public class BindableObjectCollection : ObservableCollection<BindableObject>
    {
    }
}
