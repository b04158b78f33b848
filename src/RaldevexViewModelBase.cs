using System.ComponentModel;

namespace CaltaVan
{
    /// <summary>
    /// Shared INotifyPropertyChanged plumbing for the app's view models.
    /// </summary>
    public class RaldevexViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public RaldevexViewModelBase()
        { }

        protected void OnPropertyChanged(string propertyName = null)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            var evnt1 = this.PropertyChanged;
            if (evnt1 != null)
            {
                evnt1(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
