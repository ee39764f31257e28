/*
 * Holds a forecast as flat string fields, with ForecastWeatherData wrapping it in tqyb. The
 * numbered series fl, fx, img, temp, tempF and weather each run from 1 to 14, and the values for
 * one slot are matched by their shared suffix. ForecastWeatherData's constructor gives every new
 * instance a ForecastData, so tqyb can be read straight away.
 */
namespace RalmeRel.Entities.Weather
{
    /// <summary>
    /// 预报天气描述和数据
    /// </summary>
    public class ForecastData
    {
        /// <summary>
        /// Fields are declared in text order (1, then 10 through 14, then 2 to 9), so the order of
        /// the listing is not the slot order.
        /// </summary>
        public string areaID;
        public string city;
        public string city_en;
        public string date;
        public string date_y;
        public string fchh;
        public string fl1;
        public string fl10;
        public string fl11;
        public string fl12;
        public string fl13;
        public string fl14;
        public string fl2;
        public string fl3;
        public string fl4;
        public string fl5;
        public string fl6;
        public string fl7;
        public string fl8;
        public string fl9;
        public string fx1;
        public string fx10;
        public string fx11;
        public string fx12;
        public string fx13;
        public string fx14;
        public string fx2;
        public string fx3;
        public string fx4;
        public string fx5;
        public string fx6;
        public string fx7;
        public string fx8;
        public string fx9;
        public string img1;
        public string img10;
        public string img11;
        public string img12;
        public string img13;
        public string img14;
        public string img2;
        public string img3;
        public string img4;
        public string img5;
        public string img6;
        public string img7;
        public string img8;
        public string img9;
        /// <summary>
        /// IsNight is the only non-string field and the only one with an initializer, so a new
        /// ForecastData reports false until it is set.
        /// </summary>
        public bool IsNight = false;
        public string temp1;
        public string temp10;
        public string temp11;
        public string temp12;
        public string temp13;
        public string temp14;
        public string temp2;
        public string temp3;
        public string temp4;
        public string temp5;
        public string temp6;
        public string temp7;
        public string temp8;
        public string temp9;
        public string tempF1;
        public string tempF10;
        public string tempF11;
        public string tempF12;
        public string tempF13;
        public string tempF14;
        public string tempF2;
        public string tempF3;
        public string tempF4;
        public string tempF5;
        public string tempF6;
        public string tempF7;
        public string tempF8;
        public string tempF9;
        public string weather1;
        public string weather10;
        public string weather11;
        public string weather12;
        public string weather13;
        public string weather14;
        public string weather2;
        public string weather3;
        public string weather4;
        public string weather5;
        public string weather6;
        public string weather7;
        public string weather8;
        public string weather9;
        public string week;
    }

    /// <summary>
    /// 天气预报数据
    /// </summary>
    public class ForecastWeatherData
    {
        public ForecastData tqyb;

        public ForecastWeatherData()
        {
            // The field has no initializer, so tqyb is null at this point and a new, empty
            // ForecastData is always created. Its strings are null and its IsNight is false.
            if (tqyb == null)
            {
                tqyb = new ForecastData();
            }
        }
    }
}
