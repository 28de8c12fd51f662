/*
 * Declares a Xamarin.Forms View subclass that adds no properties or behavior.
 */
using Xamarin.Forms;

namespace Evbera
{
    public class AdControlView : View
    {
        
        public AdControlView():base()
        {
          
        }
    }
}
