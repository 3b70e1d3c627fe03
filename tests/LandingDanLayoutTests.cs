/*
 * Covers the landing page, its announcement and language switch, the terms and privacy dialogs,
 * the notification-permission popup, the update bar and the layout's bottom navbar. Open dialogs
 * are tracked as a JSON list in local storage, which Tumpukan reads back. A navigation made while
 * dialogs are open acts as a back press: it closes the top dialog and leaves the address
 * unchanged. JavaScript calls are checked on bUnit's loose interop, and calls that JavaScript
 * would make are made directly on the components.
 */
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
    /// <summary>
    /// Parses the open-dialog list kept in local storage; a missing key reads as an empty list.
    /// </summary>
    private List<ListPopUp> Tumpukan() =>
        System.Text.Json.JsonSerializer.Deserialize<List<ListPopUp>>(Lokal.Isi.GetValueOrDefault(EndPoint.listPopUpStorage) ?? "[]")!;

    [Fact]
    public void Landing_PengumumanSaatIniTampil()
    {
        var app = Buka("/");
        // The announcement arrives asynchronously from the stub content, so the test waits for it.
        app.WaitForAssertion(() => Assert.Contains("Pemeliharaan sistem", app.Find("#indexUtama > .warning").TextContent));
    }

    /// <summary>
    /// With no stored choice the English switch is on, "idn" turns it off and "eng" keeps it on.
    /// Each case then flips the switch.
    /// </summary>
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
        // A scroll on the landing page calls the OnScrollEvent script, and the back-to-top button
        // calls BackToTop.
        app.Find("#indexUtama").TriggerEvent("onscroll", EventArgs.Empty);
        Klik(app, "#bttBtn");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("OnScrollEvent"));
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("BackToTop"));
    }

    [Fact]
    public void SyaratKetentuan_TutupTidakTerbukaLagiSaatRenderUlang()
    {
        var app = Buka("/");
        Klik(app, ".SKfooter span");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#areaSyaratKetentuan .tombol")));
        // Opening the terms dialog pushes one entry, named "SyaratKetentuan2", onto the stored
        // list.
        app.WaitForAssertion(() => Assert.Equal("SyaratKetentuan2", Assert.Single(Tumpukan()).namaPopup));

        Klik(app, "#areaSyaratKetentuan .tombol button");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#areaSyaratKetentuan .tombol")));
        // The close button also pops the dialog's entry.
        app.WaitForAssertion(() => Assert.Empty(Tumpukan()));
        // A scroll re-renders the landing page; the closed dialog must stay closed.
        app.Find("#indexUtama").TriggerEvent("onscroll", EventArgs.Empty);
        Assert.Empty(app.FindAll("#areaSyaratKetentuan .tombol"));
    }

    [Fact]
    public void Dialog_KembaliHanyaMenutupYangTeratas()
    {
        var app = Buka("/");
        Klik(app, ".SKfooter span");
        app.WaitForAssertion(() => Assert.Single(Tumpukan()));
        Klik(app, ".SKfooter span:contains('Kebijakan')");
        app.WaitForAssertion(() => Assert.Equal(2, Tumpukan().Count));
        // Terms then privacy gives two open dialogs and two stored entries, privacy on top.
        Assert.Equal(2, app.FindAll(".e-dialog.e-popup-open").Count);

        Nav.NavigateTo("/login");
        // This navigation closes only the top dialog, privacy, leaving terms open and the address
        // at the root.
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".e-dialog.e-popup-open")));
        Assert.Contains("SYARAT DAN KETENTUAN", app.Find(".e-dialog.e-popup-open").TextContent);
        Assert.Equal("http://localhost/", Nav.Uri);

        // A second back closes terms and empties the list, still without leaving the page.
        Nav.NavigateTo("/login");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Assert.Equal("http://localhost/", Nav.Uri);
        Assert.Empty(Tumpukan());

        Nav.NavigateTo("/login");
        // With no dialog open, the navigation goes through to /login.
        app.WaitForAssertion(() => Assert.EndsWith("/login", Nav.Uri));
    }

    [Fact]
    public void Dialog_TutupDanOverlayMelepasEntriTumpukan()
    {
        var app = Buka("/");
        Klik(app, ".SKfooter span");
        Klik(app, ".SKfooter span:contains('Kebijakan')");
        app.WaitForAssertion(() => Assert.Equal(2, Tumpukan().Count));
        // Index 1 among the open dialogs' buttons closes privacy, leaving only the terms entry.
        Klik(app, ".e-dialog.e-popup-open .tombol button", 1);
        app.WaitForAssertion(() => Assert.Equal("SyaratKetentuan2", Assert.Single(Tumpukan()).namaPopup));

        // The terms dialog, now on top, takes the back.
        Nav.NavigateTo("/login");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Assert.Equal("http://localhost/", Nav.Uri);

        Klik(app, ".SKfooter span:contains('Kebijakan')");
        app.WaitForAssertion(() => Assert.Single(Tumpukan()));
        // A click on the overlay also closes the dialog and pops its entry.
        Klik(app, ".e-dlg-overlay");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        app.WaitForAssertion(() => Assert.Empty(Tumpukan()));
    }

    [Fact]
    public void SyaratDanKebijakan_DariRegistrasi()
    {
        var app = Buka("/registrasi");
        // On the registration form the first span opens terms and the second opens privacy.
        Klik(app, ".centangan span");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#areaSyaratKetentuan .tombol")));
        Klik(app, "#areaSyaratKetentuan .tombol button");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".e-dialog.e-popup-open")));
        Klik(app, ".centangan span", 1);
        app.WaitForAssertion(() => Assert.Contains("KEBIJAKAN PRIVASI", app.Find(".e-dialog.e-popup-open").TextContent));
    }

    [Fact]
    public async Task ComingSoon_PengumumanDanLogout()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/comingSoon");
        app.WaitForAssertion(() => Assert.Contains("akan segera hadir", app.Find("#comingSoon .teks").TextContent));
        // The button signs out, returning to the landing page and removing the stored token.
        Klik(app, "#comingSoon button");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#indexUtama")));
        Assert.False(Lokal.Isi.ContainsKey(EndPoint.TokenStorage));
    }

    /// <summary>
    /// The bottom navbar shows on the profile page and is hidden on the calculator index and on the
    /// personal-data page with the identity-verification focus.
    /// </summary>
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
        // The layout asks JavaScript for the permission popup on render; the test then calls
        // OnPopupNotif itself, as JavaScript would.
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("PopupNotif"));
        var popup = app.FindComponent<PopupIzinNotifikasi>();
        popup.InvokeAsync(() => popup.Instance.OnPopupNotif());
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#izinNotifikasi .tombol")));
        app.WaitForAssertion(() => Assert.Equal("PopupIzinNotifikasi", Assert.Single(Tumpukan()).namaPopup));
        // The first span is "later": it calls nantidulu, closes the popup and pops its entry.
        Klik(app, "#izinNotifikasi .tombol span");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#izinNotifikasi .tombol")));
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("nantidulu"));
        app.WaitForAssertion(() => Assert.Empty(Tumpukan()));

        popup.InvokeAsync(() => popup.Instance.OnPopupNotif());
        // Reopened, the second span calls RegisterDevice and closes the popup.
        Klik(app, "#izinNotifikasi .tombol span:nth-of-type(2)");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("RegisterDevice"));
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#izinNotifikasi .tombol")));
    }

    [Fact]
    public void UpdateAvailableDetector_BarSaatServiceWorkerBaruMenunggu()
    {
        var app = Buka("/");
        // The detector registers for update notices on render; its bar appears only once
        // OnUpdateAvailable is called, and its button then calls AktifkanUpdate.
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("registerForUpdateAvailableNotification"));
        Assert.Empty(app.FindAll(".updateTersedia"));
        var detektor = app.FindComponent<UpdateAvailableDetector>();
        detektor.InvokeAsync(() => detektor.Instance.OnUpdateAvailable());
        Klik(app, ".updateTersedia button");
        app.WaitForAssertion(() => JSInterop.VerifyInvoke("AktifkanUpdate"));
    }
}

/// <summary>With a content file whose announcements lie outside now.</summary>
public class KontenLampauTests : KonteksUji
{
    /// <summary>
    /// Passes a content file, copied beside the test binaries, to the stub API, whose announcements
    /// fall outside the current date.
    /// </summary>
    public KontenLampauTests() : base(Path.Combine(AppContext.BaseDirectory, "konten-lampau.json")) { }

    [Fact]
    public async Task PengumumanDiLuarTanggalTidakTampil()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/comingSoon");
        // "..." shows until the announcement arrives; one outside its dates then shows nothing.
        app.WaitForAssertion(() => Assert.DoesNotContain("<p>...</p>", app.Markup));
        Assert.DoesNotContain("Pengumuman nanti", app.Markup);

        // Signs out through the repository so the root shows the guest landing page.
        await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Logout();
        app = Buka("/");
        // A wait for an absence would pass at once, so a fixed delay gives the announcement time
        // to load before its absence is checked.
        await Task.Delay(500);
        Assert.Empty(app.FindAll("#indexUtama > .warning"));
    }
}
