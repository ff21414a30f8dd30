namespace ZenviZo.Hierarchy {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Data.OracleClient;
    using System.Data.SqlClient;

    /// <summary>
    /// Holds one database connection and reads the records of a query into a DataTable.
    /// </summary>
    internal sealed class DatabaseReader {
        private DbConnection connection;

        /// <summary>
        /// Makes a new connection of the given DBMS type. It is not opened here.
        /// </summary>
        public DatabaseReader(string connectionString, DBMSType type) {
            switch (type) {
                case DBMSType.Odbc:
                    this.connection = new OdbcConnection(connectionString);
                    break;
                case DBMSType.OleDb:
                    // Mono's OleDbConnection throws from its constructor and again from its finalizer, which ends the process.
                    if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OleDb is not implemented.");
                    this.connection = new OleDbConnection(connectionString);
                    break;
                case DBMSType.MSSqlServer:
                    this.connection = new SqlConnection(connectionString);
                    break;
                case DBMSType.Oracle:
                    // Mono's Oracle connection pool throws from its finalizer, which ends the process.
                    if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OracleClient is not supported under Mono.");
                    this.connection = new OracleConnection(connectionString);
                    break;
            }
        }

        /// <summary>
        /// Uses the caller's connection as it is, open or closed.
        /// </summary>
        public DatabaseReader(ref DbConnection connection) {
            this.connection = connection;
        }

        /// <summary>
        /// Returns the connection.
        /// </summary>
        public DbConnection GetConnection() {
            return this.connection;
        }

        /// <summary>
        /// Opens the connection. Returns string.Empty on success, otherwise the error text.
        /// </summary>
        public string OpenConnection() {
            try {
                this.connection.Open();
            } catch (Exception e) {
                return e.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs the query on the open connection and returns its records. Errors are thrown to the caller.
        /// </summary>
        public DataTable ReadData(string query) {
            DataTable dt = new DataTable();
            using (DbCommand command = this.connection.CreateCommand()) {
                command.CommandText = query;
                using (DbDataReader reader = command.ExecuteReader()) {
                    dt.Load(reader);
                }
            }
            // Computed columns load read-only; the loaders write the roots' empty parent ids.
            foreach (DataColumn column in dt.Columns) {
                column.ReadOnly = false;
            }
            return dt;
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Close() {
            this.connection.Close();
        }
    }
}
