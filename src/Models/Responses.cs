/*
 * Carries a success flag and a message describing a request's outcome.
 */
namespace ECommerce.Models
{
    public class Responses
    {
        public bool success { get; set; }
        public string message { get; set; }
    }
}
