using System.Threading.Tasks;

namespace RadioModel.Interfaces
{
    /// <summary>
    /// What the platform shares and opens for the app; the Android head implements it.
    /// </summary>
    public interface IShareService
    {
        void ShareApp(string name, string url);
        void ShareFile(string title, string path);
        Task<bool> OpenTvApp(string packageName);
    }
}
