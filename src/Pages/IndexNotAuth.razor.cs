/*
 * Renders the public landing page for visitors who are not signed in, building the whole render
 * tree by hand rather than from Razor markup. On initialization it reads a stored language code
 * from the injected repository to set the language switch. After the first render it fetches a
 * notice from the same repository and re-renders, so the notice can appear as a banner when the
 * current UTC time falls inside its window. Most of the page is constant HTML held in string
 * constants and emitted as markup frames. Live state is limited to the language checkbox, the
 * navigation buttons, the TikTok link, the scroll and back-to-top handlers, and two dialog flags.
 * The page sets those flags to true, and the terms and privacy child components set them back
 * through change callbacks.
 */
using LormeNix.Pages.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent.Static;
using System;
using System.Threading.Tasks;

namespace LormeNix.Pages;

/// <summary>
/// A hand-written ComponentBase subclass: BuildRenderTree stands in for Razor markup, so every
/// element, attribute and handler is added by explicit builder calls. Each call carries a literal
/// sequence number that the renderer uses to match frames between renders.
/// </summary>
public class HalamanIndexNotAuth : ComponentBase
{
    /// <summary>
    /// Used only to call the two global browser functions named in BackToTop and OnScrollEvent.
    /// </summary>
    [Inject]
    private IJSRuntime _js { get; set; } = default!;

    /// <summary>
    /// Used only by the four header buttons, two in each language block, which navigate to relative
    /// paths.
    /// </summary>
    [Inject]
    private NavigationManager _navMan { get; set; } = default!;

    /// <summary>
    /// Supplies the stored language code through TarikValue and the notice through Get; the page
    /// reads each of them once per component instance.
    /// </summary>
    [Inject]
    private IInformasiRepository _repo { get; set; } = default!;

    /// <summary>
    /// Language code that holds "idn" until OnInitializedAsync replaces it with the stored value; a
    /// render that happens before that replacement sees the default.
    /// </summary>
    private string pilihanBahasa = "idn";

    /// <summary>
    /// True for any code other than "idn": "idn" gives false, while "eng", an empty string or null
    /// all give true.
    /// </summary>
    private bool boolBahasa => pilihanBahasa == "idn" ? false : true;

    /// <summary>
    /// Holds the notice fetched after the first render. It stays null through the first render, and
    /// also whenever the fetch returns null; in both cases the banner is left out.
    /// </summary>
    private InformasiDinamis? ModelInformasi = null!;
    /// <summary>
    /// State of the language checkbox: false goes with "idn" and true with any other code,
    /// following the mapping in OnInitializedAsync. It is set from the stored code once, then only
    /// by the checkbox binder.
    /// </summary>
    private bool switchBahasa = false;

    /// <summary>
    /// Used as the href of the one social link built as a separate element; the other social links
    /// sit in the markup constants on either side of it.
    /// </summary>
    private string AlamatTiktok = "https://www.tiktok.com/@drarotra.example";

    /// <summary>
    /// Only opens the dialog: nothing in this class sets IsBukaSyarat back to false. Closing comes
    /// from the SyaratKetentuan child raising IsBukaChanged, whose callback stores the new value.
    /// </summary>
    private void BukaSyarat()
    {
        IsBukaSyarat = true;
    }
    /// <summary>
    /// Passed to SyaratKetentuan as IsBuka on every render, so a change here reaches the child on
    /// the re-render that follows the click callback.
    /// </summary>
    private bool IsBukaSyarat = false;

    /// <summary>
    /// Same open-only pattern as BukaSyarat, applied to the privacy dialog.
    /// </summary>
    private void BukaKebijakan()
    {
        IsBukaKebijakan = true;
    }
    /// <summary>
    /// Passed to KebijakanPrivasi as IsBuka; it stays false until the footer privacy span is
    /// clicked.
    /// </summary>
    private bool IsBukaKebijakan = false;


