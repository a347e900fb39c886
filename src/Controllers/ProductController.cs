/*
 * Serves product rows over HTTP GET, reading one product by id or inserting, updating or deleting
 * one. The constructor runs for each request: it stores the configured connection string in
 * Global, opens the per-flow connection through dbConnection, and registers it for disposal when
 * the response ends. Both actions then run their command on dbConnection.Conn. Neither action
 * throws to the caller; each wraps its outcome in a success flag plus either data or the exception
 * message.
 */
using ECommerce.Classes;
using ECommerce.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.VisualBasic;
using MySql.Data.MySqlClient;
using Swashbuckle.AspNetCore.Swagger;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ECommerce.Controllers
{
    [Route("api/")]
    [ApiController]
    public class ProductController : ControllerBase
    {
        private Microsoft.Extensions.Configuration.IConfiguration Configuration;
        private string? initialPath = string.Empty;

        /// <summary>
        /// Order matters here. Global.connectionstring must be set before Open_db_Connection reads
        /// it, and Conn is read only after the open call has assigned it.
        /// </summary>
        public ProductController(Microsoft.Extensions.Configuration.IConfiguration iconfig, Microsoft.AspNetCore.Http.IHttpContextAccessor httpContext)
        {
            Global.connectionstring = iconfig.GetSection("MySettings").GetSection("connectionstring").Value;
            dbConnection.Open_db_Connection();
            // Disposing the connection with the response releases it after the action has finished
            // using it.
            httpContext.HttpContext.Response.RegisterForDispose(dbConnection.Conn);
            Configuration = iconfig;
        }

        /// <summary>
        /// Returns {"success": true, "records": list} with every row whose id equals uid. The list
        /// is empty when nothing matches. For example, uid "7" with no such row gives success true
        /// and zero records.
        /// </summary>
        [HttpGet]
        [Route("get-product")]
        public Dictionary<string, object> GetProduct(string uid)
        {
            Dictionary<string, object> dict = null;
            try
            {
                List<mProduct> data = new List<mProduct>();
                using (MySqlCommand command = new MySqlCommand())
                {
                    command.Connection = ECommerce.Classes.dbConnection.Conn;
                    command.CommandText = "select * from product where id = @d1";
                    // uid is bound as a parameter rather than joined into the SQL text.
                    command.Parameters.AddWithValue("@d1", uid);
                    using MySqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // Numeric and date columns are parsed from their string form. A NULL
                        // column becomes "" through ToString, so int.Parse or DateTime.Parse
                        // throws, and the catch below turns the whole call into success false.
                        data.Add(new mProduct
                        {
                            id = int.Parse(reader["id"].ToString()),
                            pname = reader["pname"].ToString(),
                            sname = reader["sname"].ToString(),
                            cid = int.Parse(reader["cid"].ToString()),
                            sid = int.Parse(reader["sid"].ToString()),
                            psdesc = reader["psdesc"].ToString(),
                            pgms = reader["pgms"].ToString(),
                            pprice = reader["pprice"].ToString(),
                            sprice = reader["sprice"].ToString(),
                            status = int.Parse(reader["status"].ToString()),
                            stock = reader["stock"].ToString(),
                            pimg = reader["pimg"].ToString(),
                            prel = reader["prel"].ToString(),
                            date = DateTime.Parse(reader["date"].ToString()),
                            discount = int.Parse(reader["discount"].ToString()),
                            popular = int.Parse(reader["popular"].ToString()),
                            barcode = reader["Barcode"].ToString(),
                        });
                    }

                    dict = new Dictionary<string, object>{
                        {"success", true },
                        {"records", data }
                    };
                }
            }
            catch (Exception ex)
            {
                // The failure shape carries only the exception message, with no records key.
                dict = new Dictionary<string, object>{
                        {"success", false },
                        {"message", ex.Message }
                    };
            }

            return dict;
        }

        /// <summary>
        /// One GET endpoint performs three writes chosen by mode: "i" inserts, "u" updates and "d"
        /// deletes. Any other mode sets no command text before ExecuteNonQuery runs. Every value
        /// arrives as a string except dtt, which is bound as a DateTime.
        /// </summary>
        [HttpGet]
        [Route("ins-product")]
        public IEnumerable<Responses> InsProduct(string id, string pname, string sname, string cid, string sid, string psdesc, string pgms, string pprice, string sprice, string status, string stock, string pimg, string prel, DateTime dtt, string discount, string popular, string barcode, string mode)
        {
            var response = new List<Responses>();
            try
            {
                using (MySqlCommand command = new MySqlCommand())
                {
                    command.Connection = ECommerce.Classes.dbConnection.Conn;
                    if (mode == "i")
                    {
                        command.CommandText = "insert into product(id,pname,sname,cid,sid,psdesc,pgms,pprice,sprice,status,stock,pimg,prel,date,discount,popular,Barcode) VALUES (@d1,@d2,@d3,@d4,@d5,@d6,@d7,@d8,@d9,@d10,@d11,@d12,@d13,@d14,@d15,@d16,@d17)";
                    }
                    else if (mode == "u")
                    {
                        // @d1 appears both in SET and in WHERE, so this path cannot change a
                        // product's id. It only rewrites the other columns of the row with that
                        // id.
                        command.CommandText = "UPDATE `product` SET id = @d1,pname = @d2, sname = @d3,cid = @d4,sid = @d5, psdesc = @d6,pgms = @d7,pprice = @d8, sprice = @d9,status = @d10,stock = @d11, pimg = @d12,prel = @d13,date = @d14, discount = @d15,popular = @d16,Barcode = @d17 WHERE id = @d1";
                    }
                    else if (mode == "d")
                    {
                        // Only @d1 is used here. The other sixteen parameters below are still
                        // bound but do not appear in the statement.
                        command.CommandText = "delete from product where id = @d1";
                    }

                    // All seventeen parameters are added whatever the mode, so each write path
                    // needs no parameter list of its own.
                    command.Parameters.AddWithValue("@d1", id);
                    command.Parameters.AddWithValue("@d2", pname);
                    command.Parameters.AddWithValue("@d3", sname);
                    command.Parameters.AddWithValue("@d4", cid);
                    command.Parameters.AddWithValue("@d5", sid);
                    command.Parameters.AddWithValue("@d6", psdesc);
                    command.Parameters.AddWithValue("@d7", pgms);
                    command.Parameters.AddWithValue("@d8", pprice);
                    command.Parameters.AddWithValue("@d9", sprice);
                    command.Parameters.AddWithValue("@d10", status);
                    command.Parameters.AddWithValue("@d11", stock);
                    command.Parameters.AddWithValue("@d12", pimg);
                    command.Parameters.AddWithValue("@d13", prel);
                    command.Parameters.AddWithValue("@d14", dtt);
                    command.Parameters.AddWithValue("@d15", discount);
                    command.Parameters.AddWithValue("@d16", popular);
                    command.Parameters.AddWithValue("@d17", barcode);
                    // The affected-row count is ignored. Updating or deleting an id that does not
                    // exist still reports success true.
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
                response.Add(new Responses()
                {
                    success = false,
                    message = ex.Message,

                });

            }

            // The list always holds exactly one Responses entry, either success or failure.
            return response;
        }
    }
}
