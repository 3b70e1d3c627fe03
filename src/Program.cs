using System.Globalization;
using LormeNix;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

Layanan.Daftar(builder.Services, new Uri(builder.Configuration["ApiUrl"]!));

// The app speaks Indonesian; setting the culture before RunAsync also loads Humanizer's
// Indonesian resources.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("id-ID");

await builder.Build().RunAsync();
