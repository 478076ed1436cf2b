using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.JsonForm.Models;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using ZendaDex.Core.Enums;

namespace ZendaDex.Core.JsonForm.Controls
{
    /// <summary>
    /// Allows access to the CustomControl that resides in each element, which becomes difficult to keep positioned
    /// in all of the lists.  Doing it at the time of creating the element should make overall maintenance easier.
    /// </summary>
    public interface ICustomControl<T>
    {
        /// <summary>
        /// ID and FormIndex identify the control within its form.
        /// </summary>
        string ID { get; set; }
        int FormIndex { get; set; }

        /// <summary>
        /// Read-only; it works together with HasValue and GetRequiredText to check required fields.
        /// </summary>
        bool IsRequired { get; }

        Models.Element Element { get; set; }

        ElementEnum ElementType { get; set; }

        /// <summary>
        /// GetValue and SetValue take and return object, so callers must cast to the type that
        /// suits the control.
        /// </summary>
        object GetValue();
        void SetValue(object value);
        /// <summary>
        /// Packs the control's value into a FormInput for submission.
        /// </summary>
        ZendaDex.Core.Models.FormInput GetFormInput();

        bool HasValue();
        /// <summary>
        /// The control's value serialized as JSON text.
        /// </summary>
        string GetJson();
        string GetRequiredText();
    }
}
