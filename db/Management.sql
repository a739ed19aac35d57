-- Management database (SQLite): devices, users, applications, Log and GeoLoc.

CREATE TABLE Application (
    ApplicationID INTEGER PRIMARY KEY,
    ApplicationName TEXT
);

CREATE TABLE ApplicationUsers (
    ApplicationUserID INTEGER PRIMARY KEY,
    ApplicationID BIGINT,
    UserID BIGINT,
    ApplicationUserEnabled BIT
);

CREATE TABLE Users (
    UserID INTEGER PRIMARY KEY,
    UserFirstName TEXT,
    UserLastName TEXT,
    UserName TEXT,
    UserPasswordHash TEXT,
    UserEnabled BIT,
    IsArchived BIT,
    InsertedBy INT,
    InsertedDate DATETIME,
    UpdatedBy INT,
    UpdatedDate DATETIME
);

CREATE TABLE WhiteList (
    _id INTEGER PRIMARY KEY,
    DeviceID TEXT,
    ApplicationID INT,
    DeviceDetails TEXT,
    Whitelisted BIT,
    DateAdded DATETIME,
    IsArchived BIT,
    InsertedBy INT,
    InsertedDate DATETIME,
    UpdatedBy INT,
    UpdatedDate DATETIME
);

CREATE TABLE Log (
    LogID INTEGER PRIMARY KEY,
    LogException TEXT,
    LogText TEXT,
    LogErrorLevel INT,
    LogDate DATETIME,
    LogSource TEXT,
    LogPacketSize BIGINT
);

CREATE TABLE GeoLoc (
    GeoLocID INTEGER PRIMARY KEY,
    DeviceID TEXT,
    DeviceAuthStatus BIT,
    Latitude FLOAT,
    Longitude FLOAT,
    UserID INT,
    LocationDate DATETIME
);

CREATE TABLE TableSeqs (
    _id INTEGER PRIMARY KEY,
    TableName TEXT,
    TableSeq BIGINT
);

CREATE TABLE MobileApplications (
    MobileApplicationID INTEGER PRIMARY KEY,
    MobileApplicationName TEXT
);

CREATE TABLE MobileApplicationVersions (
    MobileApplicationVersionID INTEGER PRIMARY KEY
);

INSERT INTO Application (ApplicationID, ApplicationName) VALUES (3, 'WSMessaging');
INSERT INTO TableSeqs (_id, TableName, TableSeq) VALUES (1, 'ALL_TABLES', 0);
INSERT INTO TableSeqs (_id, TableName, TableSeq) VALUES (2, 'Users', 0);

CREATE TRIGGER Users_insert AFTER INSERT ON Users BEGIN
    UPDATE TableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('Users', 'ALL_TABLES');
END;
CREATE TRIGGER Users_update AFTER UPDATE ON Users BEGIN
    UPDATE TableSeqs SET TableSeq = TableSeq + 1 WHERE TableName IN ('Users', 'ALL_TABLES');
END;
