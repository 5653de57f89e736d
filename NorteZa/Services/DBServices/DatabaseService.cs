using NorteZa.Services.DBServices.DataBaseTables;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace NorteZa.Services.DBServices
{
    /// <summary>
    /// The app's one SQLite database (sqlite-net). The file is
    /// &lt;LocalApplicationData&gt;/NorteZa/NorteZa.db3 unless the environment variable
    /// NORTEZA_DB_PATH names another; the variable is read whenever a connection is opened, so a
    /// test can point each run at its own file.
    /// </summary>
    public class DatabaseService : IDatabaseService
    {
        public const string PathVariable = "NORTEZA_DB_PATH";
        public const string FileName = "NorteZa.db3";

        /// <summary>
        /// The tables of DataBaseTables.
        /// </summary>
        static readonly Type[] Tables =
        {
            typeof(AddressTable), typeof(CartItemsTable), typeof(MyPaymentsTable), typeof(ProductCategories), typeof(SearchTable)
        };

        readonly object sync = new object();
        SQLiteAsyncConnection connection;

        public static string DatabasePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(PathVariable);
                if (!string.IsNullOrWhiteSpace(path))
                {
                    return Path.GetFullPath(path);
                }
                var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
                }
                return Path.Combine(root, "NorteZa", FileName);
            }
        }

        public bool CheckDatabaseExistence()
        {
            return File.Exists(DatabasePath);
        }

        /// <summary>
        /// Opens the database on first use (creating the file, its folder and the tables before any
        /// query can run) and hands out the same connection until it is disposed or NORTEZA_DB_PATH
        /// names another file.
        /// </summary>
        public SQLiteAsyncConnection GetDatabaseConnection()
        {
            lock (sync)
            {
                var path = DatabasePath;
                if (connection != null && connection.DatabasePath != path)
                {
                    Close();
                }
                if (connection == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    connection = new SQLiteAsyncConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);
                    var opened = connection.GetConnection();
                    using (opened.Lock())
                    {
                        opened.CreateTables(CreateFlags.None, Tables);
                    }
                }
                return connection;
            }
        }

        public void DisposeDatabaseConnection()
        {
            lock (sync)
            {
                Close();
            }
        }

        /// <summary>
        /// Creates every table of DataBaseTables that is missing (and adds missing columns); safe
        /// to run again.
        /// </summary>
        public Task CreateTables()
        {
            return GetDatabaseConnection().CreateTablesAsync(CreateFlags.None, Tables);
        }

        void Close()
        {
            if (connection != null)
            {
                connection.CloseAsync().GetAwaiter().GetResult();
                connection = null;
            }
        }
    }
}
