/*
 * Sends the browser to /login as soon as it initializes; the rendered heading shows only until
 * that navigation takes effect.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LormeNix.Shared
{
    public class RedirectToLogin : ComponentBase
    {

        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>RedirectToLogin</h3>");
        }

        protected override void OnInitialized()
        {
            NavigationManager.NavigateTo("/login");
        }

    }
}
