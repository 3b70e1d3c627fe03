/*
 * Implements the contracts the pages use, most of them on RepositoryDasar's HTTP helpers and
 * browser local storage. Network calls resolve the caller's path against the HttpClient base
 * address and turn an unreachable server or error status into null, false or an unsuccessful
 * result. Local-storage methods use fixed EndPoint keys or a key from the caller.
 * HelperRepository, CarouselKehamilanRepository and ListPopupRepository stand apart from
 * RepositoryDasar, and ListPopupRepository holds its own storage reference.
 */
using System.Globalization;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Humanizer;
using Microsoft.AspNetCore.Components.Forms;
using ServiceProxies.Contracts;
using ServiceProxies.Contracts.KalkulatorKehamilan;
using ServiceProxies.Models;
using SharedComponent.ModalGeneral;
using SharedComponent.Models;
using SharedComponent.Static;

namespace ServiceProxies
{
    public class InformasiRepository : RepositoryDasar, IInformasiRepository
    {
        public InformasiRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        /// <summary>The announcement for one page key, or null when the server has none.</summary>
        public Task<InformasiDinamis?> Get(string endpoint, string halaman) =>
            AmbilJson<InformasiDinamis>(HttpMethod.Get, endpoint + "?halaman=" + Uri.EscapeDataString(halaman));

        /// <summary>
        /// Reads the value under BahasaStorage directly, without calling the API.
        /// </summary>
        public async Task<string?> TarikValue() => await _localStorage.GetItemAsStringAsync(EndPoint.BahasaStorage);
    }

    public class UploadRepository : RepositoryDasar, IUploadRepository
    {
        public UploadRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        /// <summary>Sends the file at once; the server answers with the name it stored it under.</summary>
        public async Task<UploadResult> AmbilFileLangsungUpload(IBrowserFile file, string nama, string endpoint)
        {
            var isi = new MultipartFormDataContent();
            // The read is capped at 10 * 1024 * 1024 = 10,485,760 bytes, so a larger file makes
            // the stream throw instead of sending a cut-off upload. nama is the form field name
            // the server reads, and file.Name is the file name sent with it.
            isi.Add(new StreamContent(file.OpenReadStream(10 * 1024 * 1024)), nama, file.Name);
            var hasil = await AmbilTeks(HttpMethod.Post, endpoint, isi);
            // On failure namaFileBaru stays empty instead of carrying the error text that
            // AmbilTeks put in Isi.
            return new UploadResult { isSukses = hasil.Sukses, namaFileBaru = hasil.Sukses ? hasil.Isi : "" };
        }
    }

    public class KelasBumilRepository : RepositoryDasar, IKelasBumilRepository
    {
        public KelasBumilRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        public async Task<string?> AmbilDataLocalStringOnly(string key) => await _localStorage.GetItemAsStringAsync(key);

        /// <summary>
        /// Arguments arrive as value then key and are passed on as key then value.
        /// </summary>
        public async Task UbahDataLokalStringOnly(string value, string key) => await _localStorage.SetItemAsStringAsync(key, value);

        public async Task<ResponseCodeCallBackModel> GetString(string endpoint)
        {
            var hasil = await AmbilTeks(HttpMethod.Get, endpoint);
            return new ResponseCodeCallBackModel { isSuccess = hasil.Sukses, Isi = hasil.Isi };
        }

        /// <summary>The server's yes or no; false when the call fails.</summary>
        public async Task<bool> Create(string endpoint)
        {
            var hasil = await AmbilTeks(HttpMethod.Post, endpoint);
            // True only for a 2xx answer whose body parses as boolean true. bool.TryParse ignores
            // case and surrounding whitespace, so "True" counts, while "1" or an error message
            // gives false.
            return hasil.Sukses && bool.TryParse(hasil.Isi, out var ya) && ya;
        }
    }

    public class HelperRepository : IHelperRepository
    {
        /// <summary>
        /// A fixed neutral Indonesian culture, so Humanizer's phrasing does not depend on the
        /// thread culture.
        /// </summary>
        private static readonly CultureInfo Indonesia = new("id");

        /// <summary>Relative time in Indonesian, for example "2 jam yang lalu".</summary>
        public string UbahHumanize(DateTime waktu) =>
            waktu.Humanize(utcDate: waktu.Kind == DateTimeKind.Utc, culture: Indonesia);
    }

