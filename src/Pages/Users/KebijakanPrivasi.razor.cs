/*
 * Shows a fixed privacy policy inside a modal Syncfusion dialog whose visibility is two-way bound
 * to the parent through IsBuka and IsBukaChanged. When the dialog opens, a numbered
 * "PopupVerifikasiKTP" entry is recorded in a popup list stored under
 * Static.EndPoint.listPopUpStorage through IListPopup, and closing asks that service to remove it
 * again. A NavigationLock watches in-app navigation. While the dialog is open and its entry has
 * the highest number, the navigation is cancelled and the dialog closes instead. Escape is refused
 * and there is no close icon, so the dialog closes through the Tutup button, an overlay click,
 * navigation or the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent;
using Syncfusion.Blazor.Popups;
using System.Linq;

namespace LormeNix.Pages.Users
{
    public class KebijakanPrivasi : ComponentBase
    {
        /// <summary>
        /// Static HTML for the policy text. It is written into the dialog unencoded by
        /// AddMarkupContent, so any edit must stay well-formed markup.
        /// </summary>
        private const string IsiKebijakanPrivasi = "<div class=\"isi\"><div class=\"judul\"><p>KEBIJAKAN PRIVASI LAYANANBUNDA.EXAMPLE</p>\r\n                    <p>(Terakhir diperbarui tanggal: 02 Januari 2023)</p>\r\n                    <p></p>\r\n                    <p>Kebijakan privasi ini (“Kebijakan Privasi”) akan menjelaskan bagaimana PT Sehat Bunda Sejahtera dan setiap anak perusahaan serta perusahaan afiliasinya (“Kami”), memperoleh, mengumpulkan, menggunakan, menampilkan, mengumumkan, mengungkapkan, memproses, membukakan akses, menyimpan, mengirim, memberi, mengalihkan, mengolah, mengelola, memusnahkan dan melindungi informasi dan data pribadi (secara bersama-sama, “Pemanfaatan”) yang anda sebagai pengguna (“Anda”) Platform (sebagaimana didefinisikan di bawah) berikan sebagai mana diminta maupun pada saat menggunakan Platform (“Data Pribadi”). Perlu dicatat bahwa Data Pribadi disini tidak termasuk Data Pribadi yang telah tersedia di domain publik.</p>\r\n                    <p>Kebijakan Privasi ini merupakan bagian dari Syarat dan Ketentuan Penggunaan (“Ketentuan Penggunaan”) Kami. Penggunaan Platform dan setiap fitur dan atau Layanan yang tersedia dalam Platform (“Layanan”) merupakan bentuk persetujuan anda terhadap Ketentuan Penggunaan dan Kebijakan Privasi tersebut. Oleh karena itu, Anda perlu untuk membaca Kebijakan Privasi ini dengan saksama untuk memastikan bahwa Anda memahaminya sepenuhnya sebelum mendaftar, mengakses dan/atau menggunakan Platform dan Layanan Kami.</p></div>\r\n\r\n                <div class=\"pasal\"><p>1. LINGKUP KEBIJAKAN PRIVASI</p>\r\n                    <ol><li>Kebijakan Privasi ini mengatur Pemanfaatan Data Pribadi.</li>\r\n                        <li>Dengan menggunakan Platform, maka Anda dianggap telah membaca KebijakanPrivasi ini dan menyetujui mekanisme Pemanfaatan Data Pribadi Anda sebagaimana diatur dalam Kebijakan Privasi ini.</li>\r\n                        <li>Apabila Kami meminta Anda untuk memberikan informasi ketika menggunakan Platform, maka informasi tersebut itu hanya akan digunakan untuk keperluan pemberian Layanan sesuai dengan Kebijakan Privasi ini.</li>\r\n                        <li>Kami dapat mengubah, menghapus dan untuk menerapkan ketentuan baru dalam Kebijakan Privasi ini. Anda diharapkan untuk memeriksa halaman Kebijakan Privasi ini secara berkala untuk mengetahui perubahan tersebut. Dengan menggunakan Platform setelah terjadinya perubahan tersebut, Anda dianggap telah mengetahui dan menyetujui perubahan-perubahan ketentuan pada Kebijakan Privasi ini.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>2. REGISTRASI</p>\r\n                    <ol><li>Anda diharuskan melakukan pendaftaran dalam Platform untuk dapat menggunakan fitur – fitur pada Platform.</li>\r\n                        <li>Untuk melakukan pendaftaran dalam Platform, Anda harus memberikan informasi yang Kami perlukan sebagaimana tercantum pada Poin C (Data Pribadi) di bawah ini.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>3. DATA PRIBADI</p>\r\n                    <ol><li>Anda mengetahui dan menyetujui bahwa Kami mengumpulkan informasi pribadi yang diberikan Anda saat Anda membuat akun dan profil maupun pada saat menggunakan fitur-fitur yang terdapat dalam Platform.</li>\r\n                        <li class=\"sub\"><p>Informasi mengenai identitas diri yang wajib diisi oleh Anda saat membuat akun di Platform antara lain adalah:</p>\r\n                            <ol><li>Nama lengkap sesuai kartu identitas yang berlaku (KTP)</li>\r\n                                <li>Nomor telepon genggam</li>\r\n                                <li>Alamat Email</li></ol></li>\r\n                        <li>Anda dapat mengaktifkan atau menonaktifkan Layanan pengenalan lokasi saat Anda menggunakan Platform.</li>\r\n                        <li>Apabila diperlukan, Kami dapat melakukan verifikasi langsung kepada Anda tentang data diri yang telah Anda sampaikan melalui Platform.</li>\r\n                        <li>Informasi yang Anda berikan adalah akurat dan benar.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>4. DATA FITUR CHAT PADA FITUR KONSULTASI</p>\r\n                    <ol><li>Untuk kenyamanan Anda dalam berinteraksi dengan Bidan, Dokter Umum, dan Dokter Spesialis Kebidanan & Kandungan, tersedia Layanan Chat (yang mana Anda juga dapat mengirimkan gambar kepada dokter yang berkaitan dengan kondisi medis) dalam Platform. Anda mengetahui dan menyetujui bahwa untuk keperluan review, Chat history akan disimpan.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>5. DATA PENGUNJUNG</p>\r\n                    <p style=\"font-weight: 400;\">Anda mengetahui dan menyetujui bahwa Platform akan mengumpulkan informasi tentang penggunaan, seperti (namun tidak terbatas pada) jumlah kunjungan, sumber pengunjung dan aktivitas pengunjung. Data ini kami kumpulkan dan kami gunakan dengan tujuan meningkatkan kepuasan Anda serta Layanan Kami.</p>\r\n                    <ol><li class=\"sub\">\r\n                            Kami dan Penyedia Layanan dapat melakukan Pemanfaatan Data Pribadi Anda untuk kegiatan bisnis dan operasional sesuai dengan tujuan diberikannya Data Pribadi tersebut, termasuk untuk:\r\n                            <ol><li>Menyediakan informasi kepada Anda dan Penyedia Layanan sesuai permintaan Anda berkaitan dengan Layanan Kami.</li>\r\n                                <li>Mengembangkan, meningkatkan dan menyediakan produk dan Layanan yang sesuai dengan kebutuhan Anda.</li>\r\n                                <li>Menanggapi pertanyaan, komentar dan masukan Anda.</li>\r\n                                <li>Memberikan informasi atau mengirimkan e-mail dan atau SMS berisi promosi secara berkala kepada Anda bila terdapat suatu penawaran dan atau promosi atas produk-produk baru, penawaran khusus, atau informasi lain yang menurut Kami diperlukan oleh Anda.</li>\r\n                                <li>Menggunakan dan mengungkapkan informasi ini jika diperlukan bagi tinjauan medis, jasa hukum, dan audit, meliputi penipuan dan deteksi penyalahgunaan dan program penyesuaian, serta perencanaan dan manajemen bisnis.</li></ol></li>\r\n                        <li>Kami menjamin bahwa data dan informasi yang diberikan Anda bersifat rahasia dan tidak akan disebarluaskan kecuali untuk hal-hal yang telah dicantumkan dan Anda setujui dalam Kebijakan Privasi ini. Untuk mencegah akses tidak sah, Kami melakukan tindakan pengamanan fisik, elektronik, dan prosedur manajerial untuk melindungi informasi Anda.</li>\r\n                        <li>Informasi kesehatan Anda hanya akan digunakan sehubungan dengan Layanan Platform dan hal-hal yang telah dicantumkan dan Anda setujui dalam Kebijakan Privasi ini dan Kami hanya akan mengumpulkan informasi yang dibutuhkan untuk menjalankan Layanan dalam Platform.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>6. HUKUM YANG BERLAKU</p>\r\n                    <ol><li>Kebijakan Privasi ini diatur berdasarkan hukum Negara Republik Indonesia dan Anda diwajibkan tunduk kepada semua peraturan yang berlaku di Republik Indonesia.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>7. UPAYA PENGAMANAN</p>\r\n                    <ol><li>Kami akan berupaya memastikan bahwa informasi yang Anda berikan kepada Kami aman dan tidak dapat digunakan oleh pihak-pihak yang tidak bertanggungjawab. Untuk keamanan data Anda, Kami sangat menyarankan agar Anda selalu memperbarui Platform dan perangkat lunak anda serta tidak mengungkapkan kata sandi anda kepada pihak manapun.</li>\r\n                        <li>Anda dengan ini setuju bahwa Kami dapat menyimpan Data Pribadi pada server yang terletak di pusat data yang ditunjuk oleh Kami. Pemanfaatan Data Pribadi sehubungan dengan penggunaan Platform akan terus diatur oleh Kebijakan Privasi ini sesuai dengan peraturan perundangan-undangan yang berlaku di Republik Indonesia.</li></ol></div>\r\n\r\n                <div class=\"pasal\"><p>8. PERTANYAAN, KELUHAN DAN KONTAK</p>\r\n                    <ol><li>Jika Anda memiliki pertanyaan tentang kebijakan kerahasiaan ini, peraturan-peraturan Kami, hak Anda, dan hubungan Anda dengan Platform, silakan mengirim surat elektronik Kami di: kontak@layananbunda.example atau call center kami di 080000000000</li></ol></div></div>\r\n            \r\n            ";

        /// <summary>
        /// Two-way bindable visibility: the parent passes it in and learns of changes through
        /// IsBukaChanged. The component also assigns it itself, and a later parent re-render
        /// replaces those assignments with the parent's value. That is why Tutup reports the closed
        /// state back.
        /// </summary>
        [Parameter] public bool IsBuka { get; set; } = false;
        /// <summary>
        /// Raised only from Tutup, always with false; opening is never reported back to the parent.
        /// </summary>
        [Parameter] public EventCallback<bool> IsBukaChanged { get; set; }

        /// <summary>
        /// Hand-written render tree. Blazor's diff matches frames between renders by these integer
        /// sequence numbers, so each must stay a constant literal, unique and in source order.
        /// Inserting a frame means renumbering rather than reusing a number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "ID", "areaSyaratKetentuan");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "ShowCloseIcon", false);
            builder.AddAttribute(4, "Visible", IsBuka);
            // Copies visibility changes raised by the dialog itself into IsBuka without notifying
            // the parent.
            builder.AddAttribute(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBuka = nilai));
            // Everything inside the dialog is passed as ChildContent: the content template, the
            // animation settings and the event handlers.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(7);
                dialog.CloseComponent();
                dialog.AddMarkupContent(8, "\r\n    ");
                dialog.OpenComponent<DialogTemplates>(9);
                dialog.AddAttribute(10, "Content", (RenderFragment)(konten =>
                {
                    konten.AddMarkupContent(11, IsiKebijakanPrivasi);
                    konten.OpenElement(12, "div");
                    konten.AddAttribute(13, "class", "tombol");
                    konten.OpenElement(14, "button");
                    konten.AddAttribute(15, "class", "plainBtn btnDefault full phill");
                    // The button only clears IsBuka. Because the callback targets this component,
                    // the component re-renders and passes Visible false to the dialog. The button
                    // does not call Tutup or raise IsBukaChanged itself.
                    konten.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => IsBuka = false));
                    // A tabindex of -1 keeps the button out of the keyboard Tab order.
                    konten.AddAttribute(17, "tabindex", "-1");
                    konten.AddContent(18, "Tutup");
                    konten.CloseElement();
                    konten.CloseElement();
                }));
                dialog.CloseComponent();
                dialog.AddMarkupContent(19, "\r\n    ");
                dialog.OpenComponent<DialogAnimationSettings>(20);
                // Slides in from the bottom over 250 milliseconds.
                dialog.AddAttribute(21, "Effect", DialogEffect.SlideBottom);
                dialog.AddAttribute(22, "Duration", 250d);
                dialog.CloseComponent();
                dialog.AddMarkupContent(23, "\r\n    ");
                dialog.OpenComponent<DialogEvents>(24);
                // After the dialog has closed, Tutup asks for the popup entry to be removed and
                // reports false to the parent.
                dialog.AddAttribute(25, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, Tutup));
                // Clicking outside the modal closes it like the button, so Tutup runs once, from Closed.
                dialog.AddAttribute(26, "OnOverlayModalClick", EventCallback.Factory.Create<OverlayModalClickEventArgs>(this, () => IsBuka = false));
                // OnClose fires before closing, and WaktuMauTutup uses it to veto Escape.
                dialog.AddAttribute(27, "OnClose", EventCallback.Factory.Create<BeforeCloseEventArgs>(this, WaktuMauTutup));
                // OnOpen fires before the dialog shows, and it registers the popup entry through
                // Buka.
                dialog.AddAttribute(28, "OnOpen", EventCallback.Factory.Create<BeforeOpenEventArgs>(this, Buka));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\r\n");
            // Intercepts each internal navigation while this component is rendered, so an open
            // dialog can take over that navigation.
            builder.OpenComponent<NavigationLock>(30);
            builder.AddAttribute(31, "OnBeforeInternalNavigation", EventCallback.Factory.Create<LocationChangingContext>(this, TutupModalDariNavigation));
            builder.CloseComponent();
        }

        /// <summary>
        /// Open handler; its only work is registering the popup entry.
        /// </summary>
        private async Task Buka()
        {
            await SimpanDataPopup();
        }
        /// <summary>
        /// Appends a PopupVerifikasiKTP entry numbered one above the highest current urutan, or
        /// starts a new list at 1 when nothing is stored or the list is empty. For example, stored
        /// urutan values 1 and 3 give the new entry 4. The whole list is read, changed and written
        /// back. No check is made for an entry that already carries this name, so each open adds
        /// one.
        /// </summary>
        private async Task SimpanDataPopup()
        {
            var dataPopupsLocal = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);
            // The empty case is split off because Max throws on an empty sequence.
            if (dataPopupsLocal == null || dataPopupsLocal.Count == 0)
            {
                dataPopupsLocal = new List<ListPopUp>();
                dataPopupsLocal.Add(new ListPopUp() { urutan = 1, namaPopup = "PopupVerifikasiKTP" });
            }
            else
            {
                dataPopupsLocal.Add(new ListPopUp() { urutan = dataPopupsLocal.Max(x => x.urutan) + 1, namaPopup = "PopupVerifikasiKTP" });
            }
            await _listPopup.UbahDataLokalWithClassList(dataPopupsLocal, Static.EndPoint.listPopUpStorage);
        }
        /// <summary>
        /// Runs before each internal navigation. Only when the dialog is open and its entry is the
        /// topmost popup (highest urutan) does it remove that entry, close the dialog and cancel
        /// the navigation; otherwise it does nothing. For example, entries (1, other) and (2,
        /// PopupVerifikasiKTP) close this dialog, while (1, PopupVerifikasiKTP) and (2, other)
        /// leave the navigation alone here.
        /// </summary>
        private async Task TutupModalDariNavigation(LocationChangingContext context)
        {
            if (IsBuka)
            {
                var dataPopupsLocal = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);
                if (dataPopupsLocal != null)
                {
                    // When several entries share the name, LastOrDefault picks the last one in the
                    // list.
                    var dataLocal = dataPopupsLocal.LastOrDefault(x => x.namaPopup == "PopupVerifikasiKTP");
                    // The null check comes first, so Max is only reached when the list holds at
                    // least one entry.
                    if (dataLocal != null && dataLocal.urutan == dataPopupsLocal.Max(x => x.urutan))
                    {
                        dataPopupsLocal.Remove(dataLocal);
                        // The entry is removed and saved before Tutup runs. PreventNavigation then
                        // keeps the user on the current page.
                        await _listPopup.UbahDataLokalWithClassList(dataPopupsLocal, Static.EndPoint.listPopUpStorage);
                        await Tutup();
                        context.PreventNavigation();
                    }
                }
            }
        }

        /// <summary>
        /// Every way of closing ends here, so the dialog's entry leaves the popup list however it
        /// was closed.
        /// </summary>
        private async Task Tutup()
        {
            // IsBuka is cleared before the callback, so the parent receives false.
            IsBuka = false;
            // Removal is requested by popup name, not by urutan.
            await _listPopup.HapusDataLokalWithClassList("PopupVerifikasiKTP", Static.EndPoint.listPopUpStorage);
            await IsBukaChanged.InvokeAsync(IsBuka);
        }

        /// <summary>
        /// Only a close requested by the Escape key is cancelled. Every other ClosedBy value is
        /// allowed to proceed, so closes from the button, the overlay or code still go through.
        /// </summary>
        private void WaktuMauTutup(BeforeCloseEventArgs args)
        {
            if (args.ClosedBy == "Escape")
            {
                args.Cancel = true;
            }
        }
        /// <summary>
        /// Injected before the first render; every read and write of the popup list goes through
        /// it.
        /// </summary>
        [Inject] private IListPopup _listPopup { get; set; }
    }
}
