/*
 * Shows the signed-in patient's profile fields (birth date, phone, email, NIK with its
 * verification chip, occupation, last education) as a read-only list, built by hand in
 * BuildRenderTree. The values are not fetched here: a TarikDanCekAturanUser child is two-way bound
 * to each field and overwrites the "-" defaults through its Changed callbacks. The verification
 * status arrives in two steps: OnInitializedAsync reads the locally stored copy, then the first
 * OnAfterRenderAsync focuses the NIK row, asks the server and writes the answer back to local
 * storage. Clicking any status chip sets IsBukaVerifikasi, which opens the bound
 * PopupVerifikasiKtp, and the popup can report a new status back into statusIdCard.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using SharedComponent.Components;
using ServiceProxies.Contracts;
using SharedComponent.Services;
using SharedComponent.Static;
using ServiceProxies.Models;
using Blazored.Toast.Services;
using Syncfusion.Blazor.Popups;
using Microsoft.AspNetCore.Components.Authorization;

namespace LormeNix.Pages;
/// <summary>
/// Requires an authenticated user before the /DataDiriPasien/ page renders.
/// </summary>
[Authorize]
[Route("/DataDiriPasien/")]

public class DataDiriPasien : ComponentBase
{
    /// <summary>
    /// Scope attribute added to every element this component emits and repeated literally inside
    /// each raw markup string, so styles scoped to it match both kinds of element; changing it
    /// means changing every literal copy too.
    /// </summary>
    private const string Scope = "b-6mib4vjtlq";

    [Inject]
    private IUploadRepository _uploadRepo { get; set; }

    [Inject]
    private AuthenticationStateProvider GetAuthenticationStateAsync { get; set; }

    [Inject]
    private IToastService _toast { get; set; }

    [Inject]
    private NavigationManager _navMan { get; set; }

    [Inject]
    private IKelasBumilRepository _kelasBumilRepo { get; set; }

    //Data
    private string Handphone = "-";
    /// <summary>
    /// The text fields start as "-", so the list shows a dash until the bound child supplies
    /// values.
    /// </summary>
    private string Email = "-";
    private string KTP = "-";
    private string Pekerjaan = "-";
    private string PendidikanTerakhir = "-";
    private bool IsBukaVerifikasi = false;
    /// <summary>
    /// Kept as a string and parsed on every render; TanggalLahir starts null, and both null and
    /// empty end up displayed as "-".
    /// </summary>
    private string TanggalLahir;
    /// <summary>
    /// Filled by the element-reference capture on the NIK row during render, so it can only be used
    /// from OnAfterRenderAsync onward.
    /// </summary>
    private ElementReference focusAwal;
    private int statusIdCard; //1 udah, 0 belum, 2 gagal, 3 menunggu


    /// <summary>
    /// Read from ?focusVerifikasiId=true in the URL. When true, the NIK row gets the highlight
    /// class until it first loses focus, and after that it stays false for the life of the
    /// component.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "focusVerifikasiId")]
    public bool isHighlightVerifikasiId { get; set; } = false;

    /// <summary>
    /// Maps the highlight flag to the class name used on the NIK row: "highlightArea" while the
    /// flag is set, an empty string otherwise.
    /// </summary>
    public string hightlightClass
    {
        get
        {
            if (!isHighlightVerifikasiId)
            {
                return "";
            }
            else
            {
                return "highlightArea";
            }
        }
    }

    /// <summary>
    /// Sequence numbers (the first argument) are fixed per call site so Blazor's diff can match
    /// elements across renders. Each statusIdCard branch uses its own range (65–70, 71–79, 80–85,
    /// 86–91), so a status change swaps the chip rather than patching it. New markup needs fresh
    /// numbers, not reused ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "dataDiriPasien");
        builder.AddAttribute(2, Scope);
        builder.OpenComponent<TopNavbar>(3);
        builder.AddAttribute(4, "Navigasi", true);
        builder.AddAttribute(5, "Tujuan", "IndexProfil");
        builder.AddAttribute(6, "Judul", "Data Diri");
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n\r\n    ");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "isi");
        builder.AddAttribute(10, Scope);
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "list");
        builder.AddAttribute(13, Scope);

        // Tanggal lahir
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "item");
        builder.AddAttribute(16, Scope);
        builder.AddMarkupContent(17, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"fas fa-birthday-cake\" b-6mib4vjtlq></i></span>\r\n                ");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "teks");
        builder.AddAttribute(20, Scope);
        builder.AddMarkupContent(21, "<p b-6mib4vjtlq>Tanggal Lahir</p>\r\n                    ");
        builder.OpenElement(22, "p");
        builder.AddAttribute(23, Scope);
        // An empty string shows "-". Null reaches Convert.ToDateTime, which returns
        // DateTime.MinValue; that falls below the 1900 cutoff and also shows "-". A parsed date
        // from 1900 onward is shown as a two-digit day, the current culture's abbreviated month
        // name and a four-digit year.
        builder.AddContent(24, TanggalLahir == string.Empty ? "-" : Convert.ToDateTime(TanggalLahir) < new DateTime(1900, 1, 1) ? "-" : Convert.ToDateTime(TanggalLahir).ToString("dd MMM yyyy"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\r\n            ");

        // Handphone
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "item");
        builder.AddAttribute(28, Scope);
        builder.AddMarkupContent(29, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"fas fa-mobile-alt\" b-6mib4vjtlq></i></span>\r\n                ");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "teks");
        builder.AddAttribute(32, Scope);
        builder.AddMarkupContent(33, "<p b-6mib4vjtlq>Handphone</p>\r\n                    ");
        builder.OpenElement(34, "p");
        builder.AddAttribute(35, Scope);
        // Null or empty shows "-"; the same rule is repeated for KTP, Pekerjaan and
        // PendidikanTerakhir.
        builder.AddContent(36, Handphone == string.Empty || Handphone == null ? "-" : Handphone);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n            ");

        // Email
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "item");
        builder.AddAttribute(40, Scope);
        builder.AddMarkupContent(41, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"fas fa-at\" b-6mib4vjtlq></i></span>\r\n                ");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "teks");
        builder.AddAttribute(44, Scope);
        builder.AddMarkupContent(45, "<p b-6mib4vjtlq>Email</p>\r\n                    ");
        builder.OpenElement(46, "p");
        builder.AddAttribute(47, Scope);
        // Email is written as held, with no dash fallback, so an empty value leaves this paragraph
        // blank.
        builder.AddContent(48, Email);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n            ");

        // NIK dan status verifikasi
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "item");
        builder.AddAttribute(52, Scope);
        // This wrapper is what receives focus. tabindex 0 makes the div focusable, the captured
        // reference lets OnAfterRenderAsync focus it, and outline: none hides the browser focus
        // ring so only the highlight class marks it.
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", hightlightClass);
        // Losing focus clears the highlight flag. The EventCallback re-renders the component, and
        // hightlightClass then yields an empty class.
        builder.AddAttribute(55, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, () => isHighlightVerifikasiId = false));
        builder.AddAttribute(56, "tabindex", "0");
        builder.AddAttribute(57, "style", "display: flex; align-items: center; gap: 1rem; width: 100%; outline: none;");
        builder.AddAttribute(58, Scope);
        builder.AddElementReferenceCapture(59, value => focusAwal = value);
        builder.AddMarkupContent(60, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"far fa-address-card\" b-6mib4vjtlq></i></span>\r\n                    ");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "teks");
        builder.AddAttribute(63, Scope);
        builder.AddMarkupContent(64, "<p b-6mib4vjtlq>NIK</p>");
        // Exactly one chip is rendered for statuses 0–3; any other value leaves only the NIK
        // label. Only status 1 shows the KTP number, and the other three show "-". Every chip, the
        // verified one included, opens the popup through BukaVerifikasi.
        if (statusIdCard == 0)
        {
            builder.AddMarkupContent(65, "<p b-6mib4vjtlq>-</p>\r\n                            ");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "belumVerif");
            builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaVerifikasi));
            builder.AddAttribute(69, Scope);
            builder.AddContent(70, "Belum Verifikasi");
            builder.CloseElement();
        }
        if (statusIdCard == 1)
        {
            builder.OpenElement(71, "p");
            builder.AddAttribute(72, Scope);
            builder.AddContent(73, KTP == string.Empty || KTP == null ? "-" : KTP);
            builder.CloseElement();
            builder.AddMarkupContent(74, "\r\n                            ");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "suksesVerif");
            builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaVerifikasi));
            builder.AddAttribute(78, Scope);
            builder.AddContent(79, "Terverifikasi");
            builder.CloseElement();
        }
        if (statusIdCard == 2)
        {
            builder.AddMarkupContent(80, "<p b-6mib4vjtlq>-</p>\r\n                            ");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "gagalVerif");
            builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaVerifikasi));
            builder.AddAttribute(84, Scope);
            builder.AddContent(85, "Gagal Verifikasi");
            builder.CloseElement();
        }
        if (statusIdCard == 3)
        {
            builder.AddMarkupContent(86, "<p b-6mib4vjtlq>-</p>\r\n                            ");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "tungguVerif");
            builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaVerifikasi));
            builder.AddAttribute(90, Scope);
            builder.AddContent(91, "Menunggu Verifikasi");
            builder.CloseElement();
        }
        // Closes the teks div, the focusable wrapper and the NIK item, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(92, "\r\n            ");

        // Pekerjaan
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "item");
        builder.AddAttribute(95, Scope);
        builder.AddMarkupContent(96, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"fas fa-briefcase\" b-6mib4vjtlq></i></span>\r\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "teks");
        builder.AddAttribute(99, Scope);
        builder.AddMarkupContent(100, "<p b-6mib4vjtlq>Pekerjaan</p>\r\n                    ");
        builder.OpenElement(101, "p");
        builder.AddAttribute(102, Scope);
        builder.AddContent(103, Pekerjaan == string.Empty || Pekerjaan == null ? "-" : Pekerjaan);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(104, "\r\n            ");

        // Pendidikan terakhir
        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "item");
        builder.AddAttribute(107, Scope);
        builder.AddMarkupContent(108, "<span class=\"ikon\" b-6mib4vjtlq><i class=\"fas fa-graduation-cap\" b-6mib4vjtlq></i></span>\r\n                ");
        builder.OpenElement(109, "div");
        builder.AddAttribute(110, "class", "teks");
        builder.AddAttribute(111, Scope);
        builder.AddMarkupContent(112, "<p b-6mib4vjtlq>Pendidikan Terakhir</p>\r\n                    ");
        builder.OpenElement(113, "p");
        builder.AddAttribute(114, Scope);
        builder.AddContent(115, PendidikanTerakhir == string.Empty || PendidikanTerakhir == null ? "-" : PendidikanTerakhir);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the list, the isi container and the outer dataDiriPasien div; the popup and the
        // bound child are rendered after it as siblings.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\r\n\r\n");

        // Two-way binding: the popup receives the open flag and the status, and its Changed
        // callbacks write new values back here and re-render this page. If the popup reports false
        // through IsBukaChanged, the open flag here returns to false.
        builder.OpenComponent<PopupVerifikasiKtp>(117);
        builder.AddAttribute(118, "IsBuka", IsBukaVerifikasi);
        builder.AddAttribute(119, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaVerifikasi = value));
        builder.AddAttribute(120, "StatusVerifikasi", statusIdCard);
        builder.AddAttribute(121, "StatusVerifikasiChanged", EventCallback.Factory.Create<int>(this, value => statusIdCard = value));
        builder.CloseComponent();
        builder.AddMarkupContent(122, "\r\n\r\n");

        builder.OpenComponent<TarikDanCekAturanUser>(123);
        // Every Wajib* flag is passed as false. Each value is paired with its Changed callback as
        // a two-way binding: whatever the child reports replaces the field here, and the next
        // render shows it.
        builder.AddAttribute(124, "WajibTanggalLahir", false);
        builder.AddAttribute(125, "WajibHandphone", false);
        builder.AddAttribute(126, "WajibKTP", false);
        builder.AddAttribute(127, "WajibPekerjaan", false);
        builder.AddAttribute(128, "WajibPendidikanTerakhir", false);
        builder.AddAttribute(129, "TanggalLahir", TanggalLahir);
        builder.AddAttribute(130, "TanggalLahirChanged", EventCallback.Factory.Create<string>(this, value => TanggalLahir = value));
        builder.AddAttribute(131, "Email", Email);
        builder.AddAttribute(132, "EmailChanged", EventCallback.Factory.Create<string>(this, value => Email = value));
        builder.AddAttribute(133, "Handphone", Handphone);
        builder.AddAttribute(134, "HandphoneChanged", EventCallback.Factory.Create<string>(this, value => Handphone = value));
        builder.AddAttribute(135, "KTP", KTP);
        builder.AddAttribute(136, "KTPChanged", EventCallback.Factory.Create<string>(this, value => KTP = value));
        builder.AddAttribute(137, "Pekerjaan", Pekerjaan);
        builder.AddAttribute(138, "PekerjaanChanged", EventCallback.Factory.Create<string>(this, value => Pekerjaan = value));
        builder.AddAttribute(139, "PendidikanTerakhir", PendidikanTerakhir);
        builder.AddAttribute(140, "PendidikanTerakhirChanged", EventCallback.Factory.Create<string>(this, value => PendidikanTerakhir = value));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // The cached status lets the chip appear before the server answers. OnAfterRenderAsync
        // replaces it with the server value; with none stored yet it starts at 0.
        Int32.TryParse(await _kelasBumilRepo.AmbilDataLocalStringOnly(EndPoint.VerifikasiIDCardStorage), out statusIdCard);
    }

    /// <summary>
    /// Runs on firstRender only. The element reference exists only after the first render, so
    /// focusing and the server status fetch both run once, here.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await focusAwal.FocusAsync();


            // Requests a render right after focusing, before the server call is awaited.
            StateHasChanged();

            // The server response replaces the cached status that OnInitializedAsync read.
            ResponseCodeCallBackModel tarikStatusIdCard = await _kelasBumilRepo.GetString(EndPoint.tarikStatusIDCardEndPoint);


            // On failure a toast is shown and the cached status stays on screen; local storage is
            // left unchanged.
            if (!tarikStatusIdCard.isSuccess)
            {
                _toast.ShowError("Gagal tarik data verifikasi");
                return;
            }

            // Isi must hold a whole-number status string, because it is parsed with Int32.Parse
            // rather than TryParse.
            statusIdCard = Int32.Parse(tarikStatusIdCard.Isi);

            // Caches the new status so that on the next visit OnInitializedAsync can show it
            // before this request finishes.
            _kelasBumilRepo.UbahDataLokalStringOnly(statusIdCard.ToString(), EndPoint.VerifikasiIDCardStorage);

            // State changed inside OnAfterRenderAsync does not trigger a render on its own, so
            // this call is what makes the fetched chip appear.
            StateHasChanged();
        }
    }


    /// <summary>
    /// Only opens the popup and leaves the status as it is. The automatic re-render after the click
    /// passes IsBuka = true to PopupVerifikasiKtp.
    /// </summary>
    private void BukaVerifikasi()
    {
        IsBukaVerifikasi = true;
    }
}
