/*
 * Builds the signed-in user's home dashboard: a header with profile picture and greeting, a
 * pregnancy-data panel that can be highlighted, a service menu, and an article slider, plus popups
 * bound to component state. Articles are read first from local storage during initialization, then
 * refreshed from the server after the first render and written back locally. User identity values
 * arrive through two-way bindings from the TarikDanCekAturanUser child rather than from injected
 * services. The query flag focusDataKehamilan drives both the highlight styling and a one-shot
 * click suppression shared by the article and Kelas Bumil handlers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent;
using SharedComponent.Components;
using SharedComponent.ModalGeneral;
using DataKehamilanAssembly.Components;

namespace LormeNix.Pages
{
    [Authorize]
    [Route("/IndexDashboard/")]
    public class IndexDashboard : ComponentBase
    {
        [Inject] private IHelperRepository _helper { get; set; }
        [Inject] private IArtikelRepository _artikelRepo { get; set; }
        [Inject] private ICarouselKehamilanRepository _carouselKehamilanRepo { get; set; }
        [Inject] private IDataKehamilanRepository _dataKehamilanRepo { get; set; }
        [Inject] private NavigationManager _navMan { get; set; }

        /// <summary>
        /// The render tree is written by hand, so each sequence number is a fixed source position;
        /// the numbers inside the article loop repeat for every item, which is how the renderer
        /// diffs repeated elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Drarotra.ID - Beranda")));
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "id", "indexDashboard");
            builder.AddMarkupContent(5, "<div class=\"abstract\"></div>");

            builder.OpenComponent<ApakahAdaTransaksiPending>(6);
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "isi");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "header");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "nama");
            builder.OpenElement(13, "img");
            // Id and pp stay null until the bound child reports them, and C# string concatenation
            // treats null as empty, so the first render requests a path with empty segments; the
            // onerror handler swaps in a fallback picture.
            builder.AddAttribute(14, "src", "https://patient-files.example/aset/PP/" + Id + "/" + pp);
            builder.AddAttribute(15, "onerror", "this.src = 'https://staff-files.example/aset/global/noPicture.jpg';");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("IndexProfil", false)));
            builder.CloseElement();
            builder.OpenElement(17, "div");
            builder.AddMarkupContent(18, "<p>Selamat Datang,</p>");
            builder.OpenElement(19, "p");
            builder.AddContent(20, Nama);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "ikon");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ComingSoon));
            builder.AddMarkupContent(24, "<span>00</span><i class=\"far fa-bell\"></i>");
            builder.CloseElement();
            builder.CloseElement();

            // This wrapper takes the highlight class and is made focusable with tabindex so it can
            // lose focus; on blur the flag is cleared, and the next render therefore drops the
            // class.
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", hightlightClass);
            builder.AddAttribute(27, "tabindex", "0");
            builder.AddAttribute(28, "style", "outline:none");
            builder.AddAttribute(29, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, () => isHighlightDataKehamilan = false));
            // The captured reference is what OnAfterRenderAsync focuses on first render, so the
            // blur handler above can only fire once the user moves focus elsewhere.
            builder.AddElementReferenceCapture(30, reference => focusAwal = reference);
            builder.OpenComponent<DataKehamilanDashboard>(31);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "menu");
            builder.AddMarkupContent(34, "<p class=\"judul\">layanan kami</p>");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "boxBtn");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "item");
            builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("cariLayanan", false)));
            builder.AddMarkupContent(40, "<img src=\"menuCariLayanan.png\"><span>Cari Layanan</span>");
            builder.CloseElement();

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "item");
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaIndexKelasBumil));
            builder.AddMarkupContent(44, "<img src=\"menuKelasBumil.png\"><span>Kelas Bumil</span>");
            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "item");
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("indexKalkulator", false)));
            builder.AddMarkupContent(48, "<img src=\"menuKalkKehamilan.png\"><span>Kalkulator Kehamilan</span>");
            builder.CloseElement();

            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "item");
            builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ComingSoon));
            builder.AddMarkupContent(52, "<img src=\"menuDrarotraMedia.png\"><span>Drarotra Media</span>");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "artikel");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "judul");
            builder.AddMarkupContent(57, "<p>Artikel pilihan</p>");
            builder.OpenElement(58, "p");
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaAllArtikel));
            builder.AddContent(60, "Lihat semua");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "sliderArea");
            // Three states: while loading, two skeleton placeholders; after loading with a list,
            // one card per article; after loading with a null list, the empty message.
            if (!isArtikelLoading)
            {
                if (ArtikelModels != null)
                {
                    foreach (var item in ArtikelModels)
                    {
                        builder.OpenElement(63, "div");
                        builder.AddAttribute(64, "class", "itemArtikel");
                        builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BukaArtikel(item)));
                        // The header image is passed as a CSS custom property rather than an img
                        // element, so the stylesheet decides how it is drawn.
                        builder.AddAttribute(66, "style", "--gambar: url(" + SharedComponent.Static.EndPoint.ArtikelHeaderUrl + item.alamatHeader + ")");
                        builder.OpenElement(67, "div");
                        builder.AddAttribute(68, "class", "sub");
                        builder.OpenElement(69, "p");
                        builder.AddContent(70, item.Kategori);
                        builder.CloseElement();
                        builder.AddMarkupContent(71, "<i class=\"fas fa-circle\"></i>");
                        builder.OpenElement(72, "p");
                        // rec_insert is converted to local time before the helper turns it into
                        // relative text.
                        builder.AddContent(73, _helper.UbahHumanize(item.rec_insert.ToLocalTime()));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.OpenElement(74, "p");
                        builder.AddAttribute(75, "class", "title");
                        builder.AddContent(76, item.Judul);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                else
                {
                    builder.AddMarkupContent(77, "<div class=\"noArtikel\"><i class=\"far fa-newspaper\"></i><div><p>Belum Ada Artikel</p><p>Nantikan artikel menarik dari kami</p></div></div>");
                }
            }
            else
            {
                builder.AddMarkupContent(78, "<div class=\"wave lazy\"><div></div><div></div><div></div></div>");
                builder.AddMarkupContent(79, "<div class=\"wave lazy\"><div></div><div></div><div></div></div>");
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<PopupFiturComingSoon>(80);
            builder.AddAttribute(81, "IsBuka", IsComingSoon);
            builder.AddAttribute(82, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsComingSoon = value));
            builder.CloseComponent();

            builder.OpenComponent<IndexNotifikasi>(83);
            builder.AddAttribute(84, "IsBuka", IsBukaNotifikasi);
            builder.AddAttribute(85, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaNotifikasi = value));
            builder.CloseComponent();

            // Id, PP and Nama are two-way bound here; when the child raises the Changed callbacks,
            // the fields update and the header re-renders with the new picture and name. The
            // address "logout" is passed as given.
            builder.OpenComponent<TarikDanCekAturanUser>(86);
            builder.AddAttribute(87, "AlamatPembuangan", "logout");
            builder.AddAttribute(88, "Id", Id);
            builder.AddAttribute(89, "IdChanged", EventCallback.Factory.Create<string>(this, value => Id = value));
            builder.AddAttribute(90, "PP", pp);
            builder.AddAttribute(91, "PPChanged", EventCallback.Factory.Create<string>(this, value => pp = value));
            builder.AddAttribute(92, "Nama", Nama);
            builder.AddAttribute(93, "NamaChanged", EventCallback.Factory.Create<string>(this, value => Nama = value));
            builder.CloseComponent();

            builder.AddMarkupContent(94, "<div id=\"PopupNotif\"></div>");
        }

        [Parameter,SupplyParameterFromQuery(Name ="focusDataKehamilan")]
        public bool isHighlightDataKehamilan { get; set; }
        public bool isGakBolehKlikLink { get; set; }
        /// <summary>
        /// Returns "highlightArea" only while the query flag is set, e.g. a URL with
        /// ?focusDataKehamilan=true gives that class, otherwise an empty class.
        /// </summary>
        public string hightlightClass
        {
            get
            {
                if(!isHighlightDataKehamilan) { return ""; }
                else { return "highlightArea"; } 
            }
        }

        /// <summary>
        /// Null means neither local storage nor the server yielded a list; the render then shows
        /// the empty message.
        /// </summary>
        public IList<ArtikelModel>? ArtikelModels;

        protected override async Task OnInitializedAsync()
        {
            // With the highlight on, the next click on an article or on Kelas Bumil is swallowed
            // once by the handlers below.
            if (isHighlightDataKehamilan) { isGakBolehKlikLink = true; }
        
            StateHasChanged();

            // Loading the local copy here lets the first render already show cached articles
            // before any server call.
            ArtikelModels = await _artikelRepo.AmbilDataArtikelDariLokal();
        }

        private void BukaAllArtikel()
        {
            _navMan.NavigateTo("/Artikel", false);
        }

        /// <summary>
        /// Runs only once; focusing must wait for the first render, because the element reference
        /// is not populated before then.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await focusAwal.FocusAsync();
                StateHasChanged();

                // The server refresh starts only after focus is set, so the highlight panel is
                // focused before the slider changes.
                await TarikDataArtikel();
            }
        }
        /// <summary>
        /// Defaults to false, so the first render shows cached articles or the empty message, never
        /// the skeleton.
        /// </summary>
        public bool isArtikelLoading;

        /// <summary>
        /// Two paths. With a local copy, the server list replaces it, the page re-renders, and the
        /// result is saved locally. Without one, or if the server returned null in the first path,
        /// the skeleton is shown during a second request whose result is also saved.
        /// </summary>
        private async Task TarikDataArtikel()
        {
            ArtikelModels = await _artikelRepo.AmbilDataArtikelDariLokal();

            if(ArtikelModels != null) 
            {
                // ContinueWith assigns the result, so the server list replaces the cached one even
                // when it is null, which then sends control into the next branch.
                await _artikelRepo.Get(Static.EndPoint.ArtikelPasienTigaTerbaruEndPoint)
                          .ContinueWith(x => ArtikelModels = x.Result);

                StateHasChanged();

                await _artikelRepo.UbahDataLokal(ArtikelModels);
            }

            if (ArtikelModels == null)
            {
                // The skeleton shows while the request runs; the continuation stays on the
                // renderer's context for the StateHasChanged below.
                isArtikelLoading = true;
                StateHasChanged();
                ArtikelModels = await _artikelRepo.Get(Static.EndPoint.ArtikelPasienTigaTerbaruEndPoint);
                isArtikelLoading = false;
                await _artikelRepo.UbahDataLokal(ArtikelModels);
            }

            // The final re-render picks up the loading flag reset and whichever list was last
            // assigned.
            StateHasChanged();
        }

        public bool IsComingSoon = false;
        public bool IsBukaNotifikasi = false;

        private void ComingSoon()
        {
            IsComingSoon = true;
        }

        /// <summary>
        /// Setting the flag opens IndexNotifikasi through its bound IsBuka parameter; closing comes
        /// back through IsBukaChanged.
        /// </summary>
        private void BukaNotifikasi()
        {
            IsBukaNotifikasi = true;
        }

        /// <summary>
        /// The slug is the title with spaces turned into dashes and commas, periods, slashes,
        /// colons and at signs removed. For example, "Tips: Makan, Sehat." becomes
        /// "Tips:-Makan,-Sehat." and then "Tips-Makan-Sehat", so the path is
        /// /Artikel/{Id}/Tips-Makan-Sehat.
        /// </summary>
        private void BukaArtikel(ArtikelModel item)
        {
            // The first click after arriving with the highlight flag only clears the suppression
            // flag and does not navigate; later clicks proceed.
            if (isGakBolehKlikLink) { isGakBolehKlikLink = false; return; }
            string slugJudul = item.Judul.Replace(" ", "-");
            slugJudul = slugJudul.Replace(",", "");
            slugJudul = slugJudul.Replace(".", "");
            slugJudul = slugJudul.Replace("/", "");
            slugJudul = slugJudul.Replace(":", "");
            slugJudul = slugJudul.Replace("@", "");
            _navMan.NavigateTo("/Artikel/" + item.Id + "/" + slugJudul);
        }
        private void BukaIndexKelasBumil()
        {
            // The same one-shot suppression as the article handler, sharing the same flag, so a
            // swallowed click here also re-enables article clicks.
            if (isGakBolehKlikLink) { isGakBolehKlikLink = false; return; }
            _navMan.NavigateTo("IndexKelasBumil", false);
        }

#pragma warning disable
        /// <summary>
        /// These fields are written only by the bound callbacks of TarikDanCekAturanUser and are
        /// read by the header and passed back to that child.
        /// </summary>
        private string pp, Id, Nama;
        private ElementReference focusAwal;
#pragma warning restore
    }
}
