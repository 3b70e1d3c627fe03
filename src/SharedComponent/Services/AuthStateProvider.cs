/*
 * Derives authentication state from the token in local storage: a non-empty token means signed in,
 * and anything else means anonymous. The Notify methods push a new state to subscribers without
 * rereading storage.
 */
using System.Security.Claims;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using SharedComponent.Static;

namespace SharedComponent.Services
{
    /// <summary>
    /// Signed in while local storage holds the token that Login stored; Logout removes it.
    /// </summary>
    public class AuthStateProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorageService _localStorage;
        /// <summary>
        /// One shared instance; an identity created without an authentication type counts as not
        /// authenticated.
        /// </summary>
        private static readonly AuthenticationState Anonim = new(new ClaimsPrincipal(new ClaimsIdentity()));

        public AuthStateProvider(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var token = await _localStorage.GetItemAsStringAsync(EndPoint.TokenStorage);
            return string.IsNullOrEmpty(token) ? Anonim : Masuk(token);
        }

        public void NotifyUserAuthentication(string token) =>
            NotifyAuthenticationStateChanged(Task.FromResult(Masuk(token)));

        public void NotifyUserLogout() => NotifyAuthenticationStateChanged(Task.FromResult(Anonim));

        private static AuthenticationState Masuk(string token) =>
            new(new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, token) }, "token")));
    }
}
