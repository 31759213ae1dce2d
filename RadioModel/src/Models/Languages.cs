/*
 * A language entry: its display name and its two-letter ISO 639-1 code.
 */
namespace RadioModel.Models
{
    public class Languages
    {
        public string Language { get; set; }
        public string CodeISO6391 { get; set; }
    }
}
