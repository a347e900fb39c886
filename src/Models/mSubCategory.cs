/*
 * Holds one subcategory; id and cat_id are strings, so JSON quotes them.
 */
namespace ECommerce.Models
{
    public class mSubCategory
    {
        public string id { get; set; }
        public string cat_id { get; set; }
        public string name { get; set; }
        public string img { get; set; }
    }
}
