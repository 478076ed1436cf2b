/*
 * Declares the setup steps a content page exposes (controls, bindings, styling, localization,
 * initialization, content loading) plus edit-mode and back-button flags.
 */
using System;

namespace ZendaDex.Core.Views
{
    public interface IBaseContentPage
    {
        #region Public

        void CreateControls();
        void SetupBindings();
        void StyleView();
        void LocalizeView();
        void InitlizeView();
        void LoadContent();
        bool EditMode { get; set; }
        bool OverrideBackButton { get; set; }
        /// <summary>
        /// The signature matches EventHandler, so it can be attached directly to events.
        /// </summary>
        void HandleBackButton(object sender, EventArgs e);
        bool ForcePop { get; set; }

        #endregion
    }
}
