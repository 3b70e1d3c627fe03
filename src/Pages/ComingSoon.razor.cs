/*
 * Authorized page at /comingSoon/ that, once after its first render, fetches dynamic information
 * for "pasien/ComingSoon" from the injected repository into a nullable model.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent.Static;

namespace LormeNix.Pages
{
    [Authorize]
    [Route("/comingSoon/")]
    public partial class ComingSoon : ComponentBase
    {
        private InformasiDinamis? ModelInformasi = null;
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Guard keeps the fetch to one call per component instance.
            if (firstRender)
            {
                ModelInformasi = await _repo.Get(EndPoint.InformasiDinamisEndPoint, "pasien/ComingSoon");
                // The fetch happens after rendering, so a manual re-render is required to display
                // the loaded model.
                StateHasChanged();
            }
        }

        #region Injeksi
        [Inject]
        private NavigationManager _navMan { get; set; }
        [Inject]
        private IInformasiRepository _repo { get; set; }
        #endregion
    }
}
