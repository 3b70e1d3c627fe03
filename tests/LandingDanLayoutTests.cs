using Bunit;
using LormeNix.Shared;
using Microsoft.AspNetCore.Components;
using ServiceProxies.Models;
using SharedComponent.Static;
using Xunit;

namespace LormeNix.Tests;

/// <summary>Landing page, announcements, the terms and privacy dialogs, and the layout.</summary>
public class LandingDanLayoutTests : KonteksUji
{
    private List<ListPopUp> Tumpukan() =>
        System.Text.Json.JsonSerializer.Deserialize<List<ListPopUp>>(Lokal.Isi.GetValueOrDefault(EndPoint.listPopUpStorage) ?? "[]")!;

    [Fact]
    public void Landing_PengumumanSaatIniTampil()
    {
        var app = Buka("/");
        app.WaitForAssertion(() => Assert.Contains("Pemeliharaan sistem", app.Find("#indexUtama > .warning").TextContent));
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData("idn", false)]
    [InlineData("eng", true)]
    public void Landing_PilihanBahasaDariPenyimpanan(string? bahasa, bool eng)
    {
        if (bahasa != null) Lokal.Isi[EndPoint.BahasaStorage] = bahasa;
        var app = Buka("/");
        app.WaitForAssertion(() => Assert.Equal(eng, app.Find("#switchBahasa").HasAttribute("checked")));
        app.Find("#switchBahasa").Change(!eng);
        Assert.Equal(!eng, app.Find("#switchBahasa").HasAttribute("checked"));
    }

    [Fact]
    public void Landing_TombolKembaliKeAtasDanGulir()
    {
        var app = Buka("/");
        app.Find("#indexUtama").TriggerEvent("onscroll", EventArgs.Empty);
        app.Find("#bttBtn").Click();
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("OnScrollEvent"));
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("BackToTop"));
    }

    [Fact]
    public void SyaratKetentuan_TutupTidakTerbukaLagiSaatRenderUlang()
    {
        var app = Buka("/");
        app.Find(".SKfooter span").Click();
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#areaSyaratKetentuan .tombol")));
        app.WaitForAssertion(() => Assert.Equal("SyaratKetentuan2", Assert.Single(Tumpukan()).namaPopup));

        app.Find("#areaSyaratKetentuan .tombol button").Click();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#areaSyaratKetentuan .tombol")));
        // A scroll re-renders the landing page; the closed dialog must stay closed.
        app.Find("#indexUtama").TriggerEvent("onscroll", EventArgs.Empty);
        Assert.Empty(app.FindAll("#areaSyaratKetentuan .tombol"));
    }

    [Fact]
    public void Dialog_KembaliHanyaMenutupYangTeratas()
    {
        var app = Buka("/");
        app.Find(".SKfooter span").Click();
        app.WaitForAssertion(() => Assert.Single(Tumpukan()));
        app.Find(".SKfooter span:contains('Kebijakan')").Click();
        app.WaitForAssertion(() => Assert.Equal(2, Tumpukan().Count));
        Assert.Equal(2, app.FindAll(".e-dialog.e-popup-open").Count);

        Nav.NavigateTo("/login");
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".e-dialog.e-popup-open")));
        Assert.Contains("SYARAT DAN KETENTUAN", app.Find(".e-dialog.e-popup-open").TextContent);
        Assert.Equal("http://localhost/", Nav.Uri);

        Nav.NavigateTo("/login");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Assert.Equal("http://localhost/", Nav.Uri);
        Assert.Empty(Tumpukan());

        Nav.NavigateTo("/login");
        app.WaitForAssertion(() => Assert.EndsWith("/login", Nav.Uri));
    }

    [Fact]
    public void SyaratDanKebijakan_DariRegistrasi()
    {
        var app = Buka("/registrasi");
        app.Find(".centangan span").Click();
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#areaSyaratKetentuan .tombol")));
        app.Find("#areaSyaratKetentuan .tombol button").Click();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        app.FindAll(".centangan span")[1].Click();
        app.WaitForAssertion(() => Assert.Contains("KEBIJAKAN PRIVASI", app.Find(".e-dialog.e-popup-open").TextContent));
    }

    [Fact]
    public async Task ComingSoon_PengumumanDanLogout()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/comingSoon");
        app.WaitForAssertion(() => Assert.Contains("akan segera hadir", app.Find("#comingSoon .teks").TextContent));
        app.Find("#comingSoon button").Click();
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#indexUtama")));
        Assert.False(Lokal.Isi.ContainsKey(EndPoint.TokenStorage));
    }

    [Theory]
    [InlineData("/IndexProfil", true)]
    [InlineData("/indexKalkulator", false)]
    [InlineData("/DataDiriPasien?focusVerifikasiId=true", false)]
    public async Task NavbarMobile_TersembunyiDiUrlTertentu(string url, bool tampil)
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka(url);
        app.WaitForAssertion(() => Assert.Equal(tampil, app.FindAll("#navbarBawah").Any()));
    }

    [Fact]
    public void PopupIzinNotifikasi_DibukaJavaScriptNantiSajaDanAktifkan()
    {
        var app = Buka("/");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("PopupNotif"));
        var popup = app.FindComponent<PopupIzinNotifikasi>();
        popup.InvokeAsync(() => popup.Instance.OnPopupNotif());
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#izinNotifikasi .tombol")));
        app.WaitForAssertion(() => Assert.Equal("PopupIzinNotifikasi", Assert.Single(Tumpukan()).namaPopup));
        app.Find("#izinNotifikasi .tombol span").Click();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#izinNotifikasi .tombol")));
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("nantidulu"));

        popup.InvokeAsync(() => popup.Instance.OnPopupNotif());
        app.WaitForElement("#izinNotifikasi .tombol span:nth-of-type(2)").Click();
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("RegisterDevice"));
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#izinNotifikasi .tombol")));
    }

    [Fact]
    public void UpdateAvailableDetector_BarSaatServiceWorkerBaruMenunggu()
    {
        var app = Buka("/");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("registerForUpdateAvailableNotification"));
        Assert.Empty(app.FindAll(".updateTersedia"));
        var detektor = app.FindComponent<UpdateAvailableDetector>();
        detektor.InvokeAsync(() => detektor.Instance.OnUpdateAvailable());
        app.WaitForElement(".updateTersedia button").Click();
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("AktifkanUpdate"));
    }
}

/// <summary>With a content file whose announcements lie outside now and that holds no articles.</summary>
public class KontenLampauTests : KonteksUji
{
    public KontenLampauTests() : base(Path.Combine(AppContext.BaseDirectory, "konten-lampau.json")) { }

    [Fact]
    public async Task PengumumanDiLuarTanggalTidakTampil()
    {
        var app = Buka("/");
        await Task.Delay(300);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#indexUtama > .warning")));

        await MasukSebagai("siti@contoh.id");
        app = Buka("/comingSoon");
        await Task.Delay(300);
        Assert.DoesNotContain("Pengumuman nanti", app.Markup);
        Assert.DoesNotContain("<p>...</p>", app.Markup);
    }

    [Fact]
    public async Task Dashboard_BelumAdaArtikel()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexDashboard");
        app.WaitForAssertion(() => Assert.Contains("Belum Ada Artikel", app.Find(".sliderArea").TextContent));
        Assert.Empty(app.FindAll(".transaksiPending"));
    }
}
