/*
 * Bundles a City with its forecast data, current data and ad data, plus an update time.
 */
using System;
using RalmeRel.Entities.Area;

namespace RalmeRel.Entities.Weather
{
    public class CityWeatherData
    {
        public CityWeatherData()
        {
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="cityData">当前城市信息</param>
        /// <param name="fwd">天气预报数据</param>
        /// <param name="awd">当前天气数据</param>
        public CityWeatherData(City cityData, ForecastWeatherData fwd, ActualWeatherData awd,AD ad)
        {
            CityData = cityData;
            Fwd = fwd;
            Awd = awd;
            AdData = ad;
        }

        public City CityData;
        public ForecastWeatherData Fwd;
        public ActualWeatherData Awd;
        public AD AdData;
        public DateTime UpDataTime;
    }
}
