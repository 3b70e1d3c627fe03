/*
 * Checks the KSPR self-screening page: the history list, the warning when pregnancy data is
 * missing, and the question form's score and risk group. Screenings are seeded either by posting
 * through the app's own repository with Skrining or by filling in the form. Results are read back
 * from the rendered history and from the stub API's stored user. Each Skrining moves the shared
 * test clock forward a day, so later calls always carry later timestamps.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using ServiceProxies.Contracts.KalkulatorKehamilan;
using ServiceProxies.Models;
using SharedComponent.Static;
using StubApi;
using Xunit;

namespace LormeNix.Tests;

/// <summary>The KSPR self-screening at /indexKSPRmandiri.</summary>
public class KsprTests : KonteksUji
{
    /// <summary>
    /// Reads the user straight from the stub API's data; Single() throws unless exactly one user
    /// exists, which holds because each test signs in once.
    /// </summary>
    private Pengguna UserApi() => Api.Services.GetRequiredService<Data>().Pengguna.Single();

    /// <summary>
    /// Moving the test clock a day ahead first gives every screening a distinct, later timestamp,
    /// so the history order follows call order.
    /// </summary>
    private async Task Skrining(string kelompok, int skor, int trimester)
    {
        Jam.Sekarang = Jam.Sekarang.AddDays(1);
        // Posts through the app's repository, bypassing the form, to seed history quickly.
        await Repo<IKSPRMandiriRepository>().Create(EndPoint.KSPRMandiriEndPoint,
            new KSPRMandiriModel { kelompok_Resiko = kelompok, total_Skor = skor, trimester = trimester });
    }

    /// <summary>
    /// Joins the text of each history item's p and span elements with spaces, giving one string per
    /// row that holds the risk group, date, trimester and points.
    /// </summary>
    private static List<string> Riwayat(IRenderedComponent<App> app) =>
        app.FindAll(".history .wrap > .item .teks").Select(t => string.Join(" ", t.QuerySelectorAll("p, span").Select(e => e.TextContent))).ToList();

    [Fact]
    public async Task Riwayat_KosongLaluTigaTerbaruDanDetail()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/indexKSPRmandiri");
        // With no screenings yet, the empty-history message shows.
        app.WaitForAssertion(() => Assert.Contains("Belum ada riwayat skrining", app.Find(".dataTidakDitemukan").TextContent));

        await Skrining("Rendah", 2, 1);
        await Skrining("Tinggi", 6, 2);
        await Skrining("Sangat Tinggi", 14, 2);
        await Skrining("Tinggi", 10, 3);
        // The page is reopened so it loads the four new screenings.
        app = Buka("/indexKSPRmandiri");
        app.WaitForAssertion(() => Assert.Equal(3, Riwayat(app).Count));
        // Only the newest three show, newest first: 10, 14, then 6 points. The oldest, at 2
        // points, is dropped.
        Assert.Equal(new[] { "10 Poin", "14 Poin", "6 Poin" }, app.FindAll(".history .item .teks div:last-child span:first-child").Select(s => s.TextContent));
        // The newest entry is dated with the test clock as advanced by the last Skrining,
        // formatted in UTC.
        Assert.StartsWith("Risiko Tinggi " + Jam.Sekarang.UtcDateTime.ToString("dd MMM yyyy"), Riwayat(app)[0]);
        Assert.Contains("Trimester 3", Riwayat(app)[0]);

        // The second row, at 14 points, opens its detail.
        Klik(app, ".history .wrap > .item", 1);
        app.WaitForAssertion(() => Assert.Contains("Risiko Sangat Tinggi", app.Find("#detailHistoryKSPR .isi").TextContent));
        Assert.Contains("Total skor: 14 Poin", app.Find("#detailHistoryKSPR .isi").TextContent);
    }

    [Fact]
    public async Task CekSekarang_TanpaDataKehamilanMembukaWarning()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/indexKSPRmandiri");
        Klik(app, ".tombol button");
        // The user has no Hpht, so the form does not open and the missing-pregnancy-data warning
        // shows instead.
        app.WaitForAssertion(() => Assert.Contains("Data kehamilan belum diisi", app.Find("#warningKelengkapanData .isi").TextContent));
        Assert.DoesNotContain("Identitas belum diverifikasi", app.Markup);
        Assert.Empty(app.FindAll("#pertanyaanKSPR .faktor"));
        Lokal.Isi[EndPoint.ArtikelStorage] = "[]"; // the dashboard opens next; see DashboardProfilTests
        Klik(app, "#warningKelengkapanData .item button");
        // The warning's button leads to the dashboard with the pregnancy-data section focused.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/IndexDashboard?focusDataKehamilan=true", Nav.Uri));
    }

    private async Task<IRenderedComponent<App>> BukaPertanyaan()
    {
        await MasukSebagai("siti@contoh.id");
        // A first-day-of-last-period 100 days ago gives the user pregnancy data, so the question
        // form opens instead of the warning.
        UserApi().Hpht = DateTime.Today.AddDays(-100);
        var app = Buka("/indexKSPRmandiri");
        Klik(app, ".tombol button");
        // Waits until every risk factor has a rendered checkbox before the form is used.
        app.WaitForAssertion(() => Assert.Equal(PertanyaanKSPRMandiriFaktor, app.FindAll("#pertanyaanKSPR .faktor").Count));
        return app;
    }

    /// <summary>
    /// Read from the page's own array, so the expected count follows that list.
    /// </summary>
    private static readonly int PertanyaanKSPRMandiriFaktor = LormeNix.Pages.PertanyaanKSPRMandiri.FaktorRisiko.Length;

    /// <summary>
    /// Ticked factors add to a base of 2. Ticking factor 0 gives 6, factors 0 and 5 give 10, and
    /// factors 3 and 10 give 14.
    /// </summary>
    [Theory]
    [InlineData(new int[0], "Total skor: 2 | Risiko Rendah")]
    [InlineData(new[] { 0 }, "Total skor: 6 | Risiko Tinggi")]
    [InlineData(new[] { 0, 5 }, "Total skor: 10 | Risiko Tinggi")]
    [InlineData(new[] { 3, 10 }, "Total skor: 14 | Risiko Sangat Tinggi")]
    public async Task Pertanyaan_SkorDanKelompok(int[] dicentang, string hasil)
    {
        var app = await BukaPertanyaan();
        // Ubah fires a change event on the i-th factor checkbox, ticking it.
        foreach (var i in dicentang) Ubah(app, "#pertanyaanKSPR .faktor input", i, true);
        app.WaitForAssertion(() => Assert.Equal(hasil, app.Find("#pertanyaanKSPR .hasil").TextContent));
    }

    [Fact]
    public async Task Pertanyaan_SimpanMenjadiRiwayatTeratas()
    {
        var app = await BukaPertanyaan();
        await Skrining("Rendah", 2, 1);
        await Skrining("Rendah", 2, 1);
        await Skrining("Tinggi", 6, 1);
        // Reopened so the three seeded screenings are listed before the form is used.
        app = Buka("/indexKSPRmandiri");
        app.WaitForAssertion(() => Assert.Equal(3, Riwayat(app).Count));
        Klik(app, ".tombol button");
        // The save button starts disabled, before any trimester is chosen.
        app.WaitForAssertion(() => Assert.True(app.Find("#pertanyaanKSPR .tombol button").HasAttribute("disabled")));
        // The radio at index 1 is the second trimester, which the saved entry later shows as
        // "Trimester 2".
        Ubah(app, "#pertanyaanKSPR input[name=trimester]", 1, "on");
        Ubah(app, "#pertanyaanKSPR .faktor input", 18, true);
        // The clock moves forward so the new screening is newer than the seeded ones.
        Jam.Sekarang = Jam.Sekarang.AddDays(1);
        Klik(app, "#pertanyaanKSPR .tombol button");

        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#pertanyaanKSPR .faktor")));
        // The base 2 plus the one ticked factor gives 10 points, in group Tinggi, listed at the
        // top.
        app.WaitForAssertion(() => Assert.StartsWith("Risiko Tinggi", Riwayat(app)[0]));
        Assert.Contains("10 Poin", Riwayat(app)[0]);
        Assert.Contains("Trimester 2", Riwayat(app)[0]);
        Assert.Equal(3, Riwayat(app).Count);
        // The list still shows three entries while the API now holds four; the page shows only the
        // newest three.
        Assert.Equal(4, UserApi().RiwayatKspr.Count);
    }

    [Fact]
    public async Task Pertanyaan_TutupAwalLanjutkanLaluAkhiri()
    {
        var app = await BukaPertanyaan();
        // Ticking factor 0 brings the score to 6 before the form is closed.
        Ubah(app, "#pertanyaanKSPR .faktor input", 0, true);
        Klik(app, "#pertanyaanKSPR .topNavbar .tutup");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#warningTutupPertanyaanKSPR .tombol")));

        // The second button continues, keeping the ticks, so the score is still 6.
        Klik(app, "#warningTutupPertanyaanKSPR .tombol button", 1);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#warningTutupPertanyaanKSPR .tombol")));
        Assert.Contains("Total skor: 6", app.Find("#pertanyaanKSPR .hasil").TextContent);

        Klik(app, "#pertanyaanKSPR .topNavbar .tutup");
        // The first button ends the screening; the form closes and nothing is stored in the API.
        Klik(app, "#warningTutupPertanyaanKSPR .tombol button", 0);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#pertanyaanKSPR .faktor")));
        Assert.Empty(UserApi().RiwayatKspr);

        Klik(app, ".tombol button");
        // Reopening starts a fresh form at the base score of 2.
        app.WaitForAssertion(() => Assert.Contains("Total skor: 2", app.Find("#pertanyaanKSPR .hasil").TextContent));
    }
}
