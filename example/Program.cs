/*
 * Opens a connection, then clears all error logs or records one from the arguments.
 */
using Sellerix.ErrorDashboard.DAL.Repository.Npgsql;
using Sellerix.ErrorDashboard.DAL.Repository.Npgsql.Services;

// Usage: clear | message errorCode operationCode appName instanceId
using var connection = ErrorDashboardConnection.Create();
connection.Open();

// Other input needs five arguments, with both codes parsable as short.
if (args is ["clear"])
    ErrorLogService.ClearAll(connection);
else
    ErrorLogService.Create(connection, args[0], short.Parse(args[1]), short.Parse(args[2]), DateTime.UtcNow, args[3], args[4]);
