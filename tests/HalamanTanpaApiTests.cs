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
}
