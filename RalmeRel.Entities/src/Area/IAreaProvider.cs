using System.Collections.Generic;

namespace RalmeRel.Entities.Area
{
    /// <summary>
    /// Reads the area tree for the entities, which cannot reach the database themselves.
    /// </summary>
    public interface IAreaProvider
    {
        IEnumerable<IArea> GetProvinces();

        IEnumerable<IArea> GetAreas(Province province);

        IEnumerable<IArea> GetCities(Area area);

        IEnumerable<IArea> GetAreaPath(Area area);

        IEnumerable<IArea> GetCityPath(City city);

        IEnumerable<IArea> GetProvincePath(Province province);

        string GetProvinceName(City city);
    }
}
