/*
 * Drives the account flows through the rendered app: registration with its form checks and
 * password checklist, OTP confirmation with its countdown and resend warning, login outcomes, the
 * redirect for visitors, logout, and password reset by a mailed link. Each test opens a route with
 * Buka, acts on the markup by CSS selector, and waits with WaitForAssertion because API answers
 * arrive after the event handler returns. Calls through Repo prepare or check server state
 * directly. SuratTerakhir and OtpTerakhir read what was mailed to an address, and Jam.Sekarang is
 * the clock the OTP expiry is measured against.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using SharedComponent.Static;
using Xunit;

namespace LormeNix.Tests;

/// <summary>Register, confirm email, login, logout and a new password, against stubs/Api.</summary>
public class AkunTests : KonteksUji
{
    /// <summary>
    /// Fills every registration field with valid values except the email and the two passwords,
    /// which each test chooses. Job and education are set with Change, and the agreement checkbox
    /// is set to true, so only the chosen arguments can make the form invalid.
    /// </summary>
    private void IsiRegistrasi(IRenderedComponent<App> app, string email, string password, string password2)
    {
        app.Find("input[placeholder='Tulis nama anda...']").Input("Siti Aminah");
        app.Find("input[placeholder='Tulis email anda...']").Input(email);
        app.Find("#passwordView").Input(password);
        app.Find("#passwordView2").Input(password2);
        app.Find("input[placeholder='Pekerjaan']").Change("Guru");
        app.Find("select").Change("S-1");
        app.Find(".centangan input").Change(true);
    }

    /// <summary>
    /// A valid submit leads to the OTP page. The route is shaped as a hex id followed by
    /// /registrasi, and a six-digit code is mailed to the address.
    /// </summary>
    [Fact]
    public void Registrasi_MengirimOtpDanMenujuInputOtp()
    {
        var app = Buka("/registrasi");
        IsiRegistrasi(app, "siti@contoh.id", "Rahasia#1", "Rahasia#1");
        app.Find("form#registerAkun").Submit();

        app.WaitForAssertion(() => Assert.Matches("/inputOtp/[0-9a-f]+/registrasi$", Nav.Uri));
        Assert.Matches(@"\d{6}", SuratTerakhir("siti@contoh.id"));
        // The countdown text only appears once the page has loaded the token's time left, so it is
        // awaited separately from the navigation.
        app.WaitForAssertion(() => Assert.Contains("Token expired setelah", app.Markup));
    }

    [Fact]
    public async Task Registrasi_EmailTerpakaiMenampilkanPesanServer()
    {
        // The address is already taken by MasukSebagai, so registering it again returns the
        // server's message and the page stays on /registrasi.
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/registrasi");
        IsiRegistrasi(app, "siti@contoh.id", "Rahasia#1", "Rahasia#1");
        app.Find("form#registerAkun").Submit();
        app.WaitForAssertion(() => Assert.Contains("Email sudah terdaftar", app.Markup));
        Assert.EndsWith("/registrasi", Nav.Uri);
    }

    [Fact]
    public void Registrasi_FormTidakValidTidakMengirimApaPun()
    {
        // An empty submit shows the required-field messages. The filled but invalid submit shows
        // one message per rule. Neither submit may send any mail.
        var app = Buka("/registrasi");
        app.Find("form#registerAkun").Submit();
        app.WaitForAssertion(() => Assert.Contains("Nama lengkap wajib diisi", app.Markup));
        Assert.Contains("Anda harus menyetujui", app.Markup);

        IsiRegistrasi(app, "bukan-email", "rahasia", "lain");
        app.Find("form#registerAkun").Submit();
        app.WaitForAssertion(() => Assert.Contains("Format email tidak valid", app.Markup));
        Assert.Contains("Password minimal 8 karakter", app.Markup);
        Assert.Contains("Password tidak sama", app.Markup);
        Assert.Empty(Surat.Terkirim);
    }

    /// <summary>
    /// Each row lists the class names of the five checklist items in page order. The first item
    /// tracks a length of at least eight: "Ab1 " fails only that one, and "abcdefgh" passes it.
    /// "Ab1 " passes the last four, so a space counts for the fifth check. "Rahasia#1" passes all
    /// five.
    /// </summary>
    [Theory]
    [InlineData("", "False False False False False")]
    [InlineData("abcdefgh", "True True False False False")]
    [InlineData("Ab1 ", "False True True True True")]
    [InlineData("Rahasia#1", "True True True True True")]
    public void Registrasi_ChecklistPasswordMengikutiKetikan(string password, string kelas)
    {
        var app = Buka("/registrasi");
        app.Find("#passwordView").Input(password);
        app.WaitForAssertion(() => Assert.Equal(kelas, string.Join(" ", app.FindAll(".syaratPass .kondisi > div").Select(d => d.ClassName))));
    }

    private static void IsiOtp(IRenderedComponent<App> app, string otp)
    {
        // Types one digit into each of the six boxes in order, then sends a key-up on the sixth
        // box. The next test checks that #confirm loses its disabled attribute after this runs.
        for (var i = 0; i < 6; i++) app.FindAll(".kode input")[i].Input(otp[i].ToString());
        app.FindAll(".kode input")[5].KeyUp(new Microsoft.AspNetCore.Components.Web.KeyboardEventArgs { Key = "1" });
    }

    [Fact]
    public async Task InputOtp_KodeBenarMengonfirmasi()
    {
        // Register's result carries the new account id in Isi, and that id goes into the OTP
        // route.
        var id = (await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Register(Daftar("siti@contoh.id"))).Isi;
        var app = Buka($"/inputOtp/{id}/registrasi");
        // The confirm button starts disabled and is enabled only after all six boxes are filled.
        Assert.True(app.Find("#confirm").HasAttribute("disabled"));
        IsiOtp(app, OtpTerakhir("siti@contoh.id"));
        app.WaitForAssertion(() => Assert.False(app.Find("#confirm").HasAttribute("disabled")));
        // The page instance is kept so that its countdown can be read after the page has left the
        // render tree.
        var halaman = app.FindComponent<Pages.Users.InputOtp>().Instance;
        Klik(app, "#confirm");
        app.WaitForAssertion(() => Assert.Equal("http://localhost/", Nav.Uri));
        // Confirming the code makes the account usable: login with the registered password now
        // succeeds.
        Assert.True((await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Login(new() { EmailAddress = "siti@contoh.id", Password = "Rahasia#1" })).Sukses);

        // The page is gone, and so is its countdown.
        app.WaitForAssertion(() => Assert.Empty(app.FindComponents<Pages.Users.InputOtp>()));
        // Reads the page's non-public Count property by reflection. Over a 2.2 second wait the
        // value must not change, which shows the timer stopped when the page was disposed.
        int Sisa() => (int)typeof(Pages.Users.InputOtp).GetProperty("Count", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(halaman)!;
        var sisa = Sisa();
        await Task.Delay(2200);
        Assert.Equal(sisa, Sisa());
    }

    [Fact]
    public async Task InputOtp_KodeSalahLaluTerlaluBanyakMembukaWarningDanKirimUlang()
    {
        var id = (await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Register(Daftar("siti@contoh.id"))).Isi;
        var otpLama = OtpTerakhir("siti@contoh.id");
        // Picks a code that differs from the real one: "000000", or "111111" when the real code
        // happens to be "000000".
        var salah = otpLama == "000000" ? "111111" : "000000";
        var app = Buka($"/inputOtp/{id}/registrasi");
        IsiOtp(app, salah);
        Klik(app, "#confirm");
        app.WaitForAssertion(() => Assert.Contains("Kode OTP salah", app.Markup));
        // A single wrong code shows the error message but does not open the resend warning yet.
        Assert.Empty(app.FindAll("#warningOtp .isi"));

        Klik(app, "#confirm");
        // The second wrong attempt adds a second toast. The third attempt opens the warning, which
        // states when a resend is allowed.
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll(".blazored-toast").Count));
        Klik(app, "#confirm");
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#warningOtp .isi")));
        Assert.Contains("Kirim ulang dapat dilakukan setelah", app.Find("#warningOtp").TextContent);

        // Arriving again after the code expired: the time left comes from the API, and the
        // warning's button sends a new code.
        Jam.Sekarang = Jam.Sekarang.AddSeconds(601);
        // The second route segment is now the email address instead of "registrasi". The clock was
        // moved 601 seconds, one past the 600-second lifetime the next test measures.
        app = Buka($"/inputOtp/{id}/siti@contoh.id");
        Klik(app, "#warningOtp button");
        app.WaitForAssertion(() => Assert.NotEqual(otpLama, OtpTerakhir("siti@contoh.id")));
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#warningOtp .isi")));
        // The new code has its full 600 seconds, shown as 10 minutes 0 seconds, because the clock
        // has not moved since the resend.
        Assert.Contains("10 menit 0 detik", app.Find(".timer").TextContent);
    }

    /// <summary>
    /// The time left is 600 seconds minus the seconds that passed. 1 gives 599 = 9 min 59 s. 539
    /// gives 61 = 1 min 1 s. 541 gives 59, shown without minutes. 600 gives 0, shown as plain
    /// "Token expired".
    /// </summary>
    [Theory]
    [InlineData(1, "Token expired setelah 9 menit 59 detik")]
    [InlineData(539, "Token expired setelah 1 menit 1 detik")]
    [InlineData(541, "Token expired setelah 59 detik")]
    [InlineData(600, "Token expired")]
    public async Task InputOtp_SisaWaktuDariApi(int detikBerlalu, string teks)
    {
        var id = (await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Register(Daftar("siti@contoh.id"))).Isi;
        Jam.Sekarang = Jam.Sekarang.AddSeconds(detikBerlalu);
        var app = Buka($"/inputOtp/{id}/siti@contoh.id");
        app.WaitForAssertion(() => Assert.Equal(teks, app.Find(".timer p").TextContent));
    }

    [Fact]
    public void InputOtp_DataTidakCocokKembaliKeAwal()
    {
        // An id that matches no registration sends the visitor back to the root.
        var app = Buka("/inputOtp/tidakada/siti@contoh.id");
        app.WaitForAssertion(() => Assert.Equal("http://localhost/", Nav.Uri));
    }

    /// <summary>
    /// Valid registration data that matches the form's rules, used to register accounts directly
    /// through the repository.
    /// </summary>
    private static ServiceProxies.Models.RegisterModel Daftar(string email) => new()
    {
        NamaLengkap = "Siti Aminah", EmailAddress = email, Password = "Rahasia#1", Password2 = "Rahasia#1",
        Pekerjaan = "Guru", PendidikanTerakhir = "S-1", SetujuSyarat = true,
    };

    /// <summary>
    /// Submits the first form on the page, which on /login is the login form.
    /// </summary>
    private static void IsiLogin(IRenderedComponent<App> app, string email, string password)
    {
        app.Find("input[type=email]").Input(email);
        app.Find("#passwordView").Input(password);
        app.Find("form").Submit();
    }

    [Fact]
    public async Task Login_BenarMenampilkanDashboard()
    {
        // Signing in and then logging out leaves an account that accepts the password "Rahasia#1"
        // but has no active session.
        await MasukSebagai("siti@contoh.id");
        await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Logout();
        // A cached article list, as DashboardProfilTests explains.
        Lokal.Isi[EndPoint.ArtikelStorage] = "[]";
        var app = Buka("/login");
        IsiLogin(app, "siti@contoh.id", "Rahasia#1");
        app.WaitForAssertion(() => Assert.Contains("Selamat Datang,", app.Markup));
        // A successful login lands on the root, where the dashboard and the bottom navbar render
        // and the header shows the account's full name.
        Assert.Equal("http://localhost/", Nav.Uri);
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("#navbarBawah")));
        app.WaitForAssertion(() => Assert.Contains("Siti Aminah", app.Find("#indexDashboard .header").TextContent));
    }

    [Fact]
    public async Task Login_SalahMenampilkanToastDanAlert()
    {
        await MasukSebagai("siti@contoh.id");
        await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Logout();
        var app = Buka("/login");
        IsiLogin(app, "siti@contoh.id", "Salah#123");
        // A wrong password shows the server's message both as a toast and as one danger alert, and
        // the page stays on /login.
        app.WaitForAssertion(() => Assert.Contains("Email atau password yang anda masukkan salah", app.Find(".blazored-toast").TextContent));
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".alert-danger")));
        Assert.EndsWith("/login", Nav.Uri);
    }

    [Fact]
    public async Task Login_EmailBelumDikonfirmasiMenujuInputOtp()
    {
        // The account is registered but never confirmed, so a login with its correct password is
        // redirected.
        var id = (await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Register(Daftar("siti@contoh.id"))).Isi;
        var app = Buka("/login");
        IsiLogin(app, "siti@contoh.id", "Rahasia#1");
        // The message before "|||" is toasted, the id after it goes into the address.
        app.WaitForAssertion(() => Assert.Equal($"http://localhost/inputOtp/{id}/siti@contoh.id", Nav.Uri));
        Assert.DoesNotContain("|||", app.Markup);
        Assert.Contains("Email belum dikonfirmasi", app.Markup);
    }

    [Fact]
    public void PengunjungHalamanAuthorizeDiarahkanKeLoginTanpaNavbar()
    {
        // A visitor opening a page that needs authorization is sent to /login, and the bottom
        // navbar is not rendered.
        var app = Buka("/IndexProfil");
        app.WaitForAssertion(() => Assert.EndsWith("/login", Nav.Uri));
        Assert.Empty(app.FindAll("#navbarBawah"));
    }

    [Fact]
    public async Task Logout_LewatWarningLogout()
    {
        await MasukSebagai("siti@contoh.id");
        var app = Buka("/IndexProfil");
        // The fourth item in the profile menu opens the logout warning. Its first button closes
        // the warning, and its second button logs out.
        Klik(app, ".listMenu .item", 3);
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#warningLogout .tombol")));
        Klik(app, "#warningLogout .tombol span:nth-of-type(1)");
        app.WaitForAssertion(() => Assert.Empty(app.FindAll("#warningLogout .tombol")));

        Klik(app, ".listMenu .item", 3);
        Klik(app, "#warningLogout .tombol span:nth-of-type(2)");
        app.WaitForAssertion(() => Assert.Equal("http://localhost/?from=logout", Nav.Uri));
        app.WaitForAssertion(() => Assert.Single(app.FindAll("#indexUtama")));
        // Logout removes the stored token and leaves the authentication state unauthenticated. The
        // address is the root with from=logout.
        Assert.False(Lokal.Isi.ContainsKey(EndPoint.TokenStorage));
        var state = await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();
        Assert.False(state.User.Identity!.IsAuthenticated);
    }

    [Fact]
    public async Task PasswordBaru_LewatTautanEmail()
    {
        await MasukSebagai("siti@contoh.id");
        await Repo<ServiceProxies.Contracts.IAuthenticationRepository>().Logout();
        var app = Buka("/login");
        // The reset link on the login page leads to /ResetPassword. Submitting an email there
        // mails a link containing /BuatPasswordBaru?Id=.
        Klik(app, "p.reset");
        app.WaitForAssertion(() => Assert.EndsWith("/ResetPassword", Nav.Uri));
        app.Find("input[type=email]").Input("siti@contoh.id");
        Klik(app, "button.btnDefault");
        app.WaitForAssertion(() => Assert.Contains("/BuatPasswordBaru?Id=", SuratTerakhir("siti@contoh.id")));

        // Cuts the mailed text from "/BuatPasswordBaru" to its end, so the route with its Id query
        // can be opened in the app.
        var tautan = SuratTerakhir("siti@contoh.id")[SuratTerakhir("siti@contoh.id").IndexOf("/BuatPasswordBaru")..];
        app = Buka(tautan);
        var kolom = app.FindAll(".kontenReset input");
        // Two different passwords are rejected with a mismatch message. Retyping the second one to
        // match is then accepted, and the page goes to the root.
        kolom[0].Input("Baru#2026x");
        app.FindAll(".kontenReset input")[1].Input("Lain#2026x");
        app.Find(".kontenReset form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Password tidak sama", app.Markup));

        app.FindAll(".kontenReset input")[1].Input("Baru#2026x");
        app.Find(".kontenReset form").Submit();
        app.WaitForAssertion(() => Assert.Equal("http://localhost/", Nav.Uri));

        var auth = Repo<ServiceProxies.Contracts.IAuthenticationRepository>();
        // After the reset, the old password fails and the new one logs in.
        Assert.False((await auth.Login(new() { EmailAddress = "siti@contoh.id", Password = "Rahasia#1" })).Sukses);
        Assert.True((await auth.Login(new() { EmailAddress = "siti@contoh.id", Password = "Baru#2026x" })).Sukses);
    }
}
