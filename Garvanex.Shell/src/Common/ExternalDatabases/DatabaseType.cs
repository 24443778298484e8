/*
 * Database kinds with implicit values: None is 0 and BuiltIn is 5.
 */
namespace Garvanex.Shell.Views.Common.ExternalDatabases
{
    public enum DatabaseType
    {
        None,
        SqlServer,
        PostgreSql,
        MySql,
        Sqlite,
        BuiltIn,
    }
}
