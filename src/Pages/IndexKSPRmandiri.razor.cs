/*
 * Shows the signed-in mother's three most recent self-screening pregnancy risk results and lets
 * her start a new screening or open one result in detail. After the first render the list is
 * fetched from the repository, with skeleton rows shown meanwhile. The "Cek Sekarang" button first
 * fetches a permission model. It opens either the questionnaire or the data-completeness warning,
 * depending on that model. A result saved by the questionnaire comes back through NewKSPR and is
 * merged into the list. Each of the three child dialogs is bound two-way through its IsBuka /
 * IsBukaChanged pair.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Primitives;
using ServiceProxies.Contracts;
using ServiceProxies.Contracts.KalkulatorKehamilan;
using ServiceProxies.Models;
using SharedComponent.Components;
using SharedComponent.ModalGeneral;

namespace LormeNix.Pages
{
    /// <summary>
    /// The trailing slash is part of the route template, so the page answers at /indexKSPRmandiri/.
    /// </summary>
    [Route("/indexKSPRmandiri/")]

    public class IndexKSPRmandiri : ComponentBase
    {
        /// <summary>
        /// Added as an attribute to every element this component builds, so markup built in code
        /// matches the same scoped style rules as the literal markup strings that carry it inline.
        /// </summary>
        private const string CssScope = "b-w0fy81xkvw";

        [Inject]
        IDiarydrarotraRepository _diaryDrarotraRepo { get; set; }
        [Inject]
        private IKSPRMandiriRepository _repo { set; get; }

        /// <summary>
        /// Null until the first fetch returns, and also if the repository returns null; after
        /// NewKSPR it holds at most three items.
        /// </summary>
        IList<KSPRMandiriModel>? Models { get; set; }

        /// <summary>
        /// Open flags for the questionnaire and detail dialogs; the child components write them
        /// back through their IsBukaChanged callbacks.
        /// </summary>
        bool IsBukaPertanyaan;
        bool IsBukaDetail;

        /// <summary>
        /// isLoading covers the initial history fetch; isLoadingCek covers the permission check
        /// behind the "Cek Sekarang" button.
        /// </summary>
        bool isLoading;
        bool isLoadingCek;

        bool isBukaWarning;

        KSPRMandiriModel? ModelPilihan;

        /// <summary>
        /// Filled by BukaScanner and passed to WarningKelengkapanData; BukaScanner sets
        /// IjinVerifikasiIdentitas on it before the warning opens.
        /// </summary>
        SharedComponent.ModalGeneral.WarningKelengkapanData.CekIjinScannerTransferDataNakesModel? IjinModel;

        /// <summary>
        /// The sequence numbers are fixed constants so the renderer can diff frames; inside the
        /// foreach the same numbers 18–54 repeat for every history item.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "indexKSPRmandiri");
            builder.AddAttribute(2, CssScope);

            builder.OpenComponent<FloatingBackButton>(3);
            builder.AddAttribute(4, "Navigasi", true);
            builder.AddAttribute(5, "Tujuan", "indexKalkulator");
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n\r\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "isi");
            builder.AddAttribute(9, CssScope);
            builder.AddMarkupContent(10, "<div class=\"header\" b-w0fy81xkvw><p b-w0fy81xkvw>Deteksi Risiko Kehamilan Secara Mandiri</p>\r\n            <p b-w0fy81xkvw>Hai Bunda, silakan mengisi checklist berikut berdasar faktor risiko atau kondisi yang sesuai kehamilan\u00A0Anda\u00A0saat\u00A0ini.</p>\r\n            <img src=\"indexKsprImg.png\" b-w0fy81xkvw>\r\n            <span b-w0fy81xkvw></span></div>\r\n        ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "history");
            builder.AddAttribute(13, CssScope);
            builder.AddMarkupContent(14, "<div class=\"sub\" b-w0fy81xkvw>Riwayat Skrining Terakhir</div>\r\n\r\n            ");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "wrap");
            builder.AddAttribute(17, CssScope);

            // The history rows appear only when there is data and no fetch is running. On the very
            // first render isLoading is still false and Models is null, so the empty-state
            // component shows until OnAfterRenderAsync switches to skeletons.
            if (Models != null && Models.Any() && !isLoading)
            {
                foreach (var item in Models)
                {
                    builder.OpenElement(18, "div");
                    // The risk group becomes part of the CSS class list; for example "Sangat
                    // Tinggi" produces the classes item, Sangat and Tinggi.
                    builder.AddAttribute(19, "class", "item " + item.kelompok_Resiko);
                    // The lambda captures the loop variable, so each row opens the detail dialog
                    // for its own model.
                    builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BukaDetail(item)));
                    builder.AddAttribute(21, CssScope);

                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "gambar");
                    builder.AddAttribute(24, CssScope);
                    // Only the exact strings "Rendah", "Tinggi" and "Sangat Tinggi" get an icon;
                    // any other value leaves the image box empty.
                    if (item.kelompok_Resiko == "Rendah")
                    {
                        builder.AddMarkupContent(25, "<img src=\"icon-history-kspr-mandiri.png\" b-w0fy81xkvw>");
                    }
                    if (item.kelompok_Resiko == "Tinggi")
                    {
                        builder.AddMarkupContent(26, "<img src=\"icon-history-kspr-mandiri-tinggi.png\" b-w0fy81xkvw>");
                    }
                    if (item.kelompok_Resiko == "Sangat Tinggi")
                    {
                        builder.AddMarkupContent(27, "<img src=\"icon-history-kspr-mandiri-sangat.png\" b-w0fy81xkvw>");
                    }
                    builder.CloseElement();
                    builder.AddMarkupContent(28, "\r\n                            ");

                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "teks");
                    builder.AddAttribute(31, CssScope);

                    builder.OpenElement(32, "div");
                    builder.AddAttribute(33, CssScope);
                    builder.OpenElement(34, "p");
                    builder.AddAttribute(35, CssScope);
                    builder.AddContent(36, "Risiko ");
                    builder.AddContent(37, item.kelompok_Resiko);
                    builder.CloseElement();
                    builder.AddMarkupContent(38, "\r\n                                    ");
                    builder.OpenElement(39, "p");
                    builder.AddAttribute(40, CssScope);
                    // The month abbreviation comes from the current culture, e.g. 05 Mar 2024 in
                    // an English culture.
                    builder.AddContent(41, item.rec_insert.ToString("dd MMM yyyy"));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(42, "\r\n                                ");

                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, CssScope);
                    builder.OpenElement(45, "span");
                    builder.AddAttribute(46, CssScope);
                    builder.AddContent(47, item.total_Skor);
                    builder.AddContent(48, " Poin");
                    builder.CloseElement();
                    builder.AddMarkupContent(49, "\r\n                                    ");
                    builder.AddMarkupContent(50, "<span b-w0fy81xkvw>|</span>\r\n                                    ");
                    builder.OpenElement(51, "span");
                    builder.AddAttribute(52, CssScope);
                    builder.AddContent(53, "Trimester ");
                    builder.AddContent(54, item.trimester);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // Two skeleton rows are drawn. Each call sits in its own region, because
            // RenderItemLoading restarts its sequence numbers at 0 and would otherwise clash with
            // this method's numbering.
            if (isLoading)
            {
                builder.OpenRegion(55);
                RenderItemLoading(builder);
                builder.CloseRegion();
                builder.AddMarkupContent(56, "\r\n                    ");
                builder.OpenRegion(57);
                RenderItemLoading(builder);
                builder.CloseRegion();
            }
            builder.CloseElement();

            // The empty-state message is shown only after loading ends and the list is still null
            // or empty.
            if (!isLoading)
            {
                if (Models == null || !Models.Any())
                {
                    builder.OpenComponent<DataTidakDitemukan>(58);
                    builder.AddAttribute(59, "Isi", "Belum ada riwayat skrining");
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n    ");

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "tombol");
            builder.AddAttribute(63, CssScope);
            // While the permission check runs, the button is replaced by a disabled one holding a
            // spinner, which blocks a second click.
            if (!isLoadingCek)
            {
                builder.OpenElement(64, "button");
                builder.AddAttribute(65, "class", "plainBtn btnDefault phill full");
                builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaPertanyaan));
                builder.AddAttribute(67, CssScope);
                builder.AddContent(68, "Cek Sekarang");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(69, "button");
                builder.AddAttribute(70, "class", "plainBtn btnDefault phill full");
                builder.AddAttribute(71, "disabled");
                builder.AddAttribute(72, CssScope);
                builder.OpenComponent<LoadingSpinner>(73);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(74, "\r\n\r\n");

            // SuksesCreate feeds a newly saved screening into NewKSPR, so the history updates
            // without another fetch.
            builder.OpenComponent<PertanyaanKSPRMandiri>(75);
            builder.AddAttribute(76, "SuksesCreate", EventCallback.Factory.Create<KSPRMandiriModel>(this, NewKSPR));
            builder.AddAttribute(77, "IsBuka", IsBukaPertanyaan);
            builder.AddAttribute(78, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaPertanyaan = value));
            builder.CloseComponent();
            builder.AddMarkupContent(79, "\r\n\r\n");

            // ModelPilihan is set by BukaDetail just before IsBukaDetail turns true, so the dialog
            // opens with the clicked item.
            builder.OpenComponent<DetailHistoryKSPRmandiri>(80);
            builder.AddAttribute(81, "Model", ModelPilihan);
            builder.AddAttribute(82, "IsBuka", IsBukaDetail);
            builder.AddAttribute(83, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => IsBukaDetail = value));
            builder.CloseComponent();
            builder.AddMarkupContent(84, "\r\n\r\n");

            builder.OpenComponent<WarningKelengkapanData>(85);
            builder.AddAttribute(86, "IjinModel", IjinModel);
            builder.AddAttribute(87, "IsBuka", isBukaWarning);
            builder.AddAttribute(88, "IsBukaChanged", EventCallback.Factory.Create<bool>(this, value => isBukaWarning = value));
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws one placeholder row with the same "item" and "teks" layout as a real history row,
        /// using LazyLoad blocks sized like the icon and the two text lines.
        /// </summary>
        void RenderItemLoading(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "item");
            builder.AddAttribute(2, CssScope);

            builder.OpenComponent<LazyLoad>(3);
            builder.AddAttribute(4, "lzHeight", "45px");
            builder.AddAttribute(5, "lzWidth", "35px");
            builder.AddAttribute(6, "lzRadius", ".5rem");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n                        ");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "teks");
            builder.AddAttribute(10, CssScope);
            builder.OpenComponent<LazyLoad>(11);
            builder.AddAttribute(12, "lzHeight", "1.1rem");
            builder.AddAttribute(13, "lzWidth", "250px");
            builder.AddAttribute(14, "lzMarginBottom", ".5");
            builder.CloseComponent();
            builder.AddMarkupContent(15, "\r\n                            ");
            builder.OpenComponent<LazyLoad>(16);
            builder.AddAttribute(17, "lzHeight", ".9rem");
            builder.AddAttribute(18, "lzWidth", "125px");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Loading runs after the first render rather than in OnInitializedAsync, and both
        /// StateHasChanged calls are needed: the first shows the skeletons, the second shows the
        /// result. Later renders skip the fetch.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                isLoading = true;
                StateHasChanged();

                // The endpoint name indicates the server returns the latest three screenings; the
                // page shows whatever list comes back.
                Models = await _repo.Get(SharedComponent.Static.EndPoint.KSPRMandiriLatestThreeEndPoint);

                isLoading = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Inserts a newly created screening and keeps only the three newest by rec_insert.
        /// Example: with items from the 1st, 5th and 9th plus a new one from the 12th, the list
        /// becomes 12th, 9th, 5th. A null list is created first.
        /// </summary>
        void NewKSPR(KSPRMandiriModel dataBaru)
        {
            if (Models == null)
            {
                Models = new List<KSPRMandiriModel>();
            }
            Models.Add(dataBaru);
            // Reassigning Models replaces the list instance rather than trimming it in place.
            Models = Models.OrderByDescending(x => x.rec_insert).Take(3).ToList();
            StateHasChanged();
        }


        /// <summary>
        /// Wired as a void handler, so the event callback re-renders as soon as the method yields
        /// at its first await. That render is what shows the spinner set by BukaScanner.
        /// </summary>
        async void BukaPertanyaan()
        {
            await BukaScanner();
        }

        /// <summary>
        /// No StateHasChanged here; the re-render that follows the click event handler opens the
        /// dialog.
        /// </summary>
        void BukaDetail (KSPRMandiriModel pilihan)
        {
            ModelPilihan = pilihan;
            IsBukaDetail = true;
        }

        /// <summary>
        /// Fetches the data-transfer permissions and decides which dialog to open. isLoadingCek is
        /// cleared before either branch, and both branches call StateHasChanged, so the button
        /// comes back in the same render.
        /// </summary>
        async Task BukaScanner()
        {
            isLoadingCek = true;
            IjinModel = await _diaryDrarotraRepo.TarikIjinScannerTransferDataNakes(SharedComponent.Static.EndPoint.DiaryDrarotraCekIjinScannerTransferDataNakesEndPoint);
            isLoadingCek = false;

            // Only an explicit model with IjinDatakehamilan false blocks the questionnaire; a null
            // result falls through and opens it.
            if (IjinModel != null && !IjinModel.IjinDatakehamilan)
            {
                IjinModel.IjinVerifikasiIdentitas = true;
                isBukaWarning = true;
                StateHasChanged();
                return;
            }

            // Reached when permission is granted or no permission model came back.
            IsBukaPertanyaan = true;
            StateHasChanged();
        }
    }
}
