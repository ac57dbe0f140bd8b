-- MariaDB stand-in for the shop's SQL Server database: the tables the admin pages use,
-- SQL Server's charIndex(a, b), and the seed rows (groups, the admin account and its rights).

CREATE TABLE UserInfo (
    Uid INT AUTO_INCREMENT PRIMARY KEY,
    Ucode VARCHAR(100),
    Upwd VARCHAR(50),
    Upwd2 VARCHAR(50),
    Mail VARCHAR(100),
    HeadFlag VARCHAR(20),
    UserName VARCHAR(50),
    Birthday VARCHAR(20),
    Sex VARCHAR(4),
    Mobile VARCHAR(20),
    IsDet TINYINT(1) NOT NULL DEFAULT 0,
    IsJifo TINYINT(1) NOT NULL DEFAULT 0,
    Money DECIMAL(18,2) NOT NULL DEFAULT 0,
    Points DECIMAL(18,2) NOT NULL DEFAULT 0
);

-- BaseType '02': user groups; a staff group has an 'A' in BaseNo
CREATE TABLE BaseTable (
    Uid INT AUTO_INCREMENT PRIMARY KEY,
    BaseType VARCHAR(10),
    BaseNo VARCHAR(20),
    BaseName VARCHAR(50),
    Sort INT
);

-- top-up records; Integral (points records) has the same columns
CREATE TABLE Prepaid (
    Uid INT AUTO_INCREMENT PRIMARY KEY,
    UserId INT,
    UserName VARCHAR(50),
    Money DECIMAL(18,2),
    beizhu VARCHAR(100),
    Ptime DATETIME DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Integral LIKE Prepaid;

CREATE TABLE System_Log (
    Uid INT AUTO_INCREMENT PRIMARY KEY,
    LogFileName VARCHAR(100),
    LogContent VARCHAR(500),
    Logtype INT,
    UserId INT,
    UserName VARCHAR(50),
    LogTime DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- RightUrl: the page key a user may open, as the pages pass it to conn.UserRight
CREATE TABLE UserRight (
    UserId INT,
    RightUrl VARCHAR(200)
);

CREATE FUNCTION charIndex(a VARCHAR(255), b VARCHAR(255)) RETURNS INT DETERMINISTIC RETURN LOCATE(a, b);

INSERT INTO BaseTable (BaseType, BaseNo, BaseName, Sort) VALUES
    ('02', 'A01', '管理员', 1),
    ('02', 'A02', '客服', 2),
    ('02', '01', '普通会员', 3),
    ('02', '02', 'VIP会员', 4);

INSERT INTO UserInfo (Ucode, Upwd, Upwd2, Mail, HeadFlag, UserName, Sex, Mobile) VALUES
    ('admin', UPPER(MD5('admin888')), '0001', 'admin@localhost', 'A01', '管理员', '男', '13800000000');

INSERT INTO UserRight (UserId, RightUrl) VALUES
    (1, 'user/userlist.aspx'),
    (1, 'user/userlist.aspx?isuser=0'),
    (1, 'user/userright.aspx'),
    (1, 'userinfo/adduser.aspx'),
    (1, 'userinfo/userlist.aspx?isuser=0');
