/*
 * Declares the GeODin-side enums for data options, description kinds, document kinds and table
 * options and types. Most values are implicit, counting up from 0 in declaration order, except
 * TabType, which starts at 1. DescriptionType, TabOpt and TabType add alias names at the end that
 * reuse values already declared, so a name used by the reader and one used by the writer compare
 * equal. Because an alias shares its number, converting such a value back to text with ToString
 * may give any of the names that share it.
 */
namespace QuareTix.GeODin
{
    /// <summary>
    /// Plain positions 0 to 20 in declaration order, not powers of two; CIV_DAT_COMPLIST is 0 and
    /// CIV_DAT_AUTOCREATE is 20, so inserting a member shifts every value after it.
    /// </summary>
    public enum DatOpt
    {
        CIV_DAT_COMPLIST,
        CIV_DAT_COMPLISTLO,
        CIV_DAT_LDM,
        CIV_DAT_DVWK,
        CIV_DAT_IOB,
        CIV_DAT_NODATE,
        CIV_DAT_NONAME,
        CIV_DAT_CALCDEF,
        CIV_DAT_HIDE,
        CIV_DAT_READONLY,
        CIV_DAT_NOTIME,
        CIV_PARAM_EXT,
        CIV_DAT_SYSTEM,
        CIV_DAT_GCLASS,
        CIV_DAT_LABCOND,
        CIV_DAT_STATEDESC,
        CIV_DAT_QUALICHECK,
        CIV_DAT_USEGUID,
        CIV_DAT_TIMESTAMP,
        CIV_DAT_RECCHANGE,
        CIV_DAT_AUTOCREATE
    }
    /// <summary>
    /// Values follow declaration order starting at 0. The other names are the same three kinds:
    /// an XML (UGL) description, a plain layer table, and a title table with its layers.
    /// </summary>
    public enum DescriptionType
    {
        XML,
        TABLE,
        TITLE,
        General = XML,
        UGL = XML,
        Borehole = XML,
        Manual = TABLE,
        Table = TABLE,
        Additional = TITLE,
        Tablized = TITLE
    }
    /// <summary>
    /// MAP is 0, which is also the default of a new DocumentType field, and PHOTO is 1.
    /// </summary>
    public enum DocumentType
    {
        MAP,
        PHOTO
    }
    /// <summary>
    /// Positions 0 to 13, with CLTO_CalcLayerFromDepth last at 13; the aliases below reuse 0, 8 and
    /// 10.
    /// </summary>
    public enum TabOpt
    {
        CLTO_MainTab,
        CLTO_SEP1Compatible,
        CLTO_NullBasedLayers,
        CLTO_CanPrintDIN4022,
        CLTO_ReadOnly,
        CLTO_UnVisible,
        CLTO_NoDeleteRecord,
        CLTO_NoInsertRecord,
        CLTO_LayerComponents,
        CLTO_History,
        CLTO_ClassData,
        CLTO_Calculated,
        CLTO_AllowNegativeLayerDepth,
        CLTO_CalcLayerFromDepth,
        // Short names of the code: the main table, its layer components and its class data (UGL)
        None = CLTO_MainTab,
        B = CLTO_MainTab,
        H = CLTO_LayerComponents,
        Z = CLTO_ClassData,
        UGLStructure = CLTO_ClassData
    }
    public enum TabType
    {
        /// <summary>
        /// Numbering starts at 1, so default(TabType), which is 0, has no name; counting on,
        /// CLTO_DeptTab is 2, CLTO_PrbTab is 9 and CLTO_SmpGrdDesc is 40.
        /// </summary>
        CLTO_GeneralData = 1,
        CLTO_DeptTab,
        CLTO_WellGeneral,
        CLTO_WellBorehole,
        CLTO_WellBackfill,
        CLTO_WellCasing,
        CLTO_WellSpecials,
        CLTO_WellPiezometer,
        CLTO_PrbTab,
        CLTO_SndReg,
        CLTO_SndTab,
        CLTO_LocLnk,
        CLTO_FilLnk,
        CLTO_PrbLnk,
        CLTO_WellFlushing,
        CLTO_One2NRelation,
        CLTO_MesTab,
        CLTO_SVZTIT,
        CLTO_DeptVTab,
        CLTO_MesSon,
        CLTO_PrbSon,
        CLTO_HNMTab,
        CLTO_HNMSubTab,
        CLTO_TmpMemTab,
        CLTO_GRFAttr,
        CLTO_WellVersionMaster,
        CLTO_WellVersionBorehole,
        CLTO_WellVersionBackfill,
        CLTO_WellVersionCasing,
        CLTO_WellVersionSpecials,
        CLTO_WellVersionPiezometer,
        CLTO_WellVersionFlushing,
        CLTO_ADCTab,
        CLTO_EGISGeometry,
        CLTO_GEODINCLS,
        CLTO_DATTYPE,
        CLTO_GOCLASS,
        CLTO_DYNMESDATA,
        CLTO_G78,
        CLTO_SmpGrdDesc,
        // Names of the reader and the writer for the same tables
        General = CLTO_GeneralData,
        OBJECT = CLTO_GeneralData,
        Samples = CLTO_PrbTab,
        BOREHOLE_SAMPLE = CLTO_PrbTab,
        Boreholes = CLTO_WellBorehole,
        BOREHOLE_STRUCTURE = CLTO_WellBorehole,
        Flushings = CLTO_WellFlushing,
        BOREHOLE_FLUSH = CLTO_WellFlushing,
        Backfills = CLTO_WellBackfill,
        BOREHOLE_FILL = CLTO_WellBackfill,
        WellCasings = CLTO_WellCasing,
        BOREHOLE_STANDPIPE = CLTO_WellCasing,
        Screens = CLTO_WellPiezometer,
        BOREHOLE_WELL_SCREEN = CLTO_WellPiezometer,
        SpecialFeatures = CLTO_WellSpecials,
        BOREHOLE_SPECIAL_FEATURE = CLTO_WellSpecials,
        GroundDescription = CLTO_DeptTab,
        BOREHOLE_LAYER = CLTO_DeptTab,
        GroundDescriptionHolder = CLTO_SVZTIT,
        BOREHOLE_TABLIZED_APPEARANCE = CLTO_SVZTIT,
        GroundDescriptionData = CLTO_DeptVTab,
        BOREHOLE_TABLIZED_LAYER = CLTO_DeptVTab,
        /// <summary>
        /// These two names have no partner: AdditionalInformations is 16 and ObjectMeasurements is
        /// 17.
        /// </summary>
        AdditionalInformations = CLTO_One2NRelation,
        ObjectMeasurements = CLTO_MesTab
    }
}
