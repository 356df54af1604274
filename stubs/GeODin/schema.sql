-- Stand-in for the host program's database (PostgreSQL).
--
-- The host program is not part of this project. This file creates, in an empty PostgreSQL
-- database, the tables and columns that DatabaseReader, DatabaseWriter and DBHelper (001) read
-- and write, worked out from their SQL text and the columns they read by name:
--   LOCPRMGR (projects), the registers GEODIN_LOC_LOCREG (objects), GEODIN_LOC_PRBREG (samples),
--   GEODIN_LOC_FILREG (screens) and GEODIN_MES_MESREG (measurements), the GEODIN_SYS_* system
--   tables with the rows that describe the one installed object type and the measurement types, the
--   GEODIN_LOC_<descriptor> tables of the object type ObjectBoreholeTable and the measurement
--   tables GEODIN_MES_FIELDPARTAB01 of the measurement type FIELDPAR and GEODIN_MES_FIELDREPTAB01 of
--   its sub type FIELDREP.
-- ObjectTypeList.json and ObjectTypes/ObjectBoreholeTable.json beside this file stand in for the
-- host's answers ObjectTypeList and ObjectTypeTables; their structure descriptors, Tab_Type and
-- Tab_Opt values are the ones registered in GEODIN_SYS_LOCTABS / GEODIN_SYS_LOCTABTY below.
-- sample.sql (loaded after this file) holds a small sample data set; this file alone gives an
-- empty database that DatabaseWriter can write into.
--
-- Names are unquoted (PostgreSQL keeps them in lower case). Plain form: no keys, no defaults.
-- Investigation types (the three characters 11 to 13 of an INVID
-- PRJ_ID + LOCID:D4 + INV_TYPE + SERNO:D3): LOC object, PRB sample, FIL screen.

-- Projects
CREATE TABLE LOCPRMGR (
    PRJ_ID       varchar(6),
    PRJ_NAME     varchar(50),
    PRJ_ALIAS    varchar(50),
    PRJ_TYPE     varchar(1),
    PRJ_OPT      integer,
    PRJ_USER     varchar(40),
    PRJ_DATE     timestamp,
    PRJ_PATH     varchar(255),
    GEODINGUID   varchar(38)
);

-- Object register: one row per object, INVID = PRJ_ID + LOCID:D4 + 'LOC' + '000'
CREATE TABLE GEODIN_LOC_LOCREG (
    PRJ_ID       varchar(6),
    LOCID        integer,
    LOCTYPE      varchar(40),
    INVID        varchar(16),
    OPT_PARAM    integer,
    XCOORD       double precision,
    YCOORD       double precision,
    ZCOORDB      double precision,
    ZCOORDE      double precision,
    SHORTNAME    varchar(20),
    LONGNAME     varchar(50),
    EPSG         varchar(10)
);

-- Sample register: one row per sample, INVID = PRJ_ID + LOCID:D4 + 'PRB' + SERNO:D3
CREATE TABLE GEODIN_LOC_PRBREG (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    INVID        varchar(16),
    INVZBEG      double precision,
    INVZEND      double precision,
    INVNAME      varchar(20)
);

-- Screen register: one row per screen, RECID = the screen's RECID in its detail table (SCID),
-- INVID = PRJ_ID + LOCID:D4 + 'FIL' + SERNO:D3
CREATE TABLE GEODIN_LOC_FILREG (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    INVID        varchar(16),
    INVZBEG      double precision,
    INVZEND      double precision,
    INVNAME      varchar(20)
);

-- Measurement register: one row per measurement row (SMPID), of any measurement type;
-- PARSMPID links a row of a sub type to its parent row
CREATE TABLE GEODIN_MES_MESREG (
    SMPID        integer,
    INVID        varchar(16),
    INV_TYPE     varchar(3),
    DAT_TYPE     varchar(20),
    SMPNAME      varchar(50),
    SMPDATE      timestamp,
    PARSMPID     integer,
    GEODINGUID   varchar(38)
);

