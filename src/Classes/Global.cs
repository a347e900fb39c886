/*
 * Holds the MySQL connection string that each controller sets before connecting.
 */
using Org.BouncyCastle.Utilities;

namespace ECommerce.Classes
{
    public class Global
    {
        public static string connectionstring = string.Empty;
    }
}
