-- The table that ErrorLogService.Create writes to. Safe to apply twice.
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE IF NOT EXISTS dbo."ErrorLogs" (
    "Id" uuid PRIMARY KEY,
    "OperationCode" smallint,
    "ErrorCode" smallint,
    "Message" text,
    "Time" timestamp with time zone,
    "Status" smallint,
    "AppName" text,
    "InstanceId" text
);

-- ErrorLogService.ClearAll deletes from the unquoted name ErrorLog, that is errorlog in the search path.
CREATE OR REPLACE VIEW errorlog AS SELECT * FROM dbo."ErrorLogs";