-- Measurement table of the measurement type FIELDPAR (field parameters), GEODIN_MES_<DAT_TYPE>TAB01
CREATE TABLE GEODIN_MES_FIELDPARTAB01 (
    INVID        varchar(16),
    INVTYPE      varchar(3),
    SMPID        integer,
    SMPNAME      varchar(50),
    SMPDATE      timestamp,
    GEODINGUID   varchar(38),
    TEMP         double precision,
    PH           double precision,
    COND         double precision
);

-- Measurement table of FIELDREP (repeated readings), a sub type of FIELDPAR: each row hangs under a
-- FIELDPAR row through GEODIN_MES_MESREG.PARSMPID
CREATE TABLE GEODIN_MES_FIELDREPTAB01 (
    INVID        varchar(16),
    INVTYPE      varchar(3),
    SMPID        integer,
    SMPNAME      varchar(50),
    GEODINGUID   varchar(38),
    TEMP         double precision
);

-- System tables

-- Installed object types (GEN_DESC = LOCTYPE)
CREATE TABLE GEODIN_SYS_LOCTYPES (
    GEN_DESC     varchar(40),
    GEN_NAME     varchar(50),
    GEN_VERS     varchar(20)
);

-- Tables of each object type
CREATE TABLE GEODIN_SYS_LOCTABS (
    GEN_DESC     varchar(40),
    TAB_DESC     varchar(40)
);

-- Table type (TabType) and options (TabOpt bit set) of each table
CREATE TABLE GEODIN_SYS_LOCTABTY (
    TAB_DESC     varchar(40),
    TAB_TYPE     integer,
    TAB_OPT      integer
);

-- Investigation types
CREATE TABLE GEODIN_SYS_INVTYPES (
    INV_TYPE     varchar(3),
    INV_NAME     varchar(50)
);

-- Measurement types allowed for each investigation type
CREATE TABLE GEODIN_SYS_INVTABS (
    INV_TYPE     varchar(3),
    DAT_TYPE     varchar(20)
);

-- Measurement types
CREATE TABLE GEODIN_SYS_DATTYPES (
    DAT_TYPE     varchar(20),
    DAT_NAME     varchar(50),
    DAT_OPT      integer
);

-- Sub types: RELAT_NAME is the sub type, DAT_TYPE its parent type
CREATE TABLE GEODIN_SYS_DATRELAT (
    RELAT_NAME   varchar(20),
    DAT_TYPE     varchar(20)
);

-- Fields of each measurement table (TAB_DESC = <DAT_TYPE>TAB01); FIELD_TYPE N number
-- (double when FIELD_FMT has a '.'), D date, C text
CREATE TABLE GEODIN_SYS_MESSTRS (
    TAB_DESC     varchar(40),
    FIELD_NAME   varchar(20),
    FIELD_TYPE   varchar(1),
    FIELD_LEN    integer,
    FIELD_DEC    integer,
    FIELD_CNT    integer,
    FIELD_OPT    integer,
    FIELD_LONG   varchar(100),
    FIELD_DIC    varchar(40),
    FIELD_GRP    varchar(40),
    FIELD_UNIT   varchar(20),
    FIELD_FMT    varchar(20),
    FIELD_DEF    varchar(40)
);

INSERT INTO GEODIN_SYS_LOCTYPES (GEN_DESC, GEN_NAME, GEN_VERS) VALUES
    ('ObjectBoreholeTable', 'Borehole', '1.0');

INSERT INTO GEODIN_SYS_LOCTABS (GEN_DESC, TAB_DESC) VALUES
('ObjectBoreholeTable', 'BHT_GENERAL'),
    ('ObjectBoreholeTable', 'BHT_LAYERS'),
    ('ObjectBoreholeTable', 'BHT_UGL'),
    ('ObjectBoreholeTable', 'BHT_BOREHOLE'),
    ('ObjectBoreholeTable', 'BHT_BACKFILL'),
    ('ObjectBoreholeTable', 'BHT_CASING'),
    ('ObjectBoreholeTable', 'BHT_SPECIAL'),
    ('ObjectBoreholeTable', 'BHT_SCREEN'),
    ('ObjectBoreholeTable', 'BHT_SAMPLE'),
    ('ObjectBoreholeTable', 'BHT_FLUSHING'),
    ('ObjectBoreholeTable', 'BHT_VISITS'),
    ('ObjectBoreholeTable', 'BHT_LDTITLE'),
    ('ObjectBoreholeTable', 'BHT_LDDATA');

