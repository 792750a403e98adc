/*
 * Shows the shared CustomRatingBar as a native Android RatingBar. When an element attaches, the
 * renderer builds the control once from the element's star count, rating and step size. The
 * control is an indicator, which ignores touches, when the element is not editable. Ratings the
 * user picks are written back to Element.Rating.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MobileWrapping.CustomRatingBar), typeof(MobileWrapping.Droid.RatingBarRenderer))]
namespace MobileWrapping.Droid
{
    class RatingBarRenderer : ViewRenderer<CustomRatingBar, RatingBar>
    {
        private RatingBar _aRatingBar;
        private readonly Context _context;

        public RatingBarRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomRatingBar> e)
        {
            base.OnElementChanged(e);
            // A detached renderer gets no new element and builds nothing.
            if (e.NewElement == null)
                return;

            _aRatingBar = new RatingBar(_context);

            if (Element.IsEditable)
            {
                _aRatingBar.IsIndicator = false;
            }
            else
            {
                _aRatingBar.IsIndicator = true;
            }

            _aRatingBar.NumStars = Element.CountOfStar;
            _aRatingBar.Rating = Element.Rating;
            _aRatingBar.StepSize = Element.StepSize;
            _aRatingBar.RatingBarChange += ARatingBar_RatingBarChange;
            SetNativeControl(_aRatingBar);
        }

        /// <summary>
        /// This is the only path from the native control back to the shared element.
        /// </summary>
        private void ARatingBar_RatingBarChange(object sender, RatingBar.RatingBarChangeEventArgs e)
        {
            Element.Rating = e.Rating;
        }

    }
}
