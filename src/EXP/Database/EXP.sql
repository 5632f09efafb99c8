-- 快递合同管理系统数据库:数据访问层(Light.EXP.DataAccess)调用的表和存储过程。
-- 写给 MariaDB(SQL Server 替身 stubs/SqlServerStub 把存储过程调用转交给它)。
-- 存储过程的 RETURN n 写成 FUNCTION(更新、删除:0 成功,1 无此记录;存在判断:1 存在,0 不存在),其余为 PROCEDURE。
-- 查询:空或 NULL 的条件不过滤,NULL 日期不限制该端,页码从 1 开始,recordCount 为全部符合条件的记录数。

CREATE TABLE CityScope (PKID INT AUTO_INCREMENT PRIMARY KEY, CityPKID INT, RangeCity VARCHAR(50));
CREATE TABLE LineInfor (PKID INT AUTO_INCREMENT PRIMARY KEY, StartStation VARCHAR(50), EndStation VARCHAR(50),
    Distance FLOAT, FetchTime FLOAT);
CREATE TABLE CompanyInfor (PKID INT AUTO_INCREMENT PRIMARY KEY, City VARCHAR(50), CompanyName VARCHAR(50),
    LinkPhone VARCHAR(50), DetailAddress VARCHAR(200));
CREATE TABLE DriverReturn (PKID INT AUTO_INCREMENT PRIMARY KEY, GoodsRevertCode VARCHAR(50), DriverName VARCHAR(50),
    CheckGoodsRecord VARCHAR(50), ReceiveGoodsPerson VARCHAR(50), ReceiveGoodsDate DATETIME);
CREATE TABLE TransferInfor (PKID INT AUTO_INCREMENT PRIMARY KEY, GoodsBillCode VARCHAR(50), TransferStation VARCHAR(50),
    TransferCheck VARCHAR(50), CheckTime DATETIME, Description VARCHAR(50), TransferCompany VARCHAR(50),
    TransferAddr VARCHAR(50), TransferStationTel VARCHAR(50), TransferFee VARCHAR(50), AfterTransferBill VARCHAR(50));
CREATE TABLE ArriveGood (PKID INT AUTO_INCREMENT PRIMARY KEY, GoodsBillPKID INT, ArriveDate DATETIME);
-- 货运单和司机回执单由本库以外的部分写入
CREATE TABLE GoodsBill (PKID INT AUTO_INCREMENT PRIMARY KEY, GoodsBillCode VARCHAR(50), SendGoodsCustomer VARCHAR(50),
    ReceiveGoodsCustomer VARCHAR(50), SendGoodsAddr VARCHAR(50), ReceiveGoodsAddr VARCHAR(50), SendGoodsDate DATETIME,
    State VARCHAR(50), TransferStation VARCHAR(50));
CREATE TABLE GoodsRevertBill (PKID INT AUTO_INCREMENT PRIMARY KEY, GoodsRevertBillCode VARCHAR(50), DriverName VARCHAR(50));

DELIMITER //

-- 文本条件:空或 NULL 不过滤,否则包含
CREATE FUNCTION fnMatch(val VARCHAR(200), filter VARCHAR(200)) RETURNS INT DETERMINISTIC
RETURN IFNULL(filter, '') = '' OR val LIKE CONCAT('%', filter, '%') //

-- 日期范围:NULL 的一端不限制
CREATE FUNCTION fnInRange(val DATETIME, beginDate DATETIME, endDate DATETIME) RETURNS INT DETERMINISTIC
RETURN (beginDate IS NULL OR val >= beginDate) AND (endDate IS NULL OR val <= endDate) //

-- 城市范围
CREATE PROCEDURE uspGetCityScopes(cityPKID INT)
SELECT * FROM CityScope c WHERE c.CityPKID = cityPKID ORDER BY c.PKID //

CREATE PROCEDURE uspCreateCityScope(cityPKID INT, rangeCity VARCHAR(50), OUT PKID INT)
BEGIN
    INSERT INTO CityScope (CityPKID, RangeCity) VALUES (cityPKID, rangeCity);
    SET PKID = LAST_INSERT_ID();
END //

CREATE FUNCTION uspUpdateCityScope(PKID INT, cityPKID INT, rangeCity VARCHAR(50)) RETURNS INT
BEGIN
    UPDATE CityScope c SET c.CityPKID = cityPKID, c.RangeCity = rangeCity WHERE c.PKID = PKID;
    RETURN NOT EXISTS (SELECT 1 FROM CityScope c WHERE c.PKID = PKID);
