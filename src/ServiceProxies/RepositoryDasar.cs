using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Blazored.LocalStorage;
using ServiceProxies.Models;
using SharedComponent.Static;

namespace ServiceProxies
{
    /// <summary>
    /// What every repository shares: the API client (BaseAddress is the ApiUrl setting), the
    /// signed-in user's token from local storage, and the rule that a failed call answers its
    /// "no" value instead of throwing.
    /// </summary>
    public abstract class RepositoryDasar
    {
        protected readonly HttpClient _client;
        protected readonly ILocalStorageService _localStorage;

        protected RepositoryDasar(HttpClient client, ILocalStorageService localStorage)
        {
            _client = client;
            _localStorage = localStorage;
        }

        /// <summary>Null when the server cannot be reached.</summary>
        protected async Task<HttpResponseMessage?> Kirim(HttpMethod method, string url, HttpContent? isi = null)
        {
            try
            {
                var request = new HttpRequestMessage(method, url) { Content = isi };
                var token = await _localStorage.GetItemAsStringAsync(EndPoint.TokenStorage);
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
                return await _client.SendAsync(request);
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
            {
                return null;
            }
        }

        /// <summary>The body as T on a 2xx answer that has one, otherwise default.</summary>
        protected async Task<T?> AmbilJson<T>(HttpMethod method, string url, HttpContent? isi = null)
        {
            var response = await Kirim(method, url, isi);
            if (response == null || !response.IsSuccessStatusCode || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                return default;
            }
            try
            {
                return await response.Content.ReadFromJsonAsync<T>();
            }
            catch (JsonException)
            {
                return default;
            }
        }

        /// <summary>Sukses for a 2xx answer; Isi is the body text, the server's message on failure.</summary>
        protected async Task<ResponseModel> AmbilTeks(HttpMethod method, string url, HttpContent? isi = null)
        {
            var response = await Kirim(method, url, isi);
            if (response == null)
            {
                return new ResponseModel { Sukses = false, Isi = "Server tidak dapat dihubungi" };
            }
            var teks = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode && string.IsNullOrEmpty(teks))
            {
                teks = "Permintaan gagal (" + (int)response.StatusCode + ")";
            }
            return new ResponseModel { Sukses = response.IsSuccessStatusCode, Isi = teks };
        }
    }
}
