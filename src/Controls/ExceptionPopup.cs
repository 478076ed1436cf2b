/*
 * Popup content that shows an exception message as a single label in the popup colour scheme.
 * ShowPopup wraps it in a full-screen CustomPopupLayout titled Exception and shows it straight
 * away.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Controls;
using System;

namespace ZendaDex.Core.Controls
{
    public class ExceptionPopup : BaseViewCell
    {
        public ExceptionPopup(string exception)
        {
            // No BindingContext is passed, so the label keeps its literal text.
            View = CustomControlLayout.CreatePopup()
                                      .Add("exception", exception)
                                      .GetPopupLayout();
        }

        public static ExceptionPopup Create(string exception)
        {
            return new ExceptionPopup(exception);
        }

        public static CustomPopupLayout ShowPopup(string exception)
        {
            return CustomPopupLayout.Create("Exception", new ExceptionPopup(exception))
                             .FullScreen(true, 30)
                             .ShowOnBackground();
        }

    }
}
