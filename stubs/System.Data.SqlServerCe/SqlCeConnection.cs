// Stand-in for SQL Server Compact's System.Data.SqlServerCe, which no package serves for this machine: only
// the type that clsComun.CadenaConexion returns.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection
    {
    }
}
