/*
 * Serves subcategory rows over HTTP GET, reading one subcategory by id or inserting, updating or
 * deleting one. The pattern matches the product controller. The constructor sets
 * Global.connectionstring, opens the per-flow connection through dbConnection and registers it for
 * disposal with the response. Each action then runs a parameterized command on dbConnection.Conn
 * and catches every exception into a success-false result carrying the message.
 */
using ECommerce.Classes;
using ECommerce.Models;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;
using Swashbuckle.AspNetCore.Swagger;
using System.Configuration;
using System.Data.Common;

namespace ECommerce.Controllers
{
    [Route("api/")]
    [ApiController]
    public class SubCategoryController : ControllerBase
    {
        private Microsoft.Extensions.Configuration.IConfiguration Configuration;
        private string? initialPath = string.Empty;

        /// <summary>
        /// The connection string must be stored before Open_db_Connection runs, because that method
        /// reads Global.connectionstring.
        /// </summary>
        public SubCategoryController(Microsoft.Extensions.Configuration.IConfiguration iconfig, Microsoft.AspNetCore.Http.IHttpContextAccessor httpContext)
        {
            Global.connectionstring = iconfig.GetSection("MySettings").GetSection("connectionstring").Value;
            dbConnection.Open_db_Connection();
            httpContext.HttpContext.Response.RegisterForDispose(dbConnection.Conn);
            Configuration = iconfig;
        }
        /// <summary>
        /// Returns {"success": true, "records": list} for rows matching id, and an empty list when
        /// none match. Every field is copied as a string, so a NULL column becomes "" instead of
        /// causing a parse failure.
        /// </summary>
        [HttpGet]
        [Route("get-subcategory")]
        public Dictionary<string, object> GetSubCategory(string id)
        {
            Dictionary<string, object> dict = null;
            try
            {
                List<mSubCategory> data = new List<mSubCategory>();
                using (MySqlCommand Command = new MySqlCommand())
                {
                    Command.Connection = ECommerce.Classes.dbConnection.Conn;
                    Command.CommandText = "select * from subcategory where id = @d1";
                    // id is bound as a parameter, never concatenated into the SQL.
                    Command.Parameters.AddWithValue("@d1", id);
                    using MySqlDataReader reader = Command.ExecuteReader();

                    while (reader.Read())
                    {
                        data.Add(new mSubCategory
                        {
                            id = reader["ID"].ToString(),
                            cat_id = reader["cat_id"].ToString(),
                            name = reader["name"].ToString(),
                            img = reader["img"].ToString(),
                        });
                    }

                    // The key names match GetProduct, so callers can read both responses the same
                    // way.
                    dict = new Dictionary<string, object>{
                             {"success", true },
                             {"records", data }
                         };
                }
            }
            catch (Exception ex)
            {
                dict = new Dictionary<string, object>{
                             {"success", false },
                             {"message", ex.Message }
                         };
            }

            return dict;
        }

        /// <summary>
        /// The route uses an underscore, unlike the hyphenated product routes. mode picks the
        /// statement: "i" insert, "u" update, "d" delete. Any other value sets no command text
        /// before execution.
        /// </summary>
        [HttpGet]
        [Route("ins_subcategory")]
        public IEnumerable<Responses> InsSubCategory(string id,string cat_id, string name,string img, string mode)
        {
            var response = new List<Responses>();
            try
            {
                using (MySqlCommand command = new MySqlCommand())
                {
                    command.Connection = ECommerce.Classes.dbConnection.Conn;

                    if (mode == "i")
                    {
                        command.CommandText = "insert into subcategory(id,cat_id,name,img) VALUES (@d1,@d2,@d3,@d4)";
                    }
                    else if (mode == "u")
                    {
                        // The id in WHERE is the same @d1 written in SET, so the subcategory's id
                        // stays the same. Only cat_id, name and img change.
                        command.CommandText = "UPDATE `subcategory` SET id = @d1,cat_id = @d2,name = @d3, img = @d4 WHERE id = @d1";
                    }
                    else if (mode == "d")
                    {
                        // Only @d1 matters for delete. The remaining three parameters are still
                        // added.
                        command.CommandText = "delete from subcategory where id = @d1";
                    }

                    command.Parameters.AddWithValue("@d1", id);
                    command.Parameters.AddWithValue("@d2", cat_id);
                    command.Parameters.AddWithValue("@d3", name);
                    command.Parameters.AddWithValue("@d4", img);
                    // Rows affected are not checked. An update or delete for a missing id still
                    // returns success true.
                    command.ExecuteNonQuery();

                    response.Add(new Responses()
                    {
                        success = true,
                        message = "api successfully executed",

                    });
                }
            }
            catch (Exception ex)
            {
                // The exception message goes straight to the caller in the single failure entry.
                response.Add(new Responses()
                {
                    success = false,
                    message = ex.Message,

                });

            }

            return response;
        }
    }
}
