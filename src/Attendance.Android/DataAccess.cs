using System;
using System.Data;
using System.Data.SqlClient;

namespace Attendance
{
    //数据库访问类
    public class DataAccess
    {
        public static string _strCn = @"Data Source = 192.168.88.42; Initial Catalog = ATT; 
            Persist Security Info=True;Connection Timeout=300;
            User ID=sa;Password=<password>";

        /// <summary>
        /// 获取一个值，如果数据表中有一条或多条记录则返回true,否则返回false
        /// </summary>
        /// <param name="sql">SELECT 查询语句</param>
        /// <returns></returns>
        public bool Exist(string sql)
        {
            SqlConnection cn = new SqlConnection();
            SqlCommand cm = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter();

            cn.ConnectionString = _strCn;
            cm.CommandText = sql;
            cm.CommandType = CommandType.Text;
            cm.Connection = cn;
            da.SelectCommand = cm;

            try
            {
                cn.Open();
                object o = cm.ExecuteScalar();
                int result = 0;
                int.TryParse(o.ToString(), out result);
                if (result >= 1)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cn.State != ConnectionState.Closed)
                    cn.Close();
                cn.Dispose();
                cm.Dispose();
                da.Dispose();
            }
        }

        /// <summary>
        /// 执行一次SQL语句，若出错则返回出错信息
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns></returns>
        public string ExecSQL(string sql)
        {
            string result = "";
            SqlConnection cn = new SqlConnection();
            SqlCommand cm = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter();

            cn.ConnectionString = _strCn;
            cm.CommandText = sql;
            cm.CommandType = CommandType.Text;
            cm.Connection = cn;
            da.SelectCommand = cm;

            try
            {
                cn.Open();
                cm.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                result = "出错了:" + e.Message;
            }
            finally
            {
                if (cn.State != ConnectionState.Closed)
                    cn.Close();
                cn.Dispose();
                cm.Dispose();
                da.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 获取记录集的第一行的第一列的值,若错误则返回空字串
        /// </summary>
        /// <param name="sql">SELECT 查询语句</param>
        /// <returns></returns>
        public string GetAValue(string sql)
        {
            SqlConnection cn = new SqlConnection();
            SqlCommand cm = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter();

            cn.ConnectionString = _strCn;
            cm.CommandText = sql;
            cm.CommandType = CommandType.Text;
            cm.Connection = cn;
            da.SelectCommand = cm;

            try
            {
                cn.Open();
                string result = cm.ExecuteScalar().ToString();
                return result;
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                if (cn.State != ConnectionState.Closed)
                    cn.Close();
                cn.Dispose();
                cm.Dispose();
                da.Dispose();
            }
        }
    }
}
