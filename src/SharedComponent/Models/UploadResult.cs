/*
 * Outcome of a direct upload and the server's stored file name.
 */
namespace SharedComponent.Models
{
    public class UploadResult
    {
        public bool isSukses { get; set; }
        public string namaFileBaru { get; set; } = "";
    }
}
