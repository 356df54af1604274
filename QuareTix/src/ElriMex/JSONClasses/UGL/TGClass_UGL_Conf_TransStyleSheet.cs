/*
 * Holds one stylesheet's content as a string.
 */
namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_TransStyleSheet
    {
        public string Content { get; set; }
    }
}
