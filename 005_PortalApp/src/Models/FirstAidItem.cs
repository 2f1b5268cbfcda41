/*
 * Holds one first aid item line: name, required quantity, Request value and comments.
 */
namespace PortalApp.Models
{
    public class FirstAidItem
    {
        public int Id { get; set; }
        public string Item { get; set; }
        public int QuantityRequired { get; set; }
        public int Request { get; set; }
        public string Comments { get; set; }
    }
}
