using System.Collections.Generic;

namespace RalmeRel.Entities.Area
{
    /// <summary>
    /// 全国: the root of every area path; its children are the provinces.
    /// </summary>
    public class Country : IArea
    {
        public string Code
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "全国"; }
        }

        public IEnumerable<IArea> AreaPath
        {
            get { return new List<IArea>() { this }; }
        }

        public IEnumerable<IArea> Children
        {
            get { return AreaProviderFactory.Provider.GetProvinces(); }
        }
    }
}
