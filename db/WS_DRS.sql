-- WS_DRS database (SQLite), the tables the library maps. Identity keys are INTEGER PRIMARY KEY (the rowid). Every change to a synced table bumps its
-- tblTableSeqs row and ALL_TABLES; the row takes its table's new number as SequenceNumber and a new TStamp.
-- An insert only touches the row, so that the update trigger does this once.

CREATE TABLE tblPlant (
    PlantPK INTEGER PRIMARY KEY,
    PlantName TEXT,
    PlantDescription TEXT,
    IsUsageRequired BIT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblLabourVariationReason (
    LabourVariationReasonPK INTEGER PRIMARY KEY,
    Reason TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblEndOfDayDRS (
    EndOfDayDRSPK INTEGER PRIMARY KEY,
    EndOfDayDRSGUID UNIQUEIDENTIFIER,
    TSequence INT,
    EndOfDayFK INT,
    EODGUID UNIQUEIDENTIFIER,
    EODTSequence INT,
    DRSGUID UNIQUEIDENTIFIER,
    DRSTSequence INT,
    DateModified DATETIME
);

CREATE TABLE tblDRSPOWRiskAssessmentResult (
    DRSPOWRiskAssessmentResultPK INTEGER PRIMARY KEY,
    DRSPOWRiskAssessmentResultGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSPOWRiskAssessmentFK INT,
    POWRiskAssmentFK INT,
    POWRiskAssessmentStatusFK INT,
    ReasonFailed TEXT,
    DateModified DATETIME
);

CREATE TABLE tblStockTakeLine (
    StockTakeLinePK INTEGER PRIMARY KEY,
    StockTakeLineGUID UNIQUEIDENTIFIER,
    TSequence INT,
    StockTakeFK INT,
    MaterialFK INT,
    Quantity DECIMAL,
    DateModified DATETIME
);

CREATE TABLE tblJob (
    JobPK INTEGER PRIMARY KEY,
    JobDate DATETIME,
    CustomerFK INT,
    CustomerName TEXT,
    OrderNo TEXT,
    Site TEXT,
    JobCode TEXT,
    FixedBonusRate DECIMAL,
    IsComplete BIT,
    JobTypeFK INT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblVehicle (
    VehiclePK INTEGER PRIMARY KEY,
    VehicleName TEXT,
    RegistrationNumber TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblSurfaceCondition (
    SurfaceConditionPK INTEGER PRIMARY KEY,
    Condition TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblPlantDefectChecklistDefect (
    PlantDefectChecklistDefectPK INTEGER PRIMARY KEY,
    PlantDefectChecklistDefectGUID UNIQUEIDENTIFIER,
    TSequence INT,
    PlantDefectChecklistCheckFK INT,
    PlantDefectChecklistFK INT,
    PlantDefectOther TEXT,
    DateModified DATETIME
);

CREATE TABLE tblStockLocation (
    StockLocationPK INTEGER PRIMARY KEY,
    StockLocationName TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblData (
    DataPK INTEGER PRIMARY KEY,
    DataGUID UNIQUEIDENTIFIER,
    TSequence INT,
    UUID UNIQUEIDENTIFIER,
    FileType TEXT,
    FilePath TEXT,
    Title TEXT,
    Description TEXT,
    DataTypeFK INT,
    DateModified DATETIME,
    Data BLOB
);

CREATE TABLE tblDRS (
    DRSPK INTEGER PRIMARY KEY,
    DRSGUID UNIQUEIDENTIFIER,
    TSequence INT,
    IsArchived BIT,
    EODGUID UNIQUEIDENTIFIER,
    JobFK INT,
    DRSNo TEXT,
    OrderNo TEXT,
    JobCode TEXT,
    OperativeFK INT,
    IsWeekendWork BIT,
    IsNightWork BIT,
    IsSiteInstruction BIT,
    SiteInstructionNo TEXT,
    IsDrying BIT,
    PersonInstructing TEXT,
    StartDateTime DATETIME,
    FinishDateTime DATETIME,
    WeatherConditionFK INT,
    SurfaceConditionFK INT,
    SurfaceTypeFK INT,
    WeatherConditionOther TEXT,
    SurfaceConditionOther TEXT,
    SurfaceTypeOther TEXT,
    InspectorName TEXT,
    CustomerName TEXT,
    IsJobComplete BIT,
    HoursOnSite INT,
    MinutesOnSite INT,
    Notes TEXT,
    AmbientTemperatureStart TEXT,
    AmbientTemperatureFinish TEXT,
    SurfaceTemperatureStart TEXT,
    SurfaceTemperatureFinish TEXT,
    ResinTemperatureStart TEXT,
    ResinTemperatureFinish TEXT,
    HotAntiskidTemperatureStart TEXT,
    HotAntiskidTemperatureFinish TEXT,
    DewPointTemperature TEXT,
    TrafficManagementSuppliedBy TEXT,
    IsLooseChippingSigns BIT,
    RelativeHumidity TEXT,
    AdhesionTest TEXT,
    DataUUID UNIQUEIDENTIFIER,
    DateModified DATETIME
);

CREATE TABLE tblDRSLocation (
    DRSLocationPK INTEGER PRIMARY KEY,
    DRSLocationGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    Location TEXT,
    Junction TEXT,
    RoadNumber TEXT,
    Town TEXT,
    AdditionalInformation TEXT,
    LongitudeCoordinate TEXT,
    LatitudeCoordinate TEXT,
    SurfaceDressingTypeFK INT,
    IsNewSurface BIT,
    IsComplete BIT,
    ChippingSize DECIMAL,
    DateModified DATETIME
);

CREATE TABLE tblDRSMaterial (
    DRSMaterialPK INTEGER PRIMARY KEY,
    DRSMaterialGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    MaterialFK INT,
    NonStockedMaterial TEXT,
    Quantity DECIMAL,
    BatchNo TEXT,
    StockLocationFK INT,
    DateModified DATETIME
);

CREATE TABLE tblDRSNumber (
    DRSNumberPK INTEGER PRIMARY KEY,
    DRSNo TEXT,
    DRSGUID UNIQUEIDENTIFIER,
    DeviceID TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblDRSOperative (
    DRSOperativePK INTEGER PRIMARY KEY,
    DRSOperativeGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    OperativeFK INT,
    StartTime DATETIME,
    FinishTime DATETIME,
    Hours INT,
    Minutes INT,
    LabourVariationReasonFK INT,
    VariationReason TEXT,
    Bonus DECIMAL,
    DateModified DATETIME
);

CREATE TABLE tblDRSPlant (
    DRSPlantPK INTEGER PRIMARY KEY,
    DRSPlantGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    PlantFK INT,
    UseageHours DECIMAL,
    DateModified DATETIME
);

CREATE TABLE tblDRSPOWRiskAssessment (
    DRSPOWRiskAssessmentPK INTEGER PRIMARY KEY,
    DRSPOWRiskAssessmentGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSLocationFK INT,
    OperativeFK INT,
    RiskAssessmentDate DATETIME,
    DataUUID UNIQUEIDENTIFIER,
    DateModified DATETIME
);

CREATE TABLE tblDRSRoadliningItem (
    DRSRoadliningItemPK INTEGER PRIMARY KEY,
    DRSRoadliningItemGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSLocationFK INT,
    RoadliningItemFK INT,
    RoadliningItemDescription TEXT,
    Quantity DECIMAL,
    DateModified DATETIME
);

CREATE TABLE tblDRSVehicle (
    DRSVehiclePK INTEGER PRIMARY KEY,
    DRSVehicleGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    VehicleFK INT,
    StartMileage INT,
    FinishMileage INT,
    DateModified DATETIME
);

CREATE TABLE tblDRSWaitingTime (
    DRSWaitingTimePK INTEGER PRIMARY KEY,
    DRSWaitingTimeGUID UNIQUEIDENTIFIER,
    TSequence INT,
    DRSFK INT,
    WaitingTimeReasonFK INT,
    OtherWaitingTimeReason TEXT,
    Hours INT,
    Minutes INT,
    DateModified DATETIME
);

CREATE TABLE tblTimesheetDRSOperative (
    TimeSheetDRSOperativePK INTEGER PRIMARY KEY,
    TimeSheetDRSOperativeGUID UNIQUEIDENTIFIER,
    TSequence INT,
    TimesheetFK INT,
    DRSOperativeFK INT,
    IsClaimSubstance BIT,
    DateModified DATETIME
);

CREATE TABLE tblIncident (
    IncidentPK INTEGER PRIMARY KEY,
    Incendent TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblIncidentReport (
    IncidentReportPK INTEGER PRIMARY KEY,
    IncidentReportGUID UNIQUEIDENTIFIER,
    TSequence INT,
    TimesheetFK INT,
    IncidentDate DATETIME,
    IncidentFK INT,
    OtherIncident TEXT,
    DateModified DATETIME
);

CREATE TABLE tblMaterial (
    MaterialPK INTEGER PRIMARY KEY,
    MaterialName TEXT,
    Unit TEXT,
    MaterialTypeFK INT,
    MaterialColourFK INT,
    MaterialPaintCategoryFK INT,
    HasBoilerStock BIT,
    IsArchived BIT,
    BatchNoRequired BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblMaterialStockLocation (
    MaterialStockLocationPK INTEGER PRIMARY KEY,
    MaterialFK INT,
    StockLocationFK INT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblMobileUser (
    MobileUserPK INTEGER PRIMARY KEY,
    UserName TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblNonProductiveJob (
    NonProductiveJobPK INTEGER PRIMARY KEY,
    JobFK INT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblOperative (
    OperativePK INTEGER PRIMARY KEY,
    Forename TEXT,
    Surname TEXT,
    MobileUserFK INT,
    BonusRate DECIMAL,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblPersonInstructing (
    PersonInstructingPK INTEGER PRIMARY KEY,
    PersonInstructingName TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblPlantDefectChecklist (
    PlantDefectChecklistPK INTEGER PRIMARY KEY,
    PlantFK INT,
    Defect TEXT,
    DefectDescription TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblPlantDefectChecklistCheck (
    PlantDefectChecklistCheckPK INTEGER PRIMARY KEY,
    PlantDefectChecklistCheckGUID UNIQUEIDENTIFIER,
    TSequence INT,
    EndOfDayFK INT,
    PlantFK INT,
    OperativeFK INT,
    VehicleFK INT,
    PlantDefectChecklistDate DATETIME,
    DateModified DATETIME
);

CREATE TABLE tblPOWRiskAssessment (
    POWRiskAssmentPK INTEGER PRIMARY KEY,
    RiskAssessment TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblRoadliningItem (
    RoadliningItemPK INTEGER PRIMARY KEY,
    RoadliningItemName TEXT,
    BonusRate DECIMAL,
    RoadliningItemCategoryFK INT,
    RoadliningItemColourFK INT,
    RoadliningItemTypeFK INT,
    AreaM2 DECIMAL,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblScheduleOfRates (
    SORPK INTEGER PRIMARY KEY,
    RoadliningItemFK INT,
    JobFK INT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblTableSeqs (
    TableSeqPK INTEGER PRIMARY KEY,
    TableName TEXT,
    TableSeq BIGINT,
    UpdatedDate DATETIME,
    InsertedDate DATETIME
);

CREATE TABLE tblStockTake (
    StockTakePK INTEGER PRIMARY KEY,
    StockTakeGUID UNIQUEIDENTIFIER,
    TSequence INT,
    StockTakeDate DATETIME,
    StockLocationFK INT,
    VehicleFK INT,
    StockTakeDescriptionFK INT,
    UserFK INT,
    Reference TEXT,
    DateModified DATETIME,
    IsArchived BIT
);

CREATE TABLE tblStockTakeDescription (
    StockTakeDescriptionPK INTEGER PRIMARY KEY,
    StockTakeDescriptionName TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblSurfaceDressingType (
    SurfaceDressingTypePK INTEGER PRIMARY KEY,
    DressingType TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblSurfaceType (
    SurfaceTypePK INTEGER PRIMARY KEY,
    Surface TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblTimesheet (
    TimesheetPK INTEGER PRIMARY KEY,
    TimesheetGUID UNIQUEIDENTIFIER,
    TSequence INT,
    OperativeFK INT,
    TimesheetDate DATETIME,
    TotalHours INT,
    TotalMinutes INT,
    IsStoppedByPolice BIT,
    StoppedByPolice TEXT,
    IsCashBasis BIT,
    CashBasis TEXT,
    Notes TEXT,
    IsClaimSubstance BIT,
    DataUUID UNIQUEIDENTIFIER,
    DateModified DATETIME,
    IsRestDay BIT,
    RestDayReason TEXT
);

CREATE TABLE tblVehicleChecklist (
    VehicleChecklistPK INTEGER PRIMARY KEY,
    VehicleFK INT,
    CheckName TEXT,
    CheckDescription TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblVehicleChecklistCheck (
    VehicleChecklistCheckPK INTEGER PRIMARY KEY,
    VehicleChecklistCheckGUID UNIQUEIDENTIFIER,
    TSequence INT,
    EndOfDayFK INT,
    VehicleFK INT,
    OperativeFK INT,
    VehicleChecklistDate DATETIME,
    DateModified DATETIME
);

CREATE TABLE tblVehicleChecklistCheckResult (
    VehicleChecklistCheckResultPK INTEGER PRIMARY KEY,
    VehicleChecklistCheckResultGUID UNIQUEIDENTIFIER,
    TSequence INT,
    VehicleChecklistCheckFK INT,
    VehicleChecklistFK INT,
    IsPass BIT,
    VehicleChecklistReasonFailedFK INT,
    OtherReasonFailed TEXT,
    DateModified DATETIME
);

CREATE TABLE tblVehicleChecklistReasonFailed (
    VehicleChecklistReasonFailedPK INTEGER PRIMARY KEY,
    Reason TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblVehicleMaterial (
    VehicleMaterialPK INTEGER PRIMARY KEY,
    VehicleFK INT,
    MaterialFK INT,
    TruckQuantity DECIMAL,
    BoilerQuantity DECIMAL,
    StartOfDay BIT,
    EODFK INT
);

CREATE TABLE tblVehiclePlant (
    VehiclePlantPK INTEGER PRIMARY KEY,
    VehicleFK INT,
    PlantFK INT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblWaitingTimeReason (
    WaitingTimeReasonPK INTEGER PRIMARY KEY,
    WaitingTimeReasonName TEXT,
    IsPhotoRequired BIT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblWeatherCondition (
    WeatherConditionPK INTEGER PRIMARY KEY,
    WeatherConditionName TEXT,
    IsArchived BIT,
    SequenceNumber BIGINT,
    DateModified DATETIME,
    TStamp BLOB
);

CREATE TABLE tblEndOfDay (
    EndOfDayPK INTEGER PRIMARY KEY,
    EODGUID UNIQUEIDENTIFIER,
    TSequence INT,
    IsArchived BIT,
    EODDate DATETIME,
    OperativeFK INT,
    TimesheetFK INT,
    MaterialMismatch TEXT,
    DateModified DATETIME
);

INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (1, 'ALL_TABLES', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (2, 'tblPlant', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (3, 'tblLabourVariationReason', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (4, 'tblJob', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (5, 'tblVehicle', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (6, 'tblSurfaceCondition', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (7, 'tblStockLocation', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (8, 'tblDRSNumber', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (9, 'tblIncident', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (10, 'tblMaterial', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (11, 'tblMaterialStockLocation', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (12, 'tblMobileUser', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (13, 'tblNonProductiveJob', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (14, 'tblOperative', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (15, 'tblPersonInstructing', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (16, 'tblPlantDefectChecklist', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (17, 'tblPOWRiskAssessment', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (18, 'tblRoadliningItem', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (19, 'tblScheduleOfRates', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (20, 'tblStockTakeDescription', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (21, 'tblSurfaceDressingType', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (22, 'tblSurfaceType', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (23, 'tblVehicleChecklist', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (24, 'tblVehicleChecklistReasonFailed', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (25, 'tblVehiclePlant', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (26, 'tblWaitingTimeReason', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO tblTableSeqs (TableSeqPK, TableName, TableSeq, UpdatedDate, InsertedDate) VALUES (27, 'tblWeatherCondition', 0, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);

CREATE TRIGGER tblPlant_insert AFTER INSERT ON tblPlant BEGIN
    UPDATE tblPlant SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPlant_update AFTER UPDATE ON tblPlant BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblPlant', 'ALL_TABLES');
    UPDATE tblPlant SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblPlant') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblLabourVariationReason_insert AFTER INSERT ON tblLabourVariationReason BEGIN
    UPDATE tblLabourVariationReason SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblLabourVariationReason_update AFTER UPDATE ON tblLabourVariationReason BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblLabourVariationReason', 'ALL_TABLES');
    UPDATE tblLabourVariationReason SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblLabourVariationReason') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblJob_insert AFTER INSERT ON tblJob BEGIN
    UPDATE tblJob SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblJob_update AFTER UPDATE ON tblJob BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblJob', 'ALL_TABLES');
    UPDATE tblJob SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblJob') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicle_insert AFTER INSERT ON tblVehicle BEGIN
    UPDATE tblVehicle SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicle_update AFTER UPDATE ON tblVehicle BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblVehicle', 'ALL_TABLES');
    UPDATE tblVehicle SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblVehicle') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceCondition_insert AFTER INSERT ON tblSurfaceCondition BEGIN
    UPDATE tblSurfaceCondition SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceCondition_update AFTER UPDATE ON tblSurfaceCondition BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblSurfaceCondition', 'ALL_TABLES');
    UPDATE tblSurfaceCondition SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblSurfaceCondition') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblStockLocation_insert AFTER INSERT ON tblStockLocation BEGIN
    UPDATE tblStockLocation SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblStockLocation_update AFTER UPDATE ON tblStockLocation BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblStockLocation', 'ALL_TABLES');
    UPDATE tblStockLocation SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblStockLocation') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblDRSNumber_insert AFTER INSERT ON tblDRSNumber BEGIN
    UPDATE tblDRSNumber SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblDRSNumber_update AFTER UPDATE ON tblDRSNumber BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblDRSNumber', 'ALL_TABLES');
    UPDATE tblDRSNumber SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblDRSNumber') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblIncident_insert AFTER INSERT ON tblIncident BEGIN
    UPDATE tblIncident SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblIncident_update AFTER UPDATE ON tblIncident BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblIncident', 'ALL_TABLES');
    UPDATE tblIncident SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblIncident') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMaterial_insert AFTER INSERT ON tblMaterial BEGIN
    UPDATE tblMaterial SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMaterial_update AFTER UPDATE ON tblMaterial BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblMaterial', 'ALL_TABLES');
    UPDATE tblMaterial SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblMaterial') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMaterialStockLocation_insert AFTER INSERT ON tblMaterialStockLocation BEGIN
    UPDATE tblMaterialStockLocation SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMaterialStockLocation_update AFTER UPDATE ON tblMaterialStockLocation BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblMaterialStockLocation', 'ALL_TABLES');
    UPDATE tblMaterialStockLocation SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblMaterialStockLocation') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMobileUser_insert AFTER INSERT ON tblMobileUser BEGIN
    UPDATE tblMobileUser SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblMobileUser_update AFTER UPDATE ON tblMobileUser BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblMobileUser', 'ALL_TABLES');
    UPDATE tblMobileUser SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblMobileUser') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblNonProductiveJob_insert AFTER INSERT ON tblNonProductiveJob BEGIN
    UPDATE tblNonProductiveJob SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblNonProductiveJob_update AFTER UPDATE ON tblNonProductiveJob BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblNonProductiveJob', 'ALL_TABLES');
    UPDATE tblNonProductiveJob SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblNonProductiveJob') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblOperative_insert AFTER INSERT ON tblOperative BEGIN
    UPDATE tblOperative SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblOperative_update AFTER UPDATE ON tblOperative BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblOperative', 'ALL_TABLES');
    UPDATE tblOperative SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblOperative') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPersonInstructing_insert AFTER INSERT ON tblPersonInstructing BEGIN
    UPDATE tblPersonInstructing SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPersonInstructing_update AFTER UPDATE ON tblPersonInstructing BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblPersonInstructing', 'ALL_TABLES');
    UPDATE tblPersonInstructing SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblPersonInstructing') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPlantDefectChecklist_insert AFTER INSERT ON tblPlantDefectChecklist BEGIN
    UPDATE tblPlantDefectChecklist SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPlantDefectChecklist_update AFTER UPDATE ON tblPlantDefectChecklist BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblPlantDefectChecklist', 'ALL_TABLES');
    UPDATE tblPlantDefectChecklist SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblPlantDefectChecklist') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPOWRiskAssessment_insert AFTER INSERT ON tblPOWRiskAssessment BEGIN
    UPDATE tblPOWRiskAssessment SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblPOWRiskAssessment_update AFTER UPDATE ON tblPOWRiskAssessment BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblPOWRiskAssessment', 'ALL_TABLES');
    UPDATE tblPOWRiskAssessment SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblPOWRiskAssessment') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblRoadliningItem_insert AFTER INSERT ON tblRoadliningItem BEGIN
    UPDATE tblRoadliningItem SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblRoadliningItem_update AFTER UPDATE ON tblRoadliningItem BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblRoadliningItem', 'ALL_TABLES');
    UPDATE tblRoadliningItem SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblRoadliningItem') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblScheduleOfRates_insert AFTER INSERT ON tblScheduleOfRates BEGIN
    UPDATE tblScheduleOfRates SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblScheduleOfRates_update AFTER UPDATE ON tblScheduleOfRates BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblScheduleOfRates', 'ALL_TABLES');
    UPDATE tblScheduleOfRates SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblScheduleOfRates') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblStockTakeDescription_insert AFTER INSERT ON tblStockTakeDescription BEGIN
    UPDATE tblStockTakeDescription SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblStockTakeDescription_update AFTER UPDATE ON tblStockTakeDescription BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblStockTakeDescription', 'ALL_TABLES');
    UPDATE tblStockTakeDescription SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblStockTakeDescription') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceDressingType_insert AFTER INSERT ON tblSurfaceDressingType BEGIN
    UPDATE tblSurfaceDressingType SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceDressingType_update AFTER UPDATE ON tblSurfaceDressingType BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblSurfaceDressingType', 'ALL_TABLES');
    UPDATE tblSurfaceDressingType SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblSurfaceDressingType') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceType_insert AFTER INSERT ON tblSurfaceType BEGIN
    UPDATE tblSurfaceType SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblSurfaceType_update AFTER UPDATE ON tblSurfaceType BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblSurfaceType', 'ALL_TABLES');
    UPDATE tblSurfaceType SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblSurfaceType') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicleChecklist_insert AFTER INSERT ON tblVehicleChecklist BEGIN
    UPDATE tblVehicleChecklist SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicleChecklist_update AFTER UPDATE ON tblVehicleChecklist BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblVehicleChecklist', 'ALL_TABLES');
    UPDATE tblVehicleChecklist SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblVehicleChecklist') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicleChecklistReasonFailed_insert AFTER INSERT ON tblVehicleChecklistReasonFailed BEGIN
    UPDATE tblVehicleChecklistReasonFailed SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehicleChecklistReasonFailed_update AFTER UPDATE ON tblVehicleChecklistReasonFailed BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblVehicleChecklistReasonFailed', 'ALL_TABLES');
    UPDATE tblVehicleChecklistReasonFailed SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblVehicleChecklistReasonFailed') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehiclePlant_insert AFTER INSERT ON tblVehiclePlant BEGIN
    UPDATE tblVehiclePlant SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblVehiclePlant_update AFTER UPDATE ON tblVehiclePlant BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblVehiclePlant', 'ALL_TABLES');
    UPDATE tblVehiclePlant SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblVehiclePlant') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblWaitingTimeReason_insert AFTER INSERT ON tblWaitingTimeReason BEGIN
    UPDATE tblWaitingTimeReason SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblWaitingTimeReason_update AFTER UPDATE ON tblWaitingTimeReason BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblWaitingTimeReason', 'ALL_TABLES');
    UPDATE tblWaitingTimeReason SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblWaitingTimeReason') WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblWeatherCondition_insert AFTER INSERT ON tblWeatherCondition BEGIN
    UPDATE tblWeatherCondition SET TStamp = randomblob(8) WHERE rowid = NEW.rowid;
END;
CREATE TRIGGER tblWeatherCondition_update AFTER UPDATE ON tblWeatherCondition BEGIN
    UPDATE tblTableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('tblWeatherCondition', 'ALL_TABLES');
    UPDATE tblWeatherCondition SET TStamp = randomblob(8), SequenceNumber = (SELECT TableSeq FROM tblTableSeqs WHERE TableName = 'tblWeatherCondition') WHERE rowid = NEW.rowid;
END;
