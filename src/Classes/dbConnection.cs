/*
 * Keeps one MySQL connection for each asynchronous flow and opens or closes it from the connection
 * string held in Global. Open_db_Connection copies Global.connectionstring into Sqldb, builds and
 * opens a connection, and stores it in an AsyncLocal slot, so each request works with the
 * connection its own flow opened. close_db_Connection closes whatever that slot holds.
 */
using MySql.Data.MySqlClient;
using Swashbuckle.AspNetCore.Swagger;

namespace ECommerce.Classes
{
    public class dbConnection
    {
        private static string application_path;
        /// <summary>
        /// AsyncLocal carries the value only through the same logical call chain. A connection set
        /// while handling one request is therefore not seen by another request running at the same
        /// time.
        /// </summary>
        private static AsyncLocal<MySqlConnection> conn = new AsyncLocal<MySqlConnection>();
        public static MySqlConnection Conn
        {
            get { return conn.Value; }
            set { conn.Value = value; }
        }
        private static string sqldb;
        public static string Sqldb
        {
            get { return sqldb; }
            set { sqldb = value; }
        }
        private static string Decrypted_pass;
        public static string decrypted_pass
        {
            get { return Decrypted_pass; }
            set { Decrypted_pass = value; }
        }
        public static bool Open_db_Connection()
        {
            try
            {
                Sqldb = Global.connectionstring;
                Conn = new MySqlConnection(Sqldb);
                Conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure returns false. If Open throws, Conn still refers to the new,
                // unopened connection.
                return false;
            }
        }
        public static void close_db_Connection()
        {
            try
            {
                Conn.Close();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
