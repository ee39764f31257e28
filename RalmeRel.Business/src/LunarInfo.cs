namespace RalmeRel.Business
{
    /// <summary>
    /// The names of a lunar date: the year's stem and branch, the month's and the day's names.
    /// </summary>
    public class LunarInfo
    {
        public string tiangan;
        public string dizhi;
        public bool isLeepMonth;
        public string monthname;
        public string dayname;
    }
}
