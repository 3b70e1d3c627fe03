/*
 * Data shapes that cross the API boundary, plus the form models the pages validate. JSON is read
 * with case-insensitive web defaults, so a property renamed beyond letter case stops receiving its
 * field. ResponseModel, ResponseIntModel and ResponseCodeCallBackModel wrap a call's outcome.
 * LoginModel, RegisterModel and ResetPassUserModel carry DataAnnotations for form validation.
 */
using System.ComponentModel.DataAnnotations;

namespace ServiceProxies.Models
{
    public class InformasiDinamis
    {
        public DateTime tanggal_start { get; set; }
        public DateTime tanggal_end { get; set; }
        public string isi { get; set; } = "";
    }

    /// <summary>
    /// Sukses mirrors a 2xx status, and Isi holds the body text or an error message. Isi starts as
    /// an empty string, never null.
    /// </summary>
    public class ResponseModel
    {
        public bool Sukses { get; set; }
        public string Isi { get; set; } = "";
    }

    public class ResponseIntModel
    {
        public bool Sukses { get; set; }
        public int Isi { get; set; }
    }

    /// <summary>
    /// Same meaning as ResponseModel under different property names; KelasBumilRepository.GetString
    /// produces it.
    /// </summary>
    public class ResponseCodeCallBackModel
    {
        public bool isSuccess { get; set; }
        public string Isi { get; set; } = "";
    }

    public class LoginModel
    {
        [Required(ErrorMessage = "Email wajib diisi")]
        [EmailAddress(ErrorMessage = "Format email tidak valid")]
        public string EmailAddress { get; set; }

        [Required(ErrorMessage = "Password wajib diisi")]
        public string Password { get; set; }

        /// <summary>
        /// Not validated, but JsonContent serializes it with the credentials when logging in.
        /// </summary>
        public string NamaLengkap { get; set; }
    }

    public class RegisterModel
    {
        [Required(ErrorMessage = "Nama lengkap wajib diisi")]
        public string NamaLengkap { get; set; }

        [Required(ErrorMessage = "Email wajib diisi")]
        [EmailAddress(ErrorMessage = "Format email tidak valid")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// The three checks run independently. For example, "abc" fails both MinLength and the
        /// pattern, and each message is reported.
        /// </summary>
        [Required(ErrorMessage = "Password wajib diisi")]
        [MinLength(8, ErrorMessage = "Password minimal 8 karakter")]
        [RegularExpression(PolaPassword.Aturan, ErrorMessage = PolaPassword.Pesan)]
        public string Password { get; set; }

        [Required(ErrorMessage = "Ulangi password wajib diisi")]
        [Compare(nameof(Password), ErrorMessage = "Password tidak sama")]
        public string Password2 { get; set; }

        [Required(ErrorMessage = "Pekerjaan wajib diisi")]
        public string Pekerjaan { get; set; }

        [Required(ErrorMessage = "Pendidikan terakhir wajib dipilih")]
        public string PendidikanTerakhir { get; set; }

        /// <summary>
        /// A bool range whose bounds are both "true" accepts only true, which makes the box
        /// mandatory. Required would not do this, because false is still a value.
        /// </summary>
        [Range(typeof(bool), "true", "true", ErrorMessage = "Anda harus menyetujui Syarat & Ketentuan dan Kebijakan Privasi")]
        public bool SetujuSyarat { get; set; }
    }

    public class ResetPassUserModel
    {
        /// <summary>
        /// Not validated, unlike the two password fields below.
        /// </summary>
        public string EmailAddress { get; set; }
        public string Token { get; set; }

        [Required(ErrorMessage = "Password wajib diisi")]
        [MinLength(8, ErrorMessage = "Password minimal 8 karakter")]
        [RegularExpression(PolaPassword.Aturan, ErrorMessage = PolaPassword.Pesan)]
        public string Password { get; set; }

        [Required(ErrorMessage = "Ulangi password wajib diisi")]
        [Compare(nameof(Password), ErrorMessage = "Password tidak sama")]
        public string Password2 { get; set; }
    }

    /// <summary>The password rules of the RegisterAkun checklist: a lower case letter, an upper case letter, a digit and a symbol.</summary>
    public static class PolaPassword
    {
        /// <summary>
        /// Four lookaheads each require at least one character anywhere in the value: \p{Ll} a
        /// Unicode lower-case letter, \p{Lu} an upper-case letter, \p{N} a numeric character, and
        /// one of the listed symbols, space included. Then .+ consumes the whole value. For
        /// example, "Abcdefg1!" passes and "abcdefg1!" fails for lack of an upper-case letter.
        /// </summary>
        public const string Aturan = @"^(?=.*\p{Ll})(?=.*\p{Lu})(?=.*\p{N})(?=.*[-+_!@#$%^&*., ?]).+$";
        public const string Pesan = "Password harus memuat huruf kecil, huruf besar, angka dan simbol";
    }

    public class UserModel
    {
        public string Id { get; set; } = "";
        public string PP { get; set; } = "";
        public string Nama { get; set; } = "";
        public string Alamat { get; set; } = "";
        public string TanggalLahir { get; set; } = "";
        public string Email { get; set; } = "";
        public string Handphone { get; set; } = "";
        public string KTP { get; set; } = "";
        public string Pekerjaan { get; set; } = "";
        public string PendidikanTerakhir { get; set; } = "";
    }

    public class ArtikelModel
    {
        public int Id { get; set; }
        public string Judul { get; set; } = "";
        public string Kategori { get; set; } = "";
        public string alamatHeader { get; set; } = "";
        public DateTime rec_insert { get; set; }
    }

    public class KSPRMandiriModel
    {
        public string kelompok_Resiko { get; set; } = "";
        public int total_Skor { get; set; }
        public int trimester { get; set; }
        public DateTime rec_insert { get; set; }
    }

    public class DataKehamilanModel
    {
        public DateTime hpht { get; set; }
    }

    public class ListPopUp
    {
        /// <summary>
        /// Position of this popup in the open-dialog stack.
        /// </summary>
        public int urutan { get; set; }
        public string namaPopup { get; set; } = "";
    }
}
