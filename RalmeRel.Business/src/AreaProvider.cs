/*
 * Loads a three-level place hierarchy (province, area, city) from the database and builds
 * root-to-leaf paths through it. Each query opens its own DataContext and calls ToList before the
 * context is disposed. The path methods chain upward: GetCityPath looks up the city's area and
 * calls GetAreaPath, which looks up the province and calls GetProvincePath, which starts the list
 * with a new Country; each level then appends itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RalmeRel.Database;
using RalmeRel.Entities.Area;

namespace RalmeRel.Business
{
    public class AreaProvider : IAreaProvider
    {
        public IEnumerable<IArea> GetProvinces()
        {
            IEnumerable<IArea> list;
            using (DataContext context = new DataContext())
            {
                // ToList runs the query while the context is still open, so callers get loaded
                // data rather than a deferred query over a disposed context; provinces are sorted
                // by Pinyin.
                list = context
                    .Provinces
                    .OrderBy(p => p.Pinyin)
                    .Select(p => p as IArea)
                    .ToList();
            }

            return list;
        }

        public IEnumerable<IArea> GetAreas(Province province)
        {
            using (DataContext context = new DataContext())
            {
                // Children are matched by code, so a province code with no matching areas yields
                // an empty list rather than an error.
                return context
                    .Areas
                    .Where(a => a.ProvinceCode == province.Code)
                    .Select(a => a as IArea)
                    .ToList();
            }
        }

        public IEnumerable<IArea> GetCities(Area area)
        {
            using (DataContext context = new DataContext())
            {
                return context
                    .Cities
                    .Where(a => a.AreaCode == area.Code)
                    .Select(a => a as IArea)
                    .ToList();
            }
        }

        public IEnumerable<IArea> GetAreaPath(Area area)
        {
            using (DataContext context = new DataContext())
            {
                // Single throws if no province, or more than one, has the area's ProvinceCode.
                var province = context
                    .Provinces
                    .Single(p => p.Code == area.ProvinceCode);

                // The cast works because GetProvincePath returns a List; the path [Country,
                // province] becomes [Country, province, area] once the area is appended.
                List<IArea> path = GetProvincePath(province) as List<IArea>;
                path.Add(area);

                return path;
            }
        }

        public IEnumerable<IArea> GetCityPath(City city)
        {
            using (DataContext context = new DataContext())
            {
                var area = context
                    .Areas
                    .Single(a => a.Code == city.AreaCode);

                // For a city this yields [Country, province, area, city]; GetAreaPath opens a
                // second DataContext while this one is still open.
                List<IArea> path = GetAreaPath(area) as List<IArea>;
                path.Add(city);

                return path;
            }
        }

        public IEnumerable<IArea> GetProvincePath(Province province)
        {
            List<IArea> path = new List<IArea>();

            // A fresh Country is the root of every path.
            path.Add(new Country());
            path.Add(province);

            return path;
        }

        public string GetProvinceName(City city)
        {
            return city.ProvinceName;
        }
    }
}
