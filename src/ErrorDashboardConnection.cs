/*
 * Builds a new, unopened Npgsql connection from the ErrorLogs connection string in configuration.
 */
using System.Configuration;
using Npgsql;

namespace Sellerix.ErrorDashboard.DAL.Repository.Npgsql;

public static class ErrorDashboardConnection
{
    public static NpgsqlConnection Create() =>
        new(ConfigurationManager.ConnectionStrings["ErrorLogs"].ConnectionString);
}
