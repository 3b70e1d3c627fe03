/*
 * Checks what a signed-in user sees on the dashboard, profile and personal-data pages, and how
 * each page combines values cached in Lokal with fresh API answers. Tests change the API's user
 * records through UserApi before opening a page. They then compare the rendered text with the API
 * record and with the Lokal entries the page writes back. CacheArtikel seeds a cached article list
 * that the API's list must replace, and DataDiri reads the personal-data rows as label-to-value
 * pairs. Expired tokens exercise the failure paths: a logout from the dashboard, and an error
 * message on the personal-data page.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using ServiceProxies.Models;
using SharedComponent.Static;
using StubApi;
using Xunit;

namespace LormeNix.Tests;

/// <summary>Dashboard, profile and personal data of a signed-in user.</summary>
public class DashboardProfilTests : KonteksUji
{
    /// <summary>A cached list, which the API's answer replaces.</summary>
    private void CacheArtikel() => Lokal.Isi[EndPoint.ArtikelStorage] =
        "[{\"Id\":9,\"Judul\":\"Artikel Tersimpan\",\"Kategori\":\"Lama\",\"alamatHeader\":\"\",\"rec_insert\":\"2026-01-01T00:00:00Z\"}]";

    /// <summary>
    /// Turns each row of the personal-data section into a label-to-value entry, using its first two
    /// p elements. Rows with fewer than two are skipped, and ToDictionary throws if a label appears
    /// twice.
    /// </summary>
    private static Dictionary<string, string> DataDiri(IRenderedComponent<App> app) =>
        app.FindAll("#dataDiriPasien .teks").Select(t => t.QuerySelectorAll("p")).Where(p => p.Length > 1)
            .ToDictionary(p => p[0].TextContent, p => p[1].TextContent);

    /// <summary>
    /// Returns the API's own user record, so tests can change server data before a page loads it.
    /// Single throws unless exactly one user has the email.
    /// </summary>
    private Pengguna UserApi(string email) => Api.Services.GetRequiredService<Data>().Pengguna.Single(p => p.Email == email);

    [Fact]
    public async Task Dashboard_NamaArtikelDanMenu()
    {
        await MasukSebagai("siti@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        app.WaitForAssertion(() => Assert.Contains("Siti Aminah", app.Find("#indexDashboard .header").TextContent));
        // The API's three articles replace the single cached one, in the order shown. Each one
        // shows a relative age ending in "yang lalu". This user has no unpaid order, so no pending
        // card appears.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".itemArtikel").Count));
        Assert.Equal(new[] { "Tips Sehat: Olahraga Ringan, Aman untuk Bumil", "Nutrisi Penting di Trimester Pertama", "Mengenal Tanda Bahaya Kehamilan" },
            app.FindAll(".itemArtikel .title").Select(p => p.TextContent));
        Assert.All(app.FindAll(".itemArtikel .sub p:last-child"), p => Assert.EndsWith("yang lalu", p.TextContent));
        Assert.Empty(app.FindAll(".transaksiPending"));

        // The third dashboard menu item navigates to the calculator page.
        Klik(app, ".menu .item", 2);
        app.WaitForAssertion(() => Assert.EndsWith("/indexKalkulator", Nav.Uri));
    }

    [Fact]
    public async Task Dashboard_ArtikelDariCacheLaluDariApi()
    {
        await MasukSebagai("siti@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".itemArtikel").Count));
        Assert.DoesNotContain("Artikel Tersimpan", app.Markup);
        // After loading, the page writes the API's list back into the cache, and the articles are
        // stored with ids 2, 1, 3.
        app.WaitForAssertion(() => Assert.Equal(new[] { 2, 1, 3 },
            System.Text.Json.JsonSerializer.Deserialize<List<ArtikelModel>>(Lokal.Isi[EndPoint.ArtikelStorage])!.Select(a => a.Id)));
    }

    [Fact]
    public async Task Dashboard_TanpaCacheArtikelDariApi()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexDashboard");
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".itemArtikel").Count));
        // Without any cache the list still comes from the API. Once the three items are shown, no
        // .wave element is left in the slider.
        Assert.Empty(app.FindAll(".sliderArea .wave"));
        app.WaitForAssertion(() => Assert.Equal(3, System.Text.Json.JsonSerializer.Deserialize<List<ArtikelModel>>(Lokal.Isi[EndPoint.ArtikelStorage])!.Count));
    }

    [Fact]
    public async Task Dashboard_LoncengDanMediaMembukaComingSoon()
    {
        await MasukSebagai("siti@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        // Both the bell icon and the fourth menu item open the same coming-soon dialog, and its
        // button closes it.
        Klik(app, "#indexDashboard .ikon");
        app.WaitForAssertion(() => Assert.Contains("Segera Hadir", app.Find("#fiturComingSoon").TextContent));
        Klik(app, "#fiturComingSoon button");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#fiturComingSoon .isi")));
        Klik(app, ".menu .item", 3);
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#fiturComingSoon .isi")));
    }

    [Fact]
    public async Task Dashboard_PesananBelumBayarMembukaDetail()
    {
        // The second seeded user has an unpaid order. Its card on the dashboard leads to the
        // order's detail page.
        await MasukSebagai("bunda@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        Klik(app, ".transaksiPending");
        app.WaitForAssertion(() => Assert.EndsWith("/DetailPesananBelumBayar", Nav.Uri));
    }

    [Fact]
    public async Task Dashboard_PenarikanGagalMengeluarkanPengguna()
    {
        // The token is written directly instead of signing in. The dashboard's request with this
        // token fails, which logs the user out and removes the token.
        Lokal.Isi[EndPoint.TokenStorage] = "token-kedaluwarsa";
        Lokal.Isi[EndPoint.StatusKehamilanAktifStorage] = "0";
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        app.WaitForAssertion(() => Assert.Equal("http://localhost/?from=logout", Nav.Uri));
        Assert.False(Lokal.Isi.ContainsKey(EndPoint.TokenStorage));
    }

    [Fact]
    public async Task DataKehamilan_HphtDisimpanLaluUsiaDanPerkiraanLahir()
    {
        await MasukSebagai("siti@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard");
        // The date is 75 days ago, which is 10 weeks and 5 days. The expected birth date is 280
        // days after it, and the API record must hold the saved date.
        var hpht = DateTime.Today.AddDays(-75);
        app.WaitForElement(".dataKehamilan input").Change(hpht.ToString("yyyy-MM-dd"));
        Klik(app, ".dataKehamilan button");
        app.WaitForAssertion(() => Assert.Equal("10 Minggu 5 Hari", app.Find(".dataKehamilan .usia").TextContent));
        Assert.Contains(hpht.AddDays(280).ToString("dd MMMM yyyy"), app.Find(".dataKehamilan").TextContent);
        Assert.Equal(hpht, UserApi("siti@contoh.id").Hpht);
    }

    [Fact]
    public async Task Dashboard_FokusDataKehamilanDanKetukArtikelPertama()
    {
        await MasukSebagai("siti@contoh.id");
        CacheArtikel();
        var app = Buka("/IndexDashboard?focusDataKehamilan=true");
        // The highlight is present right after the first render, without waiting.
        Assert.Single(app.FindAll(".highlightArea"));
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".itemArtikel").Count));
        // While the highlight is shown, the first tap on an article leaves the address unchanged.
        // The second tap opens the article. Its route uses id 2 and the title with punctuation
        // dropped and spaces turned into hyphens, so "Tips Sehat: Olahraga Ringan, Aman untuk
        // Bumil" becomes Tips-Sehat-Olahraga-Ringan-Aman-untuk-Bumil.
        Klik(app, ".itemArtikel");
        Assert.EndsWith("focusDataKehamilan=true", Nav.Uri);
        Klik(app, ".itemArtikel");
        app.WaitForAssertion(() => Assert.Equal("http://localhost/Artikel/2/Tips-Sehat-Olahraga-Ringan-Aman-untuk-Bumil", Nav.Uri));
    }

    /// <summary>
    /// A birth date 30 years back shows "30 Tahun". With 150 years, no span ending in "Tahun" is
    /// rendered. A date set 30 days back makes the status "Sedang hamil" and stores "1", otherwise
    /// "0" is stored.
    /// </summary>
    [Theory]
    [InlineData(30, false, "30 Tahun", "Belum Program")]
    [InlineData(150, true, null, "Sedang hamil")]
    public async Task Profil_UsiaDanStatusKehamilan(int tahun, bool hamil, string? usia, string status)
    {
        await MasukSebagai("siti@contoh.id");
        UserApi("siti@contoh.id").TanggalLahir = DateTime.Today.AddYears(-tahun).ToString("yyyy-MM-dd");
        if (hamil) UserApi("siti@contoh.id").Hpht = DateTime.Today.AddDays(-30);
        var app = Buka("/IndexProfil");
        app.WaitForAssertion(() => Assert.Equal(status, app.Find(".teks div span:last-child").TextContent));
        app.WaitForAssertion(() => Assert.Equal("Siti Aminah", app.Find(".teks p").TextContent));
        app.WaitForAssertion(() => Assert.Equal(usia, app.FindAll(".teks div span").Select(s => s.TextContent).FirstOrDefault(t => t.EndsWith("Tahun"))));
        Assert.Equal(hamil ? "1" : "0", Lokal.Isi[EndPoint.StatusKehamilanAktifStorage]);
        Assert.Contains("App Version " + EndPoint.VersionApp, app.Find(".versi").TextContent);
    }

    [Fact]
    public async Task ProfilDanDataDiri_TanpaStatusTersimpan()
    {
        await MasukSebagai("siti@contoh.id");
        // With no pregnancy status and no ID-card status stored, the profile falls back to "Belum
        // Program" and the personal-data page falls back to "Belum Verifikasi".
        Lokal.Isi.Remove(EndPoint.StatusKehamilanAktifStorage);
        Lokal.Isi.Remove(EndPoint.VerifikasiIDCardStorage);
        var app = Buka("/IndexProfil");
        app.WaitForAssertion(() => Assert.Equal("Belum Program", app.Find(".teks div span:last-child").TextContent));
        app = Buka("/DataDiriPasien");
        app.WaitForAssertion(() => Assert.Equal("Belum Verifikasi", app.Find(".belumVerif").TextContent));
        app.WaitForAssertion(() => Assert.Equal("S-1", DataDiri(app)["Pendidikan Terakhir"]));
    }

    [Fact]
    public async Task Profil_UploadFotoDanDetailFoto()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexProfil");
        // The uploaded file name ends in .png and is the same in the API record, in the PP cache
        // entry, and at the end of the avatar's src. Tapping the avatar opens the detail view with
        // that same image.
        app.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("gambar", "foto.png"));
        app.WaitForAssertion(() => Assert.Contains("Berhasil Upload pp.", app.Markup));
        var nama = UserApi("siti@contoh.id").PP;
        Assert.EndsWith(".png", nama);
        Assert.Equal(nama, Lokal.Isi[EndPoint.PPStorage]);
        Assert.EndsWith("/" + nama, app.Find(".foto img").GetAttribute("src"));

        Klik(app, ".foto img");
        app.WaitForAssertion(() => Assert.EndsWith("/" + nama, app.Find("#detailFotoProfil img").GetAttribute("src")));
    }

    [Fact]
    public async Task Profil_IzinNotifikasiDanMenu()
    {
        // The JS result must be set up before rendering, because the page asks for the
        // notification permission while it loads. "default" is shown as not yet allowed.
        JSInterop.Setup<string>("CekIjinNotifikasi").SetResult("default");
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexProfil");
        app.WaitForAssertion(() => Assert.Contains("Belum diizinkan", app.Find(".ijinNotifikasi").TextContent));
        Klik(app, ".ijinNotifikasi button");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("RegisterDevice"));

        // Menu items two and three open the terms and privacy dialogs, and the dialog's button
        // closes them.
        Klik(app, ".listMenu .item", 1);
        app.WaitForAssertion(() => Assert.Contains("SYARAT DAN KETENTUAN", app.Find(".e-dialog.e-popup-open").TextContent));
        Klik(app, ".e-dialog.e-popup-open .tombol button");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Klik(app, ".listMenu .item", 2);
        app.WaitForAssertion(() => Assert.Contains("KEBIJAKAN PRIVASI", app.Find(".e-dialog.e-popup-open").TextContent));
        // The open dialog takes the first navigation and closes; the second one leaves.
        Klik(app, ".listMenu .item", 0);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Assert.EndsWith("/IndexProfil", Nav.Uri);
        Klik(app, ".listMenu .item", 0);
        app.WaitForAssertion(() => Assert.EndsWith("/DataDiriPasien", Nav.Uri));
    }

    [Fact]
    public async Task DataDiri_IsiDariDataUserDanUploadKtp()
    {
        await MasukSebagai("siti@contoh.id");
        UserApi("siti@contoh.id").TanggalLahir = "1995-03-07";
        var app = Buka("/DataDiriPasien");
        app.WaitForAssertion(() => Assert.Equal("S-1", DataDiri(app)["Pendidikan Terakhir"]));
        var isi = DataDiri(app);
        Assert.Equal(new DateTime(1995, 3, 7).ToString("dd MMM yyyy"), isi["Tanggal Lahir"]);
        // A user with no phone number shows "-" in that row. The birth date is shown as dd MMM
        // yyyy.
        Assert.Equal("-", isi["Handphone"]);
        Assert.Equal("Guru", isi["Pekerjaan"]);
        Assert.Equal("siti@contoh.id", isi["Email"]);

        Klik(app, ".belumVerif");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#verifikasiKtp .inputan")));
        // Uploading a card image shows "Menunggu Verifikasi", closes the verification dialog, and
        // leaves the API record at status 3.
        app.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("ktp", "ktp.jpg"));
        app.WaitForAssertion(() => Assert.Equal("Menunggu Verifikasi", app.Find(".tungguVerif").TextContent));
        Assert.Contains("Berhasil Upload data", app.Markup);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#verifikasiKtp .isi")));
        Assert.Equal(3, UserApi("siti@contoh.id").StatusIdCard);
    }

    /// <summary>
    /// The API's status replaces the cached "3": 1 shows "Terverifikasi", 2 shows "Gagal
    /// Verifikasi", and 0 shows "Belum Verifikasi". The card number appears in the markup only for
    /// status 1, and the cache ends holding the API's value.
    /// </summary>
    [Theory]
    [InlineData(1, ".suksesVerif", "Terverifikasi")]
    [InlineData(2, ".gagalVerif", "Gagal Verifikasi")]
    [InlineData(0, ".belumVerif", "Belum Verifikasi")]
    public async Task DataDiri_StatusKtpDariApiMenggantikanCache(int status, string chip, string teks)
    {
        await MasukSebagai("siti@contoh.id");
        UserApi("siti@contoh.id").StatusIdCard = status;
        UserApi("siti@contoh.id").KTP = "3201000000000001";
        Lokal.Isi[EndPoint.VerifikasiIDCardStorage] = "3";
        var app = Buka("/DataDiriPasien");
        app.WaitForAssertion(() => Assert.Equal(teks, app.Find(chip).TextContent));
        app.WaitForAssertion(() => Assert.Equal("S-1", DataDiri(app)["Pendidikan Terakhir"]));
        Assert.Equal(status == 1, app.Markup.Contains("3201000000000001"));
        app.WaitForAssertion(() => Assert.Equal(status.ToString(), Lokal.Isi[EndPoint.VerifikasiIDCardStorage]));
    }

    [Fact]
    public async Task DataDiri_FokusVerifikasiDanGagalTarikStatus()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/DataDiriPasien?focusVerifikasiId=true");
        Assert.Single(app.FindAll(".highlightArea"));
        // Blurring the highlighted area removes the highlight.
        app.Find(".highlightArea").Blur();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".highlightArea")));

        // With a token the API does not accept, loading the verification status fails and the page
        // shows an error message.
        Lokal.Isi[EndPoint.TokenStorage] = "token-kedaluwarsa";
        app = Buka("/DataDiriPasien");
        app.WaitForAssertion(() => Assert.Contains("Gagal tarik data verifikasi", app.Markup));
    }
}
