/*
 * Drives pages that show fixed content through the app's Router, asserting where their links and
 * buttons lead and which dialogs open and close. Each test opens a page with Buka, clicks with
 * Klik and reads the address from the test NavigationManager. Pages that want a signed-in visitor
 * are opened after MasukSebagai has registered and signed in a user against the in-process API.
 */
using Bunit;
using Bunit.TestDoubles;
using Xunit;

namespace LormeNix.Tests;

/// <summary>The pages that need nothing from the API, opened through the app's Router.</summary>
public class HalamanTanpaApiTests : KonteksUji
{
    [Fact]
    public void IndexKalkulator_MenujuKsprDanBeranda()
    {
        var app = Buka("/indexKalkulator");
        // The second item, at index 1, is the KSPR self-screening entry.
        Klik(app, "#indexKalk .item", 1);
        Assert.EndsWith("/indexKSPRmandiri", Nav.Uri);

        app = Buka("/indexKalkulator");
        Klik(app, "#indexKalk .kembali");
        // The dashboard asks for a sign-in, so the visitor passes through it to /login.
        Assert.Contains(((BunitNavigationManager)Nav).History, h => h.Uri == "/IndexDashboard");
    }

    [Fact]
    public void IndexPengingat_DialogTambahBukaDanTutup()
    {
        var app = Buka("/indexPengingat");
        // The dialog's content is not in the markup while the dialog is closed, so an empty match
        // means closed.
        Assert.Empty(app.FindAll("#addPengingat .e-dlg-content .isi"));
        Klik(app, "button:contains('Buat Pengingat')");
        Assert.Single(app.FindAll("#addPengingat .e-dlg-content .isi"));
        Klik(app, "#addPengingat .topNavbar .tutup");
        // Closing may finish on a later render, hence the wait rather than a direct check.
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#addPengingat .e-dlg-content .isi")));
    }

    [Fact]
    public async Task IndexChatDanDetailChat()
    {
        // Sign in first, so the page is reached as a signed-in visitor rather than a guest.
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexChat");
        // The selector matches both plain .item elements and any class starting with "item", so
        // differently styled items are counted too.
        Assert.Equal(6, app.FindAll("#indexChat .item, #indexChat [class^='item']").Count);
        Klik(app, "#indexChat .aktif > div");
        Assert.EndsWith("/DetailChat", Nav.Uri);
        // The detail page renders after navigation, so the test waits for it.
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#detailChat")));
        Klik(app, "#detailChat .topNavbar .kembali");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#indexChat")));
    }

    [Fact]
    public async Task DetailPesananBelumBayar_KembaliKePesanan()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/DetailPesananBelumBayar");
        Assert.Contains("Menunggu Pembayaran", app.Find("#pageDetailPesanan").TextContent);
        Assert.Contains("Total Pembayaran", app.Find("#pageDetailPesanan .isi .rincian").TextContent);
        Klik(app, "#pageDetailPesanan .topNavbar .kembali");
        Assert.EndsWith("/IndexPesanan", Nav.Uri);
    }

    [Fact]
    public void HalamanAwal_PengunjungMelihatLandingPage()
    {
        var app = Buka("/");
        // A guest at the root sees the landing page and not the dashboard.
        Assert.Single(app.FindAll("#indexUtama"));
        Assert.Empty(app.FindAll("#indexDashboard"));
        Klik(app, ".teks.idn button");
        Assert.EndsWith("/login", Nav.Uri);
        // The first click navigated away, so the landing page is opened again before the second
        // button (index 1) is clicked.
        app = Buka("/");
        Klik(app, ".teks.idn button", 1);
        Assert.EndsWith("/registrasi", Nav.Uri);
    }
}
