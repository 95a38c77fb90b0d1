using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DataAccess
{
    /// <summary>
    /// The client of the application server, whose address is the ServerUrl setting. The server
    /// runs SQL with each ? bound in order to the args, and serves the JSON endpoints.
    /// </summary>
    public static class DataRequest
    {
        private const int QueryTimeout = 300000;

        public static DataTable Query(string sql)
        {
            return Query(sql, (object[])null, false);
        }

        public static DataTable Query(string sql, DataColumn column)
        {
            return Query(sql, column, false);
        }

        /// <summary>
        /// Appends the column after the query's own columns; every row takes its default value.
        /// </summary>
        public static DataTable Query(string sql, DataColumn column, bool upperCase)
        {
            DataTable dt = Query(sql, (object[])null, upperCase);
            dt.Columns.Add(column);
            return dt;
        }

        /// <summary>
        /// The rows that the SQL selects. With upperCase the column names are upper-cased, as the
        /// callers that look them up by key expect. A query the server can't run throws with the
        /// server's message.
        /// </summary>
        public static DataTable Query(string sql, object[] args, bool upperCase)
        {
            string json = JsonConvert.SerializeObject(new { sql = sql, args = args });
            Result<QueryData> result = Post<QueryData>("/query", json, QueryTimeout);
            if (result.Status != "success")
            {
                throw new Exception(result.Message);
            }
            DataTable dt = new DataTable();
            for (int i = 0; i < result.Data.Columns.Length; i++)
            {
                Type type = ColumnType(result.Data.Rows.Select(row => (JValue)row[i]).Where(value => value.Type != JTokenType.Null).ToList());
                string name = result.Data.Columns[i];
                dt.Columns.Add(upperCase ? name.ToUpperInvariant() : name, type);
            }
            foreach (JToken[] row in result.Data.Rows)
            {
                dt.Rows.Add(row.Select(value => value.Type == JTokenType.Null ? DBNull.Value : ((JValue)value).Value).ToArray());
            }
            return dt;
        }

        /// <summary>
        /// The first row as column name to value; with no row, every column maps to null.
        /// </summary>
        public static Dictionary<string, object> QueryDictionary(string sql, object[] args, bool upperCase)
        {
            DataTable dt = Query(sql, args, upperCase);
            return dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => dt.Rows.Count == 0 || dt.Rows[0].IsNull(c) ? null : dt.Rows[0][c]);
        }

        /// <summary>
        /// Posts the JSON to the server's url and reads its answer.
        /// </summary>
        public static Result<T> Post<T>(string url, string json, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["ServerUrl"] + url);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            byte[] body = Encoding.UTF8.GetBytes(json);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<Result<T>>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Numbers stay numbers, whole ones as int where they fit, as the lists' values are; a
        /// column with no number, or with text among them, is text.
        /// </summary>
        private static Type ColumnType(List<JValue> values)
        {
            if (values.Count == 0 || values.Any(value => value.Type != JTokenType.Integer && value.Type != JTokenType.Float))
            {
                return typeof(string);
            }
            if (values.Any(value => value.Type == JTokenType.Float))
            {
                return typeof(double);
            }
            return values.All(value => (long)value >= int.MinValue && (long)value <= int.MaxValue) ? typeof(int) : typeof(long);
        }

        private class QueryData
        {
            public string[] Columns { get; set; }

            public JToken[][] Rows { get; set; }
        }
    }
}
