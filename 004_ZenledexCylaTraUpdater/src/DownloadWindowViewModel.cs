/*
 * Holds the download percentage and size text that the progress window binds to, and notifies the
 * binding only when a value actually changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zenledex.CylaTraUpdater
{
    public class DownloadWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty string, so the setter's Equals call has an instance to run on.
        /// </summary>
        private string currentProgressText = "";

        private int currentProgress;

        public int CurrentProgress
        {
            get
            {
                return currentProgress;
            }
            set
            {
                if (currentProgress != value)
                {
                    currentProgress = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string CurrentProgressText
        {
            get
            {
                return currentProgressText;
            }
            set
            {
                if (!currentProgressText.Equals(value))
                {
                    currentProgressText = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
