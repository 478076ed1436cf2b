// Stand-in for Syncfusion's SfPopupLayout (Syncfusion.SfPopupLayout.XForms package): a popup that
// opens over the page. Without a renderer an open popup is listed in OpenPopups, and its
// PopupView holds the views built from its templates.
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Core;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class SfPopupLayout : ContentView
    {
        #region [ Fields ]

        private static readonly List<SfPopupLayout> openPopups = new List<SfPopupLayout>();

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnIsOpenChanged((bool)n));

        #endregion

        public SfPopupLayout()
        {
            PopupView = new PopupView { Parent = this };
        }

        #region [ Properties ]

        /// <summary>
        /// The popups open now, the last opened last.
        /// </summary>
        public static IReadOnlyList<SfPopupLayout> OpenPopups => openPopups.AsReadOnly();

        /// <summary>
        /// Opening builds the popup's views; closing raises Closing, whose handler may cancel it.
        /// </summary>
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public PopupView PopupView { get; }

        #endregion

        /// <summary>
        /// Raised when an open popup is about to close.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        #region [ Methods ]

        public void Show()
        {
            IsOpen = true;
        }

        public void Dismiss()
        {
            IsOpen = false;
        }

        private void OnIsOpenChanged(bool isOpen)
        {
            if (isOpen)
            {
                // A popup whose closing was cancelled is still listed and keeps its views.
                if (!openPopups.Contains(this))
                {
                    PopupView.Build();
                    openPopups.Add(this);
                }
                return;
            }
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                IsOpen = true;
                return;
            }
            openPopups.Remove(this);
        }

        #endregion
    }
}
