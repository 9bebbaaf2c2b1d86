-- A small plant for a database made from src/Database/Schema.sql:
--   sqlite3 plant.db < src/Database/Schema.sql && sqlite3 plant.db < example/sample-data.sql
-- Ids are fixed; times are relative to now (UTC).

INSERT INTO CustomText (ID, en) VALUES
    (1, 'Each'), (2, 'Box'),
    (11, 'Available'), (12, 'Damaged'), (13, 'Lost'), (14, 'In Calibration'), (15, 'In Repair'), (16, 'In Transit'),
    (21, 'Calibration'), (22, 'Inspection'),
    (31, 'Calibration Lab');

INSERT INTO ServiceParameters (Name, Value) VALUES
    ('UserDefinedField1Title', 'Cost Center'),
    ('UserDefinedField2Title', 'Owner Department');

-- Root 1; North Site 2 (area 4 with cabinet 5 and its drawer 9, crib 6); South Site 3 (area 7 with locker 8).
INSERT INTO Locations (ID, Name, LocationType, CustomerID, Notes, CardType, Facility, Place, WarehouseID, WarehouseName, CreationDate) VALUES
    (1, 'Plant', 0, 'P-1', NULL, NULL, NULL, NULL, NULL, NULL, datetime('now', '-400 days')),
    (2, 'North Site', 1, 'S-2', NULL, NULL, 'North', NULL, NULL, NULL, datetime('now', '-300 days')),
    (3, 'South Site', 1, 'S-3', NULL, NULL, 'South', NULL, NULL, NULL, datetime('now', '-300 days')),
    (4, 'North Hangar', 2, 'A-4', NULL, NULL, 'North', NULL, NULL, NULL, datetime('now', '-200 days')),
    (5, 'Cabinet N1', 3, 'C-5', 'Torque tools', 'Prox', 'North', 'Bay 1', 10, 'North Store', datetime('now', '-100 days')),
    (6, 'Crib N2', 4, 'C-6', NULL, 'Prox', 'North', 'Bay 2', 10, 'North Store', datetime('now', '-100 days')),
    (7, 'South Hangar', 2, 'A-7', NULL, NULL, 'South', NULL, NULL, NULL, datetime('now', '-200 days')),
    (8, 'Locker S1', 5, 'L-8', NULL, 'Mag', 'South', 'Bay 3', 20, 'South Store', datetime('now', '-90 days')),
    (9, 'Drawer N1-1', 6, 'D-9', NULL, NULL, NULL, NULL, NULL, NULL, datetime('now', '-100 days'));

CREATE TEMP TABLE LocationParents (ID INTEGER, ParentID INTEGER);
INSERT INTO LocationParents VALUES (2, 1), (3, 1), (4, 2), (5, 4), (6, 2), (7, 3), (8, 7), (9, 5);
INSERT INTO LocationsClosure (Ancestor, Descendant, Depth)
    WITH RECURSIVE up (Ancestor, Descendant, Depth) AS (
        SELECT ID, ID, 0 FROM Locations
        UNION ALL
        SELECT lp.ParentID, up.Descendant, up.Depth + 1 FROM up INNER JOIN LocationParents lp ON lp.ID = up.Ancestor)
    SELECT Ancestor, Descendant, Depth FROM up;
DROP TABLE LocationParents;

INSERT INTO LocationGenerics (ID, Name) VALUES (1, 'Work Bench'), (2, 'Aircraft');

INSERT INTO Employees (ID, CustomerID, DisplayName, FirstName, LastName, MiddleInitial, Title, Badge, Shift, Tag, DepartmentID, DepartmentName, Email, WorkPhone, MobilePhone) VALUES
    (1, 'E001', 'Ann Baker', 'Ann', 'Baker', 'L', 'Mechanic', 'B-1001', 'Day', '1001', 'D10', 'Maintenance', 'ann@plant.example', '555-0101', '555-0201'),
    (2, 'E002', 'Carl Diaz', 'Carl', 'Diaz', NULL, 'Crib Attendant', 'B-1002', 'Day', '1002', 'D20', 'Stores', 'carl@plant.example', '555-0102', '555-0202'),
    (3, 'E003', 'Eve Foster', 'Eve', 'Foster', 'M', 'Inspector', 'B-1003', 'Night', '1003', 'D30', 'Quality', 'eve@plant.example', '555-0103', '555-0203'),
    (4, 'E004', 'Gus Hale', 'Gus', 'Hale', NULL, 'Technician', 'B-1004', 'Night', '1004', 'D10', 'Maintenance', 'gus@plant.example', '555-0104', '555-0204');

