/*
 * Base for view models that raises PropertyChanged by name through OnPropertyChanged, copying the
 * handler to a local before the null check and the call.
 */
using System.ComponentModel;

namespace CaltaVan
{
    public class RaldevexViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public RaldevexViewModelBase()
        { }

        protected void OnPropertyChanged(string propertyName = null)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
