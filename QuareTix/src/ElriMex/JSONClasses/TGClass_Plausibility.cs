/*
 * A named plausibility check with a formula, a message macro, an integer type and mode, and an
 * enabled flag.
 */
namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_Plausibility
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string MessageMacro { get; set; }
        public int PlausiType { get; set; }
        public int PlausiMode { get; set; }
        public bool PlausiEnabled { get; set; }
    }
}