INSERT INTO Groups (ID, Name) VALUES (1, 'Mechanics'), (2, 'Inspectors');
INSERT INTO Employees_Groups (EmployeeId, GroupId) VALUES (1, 1), (4, 1), (3, 2);
INSERT INTO Profiles (ID, Name) VALUES (1, 'Full Access'), (2, 'Issue Only');
INSERT INTO Employees_Locations_Profiles (EmployeeId, LocationId, ProfileId) VALUES (1, 2, 1), (2, 6, 2);
INSERT INTO Groups_Locations_Profiles (GroupId, LocationId, ProfileId) VALUES (2, 3, 2), (1, 1, 2);
INSERT INTO LocationsContacts (LocationID, EmployeeID) VALUES (5, 2), (8, 3);

INSERT INTO Units (ID, CustomTextID) VALUES (1, 1), (2, 2);
INSERT INTO Verifications (ID, Name) VALUES (1, 'None'), (2, 'Scan');

INSERT INTO MasterTools (ID, PartNumber, Description, IssueBehavior, IssueUnit, ReturnVerify, IssueVerify, DefaultTolerance, StockGroup, ToolClass, ToolType, StdStorePlace, WarehouseID, WarehouseName, Price, MinQuantity, MaxQuantity, FavoriteNumber, Manufacturer, Model) VALUES
    (1, 'TW-100', 'Torque Wrench 3/8', 0, 1, 2, 2, 5, 'Hand Tools', 'Torque', 'Wrench', 1, 'W10', 'North Store', 250, 1, 4, 'F1', 'Acme', 'TQ-38'),
    (2, 'DB-200', 'Drill Bit 6 mm', 1, 2, 1, 1, NULL, 'Consumables', 'Cutting', 'Bit', 2, 'W10', 'North Store', 4.5, 20, 100, 'F2', 'Bitco', 'DB6'),
    (3, 'GL-300', 'Nitrile Gloves', 2, 2, 1, 1, NULL, 'Consumables', 'Safety', 'Gloves', 3, 'W20', 'South Store', 0.2, 100, 500, 'F3', 'SafeHands', 'N100'),
    (4, 'CAB-400', 'Smart Cabinet', 0, 1, 1, 1, NULL, 'Devices', 'Device', 'Cabinet', NULL, NULL, NULL, 9000, NULL, NULL, NULL, 'Acme', 'SC-4'),
    (5, 'SK-500', 'Socket 10 mm', 0, 1, 1, 1, 3, 'Hand Tools', 'Socket', 'Socket', 1, 'W10', 'North Store', 12, 1, 2, NULL, 'Acme', 'S10');

INSERT INTO Pockets (ID, Drawer, Tolerance) VALUES (1, 1, 2.5), (2, 2, 2.5);

INSERT INTO Tools (ID, MasterToolID, HomeLocationID, DeviceLocationID, PocketID, CustomerID, SerialNumber, Name, User01, User02, ColorTag, Quantity, Deactivated, DateCreated, DateModified, CertifiedPartNumber, ItemsAffectedMax, ItemsAffectedCount, HighestCondition) VALUES
    (1, 1, 5, 5, 1, 'C1001', 'TW1001', 'Torque Wrench A', 'CC-10', 'Maintenance', 'Red', 1, 0, datetime('now', '-90 days'), datetime('now', '-3 days'), 'CP-100', 2, 1, 1),
    (2, 1, 8, 8, NULL, 'C1002', 'TW1002', 'Torque Wrench B', 'CC-20', 'Quality', 'Blue', 1, 0, datetime('now', '-80 days'), datetime('now', '-2 days'), 'CP-100', 2, 0, 2),
    (3, 2, 6, 6, NULL, 'C2001', 'DB2001', 'Drill Bits', 'CC-10', 'Stores', NULL, 10, 0, datetime('now', '-70 days'), datetime('now', '-1 days'), NULL, NULL, NULL, NULL),
    (4, 3, 8, 8, NULL, 'C3001', 'GL3001', 'Gloves', 'CC-20', 'Stores', NULL, 50, 0, datetime('now', '-60 days'), datetime('now', '-1 days'), NULL, NULL, NULL, NULL),
    (5, 5, 5, 5, 2, 'C5001', 'SK5001', 'Socket', 'CC-10', 'Maintenance', NULL, 1, 0, datetime('now', '-50 days'), datetime('now', '-5 days'), NULL, NULL, NULL, NULL),
    (6, 4, 5, 5, NULL, 'C4001', 'CAB4001', 'Cabinet N1', NULL, NULL, NULL, 1, 0, datetime('now', '-100 days'), datetime('now', '-10 days'), NULL, NULL, NULL, NULL),
    (7, 1, 6, 6, NULL, 'C1003', 'TW1003', 'Retired Wrench', NULL, NULL, NULL, 1, 1, datetime('now', '-300 days'), datetime('now', '-100 days'), NULL, NULL, NULL, NULL);

