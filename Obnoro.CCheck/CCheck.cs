using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Obnoro.CCheck
{
	/// <summary>
	/// Check box built from a Frame as the border, a StackLayout as the fill and a Label holding
	/// the tick.
	/// </summary>
	public class CCheck : ContentView
	{
		private Frame backStack;
		private StackLayout frontStack;
		private Label tick;
		/// <summary>
		/// Defaults to checked, which matches the tick being visible from the start.
		/// </summary>
		public static readonly BindableProperty CheckedProperty = BindableProperty.Create ("Checked", typeof(bool), typeof(CCheck), true, BindingMode.TwoWay); 
		public static readonly BindableProperty BackcolorProperty = BindableProperty.Create ("Backcolor", typeof(Color), typeof(CCheck), Color.White, BindingMode.TwoWay);  
		public static readonly BindableProperty CheckColorProperty = BindableProperty.Create ("CheckColor", typeof(Color), typeof(CCheck), Color.Blue, BindingMode.TwoWay);  
		public bool Checked{ get { return (bool)GetValue (CheckedProperty); } set{ SetValue (CheckedProperty, value); } } 
		public Color Backcolor{ get { return (Color)GetValue (BackcolorProperty); } set{ SetValue (BackcolorProperty, value); } }
		public Color CheckColor{ get { return (Color)GetValue (CheckColorProperty); } set{ SetValue (CheckColorProperty, value);} }

		protected override async void OnPropertyChanged ([CallerMemberName]string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);

			if (propertyName == "CheckColor") {
				tick.TextColor = CheckColor;
				frontStack.BackgroundColor = CheckColor;
			} else if (propertyName == "Backcolor") {
				tick.BackgroundColor = Backcolor;
				Device.OnPlatform (
					iOS: () => backStack.BackgroundColor = Backcolor.AddLuminosity( - 0.075), 
					Android: () => backStack.BackgroundColor = Backcolor,
					WinPhone: () => backStack.BackgroundColor = Backcolor
				);
			} else if (propertyName == "Checked") {
				// An outside change to Checked animates, but the flips made inside DoAnimation
				// don't, because the flag is set by then.
				if (!IsDoingAnim) {
					await DoAnimation (false);
				}
			}
		}

		//Needed to intercept tap when animating
		bool IsDoingAnim = false;
		/// <summary>
		/// With the 2.8 padding a 20 box leaves a 14.4 inner square (20 - 2 × 2.8).
		/// </summary>
		int height = 20;

		//Setup the animation and the gesture 
		public CCheck ()
		{
			//The frame is the border
			backStack = new Frame ();
			//But we define it in two parts  
			//First the front which is the solid 
			frontStack = new StackLayout ();
			//We add some glyph to make it look like a Check box
			tick = new Label ();
			Device.OnPlatform (
				iOS: () => tick.FontSize = 17.0,
				Android: () => tick.FontSize = 15.0
			);
			tick.FontAttributes = FontAttributes.Bold;
			tick.VerticalTextAlignment = TextAlignment.Center;
			tick.HorizontalTextAlignment = TextAlignment.Center;
			tick.Text = "✓";
			frontStack.HorizontalOptions = LayoutOptions.FillAndExpand;
			frontStack.VerticalOptions = LayoutOptions.FillAndExpand;
			frontStack.Children.Add (tick);
			//With this we define the box
			backStack.WidthRequest = backStack.HeightRequest = height;
			//We don't wan't any shadow since we try to make it flat design
			backStack.HasShadow = false;
			//And this is the inside padding  so we can create a boder
			backStack.Padding = new Thickness (2.8, 2.8, 2.8, 2.8);
			//The Front is the content and the back btw is the backstack who we'll use later
			backStack.Content = frontStack;

			//Here we define the tap gesture  
			var tap = new TapGestureRecognizer ();
			//Now we ensure we don't break the animation by tapping several times
			tap.Tapped += async (s, e) => { if (!IsDoingAnim) await DoAnimation (true); };
			//And we add it to the frontstack, the backstack and the tick
			frontStack.GestureRecognizers.Add (tap);
			backStack.GestureRecognizers.Add (tap);
			tick.GestureRecognizers.Add (tap);

			backStack.MinimumHeightRequest = height;

			//At the end we need to add it to the view 
			Content = backStack;

			//The default colours raise no change, so we give them here
			OnPropertyChanged ("CheckColor");
			OnPropertyChanged ("Backcolor");
		}

		/// <summary>
		/// The four scales run one after another, about 560 ms in all (80 + 200 + 80 + 200).
		/// </summary>
		private async Task DoAnimation(bool fromTap){

			//Just making sure we don't unneccessarly re-check
			IsDoingAnim = true;

			// When the change came from outside, this undoes it so the single flip below lands
			// back on the requested value.
			if (!fromTap)
				Checked = !Checked;

			//First we do something similar than a fade out (by scaling it back 20% = 0.8) at the back
			await backStack.ScaleTo (0.8, 80);

			//Then we scale down to the center the full view (also named front) 
			await frontStack.ScaleTo (0, 200);

			await backStack.ScaleTo (1, 80);

			//Now just by checking it revert the visibility of the tick 
			Checked = !Checked;
			// The tick is swapped while the front is scaled to 0, so the change isn't seen.
			tick.IsVisible = Checked;

			await frontStack.ScaleTo (1, 200);

			// Cleared only at the end so the flip above isn't taken as an outside change.
			IsDoingAnim = false;
		}
	}
}
