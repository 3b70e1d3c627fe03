/*
 * Registers the app's services for dependency injection. These are an HttpClient whose base
 * address is the given API URL, the toast and local storage services, and authorization with
 * AuthStateProvider as the authentication state. Each repository interface also gets one
 * implementation. All registrations are scoped, which Blazor WebAssembly treats much like single
 * shared instances.
 */
using Blazored.LocalStorage;
using Blazored.Toast;
using Microsoft.AspNetCore.Components.Authorization;
using ServiceProxies;
using ServiceProxies.Contracts;
using ServiceProxies.Contracts.KalkulatorKehamilan;
using SharedComponent.Services;

namespace LormeNix
{
    /// <summary>The services the app runs on; Program.cs joins them with the ApiUrl setting.</summary>
    public static class Layanan
    {
        public static void Daftar(IServiceCollection services, Uri apiUrl)
        {
            services.AddScoped(_ => new HttpClient { BaseAddress = apiUrl });
            services.AddBlazoredToast();
            services.AddBlazoredLocalStorage();
            services.AddAuthorizationCore();
            // Registered under the base type so the authorization components find it.
            // AuthenticationRepository casts the injected provider back to AuthStateProvider, so
            // registering any other provider here makes that cast throw.
            services.AddScoped<AuthenticationStateProvider, AuthStateProvider>();

            services.AddScoped<IAuthenticationRepository, AuthenticationRepository>();
            services.AddScoped<IInformasiRepository, InformasiRepository>();
            services.AddScoped<IUploadRepository, UploadRepository>();
            services.AddScoped<IKelasBumilRepository, KelasBumilRepository>();
            services.AddScoped<IHelperRepository, HelperRepository>();
            services.AddScoped<IArtikelRepository, ArtikelRepository>();
            services.AddScoped<IDataKehamilanRepository, DataKehamilanRepository>();
            services.AddScoped<ICarouselKehamilanRepository, CarouselKehamilanRepository>();
            services.AddScoped<IDiarydrarotraRepository, DiarydrarotraRepository>();
            services.AddScoped<IListPopup, ListPopupRepository>();
            services.AddScoped<IKSPRMandiriRepository, KSPRMandiriRepository>();
        }
    }
}
