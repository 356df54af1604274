/*
 * Holds a standard's sample types as a single string.
 */
namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_Samples
    {
        public string SampleTypes { get; set; }
    }
}
