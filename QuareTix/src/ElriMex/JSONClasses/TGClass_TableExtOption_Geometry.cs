/*
 * Flags for which geometry kinds a table supports: point, line, multipoint and polygon.
 */
namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_TableExtOption_Geometry
    {
        public bool SupportsPoint { get; set; }
        public bool SupportsLine { get; set; }
        public bool SupportsMultiPoint { get; set; }
        public bool SupportsPolygon { get; set; }
    }
}
