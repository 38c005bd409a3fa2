// Stand-in for Mono.Data.Sqlite: a SqliteConnection over Microsoft.Data.Sqlite (NuGet), reading
// Mono's "URI=file:PATH" connection string.
namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base(connectionString.StartsWith("URI=file:") ? "Data Source=" + connectionString.Substring(9) : connectionString)
        {
        }
    }
}
