/*
 * Builds and runs SQL Server stored-procedure calls. MakeInParam and MakeOutParam create typed
 * parameters. Either RunProc overload opens a connection from Myconfig.readconn, has CreateCommand
 * attach the parameters to a StoredProcedure command, and executes it. Output values are read
 * afterwards from the same SqlParameter objects the caller passed in, because the command writes
 * them back there.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace QCHAT_Code
{
    /// <summary>
    /// 存储过程调用，使用与QCDB相同的数据库连接字符串
    /// </summary>
    public class DataSql
    {
        public DataSql()
        {
        }

        /// <summary>
        /// 生成输入参数
        /// </summary>
        public SqlParameter MakeInParam(string ParamName, SqlDbType DbType, int Size, object Value)
        {
            SqlParameter param = new SqlParameter(ParamName, DbType, Size);
            param.Direction = ParameterDirection.Input;
            param.Value = Value;
            return param;
        }

        /// <summary>
        /// 生成输出参数
        /// </summary>
        public SqlParameter MakeOutParam(string ParamName, SqlDbType DbType, int Size)
        {
            SqlParameter param = new SqlParameter(ParamName, DbType, Size);
            param.Direction = ParameterDirection.Output;
            return param;
        }

        /// <summary>
        /// 执行存储过程，输出参数的值写回parms
        /// </summary>
        public void RunProc(string procName, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(Myconfig.readconn()))
            {
                conn.Open();
                // The using block disposes the connection as soon as the procedure returns, so
                // output parameters can be read only after this call.
                CreateCommand(conn, procName, parms).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行存储过程，返回DataReader；关闭DataReader时关闭连接
        /// </summary>
        public void RunProc(string procName, SqlParameter[] parms, out SqlDataReader dataReader)
        {
            SqlConnection conn = new SqlConnection(Myconfig.readconn());
            conn.Open();
            // The caller owns the connection through the reader: CommandBehavior.CloseConnection
            // closes it only when the reader is closed, so every reader from this overload must be
            // closed.
            dataReader = CreateCommand(conn, procName, parms).ExecuteReader(CommandBehavior.CloseConnection);
        }

        private SqlCommand CreateCommand(SqlConnection conn, string procName, SqlParameter[] parms)
        {
            SqlCommand cmd = new SqlCommand(procName, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            // Parameters are added in array order, and a null array throws here. A SqlParameter
            // can sit in only one command's collection at a time, so each call needs freshly made
            // parameters.
            foreach (SqlParameter param in parms)
            {
                cmd.Parameters.Add(param);
            }
            return cmd;
        }
    }
}
