/*
 * Downloads an update file into a new temporary directory while feeding the percentage and
 * megabyte text into a DownloadWindowViewModel. The completion handler records IsCompleted and
 * Cancelled, which Updater checks after the download task finishes.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    public class Downloader
    {

        public DownloadWindowViewModel ViewModel { get; set; }
        public bool IsCompleted { get; private set; } = false;

        public bool Cancelled { get; private set; } = false;

        #region CTOR

        public Downloader(DownloadWindowViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        #endregion

        #region METHODS

        public async Task<string> DownloadUpdate(string url)
        {
            string downloadDirectory = FileOps.GetTemporaryDirectory();
            
            // Keeps the text after the last slash: a URL ending in /files/update.zip is saved as
            // update.zip.
            string filename = url.Substring(url.LastIndexOf("/") + 1);
            var targetPath = Path.Combine(downloadDirectory, filename);


            using (WebClient webClient = new WebClient())
            {
                // Handlers are attached before the download starts, so no progress event is
                // missed.
                webClient.DownloadFileCompleted += Completed;
                webClient.DownloadProgressChanged += ProgressChanged;
                await webClient.DownloadFileTaskAsync(new System.Uri(url), targetPath);
            }

            return targetPath;
        }

        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            int progressPercentage = e.ProgressPercentage;
            ViewModel.CurrentProgress = progressPercentage;

            float totalBytesDownloaded = e.BytesReceived;
            float totalFileSize = e.TotalBytesToReceive;

            // Converts bytes to megabytes by dividing twice by 1024: 5242880 bytes gives 5.00,
            // shown with invariant culture as, for example, 5.00 MB / 20.00 MB.
            float mbReceived = totalBytesDownloaded / 1024 / 1024;
            float mbTotal = totalFileSize / 1024 / 1024;

            ViewModel.CurrentProgressText = System.Math.Round(mbReceived, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB" + " / " + System.Math.Round(mbTotal, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB";
        }

        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            Cancelled = e.Cancelled;
            // Sets the bar to full even if the last progress event reported less.
            ViewModel.CurrentProgress = 100;
            IsCompleted = true;
        }



        #endregion
    }
}
