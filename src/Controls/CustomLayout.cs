/*
 * Builds full-page layouts that place a content view under a dimmed overlay with a spinner, shown
 * while the bound view model reports IsLoading. The static Layout overloads put the given views
 * into a padded StackLayout, wrap it in a ScrollView, and pass that to the constructor. The
 * constructor fills an AbsoluteLayout with the content and then the overlay. The overlay's
 * bindings resolve against whatever BindingContext the layout inherits, so that context needs an
 * IsLoading property for the overlay to appear. Background colors come from branding and switch to
 * popup colors when isPopup is true.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CustomLayout : AbsoluteLayout
    {
        /// <summary>
        /// Gets Background Color, popup background if popup
        /// </summary>
        public static Color GetBackgroundColor(bool isPopup)
        {
            // Popups take the popup body color from branding; everything else takes the general
            // view background.
            return isPopup ? IOC.Services.Branding.BrandingColors.PopupBodyBackgroundColor.ToColor() : IOC.Services.Branding.BrandingColors.ViewBackgroundColor.ToColor();
        }
        // Gets Text Color
        public static Color GetTextColor(bool isPopup)
        {
            // Outside popups the text is black regardless of branding.
            return isPopup ? IOC.Services.Branding.BrandingColors.PopupBodyTextColor.ToColor() : Color.Black;
        }

        public CustomLayout(View content, bool isPopup)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = GetBackgroundColor(isPopup);
            
            //child, bounds, alignment flags
            Children.Add(content, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // Both children use proportional bounds (0,0,1,1) with All flags, so each covers the
            // whole layout. The overlay is added second so it draws above the content when
            // visible.
            Children.Add(CreateLoadingIndicator(), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// The overlay is a black StackLayout at half opacity holding a silver ActivityIndicator at
        /// double scale, all hidden until the bindings below turn them on.
        /// </summary>
        protected StackLayout CreateLoadingIndicator()
        {
            var activityIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2,
                Color = Color.Silver,
                Opacity = 1,
            };

            var halfTransparentBox = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = { activityIndicator }
            };

            // Box visibility, spinner visibility and spinner running all follow IsLoading
            // together. Binding only the box would leave the spinner invisible, since it starts
            // hidden.
            halfTransparentBox.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendBaseViewModel.IsLoading));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendBaseViewModel.IsLoading));
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ExtendBaseViewModel.IsLoading));

            return halfTransparentBox;
        }

        /// <summary>
        /// Main builder; the other overloads call this one. Because the ScrollView and overlay are
        /// siblings in the AbsoluteLayout, the content scrolls while the overlay stays fixed over
        /// the whole page.
        /// </summary>
        public static AbsoluteLayout Layout(IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0, bool isPopup = false, int width = 0)
        {
            var sl =
                 new StackLayout
                 {
                     VerticalOptions = verticalOptions,
                     HorizontalOptions = LayoutOptions.FillAndExpand,
                     Padding = new Thickness(padding),
                     Spacing = spacing,
                     BackgroundColor = GetBackgroundColor(isPopup),
                 };

            // Zero means no width request. Any other value, e.g. 300, sets both the minimum and
            // the requested width to 300.
            if (width != 0)
            {
                sl.MinimumWidthRequest = width;
                sl.WidthRequest = width;
            }

            // A null or empty list leaves an empty stack, giving a page that holds only the scroll
            // area and the overlay.
            if (controls != null && controls.Count > 0)
                foreach (var control in controls)
                    sl.Children.Add(control);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                BackgroundColor = GetBackgroundColor(isPopup),
                Padding = new Thickness(0),
                Content = sl
            };

            return new CustomLayout(scrollView, isPopup);
        }

        public static AbsoluteLayout Layout(IList<View> controls, double spacing = 0, int padding = 0)
        {
            // Uses FillAndExpand vertically, non-popup colors and no width request.
            return Layout(controls, LayoutOptions.FillAndExpand, spacing, padding);
        }

        public static AbsoluteLayout Layout(View control, double spacing = 0, int padding = 0)
        {
            // Passes the single control through ViewList.Create and uses FillAndExpand vertically.
            return Layout(ViewList.Create(control), LayoutOptions.FillAndExpand);
        }


        public static AbsoluteLayout Layout(double spacing = 0, int padding = 0)
        {
            // Passing a null list yields an empty scrolling page that still carries the loading
            // overlay.
            return Layout(null, LayoutOptions.FillAndExpand);
        }
    }
}
