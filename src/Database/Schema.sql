-- SQLite schema of the tool control database, as far as the reports read it.
-- Times are TEXT 'yyyy-MM-dd HH:mm:ss' in UTC. Texts that are shown in the user's language
-- live in CustomText (and EventLogActions) with one column per language.
-- A user-defined field keeps its values in column Udf<ID> of its target table (Tools or
-- Locations); whoever defines a field adds that column with ALTER TABLE.

CREATE TABLE CustomText (
    ID INTEGER PRIMARY KEY,
    en TEXT
);

CREATE TABLE ServiceParameters (
    Name TEXT PRIMARY KEY,
    Value TEXT
);

-- LocationType: 0 root, 1 site, 2 area, 3 cabinet, 4 crib, 5 locker, 6 drawer.
CREATE TABLE Locations (
    ID INTEGER PRIMARY KEY,
    Name TEXT NOT NULL,
    LocationType INTEGER NOT NULL DEFAULT 0,
    CustomerID TEXT,
    Notes TEXT,
    Deactivated INTEGER NOT NULL DEFAULT 0,
    CardType TEXT,
    Facility TEXT,
    Place TEXT,
    WarehouseID INTEGER,
    WarehouseName TEXT,
    DestFacility TEXT,
    SourceFacility TEXT,
    SourcePlace TEXT,
    CreationDate TEXT
);

-- Every location is its own descendant at depth 0.
CREATE TABLE LocationsClosure (
    Ancestor INTEGER NOT NULL REFERENCES Locations(ID),
    Descendant INTEGER NOT NULL REFERENCES Locations(ID),
    Depth INTEGER NOT NULL,
    PRIMARY KEY (Ancestor, Descendant)
);

