/*
 * Gives LINQ to SQL access, through a SQLite connection from the Northwind connection string, to a
 * table of employee IDs and first names.
 */
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Mono.Data.Sqlite;

namespace Sample145862
{
    /// <summary>
    /// The Northwind database, in SQLite in place of SQL Server.
    /// </summary>
    public class NorthwindDataContext : DataContext
    {
        /// <summary>
        /// If the config has no Northwind connection string, the lookup returns null, so
        /// construction throws.
        /// </summary>
        public NorthwindDataContext()
            : base(new SqliteConnection(ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString))
        {
        }

        public Table<EmployeeView> EmployeeViews => GetTable<EmployeeView>();
    }

    [Table]
    public class EmployeeView
    {
        [Column]
        public int EmployeeID { get; set; }

        [Column]
        public string FirstName { get; set; }
    }
}
