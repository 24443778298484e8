/*
 * Lists the supported database kinds; None is first, so it is the enum's default value 0.
 */
namespace Garvanex.Shell.Views.DetailViews.Server
{
    public enum DatabaseType
    {
        None,
        SqlServer,
        PostgreSql,
        MySql,
        Sqlite
    }
}
