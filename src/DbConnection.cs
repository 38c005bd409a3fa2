/*
 * Keeps one SQLite connection for the whole app. It is opened lazily on the database file at the
 * path AssetPath returns for the database name, and reopened whenever it is found in any state
 * other than Open. CopyDbToLocal passes the same file name to AssetPath for copying.
 */
using Mono.Data.Sqlite;
using System.Data;
using UnityEngine;

public static class DbConnection
{
    private static string _dbName = "mscdb.bytes";
    private static SqliteConnection _initializeDbConnection = null;

    /// <summary>
    /// The connection is cached before Open is called. If Open throws, later calls reuse the same
    /// object and try Open again, instead of creating a new connection.
    /// </summary>
    public static SqliteConnection GetDbConnection()
    {
        if (_initializeDbConnection != null)
        {
            if (_initializeDbConnection.State != ConnectionState.Open)
            {
                _initializeDbConnection.Open();
            }
            return _initializeDbConnection;
        }

        string path = Assets.Scripts.AssetPath.GetAndroidFilePath(_dbName);
        var connectionString = "URI=file:" + path;

        var dbcon = new SqliteConnection(connectionString);
        _initializeDbConnection = dbcon;
        dbcon.Open();
        return dbcon;
    }

    public static void CopyDbToLocal()
    {
        Assets.Scripts.AssetPath.CopyAndroidFile(_dbName);
    }
}
