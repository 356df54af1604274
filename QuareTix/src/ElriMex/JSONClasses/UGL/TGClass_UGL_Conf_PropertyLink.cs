/*
 * One entry of a ground type's property links: a PropertyID plus required and visible flags for
 * main and sub use.
 */
namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_PropertyLink
    {
        public ushort PropertyID { get; set; }
        public bool MainRequired { get; set; }
        public bool SubRequired { get; set; }
        public bool MainVisible { get; set; }
        public bool SubVisible { get; set; }
    }
}