    public class ArtikelRepository : RepositoryDasar, IArtikelRepository
    {
        public ArtikelRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        public async Task<IList<ArtikelModel>?> AmbilDataArtikelDariLokal() =>
            await _localStorage.GetItemAsync<List<ArtikelModel>>(EndPoint.ArtikelStorage);

        public async Task<IList<ArtikelModel>?> Get(string endpoint) =>
            await AmbilJson<List<ArtikelModel>>(HttpMethod.Get, endpoint);

        public async Task UbahDataLokal(IList<ArtikelModel>? list)
        {
            // Removing the key instead of storing null means a later read finds no cache at all.
            if (list == null)
            {
                await _localStorage.RemoveItemAsync(EndPoint.ArtikelStorage);
                return;
            }
            await _localStorage.SetItemAsync(EndPoint.ArtikelStorage, list);
        }
    }

    public class DataKehamilanRepository : RepositoryDasar, IDataKehamilanRepository
    {
        public DataKehamilanRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        /// <summary>The active pregnancy data, or null when there is none.</summary>
        public Task<DataKehamilanModel?> Get(string endpoint) => AmbilJson<DataKehamilanModel>(HttpMethod.Get, endpoint);

        /// <summary>
        /// Only the status matters; the response body is ignored.
        /// </summary>
        public async Task<bool> Create(string endpoint, DataKehamilanModel model) =>
            (await AmbilTeks(HttpMethod.Post, endpoint, JsonContent.Create(model))).Sukses;
    }

    /// <summary>
    /// Has no members because its contract declares none. Layanan still registers it so that
    /// injecting the interface succeeds.
    /// </summary>
    public class CarouselKehamilanRepository : ICarouselKehamilanRepository
    {
    }

    public class DiarydrarotraRepository : RepositoryDasar, IDiarydrarotraRepository
    {
        public DiarydrarotraRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        public Task<WarningKelengkapanData.CekIjinScannerTransferDataNakesModel?> TarikIjinScannerTransferDataNakes(string endpoint) =>
            AmbilJson<WarningKelengkapanData.CekIjinScannerTransferDataNakesModel>(HttpMethod.Get, endpoint);
    }

    /// <summary>The stack of open dialogs, kept in local storage so a back navigation closes the topmost one.</summary>
    public class ListPopupRepository : IListPopup
    {
        /// <summary>
        /// Only storage is needed, because the popup stack never goes to the server.
        /// </summary>
        private readonly ILocalStorageService _localStorage;

        public ListPopupRepository(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        public async Task<List<ListPopUp>?> AmbilDataLocalWithClassList(string key) =>
            await _localStorage.GetItemAsync<List<ListPopUp>>(key);

        public async Task UbahDataLokalWithClassList(List<ListPopUp> list, string key) =>
            await _localStorage.SetItemAsync(key, list);

        /// <summary>Removes the newest entry of that popup, if it is still there.</summary>
        public async Task HapusDataLokalWithClassList(string namaPopup, string key)
        {
            var list = await AmbilDataLocalWithClassList(key);
            // LastOrDefault picks the newest entry with that name. For example, [A, B, A] minus A
            // leaves [A, B]. A missing list or no match writes nothing back.
            var popup = list?.LastOrDefault(x => x.namaPopup == namaPopup);
            if (popup != null)
            {
                // ListPopUp does not override equality, so Remove drops exactly the instance found
                // above, even if an earlier entry has the same fields.
                list!.Remove(popup);
                // The whole list is written back under the same key.
                await UbahDataLokalWithClassList(list, key);
            }
        }
    }

    public class KSPRMandiriRepository : RepositoryDasar, IKSPRMandiriRepository
    {
        public KSPRMandiriRepository(HttpClient client, ILocalStorageService localStorage) : base(client, localStorage) { }

        /// <summary>
        /// System.Text.Json fills the IList interface with a List.
        /// </summary>
        public Task<IList<KSPRMandiriModel>?> Get(string endpoint) => AmbilJson<IList<KSPRMandiriModel>>(HttpMethod.Get, endpoint);

        /// <summary>The screening as the server stored it, or null when it was not saved.</summary>
        public Task<KSPRMandiriModel?> Create(string endpoint, KSPRMandiriModel model) =>
            AmbilJson<KSPRMandiriModel>(HttpMethod.Post, endpoint, JsonContent.Create(model));
    }
}