-- The socket sits in the torque wrench's case.
INSERT INTO ToolsParentChild (ChildId, ParentId, TopParentID, LocationGenericsID) VALUES (5, 1, 1, 1);

INSERT INTO Tags (ID, Tag, ToolID, MasterToolID, TrackingID) VALUES
    (1, 41394, 1, NULL, NULL), (2, 41395, 2, NULL, NULL), (3, 48879, NULL, 2, NULL), (4, 51966, NULL, NULL, 1);

INSERT INTO Devices (ID, InventoryLocationID, ToolID, SerialNumber, DetectionTolerance, PcInfo, OsVersion, HwInfo, SoftwareVersion, LastConnect) VALUES
    (1, 5, 6, 'DEV-5', 1.5, 'PC-5', 'Linux', 'HW-1', '4.2', datetime('now', '-1 hours')),
    (2, 6, NULL, 'DEV-6', NULL, 'PC-6', 'Linux', 'HW-2', '4.2', datetime('now', '-2 hours')),
    (3, 8, NULL, 'DEV-8', 1.0, 'PC-8', 'Linux', 'HW-1', '4.1', datetime('now', '-1 days'));

INSERT INTO IssuedTools (ID, ToolID, EmployeeID, LocationID, GenericID, WorkOrder, IssuedTime, Quantity, IssueBehavior) VALUES
    (1, 1, 1, 5, 2, 'WO-1', datetime('now', '-2 days'), 1, 0),
    (2, 3, 2, 6, 1, 'WO-2', datetime('now', '-1 days'), 2, 1),
    (3, 4, 3, 8, 1, 'WO-3', datetime('now', '-3 hours'), 5, 2),
    (4, 2, 4, 8, NULL, 'WO-4', datetime('now', '-20 days'), 1, 0);

INSERT INTO StatusTypes (ID, NameTextID, GenerateWarning, GenerateAlert, HideIssuedTool) VALUES
    (1, 11, 0, 0, 0), (2, 12, 1, 0, 1), (3, 13, 1, 1, 1), (4, 14, 0, 0, 0), (5, 15, 1, 0, 0), (6, 16, 0, 0, 0);

INSERT INTO ToolStatus (ID, ToolID, StatusID, DateApplied, EmployeeID, TravelerID, FromLocationID, ToLocationID) VALUES
    (1, 1, 4, datetime('now', '-2 days'), 3, 2, 5, 6),
    (2, 2, 2, datetime('now', '-5 days'), 4, NULL, 8, NULL),
    (3, 3, 1, datetime('now', '-30 days'), 2, NULL, NULL, NULL);

INSERT INTO MaintenanceTypes (ID, CustomTextID) VALUES (1, 21), (2, 22);

INSERT INTO MasterMaintenance (ID, MaintenanceTypeID, WarningMaintCycles, WarningUses, WarningIssues, WarningDays, OverdueMaintCycles, OverdueUses, OverdueIssues, OverdueDays, SetsToolLocation, ToolLocationID, SetsToolStatus, ToolStatusID, SetsOwner) VALUES
    (1, 1, 90, 90, 90, 14, 100, 100, 100, 0, 1, 6, 1, 4, 0),
    (2, 2, NULL, NULL, NULL, 7, NULL, NULL, NULL, 0, 0, NULL, 0, NULL, 1);

