/*
 * Integration tests run against the error-log table through ErrorDashboardConnection and
 * ErrorLogService. They check that a connection starts closed and opens, that each Create call
 * adds its own row with status 1, and that ClearAll leaves the table empty. Each test opens its
 * own connection, and the Create test filters by a fresh instance id so rows from other tests or
 * runs are not counted.
 */
using System.Data;
using Npgsql;
using Sellerix.ErrorDashboard.DAL.Repository.Npgsql.Services;
using Xunit;

namespace Sellerix.ErrorDashboard.DAL.Repository.Npgsql.Tests;

// One class, so that its tests never run at once against the same table.
public class ErrorLogServiceTests
{
    [Fact]
    public void ConnectionIsCreatedClosedAndOpens()
    {
        using var connection = ErrorDashboardConnection.Create();
        Assert.Equal(ConnectionState.Closed, connection.State);

        connection.Open();

        Assert.Equal(ConnectionState.Open, connection.State);
    }

    [Fact]
    public void CreateStoresOneRowPerCall()
    {
        using var connection = ErrorDashboardConnection.Create();
        connection.Open();
        var time = new DateTime(2026, 12, 13, 10, 30, 15, DateTimeKind.Utc);
        var instanceId = Guid.NewGuid().ToString();

        ErrorLogService.Create(connection, "disk full", 5, 2, time, "shop", instanceId);
        ErrorLogService.Create(connection, "disk full", 5, 2, time, "shop", instanceId);

        using var command = new NpgsqlCommand("SELECT \"Id\",\"ErrorCode\",\"OperationCode\",\"Status\",\"Message\",\"Time\",\"AppName\" " +
                                              "FROM dbo.\"ErrorLogs\" WHERE \"InstanceId\" = @instanceId", connection);
        command.Parameters.AddWithValue("instanceId", instanceId);
        using var reader = command.ExecuteReader();
        // Collecting the ids in a set shows that the two identical calls produced two distinct
        // rows rather than one.
        var ids = new HashSet<Guid>();
        while (reader.Read())
        {
            ids.Add(reader.GetGuid(0));
            Assert.Equal(5, reader.GetInt16(1));
            Assert.Equal(2, reader.GetInt16(2));
            // Status is not passed to Create, yet each new row is expected to hold 1.
            Assert.Equal(1, reader.GetInt16(3));
            Assert.Equal("disk full", reader.GetString(4));
            Assert.Equal(time, reader.GetDateTime(5));
            Assert.Equal("shop", reader.GetString(6));
        }
        Assert.Equal(2, ids.Count);
    }

    [Fact]
    public void ClearAllEmptiesTheTable()
    {
        using var connection = ErrorDashboardConnection.Create();
        connection.Open();
        // A row is inserted first so the clear has something to remove.
        ErrorLogService.Create(connection, "disk full", 5, 2, DateTime.UtcNow, "shop", "node-1");

        ErrorLogService.ClearAll(connection);

        using var command = new NpgsqlCommand("SELECT count(*) FROM dbo.\"ErrorLogs\"", connection);
        // count(*) returns a bigint, which comes back as a long, hence 0L.
        Assert.Equal(0L, command.ExecuteScalar());
    }
}
