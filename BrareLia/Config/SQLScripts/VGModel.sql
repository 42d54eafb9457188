CREATE TABLE IF NOT EXISTS VirtualGaugeTypes (VirtualGaugeTypeID varchar(50) PRIMARY KEY, ModelName varchar(100), Content varchar(255), PramName varchar(255), PramCustomedName varchar(255), FunctionName varchar(100), IsMultiOutPut varchar(10), ResultName varchar(100));
CREATE TABLE IF NOT EXISTS VGSingleGaugeInfos (VGSingGaugeInfoID varchar(100) PRIMARY KEY, SN varchar(100), RangeUp double, RangeDown double, RangeUnit varchar(50), CalcuName varchar(100), RecordID varchar(100), PressureColor varchar(50), TemperatureColor varchar(50), DataType int);
CREATE INDEX IF NOT EXISTS IX_VGSingleGaugeInfos_RecordID ON VGSingleGaugeInfos (RecordID);
INSERT OR IGNORE INTO VirtualGaugeTypes VALUES ('1', 'Add', 'P+P2+...', 'P', 'P', 'Add', '1', 'Sum');
INSERT OR IGNORE INTO VirtualGaugeTypes VALUES ('2', 'differenceP', 'P1-P2', 'P1:P2', 'P1:P2', 'differenceP', '0', 'DifferenceP');
INSERT OR IGNORE INTO VirtualGaugeTypes VALUES ('3', 'Mean', '(P+P2+...)/n', 'P', 'P', 'Mean', '1', 'Mean');
