/*
 * Declares the services that pages inject; Layanan registers one repository implementation for
 * each. Outside the account contract, every member that calls the network takes its endpoint path
 * from the caller, normally an EndPoint constant. A nullable result means the call failed or the
 * server returned nothing.
 */
using Microsoft.AspNetCore.Components.Forms;
using ServiceProxies.Models;
using SharedComponent.ModalGeneral;
using SharedComponent.Models;

namespace ServiceProxies.Contracts
{
    public interface IAuthenticationRepository
    {
        Task<ResponseModel> Register(RegisterModel model);
        Task<ResponseModel> Login(LoginModel model);
        Task Logout();
        Task<ResponseModel> ResetPassword(ResetPassUserModel model);
        Task<ResponseModel> CekConfirmEmail(string id, string email);
        Task<ResponseModel> ConfirmEmail(string id, string otp);
        /// <summary>
        /// Raw body text for any path. Sukses is false on an unreachable server or a non-2xx
        /// answer.
        /// </summary>
        Task<ResponseModel> KembaliOkDanStringEndPoint(string url);
        Task<ResponseIntModel> KembaliOkDanIntEndPoint(string url);
        Task<UserModel?> DataUser();
    }

    public interface IInformasiRepository
    {
        /// <summary>
        /// halaman selects which page's announcement is wanted. The result is null when there is
        /// none or the call fails.
        /// </summary>
        Task<InformasiDinamis?> Get(string endpoint, string halaman);
        Task<string?> TarikValue();
    }

    public interface IUploadRepository
    {
        Task<UploadResult> AmbilFileLangsungUpload(IBrowserFile file, string nama, string endpoint);
    }

    public interface IKelasBumilRepository
    {
        Task<string?> AmbilDataLocalStringOnly(string key);
        /// <summary>
        /// Note the value-then-key argument order, the reverse of the usual storage API.
        /// </summary>
        Task UbahDataLokalStringOnly(string value, string key);
        Task<ResponseCodeCallBackModel> GetString(string endpoint);
        Task<bool> Create(string endpoint);
    }

    public interface IHelperRepository
    {
        /// <summary>
        /// Relative time measured against the current clock, phrased in Indonesian.
        /// </summary>
        string UbahHumanize(DateTime waktu);
    }

    public interface IArtikelRepository
    {
        /// <summary>
        /// Reads the list cached by UbahDataLokal; null when nothing is cached.
        /// </summary>
        Task<IList<ArtikelModel>?> AmbilDataArtikelDariLokal();
        Task<IList<ArtikelModel>?> Get(string endpoint);
        /// <summary>
        /// Passing null removes the cache instead of storing a null value.
        /// </summary>
        Task UbahDataLokal(IList<ArtikelModel>? list);
    }

    public interface IDataKehamilanRepository
    {
        Task<DataKehamilanModel?> Get(string endpoint);
        Task<bool> Create(string endpoint, DataKehamilanModel model);
    }

    /// <summary>Injected by IndexDashboard, which calls none of its members yet.</summary>
    public interface ICarouselKehamilanRepository
    {
    }

    public interface IDiarydrarotraRepository
    {
        Task<WarningKelengkapanData.CekIjinScannerTransferDataNakesModel?> TarikIjinScannerTransferDataNakes(string endpoint);
    }

    public interface IListPopup
    {
        Task<List<ListPopUp>?> AmbilDataLocalWithClassList(string key);
        Task UbahDataLokalWithClassList(List<ListPopUp> list, string key);
        /// <summary>
        /// Removes only the newest entry with that popup name from the list stored under key.
        /// </summary>
        Task HapusDataLokalWithClassList(string namaPopup, string key);
    }
}

namespace ServiceProxies.Contracts.KalkulatorKehamilan
{
    public interface IKSPRMandiriRepository
    {
        Task<IList<KSPRMandiriModel>?> Get(string endpoint);
        /// <summary>
        /// Returns the saved screening as the server echoes it, or null.
        /// </summary>
        Task<KSPRMandiriModel?> Create(string endpoint, KSPRMandiriModel model);
    }
}
