/*
 * Writes to and empties the error log tables through a caller-supplied Npgsql connection, which
 * neither method opens, closes or disposes, so it must already be open. Create inserts one row per
 * call, with a fresh Guid as its key and every value bound as a named parameter, while ClearAll
 * removes rows with no filter.
 */
using Npgsql;

namespace Sellerix.ErrorDashboard.DAL.Repository.Npgsql.Services;

public static class ErrorLogService
{
    /// <summary>
    /// The table name here is unquoted and unqualified, so PostgreSQL folds it to lower case and
    /// resolves it through the search path; the command is disposed on return.
    /// </summary>
    public static void ClearAll(NpgsqlConnection connection)
    {
        using var command = new NpgsqlCommand("DELETE FROM ErrorLog;", connection);

        command.ExecuteNonQuery();
    }
    public static void Create(NpgsqlConnection connection, string message, short erCode, short opCode, DateTime time, string appName, string instanceId)
    {
        // Quoted identifiers keep their mixed case, so the column names must match exactly; values
        // are sent as parameters rather than spliced into the SQL text.
        using var command = new NpgsqlCommand("INSERT INTO dbo.\"ErrorLogs\" " +
                                              "(\"Id\",\"OperationCode\",\"ErrorCode\",\"Message\",\"Time\",\"Status\",\"AppName\",\"InstanceId\") " +
                                              "VALUES(:id,:operationCode,:errorCode,:message,:time,:status, :appname, :instanceid)", connection);

        var idParameter = command.CreateParameter();
        idParameter.Direction = System.Data.ParameterDirection.Input;
        idParameter.DbType = System.Data.DbType.Guid;
        idParameter.ParameterName = ":id";
        // A new Guid is made on each call, so repeated calls with identical arguments still insert
        // distinct rows.
        idParameter.Value = Guid.NewGuid();

        command.Parameters.Add(idParameter);

        var messageParameter = command.CreateParameter();
        messageParameter.Direction = System.Data.ParameterDirection.Input;
        messageParameter.DbType = System.Data.DbType.String;
        messageParameter.ParameterName = ":message";
        messageParameter.Value = message;

        command.Parameters.Add(messageParameter);

        // Parameters are matched to placeholders by name, so the order of these Add calls need not
        // follow the column list.
        var errorCodeParameter = command.CreateParameter();
        errorCodeParameter.Direction = System.Data.ParameterDirection.Input;
        errorCodeParameter.DbType = System.Data.DbType.Int16;
        errorCodeParameter.ParameterName = ":errorCode";
        errorCodeParameter.Value = erCode;

        command.Parameters.Add(errorCodeParameter);

        var operationCodeParameter = command.CreateParameter();
        operationCodeParameter.Direction = System.Data.ParameterDirection.Input;
        operationCodeParameter.DbType = System.Data.DbType.Int16;
        operationCodeParameter.ParameterName = ":operationCode";
        operationCodeParameter.Value = opCode;

        command.Parameters.Add(operationCodeParameter);

        var timeParameter = command.CreateParameter();
        timeParameter.Direction = System.Data.ParameterDirection.Input;
        timeParameter.DbType = System.Data.DbType.DateTime;
        timeParameter.ParameterName = ":time";
        timeParameter.Value = time;

        command.Parameters.Add(timeParameter);

        var statusParameter = command.CreateParameter();
        statusParameter.Direction = System.Data.ParameterDirection.Input;
        statusParameter.DbType = System.Data.DbType.Int16;
        statusParameter.ParameterName = ":status";
        // Status is not taken from the caller; every inserted row gets 1.
        statusParameter.Value = 1;

        command.Parameters.Add(statusParameter);

        var appNameParameter = command.CreateParameter();
        appNameParameter.Direction = System.Data.ParameterDirection.Input;
        appNameParameter.DbType = System.Data.DbType.String;
        appNameParameter.ParameterName = ":appname";
        appNameParameter.Value = appName;

        command.Parameters.Add(appNameParameter);

        var instanceIdParameter = command.CreateParameter();
        instanceIdParameter.Direction = System.Data.ParameterDirection.Input;
        instanceIdParameter.DbType = System.Data.DbType.String;
        instanceIdParameter.ParameterName = ":instanceid";
        instanceIdParameter.Value = instanceId;

        command.Parameters.Add(instanceIdParameter);

        // Errors such as constraint violations or a closed connection surface as exceptions from
        // this call, and nothing is retried.
        command.ExecuteNonQuery();
    }
}
