/*
 * Runs SQL text against SQL Server through one lazily created SqlConnection per instance, using
 * the connection string read in the constructor. Every query method passes its SQL through
 * dbclass.fireselectcode, calls Open, and closes the connection when done, except the reader
 * methods, which leave it open for the returned reader. Dispose drops the connection so a later
 * Open builds a new one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace QCHAT_Code
{
    public class QCDB
    {
        /// <summary>
        /// Created on the first Open and reused by every later query on this instance until Dispose
        /// sets it to null.
        /// </summary>
        protected SqlConnection Connection;
        protected string ConnectionString;

        public QCDB()
        {
            ConnectionString =Myconfig.readconn();
        }

        /// <summary>
        /// Closes and disposes the connection when collected; both steps swallow exceptions so the
        /// finalizer never throws.
        /// </summary>
        ~QCDB()
        {
            try
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
            catch { }
            try
            {
                Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Opens only when State is Closed; an open connection is reused as is.
        /// </summary>
        protected void Open()
        {
            if (Connection == null)
            {
                Connection = new SqlConnection(ConnectionString);
            }
            if (Connection.State.Equals(ConnectionState.Closed))
            {
                Connection.Open();
            }
        }

        public void Close()
        {
            if (Connection != null)
            {
                Connection.Close();
            }
        }

        public void Dispose()
        {
            if (Connection != null)
            {
                Connection.Dispose();
                Connection = null;
            }
        }

        // Count Records
        public int GetCount(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            try
            {
                SqlCommand cmd = new SqlCommand(SqlString, Connection);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            finally
            {
                Close();
            }
        }

        // ExecuteScalar
        public string GetExecuteScalar(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            try
            {
                SqlCommand cmd = new SqlCommand(SqlString, Connection);
                return Convert.ToString(cmd.ExecuteScalar());
            }
            finally
            {
                Close();
            }
        }

        // Get DataReader
        public SqlDataReader GetDataReader(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            SqlCommand cmd = new SqlCommand(SqlString, Connection);
            try
            {
                // CloseConnection makes closing the returned reader also close the connection, so
                // the caller must close the reader.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                Close();
                throw;
            }
        }

        // Get SA-DataReader
        public SqlDataReader GetSaDataReader(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            SqlCommand cmd = new SqlCommand(SqlString, Connection);
            try
            {
                // SequentialAccess requires reading columns in order, and the connection stays
                // open after the reader closes until Close or Dispose.
                return cmd.ExecuteReader(CommandBehavior.SequentialAccess);
            }
            catch
            {
                Close();
                throw;
            }
        }
        // Get DataAdapter
        public SqlDataAdapter GetDataAdapter(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            SqlDataAdapter da = new SqlDataAdapter(SqlString, Connection);
            // Fill opens a closed connection itself and closes it again, so the adapter still
            // works after this Close.
            Close();
            return da;
        }

        // Get DataSet
        public DataSet GetDataSet(string SqlString)
        {
            SqlString = dbclass.fireselectcode(SqlString);
            Open();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(SqlString, Connection);
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            finally
            {
                Close();
            }
        }
    }
}
