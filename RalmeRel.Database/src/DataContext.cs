/*
 * Opens a LINQ to SQL context over a bundled calendar database and exposes its lookup tables as
 * typed properties, one group for almanac data and one for weather locations. Callers build
 * queries from these properties, and rows come back as plain read-only objects.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

using RalmeRel.Entities;
using RalmeRel.Entities.Area;

namespace RalmeRel.Database
{
    public class DataContext : System.Data.Linq.DataContext
    {
        /// <summary>
        /// The appdata: prefix points at the app's install folder, so the file has to be opened in
        /// Read Only mode.
        /// </summary>
        public DataContext()
            : base("Data Source='appdata:/Data/Calendar.sdf';File Mode=Read Only")
        {
            // Turning off tracking makes queries cheaper and rules out SubmitChanges. LINQ to SQL
            // only accepts this setting before the first query runs, so it must stay in the
            // constructor. It also turns off deferred loading of associations.
            ObjectTrackingEnabled = false;
        }

        #region 万相历
        /// <summary>
        /// Each property calls GetTable, which maps the entity type through its mapping attributes.
        /// </summary>
        public Table<Advice> Advices
        {
            get
            {
                return GetTable<Advice>();
            }
        }
        public Table<ChongExp> ChongExps
        {
            get
            {
                return GetTable<ChongExp>();
            }
        }
        public Table<HuangDaoJiRi> HuangDaoJiRis
        {
            get
            {
                return GetTable<HuangDaoJiRi>();
            }
        }
        public Table<JieRiExp> JieRiExps
        {
            get
            {
                return GetTable<JieRiExp>();
            }
        }
        public Table<JiShenExp> JiShenExps
        {
            get
            {
                return GetTable<JiShenExp>();
            }
        }
        public Table<NounsExp> NounsExps
        {
            get
            {
                return GetTable<NounsExp>();
            }
        }
        public Table<PengZuExp> PengZuExps
        {
            get
            {
                return GetTable<PengZuExp>();
            }
        }
        public Table<ShengXiaoExp> ShengXiaoExps
        {
            get
            {
                return GetTable<ShengXiaoExp>();
            }
        }
        public Table<SolarTermsExp> SolarTermsExps
        {
            get
            {
                return GetTable<SolarTermsExp>();
            }
        }
        public Table<TaiShenExp> TaiShenExps
        {
            get
            {
                return GetTable<TaiShenExp>();
            }
        }
        public Table<XiongShenExp> XiongShenExps
        {
            get
            {
                return GetTable<XiongShenExp>();
            }
        }
        #endregion

        #region 天气
        /// <summary>
        /// Weather location tables: provinces, areas and cities.
        /// </summary>
        public Table<Province> Provinces
        {
            get
            {
                return GetTable<Province>();
            }
        }
        public Table<Area> Areas
        {
            get
            {
                return GetTable<Area>();
            }
        }
        public Table<City> Cities
        {
            get { return GetTable<City>(); }
        }
        #endregion
    }
}
