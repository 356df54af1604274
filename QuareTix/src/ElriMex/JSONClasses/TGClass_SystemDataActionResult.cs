/*
 * Holds the success flag and the message text of a system data action.
 */
namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_SystemDataActionResult
    {
        public bool Success { get; set; }
        public string ResultMessage { get; set; }
    }
}