END //

CREATE FUNCTION uspDeleteCityScope(PKID INT) RETURNS INT
BEGIN
    DELETE FROM CityScope WHERE CityScope.PKID = PKID;
    RETURN ROW_COUNT() = 0;
END //

-- 出发地(线路)
CREATE PROCEDURE uspGetLineInfors(startStation VARCHAR(50), endStation VARCHAR(50), pageIndex INT, pageSize INT,
    OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM LineInfor l
     WHERE fnMatch(l.StartStation, startStation) AND fnMatch(l.EndStation, endStation)
     ORDER BY l.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

CREATE PROCEDURE uspGetLineInfor(PKID INT)
SELECT * FROM LineInfor l WHERE l.PKID = PKID //

CREATE PROCEDURE uspCreateLineInfor(startStation VARCHAR(50), endStation VARCHAR(50), distance FLOAT, fetchTime FLOAT,
    OUT PKID INT)
BEGIN
    INSERT INTO LineInfor (StartStation, EndStation, Distance, FetchTime)
    VALUES (startStation, endStation, distance, fetchTime);
    SET PKID = LAST_INSERT_ID();
END //

CREATE FUNCTION uspUpdateLineInfor(PKID INT, startStation VARCHAR(50), endStation VARCHAR(50), distance FLOAT,
    fetchTime FLOAT) RETURNS INT
BEGIN
    UPDATE LineInfor l SET l.StartStation = startStation, l.EndStation = endStation, l.Distance = distance,
           l.FetchTime = fetchTime
     WHERE l.PKID = PKID;
    RETURN NOT EXISTS (SELECT 1 FROM LineInfor l WHERE l.PKID = PKID);
END //

CREATE FUNCTION uspDeleteLineInfor(PKID INT) RETURNS INT
BEGIN
    DELETE FROM LineInfor WHERE LineInfor.PKID = PKID;
    RETURN ROW_COUNT() = 0;
END //

-- 货运公司
CREATE PROCEDURE uspGetCompanyInfors(city VARCHAR(50), companyName VARCHAR(50), pageIndex INT, pageSize INT,
    OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM CompanyInfor c
     WHERE fnMatch(c.City, city) AND fnMatch(c.CompanyName, companyName)
     ORDER BY c.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

CREATE PROCEDURE uspGetCompanyInfor(PKID INT)
SELECT * FROM CompanyInfor c WHERE c.PKID = PKID //

CREATE PROCEDURE uspCreateCompanyInfor(city VARCHAR(50), companyName VARCHAR(50), linkPhone VARCHAR(50),
    detailAddress VARCHAR(200), OUT PKID INT)
BEGIN
    INSERT INTO CompanyInfor (City, CompanyName, LinkPhone, DetailAddress)
    VALUES (city, companyName, linkPhone, detailAddress);
    SET PKID = LAST_INSERT_ID();
END //

CREATE FUNCTION uspUpdateCompanyInfor(PKID INT, city VARCHAR(50), companyName VARCHAR(50), linkPhone VARCHAR(50),
    detailAddress VARCHAR(200)) RETURNS INT
BEGIN
    UPDATE CompanyInfor c SET c.City = city, c.CompanyName = companyName, c.LinkPhone = linkPhone,
           c.DetailAddress = detailAddress
     WHERE c.PKID = PKID;
    RETURN NOT EXISTS (SELECT 1 FROM CompanyInfor c WHERE c.PKID = PKID);
END //

CREATE FUNCTION uspDeleteCompanyInfor(PKID INT) RETURNS INT
BEGIN
    DELETE FROM CompanyInfor WHERE CompanyInfor.PKID = PKID;
    RETURN ROW_COUNT() = 0;
END //

CREATE PROCEDURE uspGetTransferCitys()
SELECT DISTINCT City FROM CompanyInfor ORDER BY City //

-- 司机应收款回递
CREATE PROCEDURE uspGetDriverReturns(goodsRevertCode VARCHAR(50), driverName VARCHAR(50),
    beginReceiveGoodsDate DATETIME, endReceiveGoodsDate DATETIME, pageIndex INT, pageSize INT, OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM DriverReturn d
     WHERE fnMatch(d.GoodsRevertCode, goodsRevertCode) AND fnMatch(d.DriverName, driverName)
       AND fnInRange(d.ReceiveGoodsDate, beginReceiveGoodsDate, endReceiveGoodsDate)
     ORDER BY d.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

CREATE PROCEDURE uspGetDriverReturn(PKID INT)
SELECT * FROM DriverReturn d WHERE d.PKID = PKID //

CREATE PROCEDURE uspCreateDriverReturn(goodsRevertCode VARCHAR(50), driverName VARCHAR(50),
    checkGoodsRecord VARCHAR(50), receiveGoodsPerson VARCHAR(50), receiveGoodsDate DATETIME, OUT PKID INT)
BEGIN
    INSERT INTO DriverReturn (GoodsRevertCode, DriverName, CheckGoodsRecord, ReceiveGoodsPerson, ReceiveGoodsDate)
    VALUES (goodsRevertCode, driverName, checkGoodsRecord, receiveGoodsPerson, receiveGoodsDate);
    SET PKID = LAST_INSERT_ID();
END //

CREATE FUNCTION uspUpdateDriverReturn(PKID INT, goodsRevertCode VARCHAR(50), driverName VARCHAR(50),
    checkGoodsRecord VARCHAR(50), receiveGoodsPerson VARCHAR(50), receiveGoodsDate DATETIME) RETURNS INT
BEGIN
    UPDATE DriverReturn d SET d.GoodsRevertCode = goodsRevertCode, d.DriverName = driverName,
           d.CheckGoodsRecord = checkGoodsRecord, d.ReceiveGoodsPerson = receiveGoodsPerson,
           d.ReceiveGoodsDate = receiveGoodsDate
     WHERE d.PKID = PKID;
    RETURN NOT EXISTS (SELECT 1 FROM DriverReturn d WHERE d.PKID = PKID);
END //

CREATE FUNCTION uspDeleteDriverReturn(PKID INT) RETURNS INT
BEGIN
    DELETE FROM DriverReturn WHERE DriverReturn.PKID = PKID;
    RETURN ROW_COUNT() = 0;
END //

CREATE FUNCTION uspExistDriverReturn(goodsRevertCode VARCHAR(50)) RETURNS INT
RETURN EXISTS (SELECT 1 FROM DriverReturn d WHERE d.GoodsRevertCode = goodsRevertCode) //

-- 回执单号是否在司机回执单中
CREATE FUNCTION uspExistDriverBillCode(goodsRevertBillCode VARCHAR(50)) RETURNS INT
RETURN EXISTS (SELECT 1 FROM GoodsRevertBill r WHERE r.GoodsRevertBillCode = goodsRevertBillCode) //

CREATE PROCEDURE uspGetDriverName(goodsRevertBillCode VARCHAR(50))
SELECT r.DriverName FROM GoodsRevertBill r WHERE r.GoodsRevertBillCode = goodsRevertBillCode //

-- 新到达货物
CREATE PROCEDURE uspGetNewArrives(goodsBillCode VARCHAR(50), sendGoodsCustomer VARCHAR(50),
    receiveGoodsCustomer VARCHAR(50), sendGoodsAddr VARCHAR(50), receiveGoodsAddr VARCHAR(50),
    beginSendGoodsDate DATETIME, endSendGoodsDate DATETIME, state VARCHAR(50), pageIndex INT, pageSize INT,
    OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM GoodsBill g
     WHERE fnMatch(g.GoodsBillCode, goodsBillCode) AND fnMatch(g.SendGoodsCustomer, sendGoodsCustomer)
       AND fnMatch(g.ReceiveGoodsCustomer, receiveGoodsCustomer) AND fnMatch(g.SendGoodsAddr, sendGoodsAddr)
       AND fnMatch(g.ReceiveGoodsAddr, receiveGoodsAddr) AND fnMatch(g.State, state)
       AND fnInRange(g.SendGoodsDate, beginSendGoodsDate, endSendGoodsDate)
     ORDER BY g.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

CREATE PROCEDURE uspCreateArriveGood(goodsBillPKID INT, OUT PKID INT)
BEGIN
    INSERT INTO ArriveGood (GoodsBillPKID, ArriveDate) VALUES (goodsBillPKID, NOW());
    SET PKID = LAST_INSERT_ID();
END //

CREATE PROCEDURE uspGetArriveCitys()
SELECT DISTINCT ReceiveGoodsAddr FROM GoodsBill ORDER BY ReceiveGoodsAddr //

-- 已发货中转考核
CREATE PROCEDURE uspGetTransferInfors(goodsBillCode VARCHAR(50), transferStation VARCHAR(50),
    beginCheckTime DATETIME, endCheckTime DATETIME, pageIndex INT, pageSize INT, OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM TransferInfor t
     WHERE fnMatch(t.GoodsBillCode, goodsBillCode) AND fnMatch(t.TransferStation, transferStation)
       AND fnInRange(t.CheckTime, beginCheckTime, endCheckTime)
     ORDER BY t.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

CREATE PROCEDURE uspGetTransferInfor(PKID INT)
SELECT * FROM TransferInfor t WHERE t.PKID = PKID //

CREATE PROCEDURE uspCreateTransferInfor(goodsBillCode VARCHAR(50), transferStation VARCHAR(50),
    transferCheck VARCHAR(50), checkTime DATETIME, description VARCHAR(50), transferCompany VARCHAR(50),
    transferAddr VARCHAR(50), transferStationTel VARCHAR(50), transferFee VARCHAR(50), afterTransferBill VARCHAR(50),
    OUT PKID INT)
BEGIN
    INSERT INTO TransferInfor (GoodsBillCode, TransferStation, TransferCheck, CheckTime, Description, TransferCompany,
                               TransferAddr, TransferStationTel, TransferFee, AfterTransferBill)
    VALUES (goodsBillCode, transferStation, transferCheck, checkTime, description, transferCompany,
            transferAddr, transferStationTel, transferFee, afterTransferBill);
    SET PKID = LAST_INSERT_ID();
END //

CREATE FUNCTION uspUpdateTransferInfor(PKID INT, goodsBillCode VARCHAR(50), transferStation VARCHAR(50),
    transferCheck VARCHAR(50), checkTime DATETIME, description VARCHAR(50), transferCompany VARCHAR(50),
    transferAddr VARCHAR(50), transferStationTel VARCHAR(50), transferFee VARCHAR(50), afterTransferBill VARCHAR(50))
    RETURNS INT
BEGIN
    UPDATE TransferInfor t SET t.GoodsBillCode = goodsBillCode, t.TransferStation = transferStation,
           t.TransferCheck = transferCheck, t.CheckTime = checkTime, t.Description = description,
           t.TransferCompany = transferCompany, t.TransferAddr = transferAddr,
           t.TransferStationTel = transferStationTel, t.TransferFee = transferFee,
           t.AfterTransferBill = afterTransferBill
     WHERE t.PKID = PKID;
    RETURN NOT EXISTS (SELECT 1 FROM TransferInfor t WHERE t.PKID = PKID);
END //

CREATE FUNCTION uspDeleteTransferInfor(PKID INT) RETURNS INT
BEGIN
    DELETE FROM TransferInfor WHERE TransferInfor.PKID = PKID;
    RETURN ROW_COUNT() = 0;
END //

CREATE PROCEDURE uspGetTransferCompanys()
SELECT * FROM CompanyInfor ORDER BY PKID //

-- 一行:货运单的异地中转站,没有时为 NULL
CREATE PROCEDURE uspGetTransferStation(goodsBillCode VARCHAR(50))
SELECT (SELECT g.TransferStation FROM GoodsBill g WHERE g.GoodsBillCode = goodsBillCode LIMIT 1) AS TransferStation //

-- 货运单号是否已有中转考核
CREATE FUNCTION uspExistTransferBillCode(goodsBillCode VARCHAR(50)) RETURNS INT
RETURN EXISTS (SELECT 1 FROM TransferInfor t WHERE t.GoodsBillCode = goodsBillCode) //

-- 城市(发货地)发出的、经异地中转且发货 7 日内没有到达的货运单
CREATE PROCEDURE uspGetTransferCarryBills(city VARCHAR(50), pageIndex INT, pageSize INT, OUT recordCount INT)
BEGIN
    DECLARE skipRows INT DEFAULT (pageIndex - 1) * pageSize;
    SELECT SQL_CALC_FOUND_ROWS * FROM GoodsBill g
     WHERE g.SendGoodsAddr = city AND IFNULL(g.TransferStation, '') <> ''
       AND g.SendGoodsDate < NOW() - INTERVAL 7 DAY
       AND NOT EXISTS (SELECT 1 FROM ArriveGood a
                        WHERE a.GoodsBillPKID = g.PKID AND a.ArriveDate <= g.SendGoodsDate + INTERVAL 7 DAY)
     ORDER BY g.PKID LIMIT skipRows, pageSize;
    SET recordCount = FOUND_ROWS();
END //

DELIMITER ;
