using System;

namespace RalmeRel.Entities.InternalWeather
{
    /// <summary>
    /// The parts of WeatherResult to ask for; each name is a WeatherResult field, so ToString()
    /// gives the option text, e.g. "weatherinfo, now".
    /// </summary>
    [Flags]
    public enum DataType
    {
        weatherinfo = 1,
        now = 2,
        tqzs = 4,
        tqyj = 8
    }
}
