/*
 * Data access on MySQL. SqlHelper opens a fresh connection from the "conn" connection string for
 * each call, fills DataTables from SQL text and runs commands. Save builds an INSERT or UPDATE by
 * reflection from an entity's non-null public properties, and names the table after the class name
 * minus its first three characters. The BL classes fix a table name and pass caller-built WHERE
 * text through. The Md_ classes are the entities; their value types are nullable so that unset
 * fields are skipped.
 */
using System;
using System.Configuration;
using System.Data;
using System.Reflection;
using MySqlConnector;

namespace mttShopBL
{
    /// <summary>
    /// 数据库访问，连接串为web.config中的conn
    /// </summary>
    public static class SqlHelper
    {
        static MySqlConnection Open()
        {
            // Every call opens its own connection, and the caller's using block closes it.
            MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["conn"].ConnectionString);
            con.Open();
            return con;
        }

        public static DataTable getDtb(string strSql)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection con = Open())
            {
                // Fill runs the query. The connection is disposed before the table is returned.
                new MySqlDataAdapter(strSql, con).Fill(dt);
            }
            return dt;
        }

        public static void Execute(string strSql)
        {
            Execute(new MySqlCommand(strSql));
        }

        static void Execute(MySqlCommand cmd)
        {
            using (MySqlConnection con = Open())
            {
                // The connection is attached only here, so Save can build the whole command,
                // parameters included, before a connection is opened.
                cmd.Connection = con;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 新增或修改一条记录，只写有值的字段；表名为实体类名去掉Md_
        /// </summary>
        public static void Save(object model, string strWhere)
        {
            MySqlCommand cmd = new MySqlCommand();
            string strFields = "";
            string strValues = "";
            // GetProperties returns inherited public properties too, so Md_Integral writes the
            // four columns declared on Md_Prepaid.
            foreach (PropertyInfo p in model.GetType().GetProperties())
            {
                object value = p.GetValue(model, null);
                // A null property is left out. On insert the column takes its table default, and
                // on update it keeps its stored value. A Md_UserInfo with only UserName set gives
                // "UPDATE UserInfo SET UserName=@UserName" plus the WHERE.
                if (value == null)
                {
                    continue;
                }
                strFields += "," + p.Name;
                strValues += ",@" + p.Name;
                cmd.Parameters.AddWithValue("@" + p.Name, value);
            }
            // Drops the first three characters: Md_System_Log becomes System_Log and Md_Integral
            // becomes Integral.
            string strTable = model.GetType().Name.Substring(3);
            if (strWhere == null)
            {
                // Substring(1) removes the leading comma. At least one property must be non-null,
                // or Substring(1) on the empty list throws.
                cmd.CommandText = "INSERT INTO " + strTable + " (" + strFields.Substring(1) + ") VALUES (" + strValues.Substring(1) + ")";
            }
            else
            {
                string strSet = "";
                foreach (MySqlParameter p in cmd.Parameters)
                {
                    // Each parameter name without its @ becomes the column, so "@Mail" gives
                    // "Mail=@Mail".
                    strSet += "," + p.ParameterName.Substring(1) + "=" + p.ParameterName;
                }
                // strWhere is appended directly and must start with a space. An empty string,
                // unlike null, still takes this branch and produces an UPDATE with no WHERE.
                cmd.CommandText = "UPDATE " + strTable + " SET " + strSet.Substring(1) + strWhere;
            }
            Execute(cmd);
        }
    }

    public class BLBaseTable
    {
        /// <summary>
        /// 查询基础数据，strTn为查询名
        /// </summary>
        public static DataTable getDtb(string strTn, string strWhere, string strField)
        {
            // strTn is not used. strWhere must start with a space, or be empty to select every
            // row.
            return SqlHelper.getDtb("SELECT " + strField + " FROM BaseTable" + strWhere);
        }
    }

    public class BLUserInfo
    {
        public static DataTable getDtb(string strTn, string strWhere, string strField)
        {
            return SqlHelper.getDtb("SELECT " + strField + " FROM UserInfo" + strWhere);
        }

        public static void Insert(Md_UserInfo model)
        {
            // Passing null as the WHERE makes Save insert.
            SqlHelper.Save(model, null);
        }

        public static void Update(Md_UserInfo model, string strWhere)
        {
            SqlHelper.Save(model, strWhere);
        }

        public static void Delete(string strWhere)
        {
            SqlHelper.Execute("DELETE FROM UserInfo" + strWhere);
        }
    }

    public class BLSystem_Log
    {
        public static void Insert(Md_System_Log model)
        {
            SqlHelper.Save(model, null);
        }
    }

    public class BLPrepaid
    {
        public static void Insert(Md_Prepaid model)
        {
            SqlHelper.Save(model, null);
        }
    }

    public class BLIntegral
    {
        public static void Insert(Md_Integral model)
        {
            SqlHelper.Save(model, null);
        }
    }

    /// <summary>
    /// Bools and doubles are nullable so that Save leaves unset ones out of its statement.
    /// </summary>
    public class Md_UserInfo
    {
        public string Ucode { get; set; }
        public string Upwd { get; set; }
        public string Upwd2 { get; set; }
        public string Mail { get; set; }
        public string HeadFlag { get; set; }
        public string UserName { get; set; }
        public string Birthday { get; set; }
        public string Sex { get; set; }
        public string Mobile { get; set; }
        public bool? IsDet { get; set; }
        public bool? IsJifo { get; set; }
        public double? Money { get; set; }
        public double? Points { get; set; }
    }

    public class Md_System_Log
    {
        public string LogFileName { get; set; }
        public string LogContent { get; set; }
        public int? Logtype { get; set; }
        public int? UserId { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// 储值记录
    /// </summary>
    public class Md_Prepaid
    {
        public int? UserId { get; set; }
        public string UserName { get; set; }
        public double? Money { get; set; }
        public string beizhu { get; set; }
    }

    /// <summary>
    /// 积分记录，字段同储值记录
    /// </summary>
    public class Md_Integral : Md_Prepaid
    {
    }
}
