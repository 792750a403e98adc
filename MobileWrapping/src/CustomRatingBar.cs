/*
 * Declares the bar's bindable properties with their defaults: editable, a step of 1, five stars
 * and a rating of 0; only Rating has a change handler.
 */
using System;
using Xamarin.Forms;

namespace MobileWrapping
{
    /// <summary>
    /// A row of stars; each platform draws it with its own renderer. RatingUpdated is raised
    /// whenever Rating changes.
    /// </summary>
    public class CustomRatingBar : View
    {
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(CustomRatingBar), true);
        /// <summary>
        /// StepSize is only stored here; nothing in this class rounds Rating to it, so 2.3 stays
        /// 2.3 with a step of 1.
        /// </summary>
        public static readonly BindableProperty StepSizeProperty = BindableProperty.Create(nameof(StepSize), typeof(float), typeof(CustomRatingBar), 1f);
        public static readonly BindableProperty CountOfStarProperty = BindableProperty.Create(nameof(CountOfStar), typeof(int), typeof(CustomRatingBar), 5);
        /// <summary>
        /// Xamarin.Forms calls propertyChanged only when the value differs, so setting Rating to 3
        /// twice raises one event; the bar itself is the sender.
        /// </summary>
        public static readonly BindableProperty RatingProperty = BindableProperty.Create(nameof(Rating), typeof(float), typeof(CustomRatingBar), 0f,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomRatingBar)bindable).RatingUpdated?.Invoke(bindable, (float)newValue));

        public event EventHandler<float> RatingUpdated;

        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
        public float StepSize { get => (float)GetValue(StepSizeProperty); set => SetValue(StepSizeProperty, value); }
        public int CountOfStar { get => (int)GetValue(CountOfStarProperty); set => SetValue(CountOfStarProperty, value); }
        public float Rating { get => (float)GetValue(RatingProperty); set => SetValue(RatingProperty, value); }
    }
}