    /// <summary>
    /// Runs before the first render finishes. When the await below yields, ComponentBase renders
    /// once with the default "idn" and an unchecked switch, then renders again after this task
    /// completes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // This is the only place the stored language is read. After this, the checkbox writes to
        // switchBahasa alone, so toggling it never changes pilihanBahasa.
        pilihanBahasa = await _repo.TarikValue();
        // Example: a stored "eng" sets switchBahasa to true, so the box renders checked, while
        // "idn" leaves it false. Any other value, null included, also checks the box.
        switchBahasa = pilihanBahasa == "idn" ? false : true;
        // Queues a render right away so the checkbox reflects the loaded state.
        StateHasChanged();
    }

    /// <summary>
    /// Fetches the notice only after the first render, so the page appears without waiting for that
    /// request.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Without this guard, every render would fetch again and call StateHasChanged. That call
        // renders again, which runs this method again, so the cycle would repeat without end.
        if (firstRender)
        {
            // Passes the notice endpoint and the string "pasien/Index"; whatever comes back, null
            // included, replaces ModelInformasi.
            ModelInformasi = await _repo.Get(EndPoint.InformasiDinamisEndPoint, "pasien/Index");
            // After-render methods do not trigger a render by themselves. This call is what lets
            // the banner condition in BuildRenderTree see the fetched notice.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Calls the browser function BackToTop with no arguments. Because the method is async void,
    /// the click callback wraps it as a plain action, and the component re-renders as soon as the
    /// method reaches its await rather than when the browser call finishes.
    /// </summary>
    private async void BackToTop()
    {
        await _js.InvokeVoidAsync("BackToTop");
    }

    /// <summary>
    /// Calls the browser function OnScrollEvent on every scroll event of the root div. Each event
    /// also re-renders this component, because the callback's receiver is this component.
    /// </summary>
    private async void OnScrollEvent()
    {
        await _js.InvokeVoidAsync("OnScrollEvent");
    }

    /// <summary>
    /// Sequence numbers run from 0 to 97 in source order. They must stay literal and unique per
    /// position, because the renderer diffs frames by them. The banner block keeps its fixed
    /// numbers 89 to 91, so its presence or absence lines up between renders. Any new frame needs a
    /// number that is not used elsewhere here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // PageTitle sets the document title from its ChildContent; the fragment passed here writes
        // plain text using its own builder parameter.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(judul => judul.AddContent(2, "Drarotra")));
        builder.CloseComponent();

        // Root element holding the navigation bar, header, static sections, footer, floating
        // buttons and the optional banner. The two dialogs are not inside it; they are added after
        // it closes.
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "indexUtama");
        // The handler is the parameterless OnScrollEvent, so the EventArgs the browser sends are
        // not used.
        builder.AddAttribute(5, "onscroll", EventCallback.Factory.Create<EventArgs>(this, OnScrollEvent));

        // navigasi
        builder.OpenElement(6, "div");
        // Navigation bar: the logo markup followed by the language toggle.
        builder.AddAttribute(7, "class", "navigasi");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "wrap");
        builder.AddMarkupContent(10, MarkupLogo);
        // The checkbox sits inside this label together with the three spans from
        // MarkupPilihanBahasa. By standard label behavior, clicking any of that content toggles
        // the box.
        builder.OpenElement(11, "label");
        builder.AddAttribute(12, "class", "bahasa");
        builder.OpenElement(13, "input");
        builder.AddAttribute(14, "type", "checkbox");
        builder.AddAttribute(15, "id", "switchBahasa");
        builder.AddAttribute(16, "class", "toggleBahasa");
        // For a bool, FormatValue yields the bool itself. The renderer then adds the checked
        // attribute when switchBahasa is true and omits it when switchBahasa is false.
        builder.AddAttribute(17, "checked", BindConverter.FormatValue(switchBahasa));
        // This line, together with the next, is the expansion of a two-way bind on checked. The
        // binder writes the new value into switchBahasa, and the receiver re-renders the page.
        builder.AddAttribute(18, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => switchBahasa = value, switchBahasa));
        // Marks the onchange handler as the one that updates checked, completing the bind
        // expansion. The renderer relies on this pairing when the browser changes the box before
        // the next render arrives.
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        builder.AddMarkupContent(19, MarkupPilihanBahasa);
        // These three closes end the label, the wrap div and the navigation div, in that order.
        // Each OpenElement needs exactly one matching CloseElement, or every later frame ends up
        // nested in the wrong parent.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // header
        builder.OpenElement(20, "div");
        // Header: a left column holding the Indonesian and English text blocks plus the watermark,
        // followed by a right column from MarkupHeaderKanan.
        builder.AddAttribute(21, "class", "header");
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "konten");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "kiri");

        builder.OpenElement(26, "div");
        // Both language blocks are always rendered, each tagged with its idn or eng class. Nothing
        // in this render tree drops or hides either block.
        builder.AddAttribute(27, "class", "teks idn");
        builder.AddMarkupContent(28, MarkupJudulIdn);
        builder.OpenElement(29, "div");
        builder.OpenElement(30, "button");
        // Each onclick lambda ignores the event data and navigates to a fixed path. The English
        // block repeats the same two targets, so a route change has to be made in both blocks.
        builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/login")));
        builder.AddMarkupContent(32, "Login<i class=\"fas fa-arrow-right\"></i>");
        builder.CloseElement();
        builder.OpenElement(33, "button");
        builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/registrasi")));
        builder.AddMarkupContent(35, "<span>Belum punya akun? </span>Daftar Sekarang");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(36, "div");
        // English counterpart of the block above. It uses sequence numbers 36 to 45, kept apart
        // from the Indonesian block's 26 to 35.
        builder.AddAttribute(37, "class", "teks eng");
        builder.AddMarkupContent(38, MarkupJudulEng);
        builder.OpenElement(39, "div");
        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/login")));
        builder.AddMarkupContent(42, "Login<i class=\"fas fa-arrow-right\"></i>");
        builder.CloseElement();
        builder.OpenElement(43, "button");
        builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/registrasi")));
        builder.AddMarkupContent(45, "<span>Don’t you have an account? </span>Register Now");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Emitted inside the left column, after both text blocks and before that column closes.
        builder.AddMarkupContent(46, MarkupWatermark);
        builder.CloseElement();
        // Added after the left column closes, so the right column is its sibling inside the
        // content div.
        builder.AddMarkupContent(47, MarkupHeaderKanan);
        builder.CloseElement();
        builder.CloseElement();

        // static sections
        builder.AddMarkupContent(48, MarkupMengapa);
        // The static sections are constant markup frames. Because the strings never change, later
        // renders find nothing to update in them, and editing a section means editing only its
        // constant.
        builder.AddMarkupContent(49, MarkupFitur);
        builder.AddMarkupContent(50, MarkupPanduan);
        builder.AddMarkupContent(51, MarkupTentang);
        builder.AddMarkupContent(52, MarkupPembayaran);

        // footer
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "footer");
        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "container");
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "wrap");
        builder.AddMarkupContent(59, MarkupFooterIdentitas);
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "sosmed");
        // The social links are split around the TikTok anchor: two anchors from MarkupSosmedAwal,
        // the element built here, then one from MarkupSosmedAkhir, giving four links in that
        // order.
        builder.AddMarkupContent(62, MarkupSosmedAwal);
        builder.OpenElement(63, "a");
        // Unlike the other social links, this href comes from a field. Target _blank opens it in a
        // new tab, as the others do.
        builder.AddAttribute(64, "href", AlamatTiktok);
        builder.AddAttribute(65, "target", "_blank");
        builder.AddMarkupContent(66, "<i class=\"fab fa-tiktok\"></i>");
        builder.CloseElement();
        builder.AddMarkupContent(67, MarkupSosmedAkhir);
        builder.CloseElement();
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "SKfooter");
        builder.OpenElement(70, "div");
        builder.OpenElement(71, "span");
        // A click sets IsBukaSyarat to true. The callback then re-renders this page, which passes
        // IsBuka as true to SyaratKetentuan.
        builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaSyarat));
        builder.AddMarkupContent(73, "Syarat & Ketentuan");
        builder.CloseElement();
        builder.AddMarkupContent(74, "<span>|</span>");
        builder.OpenElement(75, "span");
        // Same path for the privacy dialog, through BukaKebijakan and KebijakanPrivasi.
        builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaKebijakan));
        // AddContent HTML-encodes this text, whereas the terms label above goes through
        // AddMarkupContent; for these two plain strings the output is the same.
        builder.AddContent(77, "Kebijakan Privasi");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(78, "<span style=\"color: #c1c1c1; font-size: .8rem;\">Copyright 2022 Drarotra.ID - Platform Pilihan Ibu Hamil Indonesia</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // Two empty spans with the kanan and kiri classes end the footer div.
        builder.AddMarkupContent(79, "<span class=\"kanan\"></span>\n<span class=\"kiri\"></span>");
        builder.CloseElement();

        // floating buttons
        builder.OpenElement(80, "div");
        // Floating controls: the contact card from MarkupKontak and the back-to-top button.
        builder.AddAttribute(81, "class", "floatBtn");
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "wrapper");
        builder.AddMarkupContent(84, MarkupKontak);
        builder.OpenElement(85, "button");
        builder.AddAttribute(86, "id", "bttBtn");
        // Wires the button to BackToTop, which only asks the browser function of that name to act;
        // the button holds no state in this class.
        builder.AddAttribute(87, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BackToTop));
        builder.AddMarkupContent(88, "<i class=\"fas fa-chevron-up\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Both ends of the window count. With tanggal_start at 08:00 and tanggal_end at 17:00 on
        // the same day, a render at 17:00 UTC still shows the banner, and one at 17:01 does not.
        // DateTime comparison looks only at ticks, not Kind, so the stored values are measured
        // against the UTC clock as they are. The window is checked only during a render, and
        // scroll events cause renders.
        if (ModelInformasi != null && ModelInformasi.tanggal_start <= DateTime.UtcNow && ModelInformasi.tanggal_end >= DateTime.UtcNow)
        {
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "warning");
            // The cast to MarkupString makes AddContent insert isi as raw HTML without encoding,
            // so any tags in the notice text become page elements.
            builder.AddContent(91, (MarkupString)ModelInformasi.isi);
            builder.CloseElement();
        }

        // Closes the root div opened for indexUtama. The banner is its last child, and the two
        // dialogs below render outside it.
        builder.CloseElement();

        // Two-way binding written out by hand: IsBuka carries the current flag down to the child,
        // and IsBukaChanged carries the child's new value back up.
        builder.OpenComponent<SyaratKetentuan>(92);
        builder.AddAttribute(93, "IsBuka", IsBukaSyarat);
        // Because the callback's receiver is this component, storing the value is followed by a
        // re-render, which passes the updated IsBuka back to the child.
        builder.AddAttribute(94, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaSyarat = value));
        builder.CloseComponent();

        // Same pattern for the privacy dialog, using sequence numbers 95 to 97.
        builder.OpenComponent<KebijakanPrivasi>(95);
        builder.AddAttribute(96, "IsBuka", IsBukaKebijakan);
        builder.AddAttribute(97, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaKebijakan = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// The markup constants are raw string literals. The indentation of the closing quotes is
    /// stripped from every line, so content lines must be indented at least that far or the file
    /// does not compile. Each constant is emitted unencoded through AddMarkupContent.
    /// </summary>
    private const string MarkupLogo = """
        <div class="mainLogo"><img src="https://nakesstorage.example/aset/Logo/logoNoText.png">
            <p>Drarotra.ID</p></div>
        """;

    /// <summary>
    /// Three spans that follow the checkbox inside the toggle label: an empty first span, then the
    /// two language labels.
    /// </summary>
    private const string MarkupPilihanBahasa = """
        <span></span>
        <span>IDN</span>
        <span>ENG</span>
        """;

    /// <summary>
    /// Indonesian heading for the left header block; its second line is identical in both language
    /// constants.
    /// </summary>
    private const string MarkupJudulIdn = """
        <p>Platform Pilihan <br>Ibu Hamil Indonesia</p>
        <p>No Woman Should Die While Giving Life</p>
        """;

    /// <summary>
    /// English heading, with the same two-paragraph shape as MarkupJudulIdn.
    /// </summary>
    private const string MarkupJudulEng = """
        <p>Preferred Platform For Indonesian Pregnant Women</p>
        <p>No Woman Should Die While Giving Life</p>
        """;

    /// <summary>
    /// Two logo blocks. Only the first carries separate idn and eng captions; the second has one
    /// caption shared by both languages.
    /// </summary>
    private const string MarkupWatermark = """
        <div class="watermark"><div><img src="https://nakesstorage.example/aset/Index/logoKominfo.png">
                <p class="idn">Terdaftar Resmi<br>PSE Kominfo</p>
                <p class="eng">Officially Registered<br>PSE Kominfo</p></div>
            <div><img src="https://pasien.example/aset/IndexNotAuth/perusahaan-trans.png">
                <p>Product of<br>PT Contoh Sehat Digital</p></div></div>
        """;

    /// <summary>
    /// Right header column: decorative containers and three icon items, with no text to translate.
    /// </summary>
    private const string MarkupHeaderKanan = """
        <div class="kanan"><div class="partikel"></div>
            <div class="gambar"></div>

            <div class="grupIkon"><div class="item hati"><div class="wrap"><i class="far fa-heart"></i></div></div>
                <div class="item chat"><div class="wrap"><i class="far fa-comments"></i></div></div>
                <div class="item check"><div class="wrap"><i class="fas fa-stethoscope"></i></div></div></div></div>
        """;

    /// <summary>
    /// Three stacked images on the left, followed by Indonesian and English text columns, each
    /// tagged with its language class.
    /// </summary>
    private const string MarkupMengapa = """
        <div class="mengapa"><div class="container"><div class="wrap"><div class="kiri"><img src="https://pasien.example/aset/IndexNotAuth/imageMengapa3.png" class="tiga">
                    <img src="https://pasien.example/aset/IndexNotAuth/imageMengapa2.png" class="dua">
                    <img src="https://pasien.example/aset/IndexNotAuth/imageMengapa1.png" class="satu"></div>
                <div class="kanan idn"><p class="judul">Mengapa Perlu Ada Drarotra.ID?</p>
                    <p>Angka Kematian Ibu (AKI) dan Angka Kematian Bayi (AKB) di Indonesia masih terbilang tinggi.</p>
                    <p><strong>Drarotra.ID</strong> melalui fitur atau layanan yang disediakan diharapkan bisa membuat layanan ibu hamil semakin modern,
                        efisien, aman. Catatan kehamilan digital, integrasi antar provider pemberi layanan, pemantauan ibu hamil berdasarkan
                        klasifikasi risiko, dan sebagainya diharapkan bisa membantu menekan kematian ibu dan bayi di Indonesia.
                    </p></div>
                <div class="kanan eng"><p class="judul">Why there should be Drarotra.ID?</p>
                    <p>The Maternal Mortality Rate (MMR) and Infant Mortality Rate (IMR) in Indonesia are still considered high. </p>
                    <p>
                        Through the available feature or service, <strong>Drarotra.ID</strong> is expected to make pregnant women’s services more modern, efficient, and safe.
                        The digital maternity record that is integrated among the service providers, pregnant women’s monitoring based on risk classification,
                        and the like are expected to help reduce the maternal and infant mortality rates in Indonesia.
                    </p></div></div></div></div>
        """;

    /// <summary>
    /// Five radio inputs share the name fiturnya, so checking one unchecks the rest; the first
    /// starts checked. Each accordion label points at its radio through for, and the five gif
    /// frames follow the same order. Adding a feature therefore needs a new radio, label, collapse
    /// block and image, all kept in step. Items three and five have a single untranslated title
    /// span. The data-bs attributes are Bootstrap collapse hooks.
    /// </summary>
    private const string MarkupFitur = """
        <div class="fitur"><div class="container"><p class="judul idn">Fitur Dalam Platform Drarotra.ID</p>
            <p class="judul eng">Available Features in Drarotra.ID’s Platform</p>

            <div class="wrap"><input type="radio" class="opsi1" id="fitur1" name="fiturnya" checked>
                <input type="radio" class="opsi2" id="fitur2" name="fiturnya">
                <input type="radio" class="opsi3" id="fitur3" name="fiturnya">
                <input type="radio" class="opsi4" id="fitur4" name="fiturnya">
                <input type="radio" class="opsi5" id="fitur5" name="fiturnya">

                <div class="teks"><div class="accordion" id="accordionFitur"><div class="accordion-item satu"><div class="accordion-header" id="headFitur1"><label for="fitur1" class="accordion-button" type="button" data-bs-toggle="collapse" data-bs-target="#collapseFitur1" aria-expanded="true" aria-controls="collapseFitur1"><i class="fas fa-star"></i>
                                    <span class="idn">Cari Layanan</span>
                                    <span class="eng">Search for Services</span></label></div>
                            <div id="collapseFitur1" class="accordion-collapse collapse show" aria-labelledby="headFitur1" data-bs-parent="#accordionFitur"><div class="accordion-body"><p class="idn">
                                        Ibu Hamil bisa mencari informasi Bidan, Dokter Umum, dan Dokter Spesialis Kebidanan & Kandungan yang bergabung dalam
                                        platfrom Drarotra.ID. Ibu Hamil bisa membuat janji konsultasi tatap muka atau konsultasi online via chat dengan Bidan,
                                        Dokter Umum, dan Dokter Spesialis Kandungan. Transaksi dalam layanan ini menggunakan transaski digital QRIS.
                                    </p>
                                    <p class="eng">
                                        Pregnant women can seek information about midwives, general practitioners, and obstetrician-gynecologists that are integrated into
                                        the Drarotra.ID’s platform. Pregnant women can make a face-to-face consultation appointment or online consultation via chat with
                                        midwives, general practitioners, and obstetrician-gynecologists. The transaction in this service uses a digital transaction known
                                        as QRIS.
                                    </p></div></div></div>
                        <div class="accordion-item dua"><div class="accordion-header" id="headFitur2"><label for="fitur2" class="accordion-button collapsed" type="button" data-bs-toggle="collapse" data-bs-target="#collapseFitur2" aria-expanded="false" aria-controls="collapseFitur2"><i class="fas fa-star"></i>
                                    <span class="idn">Kelas Ibu Hamil</span>
                                    <span class="eng">Pregnant Women’s Class</span></label></div>
                            <div id="collapseFitur2" class="accordion-collapse collapse" aria-labelledby="headFitur2" data-bs-parent="#accordionFitur"><div class="accordion-body"><p class="idn">
                                        Ibu hamil bisa mengikuti kelas ibu hamil di Platform Drarotra.ID, yang mengundang narasumber Dokter Spesialis Kebidanan &
                                        Kandungan atau praktisi lain. Keuntungan mengikuti kelas ini, ibu hamil bisa berdiskusi langsung dengan pakarnya, dan bisa
                                        sharing pengalaman dengan ibu hamil lainnya. Kelas Ibu hamil bisa diikuti dengan melakukan registrasi terlebih dahulu dan
                                        melakukan pembayaran dengan QRIS. Pada momen tertentu platform menyediakan kelas ibu hamil dalam versi gratis atau tidak berbayar.
                                    </p>
                                    <p class="eng">
                                        Pregnant women can join a pregnant women’s class on a platform called Drarotra.ID, inviting an obstetrician-gynecologist or other
                                        health practitioners. The advantages of joining this class are that pregnant women can directly discuss with the expert and share
                                        their experiences with other pregnant women. Pregnant women can join the pregnant women’s class by registering themselves first and
                                        making a payment using a QRIS. At a certain moment, the platform provides a free-version or unpaid version of the pregnant
                                        women’s class.
                                    </p></div></div></div>
                        <div class="accordion-item tiga"><div class="accordion-header" id="headFitur3"><label for="fitur3" class="accordion-button collapsed" type="button" data-bs-toggle="collapse" data-bs-target="#collapseFitur3" aria-expanded="false" aria-controls="collapseFitur3"><i class="fas fa-star"></i>
                                    <span>Drarotra Media</span></label></div>
                            <div id="collapseFitur3" class="accordion-collapse collapse" aria-labelledby="headFitur3" data-bs-parent="#accordionFitur"><div class="accordion-body"><p class="idn">
                                        Pada fitur ini, ibu hamil bisa mengikuti akun official youtube resmi dari Drarotra.ID. kami akan memposting secara berkala video
                                        talkshow  Tim Drarotra dengan narasumber Dokter Spesialis Kandungan atau praktisi lain yang membahas tema berkaitan dengan kehamilan.
                                    </p>
                                    <p class="eng">
                                        In this feature, pregnant women can follow the official YouTube account of Drarotra.ID. We will post a video talk show regularly.
                                        The Drarotra team with an obstetrician-gynecologist or other health practitioners as the speaker will discuss a theme related to
                                        pregnancy.
                                    </p></div></div></div>
                        <div class="accordion-item empat"><div class="accordion-header" id="headFitur4"><label for="fitur4" class="accordion-button collapsed" type="button" data-bs-toggle="collapse" data-bs-target="#collapseFitur4" aria-expanded="false" aria-controls="collapseFitur4"><i class="fas fa-star"></i>
                                    <span class="idn">Artikel</span>
                                    <span class="eng">Articles</span></label></div>
                            <div id="collapseFitur4" class="accordion-collapse collapse" aria-labelledby="headFitur4" data-bs-parent="#accordionFitur"><div class="accordion-body"><p class="idn">
                                        Drarotra.ID menyediakan artikel kesehatan yang ditulis oleh Dokter Spesialis Kebidanan & Kandungan atau praktisi lain. Artikel
                                        kesehatan yang ditulis diharapkan memberikan wawasan dan pengetahuan kepada ibu hamil sehingga lebih siap dalam menghadapi
                                        kehamilan, persalinan, masa nifas, dan bagaimana merawat bayinya nanti.
                                    </p>
                                    <p class="eng">
                                        Drarotra.ID provides health articles written by obstetrician-gynecologists or other health practitioners. The health articles that
                                        have been written are expected to give insights and knowledge to pregnant women, so they become more ready to deal with pregnancy,
                                        delivery, postpartum period, and how to care for their babies.
                                    </p></div></div></div>
                        <div class="accordion-item lima"><div class="accordion-header" id="headFitur5"><label for="fitur5" class="accordion-button collapsed" type="button" data-bs-toggle="collapse" data-bs-target="#collapseFitur5" aria-expanded="false" aria-controls="collapseFitur5"><i class="fas fa-star"></i>
                                    <span>Diary Drarotra</span></label></div>
                            <div id="collapseFitur5" class="accordion-collapse collapse" aria-labelledby="headFitur5" data-bs-parent="#accordionFitur"><div class="accordion-body"><p class="idn">
                                        Ibu hamil yang terdaftar sebagai user Drarotra.ID bisa mendapatkan catatan kehamilan dari Bidan, Dokter Umum, dan Dokter Spesialis
                                        Kebidanan & Kandungan yang bergabung dalam platform Drarotra.ID. Untuk mendapatkan Diary Drarotra akan dikenakan charge atau tarif
                                        dengan besaran disebutkan dalam syarat dan ketentuan Drarotra.ID.
                                    </p>
                                    <p class="eng">
                                        Pregnant women who are registered as users of Drarotra.ID can obtain their maternity record from midwives, general practitioners, and
                                        obstetrician-gynecologists integrated into the Drarotra.ID’s platform. To obtain the Drarotra’s diary, pregnant women will be charged
                                        with a certain rate mentioned in the Drarotra.ID’s terms and conditions.
                                    </p></div></div></div></div></div>

                <div class="gambar"><div class="frame"><div class="gif satu"><img src="https://pasien.example/aset/IndexNotAuth/fiturImage1.jpg"></div>
                        <div class="gif dua"><img src="https://pasien.example/aset/IndexNotAuth/fiturImage2.jpg"></div>
                        <div class="gif tiga"><img src="https://pasien.example/aset/IndexNotAuth/fiturImage3.jpg"></div>
                        <div class="gif empat"><img src="https://pasien.example/aset/IndexNotAuth/fiturImage4.jpg"></div>
                        <div class="gif lima"><img src="https://pasien.example/aset/IndexNotAuth/fiturImage5.jpg"></div></div>
                    <div class="partikelFitur"></div></div></div></div></div>
        """;

    /// <summary>
    /// Three radios named jenisnya select the device view, and the Tablet radio starts checked; the
    /// labels in the switch div point at them by id. Each device has its own carousel: three slides
    /// each for laptop and tablet, four for phone. Each carousel's prev and next buttons target it
    /// by id, so renaming a carousel id means updating both buttons.
    /// </summary>
    private const string MarkupPanduan = """
        <div class="panduan"><div class="container"><div class="teks idn"><p class="judul">Panduan Instalasi Aplikasi Drarotra.ID</p>
                <p class="sub">
                    Drarotra.ID merupakan aplikasi berbasis website yang menggunakan teknologi modern dan memiliki
                    tingkat keamanan yang bagus. Cara install cukup mudah dan bisa diinstal di semua device baik laptop atau
                    smartphopne dan bisa dipakai oleh semua sistem operasi.
                </p></div>
            <div class="teks eng"><p class="judul">Installation Guide Drarotra.ID App</p>
                <p class="sub">
                    Drarotra.ID is a web-based application using modern technology and has a good level of security. The procedure to install this application
                    is completely easy and can be installed on all devices, including laptops, smartphones, or tablets. Besides, this application can be run
                    on all types of operating systems.
                </p></div>

            <div class="perangkat"><input type="radio" class="jenis1" id="gadget1" name="jenisnya">
                <input type="radio" class="jenis2" id="gadget2" name="jenisnya" checked>
                <input type="radio" class="jenis3" id="gadget3" name="jenisnya">

                <div class="switch"><label for="gadget1">PC / Laptop</label>
                    <label for="gadget2">Tablet</label>
                    <label for="gadget3">Smartphone</label></div>

                <div class="design laptop"><div class="wrap"><div class="frame"><div id="carouselLaptop" class="carousel slide" data-bs-ride="carousel"><div class="carousel-inner"><div class="carousel-item active"><img src="https://pasien.example/aset/IndexNotAuth/panduanLaptop1.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 1</h6>
                                            <p>Buka alamat https://drarotra.example pada browser laptop anda (disarankan Google Chrome).</p></div>
                                        <div class="carousel-caption eng"><h6>Step 1</h6>
                                            <p>Open https://drarotra.example in your laptop browser (Google Chrome Recommended).</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanLaptop2.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 2</h6>
                                            <p>Pada menu kanan atas, klik tombol install dan tunggu proses install selesai.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 2</h6>
                                            <p>On Topbar menu, click install button and wait for the installation process to complete.</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanLaptop3.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 3</h6>
                                            <p>Setelah proses install selesai shortcut akan tercipta pada dekstop anda, gunakan shortcut untuk akses kembali aplikasi Drarotra.ID.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 3</h6>
                                            <p>After the installation process is complete a shortcut will be created on your desktop, use the shortcut to re-access the Drarotra.ID application.</p></div></div></div>
                                <button class="carousel-control-prev" type="button" data-bs-target="#carouselLaptop" data-bs-slide="prev"><i class="fas fa-chevron-left"></i></button>
                                <button class="carousel-control-next" type="button" data-bs-target="#carouselLaptop" data-bs-slide="next"><i class="fas fa-chevron-right"></i></button></div></div></div></div>

                <div class="design tablet"><div class="wrap"><div class="frame"><div id="carouselTablet" class="carousel slide" data-bs-ride="carousel"><div class="carousel-inner"><div class="carousel-item active"><img src="https://pasien.example/aset/IndexNotAuth/panduanTablet1.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 1</h6>
                                            <p>Buka alamat https://drarotra.example pada browser anda (disarankan Google Chrome).<br>Anda bisa install dengan klik tombol "Tambahkan Drarotra.ID ke layar utama" pada bawah layar.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 1</h6>
                                            <p>Open https://drarotra.example in your browser (Google Chrome Recommended).<br>You can install it by clicking the "Add Drarotra.ID to the Homescreen" button at the bottom of the screen.</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanTablet2.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 2</h6>
                                            <p>Jika tombol "Tambahkan Drarotra.ID ke layar utama" tidak muncul, pada menu kanan atas klik tombol install dan tunggu proses install selesai.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 2</h6>
                                            <p>If the button "Add Drarotra.ID to the Homescreen" does not appear, on the top right menu click the install button and wait for the installation process to complete.</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanTablet3.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 3</h6>
                                            <p>Setelah proses install selesai shortcut akan tercipta pada Homescreen, gunakan shortcut untuk akses kembali aplikasi Drarotra.ID.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 3</h6>
                                            <p>After the installation process is complete a shortcut will be created on your Homescreen, use the shortcut to re-access the Drarotra.ID application.</p></div></div></div>
                                <button class="carousel-control-prev" type="button" data-bs-target="#carouselTablet" data-bs-slide="prev"><i class="fas fa-chevron-left"></i></button>
                                <button class="carousel-control-next" type="button" data-bs-target="#carouselTablet" data-bs-slide="next"><i class="fas fa-chevron-right"></i></button></div></div></div></div>

                <div class="design hape"><div class="wrap"><div class="frame"><div id="carouselHape" class="carousel slide" data-bs-ride="carousel"><div class="carousel-inner"><div class="carousel-item active"><img src="https://pasien.example/aset/IndexNotAuth/panduanHape1.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 1</h6>
                                            <p>Buka alamat https://drarotra.example pada browser anda (disarankan Google Chrome).<br>Anda bisa install dengan klik tombol "Tambahkan Drarotra.ID ke layar utama" pada bawah layar.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 1</h6>
                                            <p>Open https://drarotra.example in your browser (Google Chrome Recommended).<br>You can install it by clicking the "Add Drarotra.ID to the Homescreen" button at the bottom of the screen.</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanHape2.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 2</h6>
                                            <p>Jika tombol "Tambahkan Drarotra.ID ke layar utama" tidak muncul, klik "titik tiga" di pojok kanan atas lalu klik menu "Install Aplikasi".</p></div>
                                        <div class="carousel-caption eng"><h6>Step 2</h6>
                                            <p>If the button "Add Drarotra.ID to the Homescreen" does not appear, click the "three dots" in the upper right corner then click the "Install Applications" menu.</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanHape3.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 3</h6>
                                            <p>Kemudian klik "Install".</p></div>
                                        <div class="carousel-caption eng"><h6>Step 3</h6>
                                            <p>Then click "Install".</p></div></div>
                                    <div class="carousel-item"><img src="https://pasien.example/aset/IndexNotAuth/panduanHape4.jpg" class="d-block w-100">
                                        <div class="carousel-caption idn"><h6>Langkah 4</h6>
                                            <p>Setelah proses install selesai shortcut akan tercipta pada Homescreen, gunakan shortcut untuk akses kembali aplikasi Drarotra.ID.</p></div>
                                        <div class="carousel-caption eng"><h6>Step 4</h6>
                                            <p>After the installation process is complete a shortcut will be created on your Homescreen, use the shortcut to re-access the Drarotra.ID application.</p></div></div></div>
                                <button class="carousel-control-prev" type="button" data-bs-target="#carouselHape" data-bs-slide="prev"><i class="fas fa-chevron-left"></i></button>
                                <button class="carousel-control-next" type="button" data-bs-target="#carouselHape" data-bs-slide="next"><i class="fas fa-chevron-right"></i></button></div></div></div></div></div></div></div>
        """;

    /// <summary>
    /// Two text blocks, each with idn and eng paragraphs; the second block shows the same image at
    /// its start and at its end.
    /// </summary>
    private const string MarkupTentang = """
        <div class="tentang"><div class="container"><p class="judul idn">Tentang Kami</p>
            <p class="judul eng">About Us</p>

            <div class="wrap"><img src="https://pasien.example/aset/IndexNotAuth/imageTentang1.png">
                <p class="idn"><strong>Drarotra.ID</strong> merupakan aplikasi berbasis website yang dikembangkan oleh PT Contoh Sehat Digital. Drarotra.ID terdaftar sebagai
                    merek dagang dari PT Contoh Sehat Digital dan tercatat secara resmi di Direktorat Jenderal kekayaan Intelektual Republik Indonesia.
                    <br>
                    <br>
                    Drarotra.ID adalah platform yang dikembangkan untuk mempermudah Ibu Hamil di Indonesia dalam mendapatkan pelayanan kunjungan
                    antenatal di Bidan, Dokter Umum, dan Dokter Spesialis Kebidanan & Kandungan yang bergabung di dalam platform.
                    <br>
                    <br>
                    Kami memiliki moto Drarotra.ID, Platform pilihan ibu hamil Indonesia. Kami berupaya Drarotra.ID bisa menjadi pilihan terbaik dalam layanan
                    ibu hamil dalam konsep modern atau digital.
                </p>
                <p class="eng"><strong>Drarotra.ID</strong> is a web-based application developed by PT Contoh Sehat Digital. Drarotra.ID is registered as a commercial
                    brand of PT Contoh Sehat Digital and is officially registered in the Indonesian Directorate General of Intellectual Property.
                    <br>
                    <br>
                    Drarotra.ID is a platform developed to ease pregnant women in Indonesia in receiving antenatal care services in the Midwifery Clinic, general
                    practitioners, and obstetrician-gynecologists integrated into a platform.
                    <br>
                    <br>
                    Our motto is that “Drarotra.ID, Platform is Indonesian Pregnant Women’s Choice”. We try our best to make Drarotra.ID the best choice for providing
                    pregnant women’s services in the modern or digital concept.
                </p></div>
            <div class="wrap"><img src="https://pasien.example/aset/IndexNotAuth/imageTentang2.png">
                <p class="idn"><strong>PT Contoh Sehat Digital</strong> adalah perusahaan yang berdomisili di Jalan Contoh Raya No. 10, Kecamatan Contoh,
                    Kota Contoh, Indonesia. Perusahaan kami adalah perusahaan rintisan yang fokus di bidang digital health Innovation.
                    <br>
                    <br>
                    Visi kami berkontribusi di lingkup nasional dalam upaya percepatan transformasi digital di bidang kesehatan. Misi kami dengan membuat
                    platform atau aplikasi dan sebagainya yang bisa menjawab permasalahan penting di bidang kesehatan.
                    <br>
                    <br>
                    Moto perusahaan kami yakni Innovation & Humanity. Kami menyadari bahwa inovasi tidak akan memberikan nilai tambah tanpa
                    memperhatikan aspek kemanusiaan.
                </p>
                <p class="eng"><strong>PT Contoh Sehat Digital</strong> is a company domiciled on Jalan Contoh Raya No. 10, Kecamatan Contoh, Kota Contoh,
                    Indonesia. Our company is a startup focusing on the Digital Health Innovation sector.
                    <br>
                    <br>
                    Our vision is to contribute to the national scope as an effort to accelerate the digital transformation in the health sector.
                    Meanwhile, our mission is to create a platform or application and the like that can solve critical problems in the health sector.
                    <br>
                    <br>
                    Our company’s motto is Innovation & Humanity. We realize that innovations will never give value-added without paying attention to the
                    human aspect.
                </p>
                <img src="https://pasien.example/aset/IndexNotAuth/imageTentang2.png"></div></div></div>
        """;

    /// <summary>
    /// The list holds the same five logos three times in a row, fifteen images in all, each with a
    /// relative path resolved against the page address.
    /// </summary>
    private const string MarkupPembayaran = """
        <div class="pembayaran"><div class="container"><p class="judul idn">Mendukung Pembayaran</p>
            <p class="judul eng">We Accept</p>

            <div class="wrap"><div class="listPayment"><img src="logo-bca.png">
                    <img src="logo-bni.png">
                    <img src="logo-bri.png">
                    <img src="logo-gopay.png">
                    <img src="logo-shopeepay.png">

                    <img src="logo-bca.png">
                    <img src="logo-bni.png">
                    <img src="logo-bri.png">
                    <img src="logo-gopay.png">
                    <img src="logo-shopeepay.png">

                    <img src="logo-bca.png">
                    <img src="logo-bni.png">
                    <img src="logo-bri.png">
                    <img src="logo-gopay.png">
                    <img src="logo-shopeepay.png"></div></div></div></div>
        """;

    /// <summary>
    /// Identity lines for the footer: plain markup with no bound values.
    /// </summary>
    private const string MarkupFooterIdentitas = """
        <div class="logo"><img src="https://nakesstorage.example/aset/Logo/logoNoText.png"></div>
        <p>Drarotra.ID</p>
        <p>Product of PT. Contoh Sehat Digital</p>
        <p>Jl. Contoh Raya No. 10, Kecamatan Contoh, Kota Contoh, 00000.</p>
        """;

    /// <summary>
    /// The first two social anchors, emitted before the TikTok element.
    /// </summary>
    private const string MarkupSosmedAwal = """
        <a href="https://www.instagram.com/drarotra.example" target="_blank"><i class="fab fa-instagram"></i></a>
        <a href="https://www.facebook.com/profile.php?id=000000000000000" target="_blank"><i class="fab fa-facebook-f"></i></a>
        """;

    /// <summary>
    /// The last social anchor, emitted after the TikTok element.
    /// </summary>
    private const string MarkupSosmedAkhir = """
        <a href="https://www.youtube.com/channel/UC0000000000000000000000" target="_blank"><i class="fab fa-youtube"></i></a>
        """;

    /// <summary>
    /// The toggleContact checkbox is switched by the label inside the card, which points at it by
    /// id. The two contact links carry prefilled text in their query strings, already
    /// percent-encoded, so any edit to that text must keep the encoding.
    /// </summary>
    private const string MarkupKontak = """
        <input type="checkbox" id="toggleContact">
        <div class="contact"><div class="cardContact"><label for="toggleContact"><span><i class="fas fa-headset"></i>
                        <i class="fas fa-times"></i></span></label>
                <div class="kontenContact"><img src="https://pasien.example/aset/IndexNotAuth/support.png" class="picContact">
                    <div class="idn"><p>Butuh Bantuan?</p>
                        <p>Silahkan hubungi kami untuk mendapatkan info lebih lanjut</p></div>
                    <div class="eng"><p>Have a Question?</p>
                        <p>Please kindly contact us to get more info</p></div>
                    <a href="https://api.whatsapp.com/send/?phone=620000000000&text=Halo+Admin%2C+saya+ingin+info+lebih+lanjut+seputar+Drarotra%2EID%2C+apakah+bisa+dibantu%3F&type=phone_number&app_absent=0" class="item" target="_blank"><div><img src="https://pasien.example/aset/IndexNotAuth/whatsapp.svg"></div>
                        <span>WhatsApp</span></a>
                    <a href="mailto:admin@drarotra.example?Subject=Tanya%20Seputar%20Drarotra%2EID&body=Halo%20Admin%2C%20saya%20ingin%20info%20lebih%20lanjut%20seputar%20Drarotra%2EID%2C%20apakah%20bisa%20dibantu%3F" class="item"><div><img src="https://pasien.example/aset/IndexNotAuth/gmail.svg"></div>
                        <span>Email</span></a></div></div></div>
        """;
}
