/*
 * A Blazor profile page for signed-in users, built by hand with a RenderTreeBuilder, that shows
 * the user's photo, name, age and pregnancy status, a menu, the app version and a set of popups.
 * Each popup is opened by a click handler that sets its bool flag, and closed through its
 * IsBukaChanged callback, which writes the flag back. Name, address, age, id and photo file name
 * are set here only through TarikDanCekAturanUser's Changed callbacks. Pregnancy status is first
 * read from local storage, then refreshed from the server after the first render and stored again.
 * Choosing a file uploads it at once and, on success, swaps the photo.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ServiceProxies.Contracts;
using SharedComponent;
using SharedComponent.Components;
using SharedComponent.Models;
using SharedComponent.ModalGeneral;
using LormeNix.Components;
using LormeNix.Shared;
using LormeNix.Pages.Users;
using System.Net.Http.Json;
using static SharedComponent.Static.EndPoint;

namespace LormeNix.Pages;

/// <summary>
/// Authorize limits this route to authenticated users.
/// </summary>
[Authorize, Route("/IndexProfil/")]
public class IndexProfil : ComponentBase
{
    [Inject] IUploadRepository _uploadRepo { get; set; } = default!;
    [Inject] private AuthenticationStateProvider GetAuthenticationStateAsync { get; set; } = default!;
    [Inject] Blazored.Toast.Services.IToastService _toast { get; set; } = default!;
    [Inject] NavigationManager _navMan { get; set; } = default!;
    [Inject] IKelasBumilRepository _kelasBumilRepo { get; set; } = default!;
    /// <summary>
    /// Each Buka flag drives the IsBuka parameter of one popup rendered below; sudahDiklik decides
    /// whether PopupIzinNotifikasi is rendered at all.
    /// </summary>
    private bool IsBukaUnblock, isBukaIjinNotif, sudahDiklik, IsBukaSyarat, IsBukaPrivasi,IsBukaFotoProfil,IsComingSoon,IsBukaLogout;
    /// <summary>
    /// The "-" placeholders show until TarikDanCekAturanUser reports real values.
    /// </summary>
    private string Nama = "-", Alamat = "-";
    private int Usia;
    /// <summary>
    /// Id and PP together form the photo path AlamatPP + Id + "/" + PP; for example, Id "7" and PP
    /// "a.jpg" give a path ending in "7/a.jpg".
    /// </summary>
    private string Id = default!, PP;
    ElementReference focusAwal;

    private const string AlamatPP = "https://patient-files.example/aset/PP/";
    private const string AlamatTanpaFoto = "https://staff-files.example/aset/global/noPicture.jpg";
    /// <summary>
    /// This value is added as a value-less attribute to every element, including those inside raw
    /// markup strings, so that scoped CSS rules selecting on it match the elements built here.
    /// </summary>
    private const string CssScope = "b-0axraeippp";

    /// <summary>
    /// Sequence numbers are fixed constants so the renderer can match frames across renders.
    /// ItemMenu takes five numbers per item from its base (43, 48, 53, 58), which is why the next
    /// free number is 63.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(judul => judul.AddContent(2, "Drarotra.ID - Profil")));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "indexProfil");
        builder.AddAttribute(5, CssScope);
        builder.AddMarkupContent(6, $"<div class=\"abstract\" {CssScope}></div>");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "isi");
        builder.AddAttribute(9, CssScope);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "nama");
        builder.AddAttribute(12, CssScope);

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "foto");
        builder.AddAttribute(15, CssScope);
        builder.OpenElement(16, "img");
        builder.AddAttribute(17, "src", AlamatPP + Id + "/" + PP);
        // If the image fails to load, for example while PP is still unset, the browser swaps in
        // the no-picture image.
        builder.AddAttribute(18, "onerror", $"this.src = '{AlamatTanpaFoto}';");
        builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaFotoProfil));
        builder.AddAttribute(20, CssScope);
        builder.CloseElement();
        builder.OpenComponent<InputFile>(21);
        // The file picker sits inside the photo block, and choosing a file runs OpenFile.
        builder.AddAttribute(22, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OpenFile));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "teks");
        builder.AddAttribute(25, CssScope);
        builder.OpenComponent<AuthorizeView>(26);
        // The name and status are rendered only for an authenticated user; the AuthenticationState
        // context is not used.
        builder.AddAttribute(27, "Authorized", (RenderFragment<AuthenticationState>)(context => isi =>
        {
            isi.OpenElement(28, "p");
            isi.AddAttribute(29, CssScope);
            isi.AddContent(30, Nama);
            isi.CloseElement();
            isi.OpenElement(31, "div");
            isi.AddAttribute(32, CssScope);
            // Ages of 150 or more are not shown. Usia starts at 0, so "0 Tahun" shows until
            // TarikDanCekAturanUser updates it.
            if (Usia < 150)
            {
                isi.OpenElement(33, "span");
                isi.AddAttribute(34, CssScope);
                isi.AddContent(35, Usia);
                isi.AddContent(36, " Tahun");
                isi.CloseElement();
            }
            // A value of 1 means an active pregnancy, as set in OnAfterRenderAsync; any other
            // value shows "Belum Program".
            if (statusKehamilan == 1)
            {
                isi.AddMarkupContent(37, $"<span {CssScope}>Sedang hamil</span>");
            }
            else
            {
                isi.AddMarkupContent(38, $"<span {CssScope}>Belum Program</span>");
            }
            isi.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<PengecekanIjinNotifikasi>(39);
        builder.CloseComponent();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "listMenu");
        builder.AddAttribute(42, CssScope);
        // Only Data Diri navigates away; the other items open popups on this page.
        ItemMenu(43, () => _navMan.NavigateTo("DataDiriPasien", false, false), "fa-user", "Data Diri");
        ItemMenu(48, BukaSyarat, "fa-info-circle", "Syarat dan Ketentuan");
        ItemMenu(53, BukaPrivasi, "fa-book-open", "Kebijakan Privasi");
        ItemMenu(58, BukaLogout, "fa-sign-out-alt", "Logout");
        builder.CloseElement();

        builder.OpenElement(63, "p");
        builder.AddAttribute(64, "class", "versi");
        builder.AddAttribute(65, CssScope);
        builder.AddContent(66, "App Version ");
        builder.AddContent(67, VersionApp);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<PopupFiturComingSoon>(68);
        builder.AddAttribute(69, "IsBuka", IsComingSoon);
        builder.AddAttribute(70, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsComingSoon = nilai));
        builder.CloseComponent();

        builder.OpenComponent<PopupUnblockNotifikasi>(71);
        builder.AddAttribute(72, "IsBuka", IsBukaUnblock);
        builder.AddAttribute(73, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBukaUnblock = nilai));
        builder.CloseComponent();

        if (sudahDiklik)
        {
            builder.OpenComponent<PopupIzinNotifikasi>(74);
            builder.AddAttribute(75, "IsBuka", isBukaIjinNotif);
            builder.AddAttribute(76, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => isBukaIjinNotif = nilai));
            builder.CloseComponent();
        }

        // The current profile values are passed in, and the component pushes updates back through
        // the Changed callbacks. Because each callback is created with this page as its receiver,
        // every update re-renders the page.
        builder.OpenComponent<TarikDanCekAturanUser>(77);
        builder.AddAttribute(78, "WajibTanggalLahir", false);
        builder.AddAttribute(79, "AlamatPembuangan", "logout");
        builder.AddAttribute(80, "WajibAlamat", false);
        builder.AddAttribute(81, "Nama", Nama);
        builder.AddAttribute(82, "NamaChanged", EventCallback.Factory.Create<string>(this, nilai => Nama = nilai));
        builder.AddAttribute(83, "Alamat", Alamat);
        builder.AddAttribute(84, "AlamatChanged", EventCallback.Factory.Create<string>(this, nilai => Alamat = nilai));
        builder.AddAttribute(85, "Usia", Usia);
        builder.AddAttribute(86, "UsiaChanged", EventCallback.Factory.Create<int>(this, nilai => Usia = nilai));
        builder.AddAttribute(87, "Id", Id);
        builder.AddAttribute(88, "IdChanged", EventCallback.Factory.Create<string>(this, nilai => Id = nilai));
        builder.AddAttribute(89, "PP", PP);
        builder.AddAttribute(90, "PPChanged", EventCallback.Factory.Create<string>(this, nilai => PP = nilai));
        builder.CloseComponent();

        builder.OpenComponent<SyaratKetentuan>(91);
        builder.AddAttribute(92, "IsBuka", IsBukaSyarat);
        builder.AddAttribute(93, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBukaSyarat = nilai));
        builder.CloseComponent();

        builder.OpenComponent<KebijakanPrivasi>(94);
        builder.AddAttribute(95, "IsBuka", IsBukaPrivasi);
        builder.AddAttribute(96, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBukaPrivasi = nilai));
        builder.CloseComponent();

        builder.OpenComponent<DetailFotoProfil>(97);
        // Uses the same path as the img src, so a new PP after upload changes both.
        builder.AddAttribute(98, "AlamatFoto", AlamatPP + Id + "/" + PP);
        builder.AddAttribute(99, "IsBuka", IsBukaFotoProfil);
        builder.AddAttribute(100, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBukaFotoProfil = nilai));
        builder.CloseComponent();

        builder.OpenComponent<WarningLogout>(101);
        builder.AddAttribute(102, "IsBuka", IsBukaLogout);
        builder.AddAttribute(103, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBukaLogout = nilai));
        builder.CloseComponent();

        builder.AddMarkupContent(104, $"<div id=\"PopupNotif\" {CssScope}></div>");

        // Consumes sequence numbers urutan through urutan+4, so calls must be spaced five apart or
        // their frames would collide.
        void ItemMenu(int urutan, Action klik, string ikon, string teks)
        {
            builder.OpenElement(urutan, "div");
            builder.AddAttribute(urutan + 1, "class", "item");
            // Wrapping the Action in an EventCallback makes the page re-render after the click
            // handler sets its flag.
            builder.AddAttribute(urutan + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, klik));
            builder.AddAttribute(urutan + 3, CssScope);
            builder.AddMarkupContent(urutan + 4,
                $"<div {CssScope}><i class=\"fas {ikon}\" {CssScope}></i> <span {CssScope}>{teks}</span></div> <i class=\"fas fa-angle-right\" {CssScope}></i>");
            builder.CloseElement();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Shows the last stored pregnancy status before the server check in OnAfterRenderAsync
        // completes. With no stored value yet the status starts at 0 until the server answers.
        int.TryParse(await _kelasBumilRepo.AmbilDataLocalStringOnly(StatusKehamilanAktifStorage), out statusKehamilan);
    }
    /// <summary>
    /// Holds 1 for an active pregnancy and 0 otherwise; int.TryParse leaves it at 0 when the stored
    /// string is missing or not a number.
    /// </summary>
    int statusKehamilan;
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The server check runs only after the first render, so the page first appears with
            // the cached status. A true result from Create marks the pregnancy as active.
            if(await _kelasBumilRepo.Create(DataKehamilanIsAktifExistEndPoint))
            {
                statusKehamilan = 1;
            }
            else
            {
                statusKehamilan = 0;

            }

            // Caches the fresh status so that OnInitializedAsync can show it immediately on the
            // next visit.
            await _kelasBumilRepo.UbahDataLokalStringOnly(statusKehamilan.ToString(), StatusKehamilanAktifStorage);

            // OnAfterRenderAsync does not trigger a render by itself, so without this call the new
            // status would not appear.
            StateHasChanged();
        }
    }

    /// <summary>
    /// These handlers only set flags; the re-render comes from the EventCallback that wraps them.
    /// </summary>
    void BukaSyarat()
    {
        IsBukaSyarat = true;
    }
    void BukaPrivasi()
    {
        IsBukaPrivasi = true;
    }
    void BukaFotoProfil()
    {
        IsBukaFotoProfil = true;
    }
    void ComingSoon()
    {
        IsComingSoon = true;
    }
    void BukaLogout()
    {
        IsBukaLogout = true;
    }

    private async Task OpenFile(InputFileChangeEventArgs e)
    {
        // Uploads the chosen file right away under the "pp" key to the profile-photo endpoint; the
        // result reports success and the new file name.
        var hasilUpload = await _uploadRepo.AmbilFileLangsungUpload(e.File, "pp",PPUploadEndPoint);

        // On failure nothing happens: no toast is shown and the old photo stays.
        if (hasilUpload.isSukses)
        {
            _toast.ShowSuccess("Berhasil Upload pp.");

            // Replacing PP changes the img src and the DetailFotoProfil address on the next
            // render.
            PP = hasilUpload.namaFileBaru;

            // Stores the new photo file name locally under the PP storage key.
            await _kelasBumilRepo.UbahDataLokalStringOnly(PP, PPStorage);

            // Renders the new photo now instead of waiting for the handler to finish.
            StateHasChanged();
        }
    }
}
