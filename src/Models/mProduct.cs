/*
 * Holds one product in the shape get-product returns it, with JSON keys matching these property
 * names exactly.
 */
namespace ECommerce.Models
{
    public class mProduct
    {
        public int id { get; set; }
        public string pname { get; set; }
        public string sname { get; set; }
        public int cid { get; set; }
        public int sid { get; set; }
        public string psdesc { get; set; }
        /// <summary>
        /// pgms, pprice, sprice, stock and prel are strings, so their JSON values come out quoted,
        /// such as "120" for pprice.
        /// </summary>
        public string pgms { get; set; }
        public string pprice { get; set; }
        public string sprice { get; set; }
        public int status { get; set; }
        public string stock { get; set; }
        public string pimg { get; set; }
        public string prel { get; set; }
        public DateTime date { get; set; }
        public int discount { get; set; }
        public int popular { get; set; }
        public string barcode { get; set; }
    }
}
