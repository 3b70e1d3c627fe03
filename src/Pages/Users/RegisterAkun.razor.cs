/*
 * Code-behind for the Blazor registration page at /registrasi/. It binds a RegisterModel to an
 * EditForm and exposes five password-rule flags, each recomputed from Model.Password whenever it
 * is read. It submits the model through the injected authentication repository. On failure it
 * shows the result's Isi text in an error toast; on success it shows a success toast and moves to
 * the OTP input route. The start flag is set for the duration of the awaited call.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent.Static;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace LormeNix.Pages.Users
{
    [Route("/registrasi/")]
    public partial class RegisterAkun
    {
        [Inject] private NavigationManager _navMan { get; set; }
        [Inject] private IAuthenticationRepository _authRepo { get; set; }
        [Inject] private IToastService _toast{ get; set; }

        private RegisterModel Model = new();
        private EditForm RegisterForm;
        /// <summary>
        /// The lookahead needs at least one listed symbol (a space counts) anywhere in the
        /// password, and .+$ then requires a non-empty string: "abc!" matches, "abc" does not.
        /// </summary>
        private string regex = @"(?=.*[-+_!@#$%^&*., ?]).+$";
        private bool start;
        public bool IsBukaSyarat;
        public bool IsBukaKebijakan;

        #region Syarat Password
        private bool Upper
        {
            get
            {
                if (Model.Password == null || !Model.Password.Any(char.IsUpper))
                {
                    return false;
                }
                return true;
            }
        }
        private bool Lower
        {
            get
            {
                if (Model.Password == null || !Model.Password.Any(char.IsLower))
                {
                    return false;
                }
                return true;
            }
        }
        private bool Simbol
        {
            get
            {
                var x = new Regex(regex);
                if (Model.Password == null || !x.Match(Model.Password).Success)
                {
                    return false;
                }
                return true;
            }
        }
        private bool Angka
        {
            get
            {
                // char.IsNumber also accepts Unicode numeric characters outside 0-9, such as '½'.
                if (Model.Password == null || !Model.Password.Any(char.IsNumber))
                {
                    return false;
                }
                return true;
            }
        }
        private bool Panjang
        {
            get
            {
                // Eight characters is the minimum, so "Abcdef1!" passes.
                if (Model.Password == null || Model.Password.Length < 8)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        private async Task HandleRegister()
        {
            // Both result branches reset start to false.
            start = true;
            var result = await _authRepo.Register(Model);
            if (!result.Sukses)
            {
                start = false;
                _toast.ShowError(result.Isi, "Registrasi Gagal");
            }
            else
            {
                start = false;
                _toast.ShowSuccess("Registrasi Sukses", "Registrasi Sukses");
          
                    // On success Isi becomes the first route segment, while on failure the same
                    // field is shown as the error message.
                    _navMan.NavigateTo($"/inputOtp/{result.Isi}/{EndPoint.registrasi}");
                
            }
        }

        #region Fungsi Tambahan
        void BukaSyarat()
        {
            IsBukaSyarat = true;
        }
        void BukaKebijakan()
        {
            IsBukaKebijakan = true;
        }
        void Validate()
        {
            // RegisterForm is assigned only once the markup captures the form reference, so
            // calling this before the first render dereferences null.
            RegisterForm.EditContext.Validate();
        }
        void BukaLogin()
        {
            _navMan.NavigateTo("/login");
        }
        #endregion
    }
}
