/*
 * Central string constants: relative API paths the repositories resolve against the HttpClient
 * base address, local-storage keys shared by writers and readers, and marker texts. A path ending
 * in a slash expects the caller to append escaped values as further segments, as CekConfirmEmail
 * and ConfirmEmail do with an id and an email or code.
 */
namespace SharedComponent.Static
{
    /// <summary>
    /// API paths, relative to the ApiUrl setting, and the keys of the values kept in local storage.
    /// </summary>
    public static class EndPoint
    {
        public const string VersionApp = "1.0.0";
        public const string ArtikelHeaderUrl = "https://storage.example/aset/Artikel/";

        // Local storage keys
        public const string TokenStorage = "authToken";
        /// <summary>
        /// Login writes PPStorage, VerifikasiIDCardStorage and StatusKehamilanAktifStorage together
        /// with the token. Logout removes those, the token, listPopUpStorage and ArtikelStorage.
        /// Changing a key's text leaves values saved under the old text unreachable.
        /// </summary>
        public const string PPStorage = "pp";
        public const string VerifikasiIDCardStorage = "statusIdCard";
        public const string StatusKehamilanAktifStorage = "statusKehamilanAktif";
        /// <summary>
        /// Logout clears this key, while ListPopupRepository accepts whatever key its caller gives.
        /// </summary>
        public const string listPopUpStorage = "listPopUp";
        public const string ArtikelStorage = "artikel";
        public const string BahasaStorage = "bahasa";

        // Markers
        public const string registrasi = "registrasi";
        public const string GagalBanyakConfirmationEmail = "GagalBanyakConfirmationEmail";
        public const string LoginTapiBelumConfirmEmailContent = "Email belum dikonfirmasi";

        // Accounts
        public const string RegisterEndPoint = "api/Account/Register";
        public const string LoginEndPoint = "api/Account/Login";
        public const string LupaPasswordEndPoint = "api/Account/LupaPassword/";
        public const string ResetPasswordEndPoint = "api/Account/ResetPassword";
        public const string CekConfirmEmailEndPoint = "api/Account/CekConfirmEmail/";
        public const string ConfirmEmailEndPoint = "api/Account/ConfirmEmail/";
        public const string ResendOTPConfirmationEmailEndPoint = "api/Account/ResendOTPConfirmationEmail/";
        public const string CheckExpiredTokenConfirmEmailEndPoint = "api/Account/CheckExpiredTokenConfirmEmail/";

        // Signed-in user
        public const string DataUserEndPoint = "api/Pasien/DataDiri";
        /// <summary>
        /// Upload paths receive multipart content through UploadRepository, which takes the path
        /// from its caller.
        /// </summary>
        public const string PPUploadEndPoint = "api/Pasien/UploadPP";
        public const string KTPUploadEndPoint = "api/Pasien/UploadKTP";
        public const string tarikStatusIDCardEndPoint = "api/Pasien/StatusIdCard";
        public const string DataKehamilanEndPoint = "api/DataKehamilan";
        public const string DataKehamilanIsAktifExistEndPoint = "api/DataKehamilan/IsAktifExist";
        public const string KSPRMandiriEndPoint = "api/KSPRMandiri";
        public const string KSPRMandiriLatestThreeEndPoint = "api/KSPRMandiri/LatestThree";
        public const string DiaryDrarotraCekIjinScannerTransferDataNakesEndPoint = "api/DiaryDrarotra/CekIjinScannerTransferDataNakes";
        public const string TransaksiPendingEndPoint = "api/Pesanan/BelumBayar";

        // Content
        public const string InformasiDinamisEndPoint = "api/InformasiDinamis";
        public const string ArtikelPasienTigaTerbaruEndPoint = "api/Artikel/PasienTigaTerbaru";
    }
}
