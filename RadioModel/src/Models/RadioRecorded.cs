using System;
using GalaSoft.MvvmLight;
using SQLite;

namespace RadioModel.Models
{
    /// <summary>
    /// A saved recording: the file written from a station's stream and what it came from.
    /// </summary>
    public class RadioRecorded : ObservableObject
    {
        [PrimaryKey, AutoIncrement]
        public int RecId { get; set; }
        public string RecName { get; set; }
        public string RecPath { get; set; }
        public DateTime RecDate { get; set; }
        public string RadioName { get; set; }
        public string RadioPicture { get; set; }
    }
}
