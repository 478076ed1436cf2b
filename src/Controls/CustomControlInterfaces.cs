/*
 * Declares three contracts for form controls: one with an identity, form position, a required flag
 * and a value check; one that carries the app services; and one that exposes a string value and
 * whether it exists.
 */
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public interface ICustomEditControl<T>
    {
        string ID { get; set; }

        int FormIndex { get; set; }

        bool IsRequired { get; }

        string Name { get; set; }

        Type Type { get; set; }

        object GetValue();

        bool HasValue();
    }

    public interface ICustomServicesControls
    {
        Services.IAppServices Services { get; set; }
    }

    /// <summary>
    /// Interface defining controls that have a Name and ID tag.
    /// </summary>
    public interface INamedControl
    {
        string ID { get; set; }

        string Name { get; set; }

        string Value { get; set; }

        bool ValueExsists { get; }
    }
}