INSERT INTO GEODIN_SYS_LOCTABTY (TAB_DESC, TAB_TYPE, TAB_OPT) VALUES
    ('BHT_GENERAL', 1, 1),
    ('BHT_LAYERS', 2, 257),
    ('BHT_UGL', 2, 1281),
    ('BHT_BOREHOLE', 4, 1),
    ('BHT_BACKFILL', 5, 1),
    ('BHT_CASING', 6, 1),
    ('BHT_SPECIAL', 7, 1),
    ('BHT_SCREEN', 8, 1),
    ('BHT_SAMPLE', 9, 1),
    ('BHT_FLUSHING', 15, 1),
    ('BHT_VISITS', 16, 1),
    ('BHT_LDTITLE', 18, 1),
    ('BHT_LDDATA', 19, 1);

INSERT INTO GEODIN_SYS_INVTYPES (INV_TYPE, INV_NAME) VALUES
    ('LOC', 'Object'),
    ('PRB', 'Sample'),
    ('FIL', 'Screen');

INSERT INTO GEODIN_SYS_INVTABS (INV_TYPE, DAT_TYPE) VALUES
    ('LOC', 'FIELDPAR'),
    ('PRB', 'FIELDPAR'),
    ('FIL', 'FIELDPAR'),
    ('PRB', 'FIELDREP'),
    ('FIL', 'FIELDREP');

INSERT INTO GEODIN_SYS_DATTYPES (DAT_TYPE, DAT_NAME, DAT_OPT) VALUES
    ('FIELDPAR', 'Field parameters', 0),
    ('FIELDREP', 'Repeated readings', 0);

INSERT INTO GEODIN_SYS_DATRELAT (RELAT_NAME, DAT_TYPE) VALUES
    ('FIELDREP', 'FIELDPAR');

INSERT INTO GEODIN_SYS_MESSTRS (TAB_DESC, FIELD_NAME, FIELD_TYPE, FIELD_LEN, FIELD_DEC, FIELD_CNT, FIELD_OPT, FIELD_LONG, FIELD_DIC, FIELD_GRP, FIELD_UNIT, FIELD_FMT, FIELD_DEF) VALUES
    ('FIELDPARTAB01', 'SMPNAME', 'C', 50, 0, 1, 0, 'Sample name', NULL, NULL, NULL, NULL, NULL),
    ('FIELDPARTAB01', 'SMPDATE', 'D', 8, 0, 2, 0, 'Date', NULL, NULL, NULL, NULL, NULL),
    ('FIELDPARTAB01', 'TEMP', 'N', 6, 1, 3, 0, 'Temperature', NULL, NULL, 'degC', '0.0', NULL),
    ('FIELDPARTAB01', 'PH', 'N', 5, 2, 4, 0, 'pH value', NULL, NULL, NULL, '0.00', NULL),
    ('FIELDPARTAB01', 'COND', 'N', 8, 1, 5, 0, 'Electrical conductivity', NULL, NULL, 'uS/cm', '0.0', NULL),
    ('FIELDREPTAB01', 'SMPNAME', 'C', 50, 0, 1, 0, 'Reading', NULL, NULL, NULL, NULL, NULL),
    ('FIELDREPTAB01', 'TEMP', 'N', 6, 1, 2, 0, 'Temperature', NULL, NULL, 'degC', '0.0', NULL);

-- Tables of the object type ObjectBoreholeTable, GEODIN_LOC_<structure descriptor>

