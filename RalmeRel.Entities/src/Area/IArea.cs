using System.Collections.Generic;

namespace RalmeRel.Entities.Area
{
    /// <summary>
    /// One level of the area tree: the country, a province, an area or a city.
    /// </summary>
    public interface IArea
    {
        string Code { get; }

        string Name { get; }

        /// <summary>
        /// The areas from the country down to this one, this one last.
        /// </summary>
        IEnumerable<IArea> AreaPath { get; }

        /// <summary>
        /// The areas one level down; null for a city.
        /// </summary>
        IEnumerable<IArea> Children { get; }
    }
}
