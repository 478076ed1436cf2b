// Stand-in for Xamarin.Essentials.FeatureNotSupportedException: thrown when the device lacks the
// hardware a call needs.
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }
}
