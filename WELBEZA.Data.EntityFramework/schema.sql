-- The tables of CEBDBContext, for PostgreSQL (SQL Server's replacement here)
CREATE SCHEMA dbo;

CREATE TABLE dbo."UserDevices" (
    "SessionId" text PRIMARY KEY,
    "DeviceName" text,
    "CreatedDate" timestamp NOT NULL,
    "UpdatedDate" timestamp NOT NULL
);

CREATE TABLE dbo."DWINFO" (
    "Id" uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    "ItemType" int4 NOT NULL,
    "QuestionNumber" int4 NOT NULL,
    "Answer" text,
    "IsRight" bool NOT NULL,
    "Duration" interval NOT NULL,
    "CreatedDate" timestamp NOT NULL,
    "UpdatedDate" timestamp NOT NULL,
    "User_SessionId" text REFERENCES dbo."UserDevices" ("SessionId")
);

CREATE TABLE dbo."FollowingInstruction" (LIKE dbo."DWINFO" INCLUDING ALL,
    FOREIGN KEY ("User_SessionId") REFERENCES dbo."UserDevices" ("SessionId"));