-- General data (Tab_Type 1, Tab_Opt 1, investigation type LOC)
CREATE TABLE GEODIN_LOC_BHT_GENERAL (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    GEODINGUID   varchar(38),
    SHORTNAME    varchar(20),
    LONGNAME     varchar(50),
    XCOORD       double precision,
    YCOORD       double precision,
    ZCOORDB      double precision,
    ZCOORDE      double precision,
    EPSG         varchar(10),
    DRILLDATE    timestamp,
    COMPANY      varchar(50),
    FINALDEPTH   double precision
);

-- Layer description (Tab_Type 2, Tab_Opt 257)
CREATE TABLE GEODIN_LOC_BHT_LAYERS (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    LAYERID      integer,
    LAYERCNTR    integer,
    DEPTHFROM    double precision,
    DEPTHTO      double precision,
    PETRO        varchar(100),
    STRAT        varchar(20),
    COLOR        varchar(30)
);

-- Layer description (class data) (Tab_Type 2, Tab_Opt 1281)
CREATE TABLE GEODIN_LOC_BHT_UGL (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    GCLASSID     integer,
    GCLASSDATA   bytea
);

-- Borehole (Tab_Type 4, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_BOREHOLE (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    BLBEG        double precision,
    BLEND        double precision,
    BLWIDE       double precision,
    BLTOOL       varchar(30)
);

-- Backfill (Tab_Type 5, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_BACKFILL (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    VFCODE       varchar(10),
    VFBEG        double precision,
    VFEND        double precision,
    VFTYP        varchar(30)
);

-- Casing and screens (Tab_Type 6, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_CASING (
    PRJ_ID       varchar(6),
    LOCID        integer,
    INVID        varchar(16),
    RECID        integer,
    TOURID       integer,
    ELCODE       varchar(10),
    ELBEG        double precision,
    ELEND        double precision,
    ELWIDE       double precision,
    ELTHICKN     double precision,
    ELTYP        varchar(30),
    ELMAT        varchar(30),
    INVZBEG      double precision,
    INVZEND      double precision
);

-- Special features (Tab_Type 7, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_SPECIAL (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    ELCODE       varchar(10),
    ELBEG        double precision,
    ELEND        double precision,
    ELWIDE       double precision,
    ELTHICKN     double precision,
    ELTYP        varchar(30)
);

-- Screens (Tab_Type 8, Tab_Opt 1, investigation type FIL)
CREATE TABLE GEODIN_LOC_BHT_SCREEN (
    PRJ_ID       varchar(6),
    LOCID        integer,
    INVID        varchar(16),
    INVZBEG      double precision,
    INVZEND      double precision,
    RECID        integer,
    INVNAME      varchar(20),
    INVMBEG      double precision,
    SLOTWIDTH    double precision
);

-- Samples (Tab_Type 9, Tab_Opt 1, investigation type PRB)
CREATE TABLE GEODIN_LOC_BHT_SAMPLE (
    PRJ_ID       varchar(6),
    LOCID        integer,
    INVID        varchar(16),
    RECID        integer,
    GEODINGUID   varchar(38),
    INVNAME      varchar(20),
    INVZBEG      double precision,
    INVZEND      double precision,
    SMPKIND      varchar(30),
    REMARK       varchar(255)
);

-- Flushing (Tab_Type 15, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_FLUSHING (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    SPBEG        double precision,
    SPEND        double precision,
    SPTYP        varchar(30)
);

-- Site visits (Tab_Type 16, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_VISITS (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    GEODINGUID   varchar(38),
    VISITDATE    timestamp,
    VISITOR      varchar(50),
    REMARK       varchar(255)
);

-- Tablized layer description (Tab_Type 18, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_LDTITLE (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    INTV         integer,
    LDTYPE       varchar(20),
    LDTITLE      varchar(100)
);

-- Tablized layers (Tab_Type 19, Tab_Opt 1)
CREATE TABLE GEODIN_LOC_BHT_LDDATA (
    PRJ_ID       varchar(6),
    LOCID        integer,
    RECID        integer,
    INTV         integer,
    DEPTHTO      double precision,
    PETRO        varchar(100)
);
