/*
 * Calls the account API and keeps the signed-in session in browser local storage. Each request
 * goes through the inherited AmbilTeks or AmbilJson, so an unreachable server or an error status
 * comes back as an unsuccessful result instead of an exception. Login stores the token and the
 * cached user flags first and only then notifies AuthStateProvider. Logout removes those keys,
 * plus the cached articles and popup stack, before announcing the anonymous state.
 */
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent.Services;
using SharedComponent.Static;

namespace ServiceProxies
{
    public class AuthenticationRepository : RepositoryDasar, IAuthenticationRepository
    {
        private readonly AuthenticationStateProvider _authState;

        public AuthenticationRepository(HttpClient client, ILocalStorageService localStorage, AuthenticationStateProvider authState)
            : base(client, localStorage)
        {
            _authState = authState;
        }

        /// <summary>
        /// Shape of the successful login body. The web serializer defaults used below match its
        /// lower-case names case-insensitively.
        /// </summary>
        private record HasilLogin(string token, string id, string pp, int statusIdCard, int statusKehamilan);

        public Task<ResponseModel> Register(RegisterModel model) =>
            AmbilTeks(HttpMethod.Post, EndPoint.RegisterEndPoint, JsonContent.Create(model));

        /// <summary>
        /// Keeps the token and the user's cached values, then tells the authentication state.
        /// </summary>
        public async Task<ResponseModel> Login(LoginModel model)
        {
            var hasil = await AmbilTeks(HttpMethod.Post, EndPoint.LoginEndPoint, JsonContent.Create(model));
            if (!hasil.Sukses)
            {
                return hasil;
            }
            // Web defaults give camel-case, case-insensitive matching, so a body with token, id,
            // pp, statusIdCard and statusKehamilan fills this record.
            var login = System.Text.Json.JsonSerializer.Deserialize<HasilLogin>(hasil.Isi, new System.Text.Json.JsonSerializerOptions(System.Text.Json.JsonSerializerDefaults.Web))!;
            await _localStorage.SetItemAsStringAsync(EndPoint.TokenStorage, login.token);
            await _localStorage.SetItemAsStringAsync(EndPoint.PPStorage, login.pp ?? "");
            // Both status numbers are kept as decimal text, for example 1 becomes "1", so readers
            // must parse them back.
            await _localStorage.SetItemAsStringAsync(EndPoint.VerifikasiIDCardStorage, login.statusIdCard.ToString());
            await _localStorage.SetItemAsStringAsync(EndPoint.StatusKehamilanAktifStorage, login.statusKehamilan.ToString());
            ((AuthStateProvider)_authState).NotifyUserAuthentication(login.token);
            // On success Isi carries the user id rather than the raw response text.
            return new ResponseModel { Sukses = true, Isi = login.id };
        }

        public async Task Logout()
        {
            // Clears every key Login wrote plus the article cache and popup stack, so the next
            // user on this browser starts without leftovers.
            await _localStorage.RemoveItemsAsync(new[] { EndPoint.TokenStorage, EndPoint.PPStorage, EndPoint.VerifikasiIDCardStorage,
                EndPoint.StatusKehamilanAktifStorage, EndPoint.ArtikelStorage, EndPoint.listPopUpStorage });
            ((AuthStateProvider)_authState).NotifyUserLogout();
        }

        public Task<ResponseModel> ResetPassword(ResetPassUserModel model) =>
            AmbilTeks(HttpMethod.Post, EndPoint.ResetPasswordEndPoint, JsonContent.Create(model));

        public Task<ResponseModel> CekConfirmEmail(string id, string email) =>
            AmbilTeks(HttpMethod.Get, EndPoint.CekConfirmEmailEndPoint + Uri.EscapeDataString(id) + "/" + Uri.EscapeDataString(email));

        public Task<ResponseModel> ConfirmEmail(string id, string otp) =>
            AmbilTeks(HttpMethod.Post, EndPoint.ConfirmEmailEndPoint + Uri.EscapeDataString(id) + "/" + Uri.EscapeDataString(otp));

        public Task<ResponseModel> KembaliOkDanStringEndPoint(string url) => AmbilTeks(HttpMethod.Get, url);

        public async Task<ResponseIntModel> KembaliOkDanIntEndPoint(string url)
        {
            var hasil = await AmbilTeks(HttpMethod.Get, url);
            // Sukses needs both a 2xx answer and an int body. For example, a body of "42" gives
            // Isi 42, while a body of "abc" or an error message gives Sukses false and Isi 0.
            var sukses = int.TryParse(hasil.Isi, out var angka);
            return new ResponseIntModel { Sukses = hasil.Sukses && sukses, Isi = angka };
        }

        /// <summary>
        /// Null on an unreachable server, a non-2xx or 204 answer, or a body that is not valid
        /// JSON.
        /// </summary>
        public Task<UserModel?> DataUser() => AmbilJson<UserModel>(HttpMethod.Get, EndPoint.DataUserEndPoint);
    }
}
