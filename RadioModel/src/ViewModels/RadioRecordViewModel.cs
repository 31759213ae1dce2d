/*
 * Holds the recordings list and the recording opened in the player popup. The list is read from
 * the database and turned into item view models, newest first. The flag tells the page whether
 * there is anything to show.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using RadioModel.Models;
using RadioModel.Services;

namespace RadioModel.ViewModels
{
    /// <summary>
    /// The saved recordings and the one opened in the recording player.
    /// </summary>
    public class RadioRecordViewModel : ViewModelBase
    {
        #region Attributes
        List<RadioRecordItemViewModel> radiosRecorded;
        bool isRecordedRadios;
        #endregion

        #region Properties
        /// <summary>
        /// Set by an item when it opens its player, and read by the popup.
        /// </summary>
        public RadioRecordItemViewModel RadioRecordSelected { get; set; }

        public List<RadioRecordItemViewModel> RadiosRecorded
        {
            get => radiosRecorded;
            set => Set(ref radiosRecorded, value);
        }

        public bool IsRecordedRadios
        {
            get => isRecordedRadios;
            set => Set(ref isRecordedRadios, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the saved recordings, newest first.
        /// </summary>
        public void LoadRecorded()
        {
            // Each load makes new item objects, so per-item playback state such as IsPlaying is
            // not carried over.
            RadiosRecorded = new DataService().GetAll<RadioRecorded>().OrderByDescending(r => r.RecDate).Select(r => new RadioRecordItemViewModel
            {
                RecId = r.RecId,
                RecName = r.RecName,
                RecPath = r.RecPath,
                RecDate = r.RecDate,
                RadioName = r.RadioName,
                RadioPicture = r.RadioPicture,
            }).ToList();
            // False on an empty table, for the page's empty state.
            IsRecordedRadios = RadiosRecorded.Count > 0;
        }
        #endregion
    }
}
