/*
 * Runs end-to-end checks against the app hosted in memory by WebApplicationFactory, calling its
 * four routes over HTTP and reading replies as JsonElement. One factory, and so one server with
 * one configuration, is shared by every test in the class, so each test uses its own ids to keep
 * its rows apart. Writes send query strings with a mode value, and reads return success plus a
 * records array. GetFromJsonAsync throws on a non-success status, so every reply checked must also
 * be 2xx.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace ECommerce.Tests
{
    public class ApiTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> factory;

        public ApiTests(WebApplicationFactory<Program> factory)
        {
            this.factory = factory;
        }

        /// <summary>
        /// Makes a fresh client per call and blocks on .Result; passing a factory from
        /// WithWebHostBuilder targets a reconfigured server instead of the shared one.
        /// </summary>
        private JsonElement Get(string url, WebApplicationFactory<Program> app = null)
        {
            return (app ?? factory).CreateClient().GetFromJsonAsync<JsonElement>(url).Result;
        }

        /// <summary>
        /// Only id, pname and mode vary; every other field is fixed, and the date is sent as dtt.
        /// </summary>
        private static string Product(int id, string pname, string mode)
        {
            return $"/api/ins-product?id={id}&pname={pname}&sname=apple&cid=2&sid=3&psdesc=Red&pgms=500&pprice=120&sprice=100&status=1&stock=40&pimg=a.png&prel=2&dtt=2026-12-01T10:00:00&discount=10&popular=1&barcode=8901&mode={mode}";
        }

        private static string SubCategory(int id, string name, string mode)
        {
            return $"/api/ins_subcategory?id={id}&cat_id=5&name={name}&img=f.png&mode={mode}";
        }

        /// <summary>
        /// Asserts the read succeeded, then returns its records array, which may be empty.
        /// </summary>
        private JsonElement Records(string url)
        {
            var body = Get(url);
            Assert.True(body.GetProperty("success").GetBoolean());
            return body.GetProperty("records");
        }

        /// <summary>
        /// A write reply is an array whose first element holds the result, and a message is
        /// required even when success is false.
        /// </summary>
        private bool Succeeds(string url)
        {
            var response = Get(url)[0];
            Assert.NotEmpty(response.GetProperty("message").GetString());
            return response.GetProperty("success").GetBoolean();
        }

        [Fact]
        public void InsProductAddsAProductThatGetProductReadsWhole()
        {
            // Adding two rows means a single record for uid 11 shows the read filters by id;
            // comparing raw text also pins property order and which values are quoted.
            Assert.True(Succeeds(Product(11, "Apple", "i")) && Succeeds(Product(12, "Pear", "i")));
            var record = Records("/api/get-product?uid=11").EnumerateArray().Single();
            Assert.Equal("""{"id":11,"pname":"Apple","sname":"apple","cid":2,"sid":3,"psdesc":"Red","pgms":"500","pprice":"120","sprice":"100","status":1,"stock":"40","pimg":"a.png","prel":"2","date":"2026-12-01T10:00:00","discount":10,"popular":1,"barcode":"8901"}""", record.GetRawText());
        }

        [Fact]
        public void InsProductChangesAProduct()
        {
            Assert.True(Succeeds(Product(21, "Apple", "i")) && Succeeds(Product(21, "Plum", "u")));
            Assert.Equal("Plum", Records("/api/get-product?uid=21")[0].GetProperty("pname").GetString());
        }

        [Fact]
        public void InsProductRemovesAProductByIdAlone()
        {
            Assert.True(Succeeds(Product(31, "Apple", "i")) && Succeeds("/api/ins-product?id=31&mode=d"));
            // Once the row is gone, the read must answer an empty array, not a failure.
            Assert.Equal(0, Records("/api/get-product?uid=31").GetArrayLength());
        }

        [Fact]
        public void InsSubCategoryAddsASubCategoryThatGetSubCategoryReadsWhole()
        {
            Assert.True(Succeeds(SubCategory(41, "Fruit", "i")) && Succeeds(SubCategory(42, "Veg", "i")));
            var record = Records("/api/get-subcategory?id=41").EnumerateArray().Single();
            Assert.Equal("""{"id":"41","cat_id":"5","name":"Fruit","img":"f.png"}""", record.GetRawText());
        }

        [Fact]
        public void InsSubCategoryChangesASubCategory()
        {
            Assert.True(Succeeds(SubCategory(51, "Fruit", "i")) && Succeeds(SubCategory(51, "Nuts", "u")));
            Assert.Equal("Nuts", Records("/api/get-subcategory?id=51")[0].GetProperty("name").GetString());
        }

        [Fact]
        public void InsSubCategoryRemovesASubCategoryByIdAlone()
        {
            Assert.True(Succeeds(SubCategory(61, "Fruit", "i")) && Succeeds("/api/ins_subcategory?id=61&mode=d"));
            Assert.Equal(0, Records("/api/get-subcategory?id=61").GetArrayLength());
        }

        [Fact]
        public void SwaggerListsTheFourRoutes()
        {
            var paths = Get("/swagger/v1/swagger.json").GetProperty("paths").EnumerateObject().Select(p => p.Name);
            // Ordinal sorting makes the check independent of the order Swagger emits paths in.
            Assert.Equal(["/api/get-product", "/api/get-subcategory", "/api/ins-product", "/api/ins_subcategory"], paths.Order(StringComparer.Ordinal));
        }

        [Fact]
        public void AnUnknownModeOrAnIdAddedTwiceAnswersFailureWithAMessage()
        {
            Assert.True(Succeeds(Product(71, "Apple", "i")) && Succeeds(SubCategory(71, "Fruit", "i")));
            // Because || short-circuits, the duplicate insert runs only if the unknown mode
            // already failed, and both must answer false.
            Assert.False(Succeeds(Product(71, "Apple", "x")) || Succeeds(Product(71, "Apple", "i")));
            Assert.False(Succeeds(SubCategory(71, "Fruit", "x")) || Succeeds(SubCategory(71, "Fruit", "i")));
        }

        [Fact]
        public void GetProductAnswersFailureWhenTheDatabaseCannotBeReached()
        {
            // Overrides the connection setting for this factory only, pointing at port 1 on the
            // local machine; the reply must still be 2xx with success false.
            var app = factory.WithWebHostBuilder(b => b.UseSetting("MySettings:connectionstring", "server=127.0.0.1;port=1;database=ecommerce;user=root"));
            Assert.False(Get("/api/get-product?uid=11", app).GetProperty("success").GetBoolean());
        }

        [Fact]
        public void MoreRequestsAtOnceThanThePoolHoldsEachAnswer()
        {
            Assert.True(Succeeds(SubCategory(81, "Fruit", "i")) && Succeeds(Product(81, "Apple", "i")));
            // Each request waits on the database in a thread of its own.
            ThreadPool.SetMinThreads(150, 150);
            var client = factory.CreateClient();
            // Even requests read the subcategory and odd ones the product, and all are sent before
            // any is awaited.
            var bodies = Task.WhenAll(Enumerable.Range(0, 120).Select(i => client.GetFromJsonAsync<JsonElement>(i % 2 == 0 ? "/api/get-subcategory?id=81" : "/api/get-product?uid=81"))).Result;
            Assert.All(bodies, body => Assert.Single(body.GetProperty("records").EnumerateArray()));
        }
    }
}