INSERT INTO ToolMaintenance (ID, ToolID, MasterMaintenanceID, DateLastMaintenance, DueDate, Cycles, Uses, Issues, LastCompletedBy, LastResult) VALUES
    (1, 1, 1, datetime('now', '-60 days'), date('now', '+30 days'), 40, 12, 12, 'Eve Foster', 'Pass'),
    (2, 2, 2, datetime('now', '-40 days'), date('now', '+50 days'), 10, 5, 5, 'Eve Foster', 'Pass'),
    (3, 6, 2, datetime('now', '-45 days'), date('now', '+45 days'), NULL, NULL, NULL, 'Gus Hale', 'Fail'),
    (4, 3, 2, datetime('now', '-5 days'), date('now', '+85 days'), NULL, NULL, NULL, 'Carl Diaz', 'Pass');

INSERT INTO EventLogActions (ActionID, en) VALUES (1, 'Issued To'), (2, 'Returned From'), (3, 'Status Applied'), (2099, 'Device Access');

-- DataType 1 is a status type: DataIDIs names the status applied.
INSERT INTO EventLog (ID, EventTime, ActionID, ToolID, EmployeeID, AffectedEmployeeID, LocationSourceID, LocationDestID, ParentSourceID, ParentDestID, ParentAffEmpID, ParentGroupID, GroupID, DataType, DataIDWas, DataIDIs, Data, Drawer, WorkOrder, ProcessID, Quantity, ToolWeight, EmployeesAffected, ItemsAffected, NoteToLocationID) VALUES
    (1, datetime('now', '-2 days'), 1, 1, 1, NULL, 5, NULL, 4, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Issued TW1001', 1, 'WO-1', NULL, 1, 1.2, 1, 1, NULL),
    (2, datetime('now', '-1 days'), 1, 3, 2, NULL, 6, NULL, 2, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Issued DB2001', NULL, 'WO-2', NULL, 2, NULL, 1, 2, NULL),
    (3, datetime('now', '-3 hours'), 1, 4, 3, NULL, 8, NULL, 7, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Issued GL3001', NULL, 'WO-3', NULL, 5, NULL, 1, 5, NULL),
    (4, datetime('now', '-2 days'), 3, 1, 3, 1, 5, 6, 4, 2, 4, 2, 2, 1, 1, 4, 'Status In Calibration', 1, NULL, 1, NULL, NULL, 1, 1, 6),
    (5, datetime('now', '-1 days'), 2099, NULL, 1, NULL, 5, NULL, 4, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Door opened', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (6, datetime('now', '-5 hours'), 2099, NULL, 1, NULL, 5, NULL, 4, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Door opened', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (7, datetime('now', '-4 hours'), 2099, NULL, 3, NULL, 8, NULL, 7, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Door opened', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (8, datetime('now', '-20 days'), 1, 2, 4, NULL, 8, NULL, 7, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Issued TW1002', NULL, 'WO-4', NULL, 1, NULL, 1, 1, NULL),
    (9, datetime('now', '-15 days'), 2099, NULL, 2, NULL, 6, NULL, 2, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Door opened', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);

-- Status flags: bit 5 (In Repair).
INSERT INTO PersonalTools (ID, OwnerID, PartNumber, Description, Notes, CustomName, CustomPartNumber, StatusFlags) VALUES
    (1, 4, 'PM-900', 'Multimeter', 'Own meter', 'Gus Meter', 'GM-1', 32);

INSERT INTO ToolsInProcess (ID, ToolID, PersonalToolID, TrackingID, OriginatorID, RespEmpID, LocationID, DestEmpID, DestLocationID, StartTime, EstCompletionTime, CalibrationStatus) VALUES
    (1, 1, NULL, NULL, 2, 3, 5, 4, 6, datetime('now', '-2 days'), datetime('now', '+5 days'), 'Sent to lab'),
    (2, NULL, 1, 1, 4, 4, 8, NULL, NULL, datetime('now', '-1 days'), datetime('now', '+3 days'), NULL);

INSERT INTO ToolQuantityMonitors (ID, MasterToolID, LocationID, Minimum, Maximum, ReorderPoint, ReorderQuantity) VALUES
    (1, 2, 6, 20, 100, 15, 80),
    (2, 3, 3, 100, 500, 60, 400),
    (3, 1, 2, 1, 4, 0, 2);

-- A user-defined text field on tools, with its column.
INSERT INTO UserDefinedFields (ID, DataType, NameTextID, TargetTable, Deleted) VALUES (1, 0, 31, 0, 0);
ALTER TABLE Tools ADD COLUMN Udf1 TEXT;
UPDATE Tools SET Udf1 = 'Lab A' WHERE ID IN (1, 2);
