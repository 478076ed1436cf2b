/*
 * Gets a position asynchronously and can pass two doubles to an optional callback. The last known
 * latitude and longitude are kept as settable doubles.
 */
using ZendaDex.Core.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public interface IGpsService
    {
        Task<string> GetGpsLocation(Action<double, double> callback = null);
        void LocateCurrentPosition();
        double LastKnowLatitude { get; set; }
        double LastKnowLongitude { get; set; }
    }
}
