CREATE TABLE [dbo].[Equipments] (
    Code NVARCHAR(50) NOT NULL PRIMARY KEY,
    User_Code NVARCHAR(50),
    TDate BIGINT,
    Eq_Code INT,
    Project_Code INT,
    Owner_Code INT,
    Eq_Types INT,
    Eq_Count INT
);
CREATE TABLE [dbo].[Human_Resource] (
    Code NVARCHAR(50) NOT NULL PRIMARY KEY,
    User_Code NVARCHAR(50),
    TDate BIGINT,
    Line3 INT,
    Line2 INT,
    Rasmi INT,
    Gharardaadi INT,
    Vazife INT,
    Saati INT,
    Edu_PhD INT,
    Edu_Master INT,
    Edu_Bachelor INT,
    Edu_Diploma INT,
    Edu_Cycle INT,
    Data1 INT
);
