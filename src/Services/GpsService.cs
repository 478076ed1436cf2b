/*
 * Implements IGpsService. The location name is a fixed value, and the coordinate members throw
 * NotImplementedException.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ZendaDex.Core.Services
{
    public class GpsService : BaseService, IGpsService
    {
        public double LastKnowLatitude { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public double LastKnowLongitude { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Task<string> GetGpsLocation(Action<double, double> callback = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the same literal "Phoenix" regardless of device position.
        /// </summary>
        public string GetLocationName()
        {
            return "Phoenix";
        }

        public void LocateCurrentPosition()
        {
            throw new NotImplementedException();
        }
    }
}
