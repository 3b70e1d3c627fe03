/*
 * Visiting /logout signs the user out through the authentication repository, then sends the
 * browser to the root page with a from=logout query value.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using ServiceProxies.Contracts;

namespace LormeNix.Pages.Users
{
    [Route("/logout")]
    public class Logout : ComponentBase
    {
        protected override async Task OnInitializedAsync()
        {
            await _authRepo.Logout();
            _navManager.NavigateTo("/?from=logout");
        }

        [Inject] private NavigationManager _navManager { get; set; }
        [Inject] private IToastService _toast { get; set; }
        [Inject] private IAuthenticationRepository _authRepo { get; set; }
    }
}
