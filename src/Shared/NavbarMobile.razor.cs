/*
 * Renders four NavLink menu items inside an AuthorizeView and keeps a visibility flag in step with
 * the current address. The address is read once at initialization, then replaced on every
 * LocationChanged event and every menu click. Each of these reruns AturVisibilitas, which sets the
 * flag and requests a re-render. Dispose removes the navigation handler that OnInitialized
 * subscribed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace LormeNix.Shared
{
    /// <summary>
    /// Bottom navigation bar, shown only to authorized users and hidden on pages whose URL contains
    /// one of the fragments listed in AturVisibilitas.
    /// </summary>
    public class NavbarMobile : ComponentBase, IDisposable
    {
        [Inject] NavigationManager _nav { get; set; }

        /// <summary>
        /// Starts true so the bar shows until OnInitialized has checked the first address.
        /// </summary>
        bool isVisible = true;
        string url = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => navbar =>
            {
                // When hidden, the authorized fragment renders nothing at all, not even the outer
                // container.
                if (isVisible)
                {
                    navbar.OpenElement(2, "div");
                    navbar.AddAttribute(3, "id", "navbarBawah");
                    navbar.AddAttribute(4, "b-fc5flgscfb");
                    navbar.OpenElement(5, "div");
                    navbar.AddAttribute(6, "class", "wrap");
                    navbar.AddAttribute(7, "b-fc5flgscfb");
                    TambahMenu(navbar, 8, "IndexDashboard", "Content", "Beranda");
                    TambahMenu(navbar, 9, "IndexDiaryDrarotra", "IndexDiaryDrarotra", "Diary Drarotra");
                    TambahMenu(navbar, 10, "IndexPesanan", "IndexPesanan", "Pesanan");
                    TambahMenu(navbar, 11, "IndexProfil", "IndexProfil", "Profil");
                    navbar.CloseElement();
                    navbar.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each item is wrapped in a region keyed by the caller's sequence (8 to 11), so the inner
        /// numbers 0 to 8 can repeat for every item without clashing.
        /// </summary>
        private void TambahMenu(RenderTreeBuilder builder, int sequence, string href, string konten, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<NavLink>(0);
            builder.AddAttribute(1, "class", "nav-link");
            builder.AddAttribute(2, "href", href);
            // A click stores konten in url, not the link target. For Beranda that is "Content",
            // which matches no fragment and so shows the bar; a later LocationChanged recomputes
            // from the real address.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Cek(konten)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(isi =>
            {
                isi.AddMarkupContent(5, "<div class=\"icon\" b-fc5flgscfb></div>");
                isi.OpenElement(6, "span");
                isi.AddAttribute(7, "b-fc5flgscfb");
                isi.AddContent(8, label);
                isi.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override void OnInitialized()
        {
            url = _nav.Uri;
            AturVisibilitas();

            // Subscribed only after the first check; Dispose unsubscribes, otherwise the
            // NavigationManager would keep calling into a removed component.
            _nav.LocationChanged += LocationChanged;
            base.OnInitialized();
        }

        public void Dispose() => _nav.LocationChanged -= LocationChanged;

        private void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            url = e.Location;
            AturVisibilitas();
        }

        private void Cek(string konten)
        {
            url = konten;
            AturVisibilitas();
        }

        private void AturVisibilitas()
        {
            // Each test is a case-insensitive substring match on the whole address, query string
            // included. "/IndexChat?id=5" lowercases to contain "indexchat" and hides the bar.
            // "carilayanan" also matches every address containing "carilayanantatapmuka".
            if (url.ToLower().Contains("artikel") || url.ToLower().Contains("indexkelasbumil") ||
                url.ToLower().Contains("logout") || url.ToLower().Contains("inputdatakehamilan") ||
                url.ToLower().Contains("carilayanantatapmuka") || url.ToLower().Contains("menunggupembayaran") ||
                url.ToLower().Contains("indexchat") || url.ToLower().Contains("indexkalkulator") ||
                url.ToLower().Contains("indexpengingat") || url.ToLower().Contains("detailchat") ||
                url.ToLower().Contains("indexfaskes") || url.ToLower().Contains("detailpesananbelumbayar") ||
                url.ToLower().Contains("pagesuksesbayar") || url.ToLower().Contains("orderpending") ||
                url.ToLower().Contains("datadiripasien") || url.ToLower().Contains("indexksprmandiri")
                || url.ToLower().Contains("carilayanan"))
            {
                isVisible = false;
            }
            else
            {
                isVisible = true;
            }

            // Re-renders after every check, including checks started by navigation events rather
            // than by this component's own handlers.
            StateHasChanged();
        }
    }
}
