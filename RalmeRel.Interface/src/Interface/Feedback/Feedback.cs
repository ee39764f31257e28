/*
 * Holds a feedback entry's text content together with its string Id.
 */
namespace RalmeRel.Interface.Feedback
{
    public class Feedback
    {
        public string Content { get; set; }

        public string Id { get; set; }
    }
}
