// Stand-in for the Plugin.Sensors package (not served): the proximity sensor the app subscribes
// to. The host feeds the readings it gets from the device through OnReadingTaken.
using System;
using System.Reactive.Subjects;

namespace Plugin.Sensors
{
    public static class CrossSensors
    {
        public static ProximitySensor Proximity { get; } = new ProximitySensor();
    }

    public class ProximitySensor
    {
        private readonly Subject<bool> readings = new Subject<bool>();

        /// <summary>
        /// true while something is near the sensor.
        /// </summary>
        public IObservable<bool> WhenReadingTaken()
        {
            return readings;
        }

        public void OnReadingTaken(bool reading)
        {
            readings.OnNext(reading);
        }
    }
}
