// Stand-in for the platform's API: every path the app's repositories call, computed from the
// in-memory state of Data. Bound to 127.0.0.1 on the Port setting; CORS lets the app's origin in.
using System.Text.Json;

namespace StubApi
{
    public class Program
    {
        public static void Main(string[] args) => Bangun(args).Run();

        public static WebApplication Bangun(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls("http://127.0.0.1:" + (builder.Configuration["Port"] ?? "5100"));
            builder.Services.AddSingleton<Data>();
            builder.Services.AddSingleton<KotakSurat>();
            builder.Services.AddSingleton(TimeProvider.System);
            builder.Services.AddCors(o => o.AddDefaultPolicy(p =>
                p.WithOrigins(builder.Configuration["AppOrigin"] ?? "http://127.0.0.1:5000").AllowAnyHeader().AllowAnyMethod()));

            var app = builder.Build();
            app.UseCors();
            PetakanAkun(app);
            PetakanPasien(app);
            PetakanKonten(app);
            return app;
        }

        /// <summary>Failures answer the message as plain text, as the app shows it.</summary>
        static IResult Gagal(string pesan) => Results.Text(pesan, statusCode: 400);
        static IResult TidakAda(string pesan) => Results.Text(pesan, statusCode: 404);

        record Daftar(string NamaLengkap, string EmailAddress, string Password, string Pekerjaan, string PendidikanTerakhir);
        record Masuk(string EmailAddress, string Password);
        record Reset(string EmailAddress, string Token, string Password);
        record DataKehamilan(DateTime hpht);

        static void PetakanAkun(WebApplication app)
        {
            var akun = app.MapGroup("api/Account");

            akun.MapPost("Register", (Daftar d, Data data, KotakSurat surat, TimeProvider jam) =>
            {
                lock (data)
                {
                    if (data.Pengguna.Any(p => p.Email.Equals(d.EmailAddress, StringComparison.OrdinalIgnoreCase)))
                        return Gagal("Email sudah terdaftar, silakan login");
                    var user = new Pengguna
                    {
                        Nama = d.NamaLengkap, Email = d.EmailAddress, PasswordHash = Data.Hash(d.Password),
                        Pekerjaan = d.Pekerjaan, PendidikanTerakhir = d.PendidikanTerakhir,
                    };
                    data.Pengguna.Add(user);
                    KirimOtp(user, surat, jam);
                    return Results.Text(user.Id);
                }
            });

            akun.MapGet("CekConfirmEmail/{id}/{email}", (string id, string email, Data data) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Id == id && p.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
                    if (user == null || user.Terkonfirmasi) return TidakAda("Data tidak ditemukan");
                    return Results.Text(user.GagalOtp >= Data.BatasGagalOtp ? "GagalBanyakConfirmationEmail" : "");
                }
            });

