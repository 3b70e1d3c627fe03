using System.Text.RegularExpressions;
using Blazored.LocalStorage;
using Bunit;
using LormeNix;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using StubApi;

namespace LormeNix.Tests;

/// <summary>
/// The app's services joined as Program.cs joins them, talking to stubs/Api hosted in-process;
/// local storage is kept in memory and the API's clock is the test's.
/// </summary>
public abstract class KonteksUji : BunitContext
{
    protected readonly JamUji Jam = new();
    protected readonly LokalPalsu Lokal = new();
    protected readonly WebApplicationFactory<StubApi.Program> Api;

    /// <summary>
    /// The pages' countdown timers call StateHasChanged from their own thread. The browser runs
    /// WebAssembly on one thread, so that is fine there; under bUnit such a tick is dropped.
    /// </summary>
    static KonteksUji() => System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e =>
        e is InvalidOperationException && e.Message.StartsWith("The current thread is not associated with the Dispatcher"));

    protected KonteksUji(string? kontenFile = null)
    {
        Api = new WebApplicationFactory<StubApi.Program>().WithWebHostBuilder(b =>
        {
            if (kontenFile != null) b.UseSetting("KontenFile", kontenFile);
            b.ConfigureServices(s => s.AddSingleton<TimeProvider>(Jam));
        });
        JSInterop.Mode = JSRuntimeMode.Loose;
        // bUnit's authorization placeholders give way to the app's own.
        Services.RemoveAll<Microsoft.AspNetCore.Authorization.IAuthorizationService>();
        Services.RemoveAll<Microsoft.AspNetCore.Authorization.IAuthorizationPolicyProvider>();
        Layanan.Daftar(Services, new Uri("http://localhost/"));
        Services.AddScoped(_ => Api.CreateClient());
        Services.AddSingleton<ILocalStorageService>(Lokal);
    }

    protected NavigationManager Nav => Services.GetRequiredService<NavigationManager>();
    protected T Repo<T>() where T : notnull => Services.GetRequiredService<T>();
    protected KotakSurat Surat => Api.Services.GetRequiredService<KotakSurat>();

    /// <summary>Renders the app's Router at the given address, as the browser would open it.</summary>
    protected IRenderedComponent<App> Buka(string url)
    {
        Nav.NavigateTo(url);
        var app = Render<App>();
        // AuthorizeRouteView shows its placeholder until the signed-in state is read.
        app.WaitForState(() => !app.Markup.Contains("Authorizing..."));
        return app;
    }

    /// <summary>
    /// Clicks once the element is there; a render between finding and clicking renews the
    /// element's handler, so the click is tried again on the next render.
    /// </summary>
    protected static void Klik(IRenderedComponent<App> app, string selector, int urutan = 0) =>
        app.WaitForAssertion(() => app.FindAll(selector)[urutan].Click());

    protected static void Ubah(IRenderedComponent<App> app, string selector, int urutan, object nilai) =>
        app.WaitForAssertion(() => app.FindAll(selector)[urutan].Change(nilai));

    protected string SuratTerakhir(string email) => Surat.Terkirim.Last(s => s.Ke == email).Isi;

    protected string OtpTerakhir(string email) => Regex.Match(SuratTerakhir(email), @"\d{6}").Value;

    /// <summary>Registers, confirms and signs in through the app's own repository.</summary>
    protected async Task<string> MasukSebagai(string email, string password = "Rahasia#1")
    {
        var auth = Repo<IAuthenticationRepository>();
        var id = (await auth.Register(new RegisterModel
        {
            NamaLengkap = "Siti Aminah", EmailAddress = email, Password = password, Password2 = password,
            Pekerjaan = "Guru", PendidikanTerakhir = "S-1", SetujuSyarat = true,
        })).Isi;
        await auth.ConfirmEmail(id, OtpTerakhir(email));
        await auth.Login(new LoginModel { EmailAddress = email, Password = password });
        return id;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) Api.Dispose();
        base.Dispose(disposing);
    }
}

/// <summary>bUnit's waits block a pool thread each; on two cores the pool must start with more.</summary>
internal static class KolamThread
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Naikkan() => ThreadPool.SetMinThreads(32, 32);
}

public class JamUji : TimeProvider
{
    public DateTimeOffset Sekarang { get; set; } = DateTimeOffset.UtcNow;
    public override DateTimeOffset GetUtcNow() => Sekarang;
}

/// <summary>
/// Browser local storage, in memory, holding JSON as Blazored.LocalStorage does. Every call yields
/// once, as the JavaScript interop of the browser does.
/// </summary>
public class LokalPalsu : ILocalStorageService
{
    public readonly Dictionary<string, string> Isi = new();

    public async ValueTask ClearAsync(CancellationToken c = default) { await Task.Yield(); Isi.Clear(); }
    public async ValueTask<T?> GetItemAsync<T>(string key, CancellationToken c = default)
    {
        await Task.Yield();
        return Isi.TryGetValue(key, out var v) ? System.Text.Json.JsonSerializer.Deserialize<T>(v) : default;
    }
    public async ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken c = default) { await Task.Yield(); return Isi.GetValueOrDefault(key); }
    public async ValueTask<string?> KeyAsync(int index, CancellationToken c = default) { await Task.Yield(); return Isi.Keys.ElementAtOrDefault(index); }
    public async ValueTask<IEnumerable<string>> KeysAsync(CancellationToken c = default) { await Task.Yield(); return Isi.Keys.ToList(); }
    public async ValueTask<bool> ContainKeyAsync(string key, CancellationToken c = default) { await Task.Yield(); return Isi.ContainsKey(key); }
    public async ValueTask<int> LengthAsync(CancellationToken c = default) { await Task.Yield(); return Isi.Count; }
    public async ValueTask RemoveItemAsync(string key, CancellationToken c = default) { await Task.Yield(); Isi.Remove(key); }
    public async ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken c = default) { await Task.Yield(); foreach (var k in keys) Isi.Remove(k); }
    public async ValueTask SetItemAsync<T>(string key, T data, CancellationToken c = default) { await Task.Yield(); Isi[key] = System.Text.Json.JsonSerializer.Serialize(data); }
    public async ValueTask SetItemAsStringAsync(string key, string data, CancellationToken c = default) { await Task.Yield(); Isi[key] = data; }
    public event EventHandler<ChangingEventArgs>? Changing { add { } remove { } }
    public event EventHandler<ChangedEventArgs>? Changed { add { } remove { } }
}
