namespace RalmeRel.Business
{
    /// <summary>
    /// A date with its hour and minute, solar or lunar as the caller says.
    /// </summary>
    public class DateInfo
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
    }
}
