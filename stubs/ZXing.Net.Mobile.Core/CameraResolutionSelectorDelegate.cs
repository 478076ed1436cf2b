// Stands in for ZXing.Mobile.CameraResolutionSelectorDelegate of ZXing.Net.Mobile.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    /// <summary>
    /// Chooses one of the camera's preview sizes.
    /// </summary>
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);
}
