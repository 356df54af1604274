namespace QuareTix.GeODin
{
    /// <summary>
    /// Members take values 0 upward in the order listed, so inserting or reordering changes every
    /// later value; reorder with care if values are stored as bit positions or numbers.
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
    /// Values follow declaration order starting at 0.
    /// </summary>
    public enum DescriptionType
    {
        XML,
        TABLE,
        TITLE
    }
    public enum DocumentType
    {
        MAP,
        PHOTO
    }
    /// <summary>
    /// Values follow declaration order from 0; moving a member shifts all the later ones.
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
        CLTO_CalcLayerFromDepth
    }
    /// <summary>
    /// Starts at 1, so 0 is not a named member and each later member is one more than the previous.
    /// </summary>
    public enum TabType
    {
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
        CLTO_SmpGrdDesc
    }
}
