using System.Data.Linq.Mapping;

namespace RalmeRel.Entities
{
    // The almanac tables that DataContext names beside advices. Nothing reads their columns yet,
    // so each is mapped to its table alone.

    [Table(Name = "chongexps")]
    public class ChongExp
    {
    }

    [Table(Name = "huangdaojiris")]
    public class HuangDaoJiRi
    {
    }

    [Table(Name = "jieriexps")]
    public class JieRiExp
    {
    }

    [Table(Name = "jishenexps")]
    public class JiShenExp
    {
    }

    [Table(Name = "nounsexps")]
    public class NounsExp
    {
    }

    [Table(Name = "pengzuexps")]
    public class PengZuExp
    {
    }

    [Table(Name = "shengxiaoexps")]
    public class ShengXiaoExp
    {
    }

    [Table(Name = "solartermsexps")]
    public class SolarTermsExp
    {
    }

    [Table(Name = "taishenexps")]
    public class TaiShenExp
    {
    }

    [Table(Name = "xiongshenexps")]
    public class XiongShenExp
    {
    }
}
