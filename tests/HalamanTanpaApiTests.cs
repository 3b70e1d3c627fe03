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
        app.FindAll("#indexKalk .item")[1].Click();
        Assert.EndsWith("/indexKSPRmandiri", Nav.Uri);

        app = Buka("/indexKalkulator");
        app.Find("#indexKalk .kembali").Click();
        // The dashboard asks for a sign-in, so the visitor passes through it to /login.
        Assert.Contains(((BunitNavigationManager)Nav).History, h => h.Uri == "/IndexDashboard");
    }

    [Fact]
    public void IndexPengingat_DialogTambahBukaDanTutup()
    {
        var app = Buka("/indexPengingat");
        Assert.Empty(app.FindAll("#addPengingat .e-dlg-content .isi"));
        app.Find("button:contains('Buat Pengingat')").Click();
        Assert.Single(app.FindAll("#addPengingat .e-dlg-content .isi"));
        app.Find("#addPengingat .topNavbar .tutup").Click();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#addPengingat .e-dlg-content .isi")));
    }

    [Fact]
    public async Task IndexChatDanDetailChat()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexChat");
        Assert.Equal(6, app.FindAll("#indexChat .item, #indexChat [class^='item']").Count);
        app.Find("#indexChat .aktif > div").Click();
        Assert.EndsWith("/DetailChat", Nav.Uri);
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#detailChat")));
        app.Find("#detailChat .topNavbar .kembali").Click();
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#indexChat")));
    }

    [Fact]
    public async Task DetailPesananBelumBayar_KembaliKePesanan()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/DetailPesananBelumBayar");
        Assert.Contains("Menunggu Pembayaran", app.Find("#pageDetailPesanan").TextContent);
        app.Find("#pageDetailPesanan .topNavbar .kembali").Click();
        Assert.EndsWith("/IndexPesanan", Nav.Uri);
    }

    [Fact]
    public void HalamanAwal_PengunjungMelihatLandingPage()
    {
        var app = Buka("/");
        Assert.Single(app.FindAll("#indexUtama"));
        Assert.Empty(app.FindAll("#indexDashboard"));
        app.Find(".teks.idn button").Click();
        Assert.EndsWith("/login", Nav.Uri);
        app = Buka("/");
        app.FindAll(".teks.idn button")[1].Click();
        Assert.EndsWith("/registrasi", Nav.Uri);
    }
}