            akun.MapPost("ConfirmEmail/{id}/{otp}", (string id, string otp, Data data, TimeProvider jam) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Id == id && !p.Terkonfirmasi);
                    if (user == null) return TidakAda("Data tidak ditemukan");
                    if (user.GagalOtp >= Data.BatasGagalOtp) return Gagal("GagalBanyakConfirmationEmail");
                    if (jam.GetUtcNow() > user.OtpBerlakuSampai) return Gagal("Kode OTP sudah expired, silakan kirim ulang OTP");
                    if (user.Otp != otp)
                    {
                        user.GagalOtp++;
                        return Gagal(user.GagalOtp >= Data.BatasGagalOtp ? "GagalBanyakConfirmationEmail" : "Kode OTP salah");
                    }
                    user.Terkonfirmasi = true;
                    return Results.Text("OK");
                }
            });

            akun.MapGet("ResendOTPConfirmationEmail/{id}", (string id, Data data, KotakSurat surat, TimeProvider jam) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Id == id && !p.Terkonfirmasi);
                    if (user == null) return TidakAda("Data tidak ditemukan");
                    if (jam.GetUtcNow() <= user.OtpBerlakuSampai) return Gagal("Token belum expired");
                    KirimOtp(user, surat, jam);
                    return Results.Text("OK");
                }
            });

            // Seconds the code still holds; negative once it has expired.
            akun.MapGet("CheckExpiredTokenConfirmEmail/{id}", (string id, Data data, TimeProvider jam) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Id == id);
                    if (user == null) return TidakAda("Data tidak ditemukan");
                    return Results.Text(((int)Math.Floor((user.OtpBerlakuSampai - jam.GetUtcNow()).TotalSeconds)).ToString());
                }
            });

            akun.MapPost("Login", (Masuk m, Data data) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Email.Equals(m.EmailAddress, StringComparison.OrdinalIgnoreCase));
                    if (user == null || user.PasswordHash != Data.Hash(m.Password ?? ""))
                        return Gagal("Email atau password yang anda masukkan salah");
                    if (!user.Terkonfirmasi)
                        return Gagal("Email belum dikonfirmasi, silakan masukkan kode OTP yang dikirim ke email anda|||" + user.Id);
                    var token = Data.TokenBaru();
                    data.Sesi[token] = user;
                    return Results.Json(new { token, id = user.Id, pp = user.PP, statusIdCard = user.StatusIdCard, statusKehamilan = user.Hpht != null ? 1 : 0 });
                }
            });

            akun.MapGet("LupaPassword/{email}", (string email, Data data, KotakSurat surat) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
                    if (user == null) return TidakAda("Email tidak terdaftar");
                    user.TokenReset = Data.TokenBaru();
                    surat.Kirim(user.Email, $"Buat password baru: /BuatPasswordBaru?Id={user.TokenReset}&Email={Uri.EscapeDataString(user.Email)}");
                    return Results.Text("OK");
                }
            });

            akun.MapPost("ResetPassword", (Reset r, Data data) =>
            {
                lock (data)
                {
                    var user = data.Pengguna.FirstOrDefault(p => p.Email.Equals(r.EmailAddress, StringComparison.OrdinalIgnoreCase));
                    if (user == null || user.TokenReset == null || user.TokenReset != r.Token)
                        return Gagal("Tautan reset password tidak valid atau sudah dipakai");
                    user.PasswordHash = Data.Hash(r.Password);
                    user.TokenReset = null;
                    return Results.Text("OK");
                }
            });
        }

        static void KirimOtp(Pengguna user, KotakSurat surat, TimeProvider jam)
        {
            user.Otp = Data.OtpBaru();
            user.OtpBerlakuSampai = jam.GetUtcNow().AddSeconds(Data.MasaOtpDetik);
            user.GagalOtp = 0;
            surat.Kirim(user.Email, $"Kode OTP konfirmasi email anda: {user.Otp}");
        }

        /// <summary>Calls of the signed-in user: 401 without a token that Login handed out.</summary>
        static void PetakanPasien(WebApplication app)
        {
            var api = app.MapGroup("api").AddEndpointFilter(async (ctx, next) =>
            {
                var data = ctx.HttpContext.RequestServices.GetRequiredService<Data>();
                var header = ctx.HttpContext.Request.Headers.Authorization.ToString();
                Pengguna? user;
                lock (data) data.Sesi.TryGetValue(header.StartsWith("Bearer ") ? header[7..] : "", out user);
                if (user == null) return Results.Unauthorized();
                ctx.HttpContext.Items["user"] = user;
                return await next(ctx);
            });
            static Pengguna U(HttpContext c) => (Pengguna)c.Items["user"]!;

            api.MapGet("Pasien/DataDiri", (HttpContext c) =>
            {
                var u = U(c);
                return Results.Json(new
                {
                    id = u.Id, pp = u.PP, nama = u.Nama, alamat = u.Alamat, tanggalLahir = u.TanggalLahir, email = u.Email,
                    handphone = u.Handphone, ktp = u.KTP, pekerjaan = u.Pekerjaan, pendidikanTerakhir = u.PendidikanTerakhir,
                });
            });
            api.MapPost("Pasien/UploadPP", async (HttpContext c, IConfiguration config) =>
            {
                var nama = await SimpanFile(c, config);
                if (nama == null) return Gagal("File tidak ada");
                U(c).PP = nama;
                return Results.Text(nama);
            }).DisableAntiforgery();
            api.MapPost("Pasien/UploadKTP", async (HttpContext c, IConfiguration config) =>
            {
                var nama = await SimpanFile(c, config);
                if (nama == null) return Gagal("File tidak ada");
                U(c).StatusIdCard = 3;
                return Results.Text(nama);
            }).DisableAntiforgery();
            api.MapGet("Pasien/StatusIdCard", (HttpContext c) => Results.Text(U(c).StatusIdCard.ToString()));

            api.MapGet("DataKehamilan", (HttpContext c) =>
                U(c).Hpht is DateTime hpht ? Results.Json(new DataKehamilan(hpht)) : Results.NoContent());
            api.MapPost("DataKehamilan", (DataKehamilan d, HttpContext c) =>
            {
                U(c).Hpht = d.hpht.Date;
                return Results.Text("OK");
            });
            api.MapPost("DataKehamilan/IsAktifExist", (HttpContext c) => Results.Text(U(c).Hpht != null ? "true" : "false"));
            api.MapGet("DiaryDrarotra/CekIjinScannerTransferDataNakes", (HttpContext c) =>
                Results.Json(new { IjinDatakehamilan = U(c).Hpht != null, IjinVerifikasiIdentitas = U(c).StatusIdCard == 1 }));

            api.MapGet("KSPRMandiri/LatestThree", (HttpContext c) =>
            {
                var u = U(c);
                lock (u.RiwayatKspr) return Results.Json(u.RiwayatKspr.OrderByDescending(s => s.rec_insert).Take(3).ToList());
            });
            api.MapPost("KSPRMandiri", (Skrining s, HttpContext c, TimeProvider jam) =>
            {
                var u = U(c);
                var simpan = s with { rec_insert = jam.GetUtcNow().UtcDateTime };
                lock (u.RiwayatKspr) u.RiwayatKspr.Add(simpan);
                return Results.Json(simpan);
            });

            api.MapGet("Pesanan/BelumBayar", (HttpContext c, Data data) =>
            {
                var pesanan = data.Konten.pesananBelumBayar.FirstOrDefault(p => p.email.Equals(U(c).Email, StringComparison.OrdinalIgnoreCase));
                return pesanan == null ? Results.NoContent() : Results.Text(pesanan.nomor);
            });
        }

        static async Task<string?> SimpanFile(HttpContext c, IConfiguration config)
        {
            if (!c.Request.HasFormContentType) return null;
            var file = (await c.Request.ReadFormAsync()).Files.FirstOrDefault();
            if (file == null) return null;
            var folder = Path.Combine(Path.GetTempPath(), config["FolderUpload"] ?? "uploads");
            Directory.CreateDirectory(folder);
            var nama = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
            await using var tujuan = File.Create(Path.Combine(folder, nama));
            await file.CopyToAsync(tujuan);
            return nama;
        }

        /// <summary>Content that staff would enter, read from the KontenFile setting.</summary>
        static void PetakanKonten(WebApplication app)
        {
            app.MapGet("api/InformasiDinamis", (string halaman, Data data) =>
            {
                var info = data.Konten.informasi.FirstOrDefault(i => i.halaman == halaman);
                return info == null ? Results.NoContent() : Results.Json(info);
            });
            app.MapGet("api/Artikel/PasienTigaTerbaru", (Data data) =>
            {
                var terbaru = data.Konten.artikel.OrderByDescending(a => a.rec_insert).Take(3).ToList();
                return terbaru.Count == 0 ? Results.NoContent() : Results.Json(terbaru);
            });
        }
    }
}
