/*
 * Subclasses the Xamarin.Forms Button without adding any behaviour of its own.
 */
using Xamarin.Forms;

namespace CaltaVan
{
    public class ListButton : Button
    {
        public ListButton()
        {
        }
    }
}
