// Stand-in for the platform's API: its in-memory state and the content file that staff would fill.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace StubApi
{
    public class Pengguna
    {
        public string Id { get; } = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
        public string Nama { get; set; } = "";
        public string Email { get; set; } = "";
        public string PasswordHash { get; set; } = "";
        public string Pekerjaan { get; set; } = "";
        public string PendidikanTerakhir { get; set; } = "";
        public string Handphone { get; set; } = "";
        public string Alamat { get; set; } = "";
        public string TanggalLahir { get; set; } = "";
        public string KTP { get; set; } = "";
        public string PP { get; set; } = "";
        public int StatusIdCard { get; set; }
        public bool Terkonfirmasi { get; set; }
        public string Otp { get; set; } = "";
        public DateTimeOffset OtpBerlakuSampai { get; set; }
        public int GagalOtp { get; set; }
        public string? TokenReset { get; set; }
        public DateTime? Hpht { get; set; }
        public List<Skrining> RiwayatKspr { get; } = new();
    }

    public record Skrining(string kelompok_Resiko, int total_Skor, int trimester, DateTime rec_insert);

    public record Informasi(string halaman, DateTime tanggal_start, DateTime tanggal_end, string isi);

    public record Artikel(int Id, string Judul, string Kategori, string alamatHeader, DateTime rec_insert);

    public record Pesanan(string email, string nomor);

    public record Konten(List<Informasi> informasi, List<Artikel> artikel, List<Pesanan> pesananBelumBayar);

    /// <summary>What would be mailed: printed to the console and kept for the tests to read.</summary>
    public class KotakSurat
    {
        public List<(string Ke, string Isi)> Terkirim { get; } = new();

        public void Kirim(string ke, string isi)
        {
            lock (Terkirim) Terkirim.Add((ke, isi));
            Console.WriteLine($"[surat untuk {ke}] {isi}");
        }
    }

    public class Data
    {
        public const int MasaOtpDetik = 600;
        public const int BatasGagalOtp = 3;

        public List<Pengguna> Pengguna { get; } = new();
        public Dictionary<string, Pengguna> Sesi { get; } = new();
        public Konten Konten { get; }

        public Data(IConfiguration config, IWebHostEnvironment env)
        {
            var file = Path.Combine(env.ContentRootPath, config["KontenFile"] ?? "konten.json");
            Konten = JsonSerializer.Deserialize<Konten>(File.ReadAllText(file))!;
        }

        public static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));

        public static string OtpBaru() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");

        public static string TokenBaru() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    }
}
