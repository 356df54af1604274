/*
 * Declares the enums used by the dictionary JSON classes. Values count from 0 in declaration order
 * unless set, with CodeStandard starting at 1 and NodeType numbered explicitly. CodeStandard and
 * CodeTranslateNumberType are stored in the JSON by member name, and DescriptionOptions supplies
 * the bit positions that GetOptionList reads.
 */
namespace QuareTix.GeODin.JSONClasses
{
    /// <summary>
    /// Positions 0 to 7, from CSyntaxOptionColon to CTranslateOptionTopDepthOnly.
    /// </summary>
    public enum CodeBaseOption
    {
        CSyntaxOptionColon,
        CSyntaxOptionParenthesis,
        CTranslateOptionRemoveSeparator,
        CGraphicOptionRemoveSign,
        CSyntaxOptionMeasurementPoint,
        CSyntaxOptionWellDesignPoint,
        CTranslateOptionUseCommaSeparator,
        CTranslateOptionTopDepthOnly
    }
    /// <summary>
    /// Starts at 1, so DIN4023 is 1 and BMLSIGN is 41; the default 0 has no name, which is what an
    /// unset DefaultStandard or CodeStandard holds.
    /// </summary>
    public enum CodeStandard
    {
        DIN4023 = 1,
        NENNORM,
        UISNORM,
        OENORM,
        INTENG,
        INTFRE,
        POLISH,
        PORTSGN,
        GEOTENG,
        FUGROLIM,
        BOTSWANA,
        HLUG_SGN,
        KAB,
        BISBAY,
        ZAMBIA,
        FUGROLAB,
        USERSGN1,
        USERSGN2,
        USERSGN3,
        USERSGN4,
        BBTSGN,
        RUSIGN,
        JORDSIGN,
        SCHWEIZ,
        DINENISO,
        RLP_SGN,
        ISSIGN,
        JEMEN,
        NUESIGN,
        AGS,
        ESPSIGN,
        BSFUGRO,
        USFUGRO,
        GEODEIMP,
        IWRM,
        SESIGNTB,
        SESIGNTB2,
        SESIGNTB3,
        NGASIGN,
        GTSUSIGN,
        BMLSIGN
    }
    /// <summary>
    /// EMPTY is 0 and therefore the default; AMOUNT3 is 6, after QUALITY, so the numbers do not
    /// group by kind.
    /// </summary>
    public enum CodeTranslateNumberType
    {
        EMPTY,
        PROPORTION1,
        PROPORTION2,
        AMOUNT1,
        AMOUNT2,
        QUALITY,
        AMOUNT3
    }
    /// <summary>
    /// Each value is a bit position in TGClass_DictionaryDescription.Options; for example UniqueKey
    /// is 12, the bit with mask 4096.
    /// </summary>
    public enum DescriptionOptions
    {
        DefaultDictionary,
        PipeDictionary,
        SampleDictionary,
        CodeUnchange,
        SEP3Syntax,
        SubsequentDigits,
        CompoundAbbreviations,
        CodeDBConversions,
        MajorMinorSeparator,
        NoPlain,
        KA4SyntaxChecker,
        XMLClasses,
        UniqueKey
    }
    /// <summary>
    /// The nine GeoJSON object type names, numbered 0 to 8 from Point to FeatureCollection.
    /// </summary>
    public enum GeoJSONObjectType
    {
        Point,
        MultiPoint,
        LineString,
        MultiLineString,
        Polygon,
        MultiPolygon,
        GeometryCollection,
        Feature,
        FeatureCollection
    }
    /// <summary>
    /// Automatic is 0 and the default; English is 2, which
    /// TGClass_Dictionary.GetDefaultValue(string) uses.
    /// </summary>
    public enum Language
    {
        Automatic,
        German,
        English,
        Dutch,
        France,
        Russian,
        Italian,
        Portugese,
        Turkish,
        Spanish,
        Polish,
        Swedish
    }
    /// <summary>
    /// Explicitly numbered 0 to 5, from TGOMDB_Database to TGOMDB_MesPoint.
    /// </summary>
    public enum NodeType
    {
        TGOMDB_Database = 0,
        TGOMDB_Project = 1,
        TGOMDB_Object = 2,
        TGOMDB_ObjectQuery = 3,
        TGOMDB_MesQuery = 4,
        TGOMDB_MesPoint = 5
    }
}
