/*
 * Shows a modal Syncfusion dialog asking the user to allow notifications; it opens when JavaScript
 * calls OnPopupNotif through the object reference registered at initialization. On opening, an
 * entry is appended to a popup stack kept in local storage through IListPopup, and closing removes
 * it. An internal navigation while the dialog is open and on top of that stack closes it and
 * cancels the navigation. Both buttons close the dialog and report the new state through
 * IsBukaChanged; one then calls the JavaScript function "nantidulu", the other starts device
 * registration and raises IsYes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ServiceProxies;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Shared
{
    public class PopupIzinNotifikasi : ComponentBase, IDisposable
    {
        /// <summary>
        /// Every selector is scoped to #izinNotifikasi, the dialog's ID, so these rules reach only
        /// this dialog; the var() colors resolve from whatever the page defines.
        /// </summary>
        private const string Gaya = @"<style>
    #izinNotifikasi.e-dialog {
        max-width: 300px;
        border-radius: 1rem;
        user-select: none;
    }
    #izinNotifikasi.e-dialog .e-dlg-content {
        display: flex;
        flex-direction: column;
        padding: 0 !important;
        border-radius: 1rem;
        overflow: unset;
    }

    #izinNotifikasi .gambar {
        position: relative;
        min-height: 200px;
    }
    #izinNotifikasi img {
        position: absolute;
        top: -2rem;
        left: 0;
        right: 0;
        margin: auto;
        width: 85%;
    }
    #izinNotifikasi .teks {
        text-align: center;
        padding: 1rem;
        padding-bottom: 1.5rem;
    }
    #izinNotifikasi p:nth-of-type(1) {
        font-size: 1.3rem;
        font-weight: 700;
        text-transform: uppercase;
        margin-bottom: 0;
    }
    #izinNotifikasi p:nth-of-type(2) {
        font-size: 1rem;
        font-weight: 400;
        margin-bottom: 0;
    }
    #izinNotifikasi .tombol {
        display: flex;
        justify-content: space-between;
        border-top: 1px solid #e1e1e1;
        border-radius: 0 0 1rem 1rem;
        overflow: hidden;
    }
    #izinNotifikasi .tombol span {
        display: flex;
        justify-content: center;
        align-items: center;
        width: 50%;
        font-size: 1rem;
        font-weight: 600;
        padding: 1rem;
        transition: .3s ease;
        cursor: pointer;
    }
    #izinNotifikasi .tombol span:nth-of-type(1) {
        color: grey;
    }
    #izinNotifikasi .tombol span:nth-of-type(1):hover {
        color: #fff;
        background-color: var(--abang);
    }
    #izinNotifikasi .tombol span:nth-of-type(2) {
        color: var(--primer);
        border-left: 1px solid #eeeeee;
    }
    #izinNotifikasi .tombol span:nth-of-type(2):hover {
        color: #fff;
        background-color: var(--primer);
    }
</style>";

        [Inject] private IListPopup _listPopup { get; set; }
        [Inject] private Blazored.Toast.Services.IToastService _toast { get; set; }
        [Inject] private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// IsBuka drives the dialog's Visible value, and IsBukaChanged carries closes back to the
        /// parent, forming a bindable pair.
        /// </summary>
        [Parameter]
        public bool IsBuka { get; set; }
        [Parameter]
        public EventCallback<bool> IsBukaChanged { get; set; }
        [Parameter]
        public EventCallback<bool> IsYes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "ID", "izinNotifikasi");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "ShowCloseIcon", false);
            builder.AddAttribute(4, "Visible", IsBuka);
            // Keeps IsBuka in step with the dialog's own visibility changes without notifying the
            // parent; that notification happens in Tutup, Tidak and Iya.
            builder.AddAttribute(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsBuka = value));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(7);
                dialog.CloseComponent();
                dialog.OpenComponent<DialogTemplates>(8);
                dialog.AddAttribute(9, "Content", (RenderFragment)(isi =>
                {
                    isi.AddMarkupContent(10, "<div class=\"gambar\"><img src=\"https://cdn.example/aset/Global/izin-notifikasi-pasien.png\"></div>");
                    isi.AddMarkupContent(11, "<div class=\"teks\"><p>Akses Notifikasi</p>\r\n<p>Izinkan akses notifikasi aplikasi dan dapatkan notifikasi chat, artikel, event menarik dan konsultasi online secara real-time pada aplikasi.</p></div>");
                    isi.OpenElement(12, "div");
                    isi.AddAttribute(13, "class", "tombol");
                    isi.OpenElement(14, "span");
                    // "Nanti Saja" goes to Tidak and "Ya, Aktifkan" goes to Iya; both set IsBuka
                    // false before notifying the parent.
                    isi.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Tidak));
                    isi.AddContent(16, "Nanti Saja");
                    isi.CloseElement();
                    isi.OpenElement(17, "span");
                    isi.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Iya));
                    isi.AddContent(19, "Ya, Aktifkan");
                    isi.CloseElement();
                    isi.CloseElement();
                }));
                dialog.CloseComponent();
                dialog.OpenComponent<DialogAnimationSettings>(20);
                dialog.AddAttribute(21, "Effect", DialogEffect.Zoom);
                dialog.AddAttribute(22, "Duration", 200d);
                dialog.CloseComponent();
                dialog.OpenComponent<DialogEvents>(23);
                // A click on the overlay closes the dialog, and every finished close goes through
                // Tutup, so the parent's bound value always learns the dialog is shut.
                dialog.AddAttribute(24, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, Tutup));
                dialog.AddAttribute(25, "OnOverlayModalClick", EventCallback.Factory.Create<OverlayModalClickEventArgs>(this, () => IsBuka = false));
                // Fires every time the dialog opens, so each opening pushes one more entry onto
                // the stored popup stack.
                dialog.AddAttribute(26, "OnOpen", EventCallback.Factory.Create<BeforeOpenEventArgs>(this, Buka));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();

            // The lock is rendered alongside the dialog and stays active for as long as this
            // component exists, but its handler only acts while IsBuka is true.
            builder.OpenComponent<NavigationLock>(27);
            builder.AddAttribute(28, "OnBeforeInternalNavigation", EventCallback.Factory.Create<LocationChangingContext>(this, TutupModalDariNavigation));
            builder.CloseComponent();

            builder.AddMarkupContent(29, Gaya);
        }

        protected override async Task OnInitializedAsync()
        {
            // Registration runs once per component instance; after that, JavaScript decides when
            // to call OnPopupNotif.
            await PopupNotif();
        }

        private async Task Buka()
        {
            await SimpanDataPopup();
        }

        /// <summary>
        /// Numbering example: a missing or empty list gives the new entry urutan 1. A list holding
        /// urutan 1 and 3 gives 4, because the code takes max plus one, not count plus one, so
        /// numbers keep rising after removals.
        /// </summary>
        private async Task SimpanDataPopup()
        {
            var listPopup = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);
            if (listPopup == null || listPopup.Count == 0)
            {
                listPopup = new List<ListPopUp>();
                listPopup.Add(new ListPopUp { urutan = 1, namaPopup = "PopupIzinNotifikasi" });
            }
            else
            {
                listPopup.Add(new ListPopUp
                {
                    urutan = listPopup.Max(x => x.urutan) + 1,
                    namaPopup = "PopupIzinNotifikasi",
                });
            }

            await _listPopup.UbahDataLokalWithClassList(listPopup, Static.EndPoint.listPopUpStorage);
        }

        private async Task TutupModalDariNavigation(Microsoft.AspNetCore.Components.Routing.LocationChangingContext context)
        {
            // While the dialog is closed, navigation passes through untouched.
            if (IsBuka == true)
            {
                var listPopup = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);
                if(listPopup != null)
                {
                    var dataSementara = listPopup.LastOrDefault(x => x.namaPopup == "PopupIzinNotifikasi");
                    if(dataSementara != null)
                    {
                        // The dialog counts as topmost only if its newest entry holds the highest
                        // urutan. With entries 1 (another popup) and 2 (this one), it closes and
                        // blocks the move. If another popup then pushed 3, navigation goes ahead
                        // and this dialog stays open.
                        if(dataSementara.urutan == listPopup.Max(x => x.urutan))
                        {
                            // The entry is removed and saved here; Tutup then also asks the store
                            // to delete by name, and the effect of that second call depends on
                            // IListPopup.
                            listPopup.Remove(dataSementara);
                            await _listPopup.UbahDataLokalWithClassList(listPopup, Static.EndPoint.listPopUpStorage);
                            await Tutup();
                            // The first navigation attempt therefore only closes the dialog, and
                            // the user stays on the current page.
                            context.PreventNavigation();
                        }
                    }
                }
            }
        }

        private async Task PopupNotif()
        {
            // Kept in a field so Dispose can release it; JavaScript holds this reference to reach
            // OnPopupNotif.
            _ref = DotNetObjectReference.Create(this);
            await _jsRuntime.InvokeAsync<object>("PopupNotif", _ref, "OnPopupNotif");
        }

        private DotNetObjectReference<PopupIzinNotifikasi>? _ref;

        /// <summary>Once the component is gone, JavaScript can no longer call back into it.</summary>
        public void Dispose() => _ref?.Dispose();

        [JSInvokable("OnPopupNotif")]
        public Task OnPopupNotif()
        {
            // The call comes from JavaScript rather than a Blazor event handler, so no re-render
            // follows unless StateHasChanged is called.
            IsBuka = true;
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every way of closing ends here, so the stack entry goes however the dialog was closed.
        /// </summary>
        private async Task Tutup()
        {
            IsBuka = false;
            await _listPopup.HapusDataLokalWithClassList("PopupIzinNotifikasi", Static.EndPoint.listPopUpStorage);
            // Local storage is updated before the parent hears that the dialog closed.
            await IsBukaChanged.InvokeAsync(IsBuka);
        }

        private async Task Tidak()
        {
            IsBuka = false;
            await IsBukaChanged.InvokeAsync(IsBuka);
            // Runs only after the parent has been told of the close.
            await _jsRuntime.InvokeAsync<object>("nantidulu");
        }

        private async Task Iya()
        {
            // The registration call is not awaited, so the dialog closes and IsYes fires without
            // waiting for registration to finish.
            _jsRuntime.InvokeAsync<bool>("RegisterDevice");
            IsBuka = false;
            await IsBukaChanged.InvokeAsync(IsBuka);
            await IsYes.InvokeAsync(true);
        }
    }
}
