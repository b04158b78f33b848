/*
 * Base page that records each new layout size in App's shared Width, Height, MinResolution and
 * MaxResolution whenever a page is sized.
 */
using Xamarin.Forms;
using System;
using System.Linq;

namespace CaltaVan
{
    public class RaldevexContentPageBase : ContentPage
    {
        public RaldevexContentPageBase()
        {
        }
        /*************************************************
        * called when resize window in full size 
        * 
        ***********************************************/
        protected override void OnSizeAllocated(double new_width, double new_height)
        {
            base.OnSizeAllocated(new_width, new_height);
            try
            {
                // Values are rewritten only when either dimension changed; for 400×800 the min is
                // 400 and the max is 800, and the same values result after rotating to 800×400.
                if (new_width != App.Width || new_height != App.Height)
                {
                    App.Width = new_width;
                    App.Height = new_height;

                    App.MinResolution = Math.Min(new_width, new_height);
                    App.MaxResolution = Math.Max(new_width, new_height);

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
