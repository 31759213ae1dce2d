using GalaSoft.MvvmLight;
using SQLite;

namespace RadioModel.Models
{
    /// <summary>
    /// A station as the data file describes it; a favourite station is saved as a row of it.
    /// </summary>
    public class Radio : ObservableObject
    {
        [PrimaryKey]
        public int RadioId { get; set; }
        public string RadioName { get; set; }
        public string RadioNativeName { get; set; }
        public string RadioFrecuency { get; set; }
        public string RadioCity { get; set; }
        public string RadioPicture { get; set; }
        public string RadioStream { get; set; }
        public string RadioCategory { get; set; }
        public bool IsNew { get; set; }
    }
}