CREATE TABLE LocationGenerics (
    ID INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE Employees (
    ID INTEGER PRIMARY KEY,
    CustomerID TEXT,
    DisplayName TEXT,
    FirstName TEXT,
    LastName TEXT,
    MiddleInitial TEXT,
    Title TEXT,
    Badge TEXT,
    Shift TEXT,
    Tag TEXT,
    DepartmentID TEXT,
    DepartmentName TEXT,
    Email TEXT,
    WorkPhone TEXT,
    MobilePhone TEXT
);

CREATE TABLE Groups (
    ID INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE Employees_Groups (
    EmployeeId INTEGER NOT NULL REFERENCES Employees(ID),
    GroupId INTEGER NOT NULL REFERENCES Groups(ID),
    PRIMARY KEY (EmployeeId, GroupId)
);

CREATE TABLE Profiles (
    ID INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE Employees_Locations_Profiles (
    EmployeeId INTEGER NOT NULL REFERENCES Employees(ID),
    LocationId INTEGER NOT NULL REFERENCES Locations(ID),
    ProfileId INTEGER NOT NULL REFERENCES Profiles(ID)
);

CREATE TABLE Groups_Locations_Profiles (
    GroupId INTEGER NOT NULL REFERENCES Groups(ID),
    LocationId INTEGER NOT NULL REFERENCES Locations(ID),
    ProfileId INTEGER NOT NULL REFERENCES Profiles(ID)
);

CREATE TABLE LocationsContacts (
    LocationID INTEGER NOT NULL REFERENCES Locations(ID),
    EmployeeID INTEGER NOT NULL REFERENCES Employees(ID)
);

CREATE TABLE Units (
    ID INTEGER PRIMARY KEY,
    CustomTextID INTEGER REFERENCES CustomText(ID)
);

CREATE TABLE Verifications (
    ID INTEGER PRIMARY KEY,
    Name TEXT
);

-- IssueBehavior: 0 single, 1 consumable, 2 bulk, 3 bulk not requiring issuing.
CREATE TABLE MasterTools (
    ID INTEGER PRIMARY KEY,
    PartNumber TEXT,
    Description TEXT,
    IssueBehavior INTEGER NOT NULL DEFAULT 0,
    IssueUnit INTEGER REFERENCES Units(ID),
    ReturnVerify INTEGER REFERENCES Verifications(ID),
    IssueVerify INTEGER REFERENCES Verifications(ID),
    Deactivated INTEGER NOT NULL DEFAULT 0,
    DefaultTolerance REAL,
    RecordChildEvents INTEGER NOT NULL DEFAULT 0,
    StatusOnTemplateMismatch INTEGER,
    StockGroup TEXT,
    ToolClass TEXT,
    ToolType TEXT,
    StdStorePlace INTEGER,
    WarehouseID TEXT,
    WarehouseName TEXT,
    Price REAL,
    MinQuantity REAL,
    MaxQuantity REAL,
    FavoriteNumber TEXT,
    Manufacturer TEXT,
    Model TEXT
);

CREATE TABLE Pockets (
    ID INTEGER PRIMARY KEY,
    Drawer INTEGER,
    Tolerance REAL
);

CREATE TABLE Tools (
    ID INTEGER PRIMARY KEY,
    MasterToolID INTEGER NOT NULL REFERENCES MasterTools(ID),
    HomeLocationID INTEGER NOT NULL REFERENCES Locations(ID),
    DeviceLocationID INTEGER REFERENCES Locations(ID),
    PocketID INTEGER REFERENCES Pockets(ID),
    CustomerID TEXT,
    SerialNumber TEXT,
    Name TEXT,
    User01 TEXT,
    User02 TEXT,
    ColorTag TEXT,
    Quantity REAL,
    Deactivated INTEGER NOT NULL DEFAULT 0,
    DateCreated TEXT,
    DateModified TEXT,
    CertifiedPartNumber TEXT,
    ItemsAffectedMax INTEGER,
    ItemsAffectedCount INTEGER,
    HighestCondition INTEGER
);

CREATE TABLE ToolsParentChild (
    ChildId INTEGER NOT NULL REFERENCES Tools(ID),
    ParentId INTEGER NOT NULL REFERENCES Tools(ID),
    TopParentID INTEGER REFERENCES Tools(ID),
    LocationGenericsID INTEGER REFERENCES LocationGenerics(ID)
);

-- An RFID tag of a tool, of a master tool or of a tracked tool in process.
CREATE TABLE Tags (
    ID INTEGER PRIMARY KEY,
    Tag INTEGER NOT NULL,
    ToolID INTEGER REFERENCES Tools(ID),
    MasterToolID INTEGER REFERENCES MasterTools(ID),
    TrackingID INTEGER
);

-- A device (cabinet, crib, locker) is a location of a device type; ToolID is the tool that
-- stands for the device itself (its maintenance).
CREATE TABLE Devices (
    ID INTEGER PRIMARY KEY,
    InventoryLocationID INTEGER NOT NULL REFERENCES Locations(ID),
    ToolID INTEGER REFERENCES Tools(ID),
    SerialNumber TEXT,
    DetectionTolerance REAL,
    PcInfo TEXT,
    OsVersion TEXT,
    HwInfo TEXT,
    SoftwareVersion TEXT,
    LastConnect TEXT
);

CREATE TABLE IssuedTools (
    ID INTEGER PRIMARY KEY,
    ToolID INTEGER NOT NULL REFERENCES Tools(ID),
    EmployeeID INTEGER NOT NULL REFERENCES Employees(ID),
    LocationID INTEGER REFERENCES Locations(ID),
    GenericID INTEGER REFERENCES LocationGenerics(ID),
    WorkOrder TEXT,
    IssuedTime TEXT,
    Quantity REAL,
    IssueBehavior INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE StatusTypes (
    ID INTEGER PRIMARY KEY,
    NameTextID INTEGER REFERENCES CustomText(ID),
    GenerateWarning INTEGER NOT NULL DEFAULT 0,
    GenerateAlert INTEGER NOT NULL DEFAULT 0,
    HideIssuedTool INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE ToolStatus (
    ID INTEGER PRIMARY KEY,
    ToolID INTEGER NOT NULL REFERENCES Tools(ID),
    StatusID INTEGER NOT NULL REFERENCES StatusTypes(ID),
    DateApplied TEXT,
    EmployeeID INTEGER REFERENCES Employees(ID),
    TravelerID INTEGER REFERENCES Employees(ID),
    FromLocationID INTEGER REFERENCES Locations(ID),
    ToLocationID INTEGER REFERENCES Locations(ID)
);

CREATE TABLE MaintenanceTypes (
    ID INTEGER PRIMARY KEY,
    CustomTextID INTEGER REFERENCES CustomText(ID)
);

CREATE TABLE MasterMaintenance (
    ID INTEGER PRIMARY KEY,
    MaintenanceTypeID INTEGER NOT NULL REFERENCES MaintenanceTypes(ID),
    WarningMaintCycles INTEGER,
    WarningUses INTEGER,
    WarningIssues INTEGER,
    WarningDays INTEGER,
    OverdueMaintCycles INTEGER,
    OverdueUses INTEGER,
    OverdueIssues INTEGER,
    OverdueDays INTEGER,
    SetsToolLocation INTEGER NOT NULL DEFAULT 0,
    ToolLocationID INTEGER REFERENCES Locations(ID),
    SetsToolStatus INTEGER NOT NULL DEFAULT 0,
    ToolStatusID INTEGER REFERENCES StatusTypes(ID),
    SetsOwner INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE ToolMaintenance (
    ID INTEGER PRIMARY KEY,
    ToolID INTEGER NOT NULL REFERENCES Tools(ID),
    MasterMaintenanceID INTEGER NOT NULL REFERENCES MasterMaintenance(ID),
    DateLastMaintenance TEXT,
    DueDate TEXT,
    Cycles INTEGER,
    Uses INTEGER,
    Issues INTEGER,
    LastCompletedBy TEXT,
    LastResult TEXT
);

CREATE TABLE EventLogActions (
    ActionID INTEGER PRIMARY KEY,
    en TEXT
);

CREATE TABLE EventLog (
    ID INTEGER PRIMARY KEY,
    EventTime TEXT NOT NULL,
    ActionID INTEGER NOT NULL REFERENCES EventLogActions(ActionID),
    ToolID INTEGER REFERENCES Tools(ID),
    EmployeeID INTEGER REFERENCES Employees(ID),
    AffectedEmployeeID INTEGER REFERENCES Employees(ID),
    LocationSourceID INTEGER REFERENCES Locations(ID),
    LocationDestID INTEGER REFERENCES Locations(ID),
    ParentSourceID INTEGER REFERENCES Locations(ID),
    ParentDestID INTEGER REFERENCES Locations(ID),
    ParentAffEmpID INTEGER REFERENCES Locations(ID),
    ParentGroupID INTEGER REFERENCES Locations(ID),
    GroupID INTEGER REFERENCES Groups(ID),
    DataType INTEGER,
    DataIDWas INTEGER,
    DataIDIs INTEGER,
    Data TEXT,
    Drawer INTEGER,
    WorkOrder TEXT,
    ProcessID INTEGER,
    Quantity REAL,
    ToolWeight REAL,
    EmployeesAffected INTEGER,
    ItemsAffected INTEGER,
    NoteToLocationID INTEGER
);

-- StatusFlags: bit n set when status type n applies to the personal tool.
CREATE TABLE PersonalTools (
    ID INTEGER PRIMARY KEY,
    OwnerID INTEGER REFERENCES Employees(ID),
    PartNumber TEXT,
    Description TEXT,
    Notes TEXT,
    CustomName TEXT,
    CustomPartNumber TEXT,
    StatusFlags INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE ToolsInProcess (
    ID INTEGER PRIMARY KEY,
    ToolID INTEGER REFERENCES Tools(ID),
    PersonalToolID INTEGER REFERENCES PersonalTools(ID),
    TrackingID INTEGER,
    OriginatorID INTEGER NOT NULL REFERENCES Employees(ID),
    RespEmpID INTEGER NOT NULL REFERENCES Employees(ID),
    LocationID INTEGER NOT NULL REFERENCES Locations(ID),
    DestEmpID INTEGER REFERENCES Employees(ID),
    DestLocationID INTEGER REFERENCES Locations(ID),
    StartTime TEXT,
    EstCompletionTime TEXT,
    CalibrationStatus TEXT
);

CREATE TABLE ToolQuantityMonitors (
    ID INTEGER PRIMARY KEY,
    MasterToolID INTEGER NOT NULL REFERENCES MasterTools(ID),
    LocationID INTEGER NOT NULL REFERENCES Locations(ID),
    Minimum REAL,
    Maximum REAL,
    ReorderPoint REAL,
    ReorderQuantity REAL
);

-- TargetTable: 0 Tools, 1 tool location (Locations); DataType: 0 text, 1 small text, 2 list,
-- 3 bool, 4 date, 5 decimal, 6 int.
CREATE TABLE UserDefinedFields (
    ID INTEGER PRIMARY KEY,
    DataType INTEGER NOT NULL,
    NameTextID INTEGER REFERENCES CustomText(ID),
    TargetTable INTEGER NOT NULL,
    Deleted INTEGER NOT NULL DEFAULT 0
);
