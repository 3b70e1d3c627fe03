/*
 * Drives a six-box one-time-code page that confirms a user's email against an authentication
 * repository. On initialization it checks the route's id and email, loads the token's remaining
 * seconds into Count and starts a one-second timer; when email equals EndPoint.registrasi it skips
 * those checks and counts down from 600. Key handlers move focus between the boxes, trim a box to
 * one character and call CekBerhasil, which sets sembunyikan from whether all six otp fields are
 * filled. Submit joins the six fields and sends them, while ResendOTP is refused until Count
 * reaches zero, then resets it to 600 and replaces the timer.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using SharedComponent.Static;

namespace LormeNix.Pages.Users
{
    [Route("/inputOtp/{id}/{email}")]
    public partial class InputOtp : IDisposable
    {
        /// <summary>
        /// Appended to the resend and expired-token endpoint paths and passed to CekConfirmEmail
        /// and ConfirmEmail with the null-forgiving operator.
        /// </summary>
        [Parameter] public string? id { get; set; }

        /// <summary>
        /// Compared with EndPoint.registrasi to pick the short path in OnInitializedAsync;
        /// otherwise checked together with id.
        /// </summary>
        [Parameter] public string? email { get; set; }

        /// <summary>
        /// References to the six input boxes, usable only after the first render, so initial focus
        /// waits for OnAfterRenderAsync.
        /// </summary>
        private ElementReference input1;
        private ElementReference input2;
        private ElementReference input3;
        private ElementReference input4;
        private ElementReference input5;
        private ElementReference input6;
        /// <summary>
        /// One field per box, joined in order otp1 to otp6 by Submit.
        /// </summary>
        public string? otp1;
        public string? otp2;
        public string? otp3;
        public string? otp4;
        public string? otp5;
        public string? otp6;

        public bool sembunyikan = true; // untuk menonaktifkan tombol submit

        /// <summary>
        /// True only while ConfirmEmail is awaited in Submit.
        /// </summary>
        public bool start;
        /// <summary>
        /// Set when the repository reports EndPoint.GagalBanyakConfirmationEmail and cleared by a
        /// successful resend.
        /// </summary>
        private bool isBukaWarningOTP;

        [Inject] private NavigationManager _navMan { get; set; } = null!;
        [Inject] private IAuthenticationRepository _authRepo { get; set; } = null!;
        [Inject] private IToastService _toast { get; set; } = null!;

        /// <summary>
        /// Seconds left on the token; the default 600 is ten minutes and is replaced by the
        /// server's value during initialization.
        /// </summary>
        private int Count { get; set; } = 600;

        private bool isLoading;

        private async Task ResendOTP()
        {
            if (Count <= 0)
            {
                // hit api resend otp
                isLoading = true;

                // The endpoint path is the resend prefix with id appended directly.
                ResponseModel hasil = await _authRepo.KembaliOkDanStringEndPoint(
                    EndPoint.ResendOTPConfirmationEmailEndPoint + id);

                if (!hasil.Sukses)
                {
                    // Cleared before the early return so a failed call does not leave isLoading
                    // set.
                    isLoading = false;
                    _toast.ShowError(hasil.Isi, "Gagal Resend OTP");
                    return;
                }

                _toast.ShowSuccess("Sukses Resend OTP");
                isLoading = false;

                // Reset before StartCountdown so the replacement timer counts down from the full
                // 600 seconds.
                Count = 600;

                StartCountdown();

                isBukaWarningOTP = false;

                // Navigates to this same route with the same id and email.
                _navMan.NavigateTo("/inputOtp/" + id + "/" + email);
            }
            else
            {
                _toast.ShowWarning("Token belum expired");
            }
        }

        private System.Threading.Timer? timer;

        private void StartCountdown()
        {
            // Timer untuk update UI tiap detik; a resend replaces the old one, so only one counts.
            timer?.Dispose();
            // The first tick comes after 1000 ms and then one comes every 1000 ms; from Count 600,
            // about 600 ticks reach zero and the next tick disposes the timer.
            timer = new System.Threading.Timer(_ =>
            {
                if (Count > 0)
                {
                    Count--;
                    StateHasChanged(); // Memaksa render ulang untuk memperbarui teks countdown
                }
                else
                {
                    // Jika sudah 0, hentikan timer dan StateHasChanged
                    timer!.Dispose();
                    StateHasChanged();
                }
            }, null, 1000, 1000);
        }

        /// <summary>Leaving the page, or confirming, stops the countdown.</summary>
        public void Dispose() => timer?.Dispose();

        protected override async Task OnInitializedAsync()
        {
            // klo user klik registrasi user baru
            if (email == EndPoint.registrasi)
            {
                // langsung start countdown
                StartCountdown();

                // Returning here leaves Count at 600 and isBukaWarningOTP false, with no server
                // checks.
                return;
            }

            // cek data Id dan email
            ResponseModel cekDataIdEmail = await _authRepo.CekConfirmEmail(id!, email!);

            // klo data tdk ada --> return ke halaman login
            if (!cekDataIdEmail.Sukses)
            {
                _toast.ShowWarning("Data Tidak Ditemukan Atau Email Sudah Konfirmasi");
                _navMan.NavigateTo("/");
                return;
            }

            // cek jumlah expired token
            var hasil = await _authRepo.KembaliOkDanIntEndPoint(EndPoint.CheckExpiredTokenConfirmEmailEndPoint + id);

            // klo berhasil dpt expired token
            if (hasil.Sukses)
            {
                // klo minus berarti token sudah expired
                if (hasil.Isi < 0)
                {
                    // A negative remaining time is clamped to 0, so ResendOTP is allowed at once
                    // and the first tick disposes the timer.
                    Count = 0;
                }
                else
                {
                    // sisa waktu token dari server
                    Count = hasil.Isi;
                }

                // Only runs when the expired-token call succeeds; otherwise no timer starts and
                // Count stays at 600, so ResendOTP keeps refusing.
                StartCountdown();
            }

            // Evaluated even when the expired-token call failed, since it reads only the first
            // check's result.
            if (cekDataIdEmail.Isi == EndPoint.GagalBanyakConfirmationEmail)
            {
                // ke warning klo sudah terlalu banyak gagal
                isBukaWarningOTP = true;
            }

            // Requests a re-render so the new Count and warning flag show.
            StateHasChanged();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // di aktifkan ketika pertama brender
            if (firstRender)
            {
                // Focus is set only after the first render, when input1 refers to a rendered
                // element.
                await input1.FocusAsync();
            }
        }

        #region cek otp

        /// <summary>
        /// Walks the boxes left to right and stops at the first empty one, leaving focus on it; a
        /// box holding two characters keeps the second, so "47" becomes "7".
        /// </summary>
        private async Task CekAll(KeyboardEventArgs e)
        {
            // Backspace is left to the per-box handlers, so nothing moves here.
            if (e.Key == "Backspace")
            {
                return;
            }

            if (otp1 == null || otp1 == string.Empty) return;
            if (otp1.Length > 1)
            {
                otp1 = otp1.Substring(1, 1);
                StateHasChanged();
            }

            // Each step moves focus forward only after the previous box is known to be filled.
            await input2.FocusAsync();

            if (otp2 == null || otp2 == string.Empty) return;
            if (otp2.Length > 1)
            {
                otp2 = otp2.Substring(1, 1);
                StateHasChanged();
            }

            await input3.FocusAsync();

            if (otp3 == null || otp3 == string.Empty) return;
            if (otp3.Length > 1)
            {
                otp3 = otp3.Substring(1, 1);
                StateHasChanged();
            }

            await input4.FocusAsync();

            if (otp4 == null || otp4 == string.Empty) return;
            if (otp4.Length > 1)
            {
                otp4 = otp4.Substring(1, 1);
                StateHasChanged();
            }

            await input5.FocusAsync();

            if (otp5 == null || otp5 == string.Empty) return;
            if (otp5.Length > 1)
            {
                otp5 = otp5.Substring(1, 1);
                StateHasChanged();
            }

            await input6.FocusAsync();

            if (otp6 == null || otp6 == string.Empty) return;
            if (otp6.Length > 1)
            {
                otp6 = otp6.Substring(1, 1);
                StateHasChanged();
            }

            // Reached only when all six boxes were non-empty.
            CekBerhasil();

        }

        /// <summary>
        /// Cek2 to Cek5 share this pattern: Backspace moves focus to the previous box, and both
        /// paths re-evaluate whether the form is complete.
        /// </summary>
        private async Task Cek2(KeyboardEventArgs e)
        {
            if (e.Key == "Backspace")
            {
                await input1.FocusAsync();
                CekBerhasil();

                return;
            }

            CekBerhasil();
        }

        private async Task Cek3(KeyboardEventArgs e)
        {
            if (e.Key == "Backspace")
            {
                await input2.FocusAsync();
                CekBerhasil();
                return;
            }

            CekBerhasil();
        }

        private async Task Cek4(KeyboardEventArgs e)
        {
            if (e.Key == "Backspace")
            {
                await input3.FocusAsync();
                CekBerhasil();

                return;
            }

            CekBerhasil();
        }

        private async Task Cek5(KeyboardEventArgs e)
        {
            if (e.Key == "Backspace")
            {
                await input4.FocusAsync();
                CekBerhasil();
                return;
            }

            CekBerhasil();
        }

        private async Task Cek6(KeyboardEventArgs e)
        {
            if (e.Key == "Backspace")
            {
                await input5.FocusAsync();
                CekBerhasil();

                return;
            }

            // Trims the last box to its second character, matching the final step of CekAll.
            if (otp6 != null && otp6.Length > 1)
            {
                otp6 = otp6.Substring(1, 1);
                StateHasChanged();
            }

            CekBerhasil();

        }

        #endregion

        #region cek button

        /// <summary>
        /// Sets sembunyikan to false only when all six fields are non-null and non-empty, and to
        /// true in every other case.
        /// </summary>
        private void CekBerhasil()
        {
            if (otp1 != null && otp1 != string.Empty
                             && otp2 != null && otp2 != string.Empty
                             && otp3 != null && otp3 != string.Empty
                             && otp4 != null && otp4 != string.Empty
                             && otp5 != null && otp5 != string.Empty
                             && otp6 != null && otp6 != string.Empty)
            {
                sembunyikan = false;
                return;
            }

            sembunyikan = true;
        }

        #endregion

        private async Task Submit()
        {
            // Concatenates in box order; in C#, a null field adds nothing to the string.
            string gabungOTP = otp1 + otp2 + otp3 + otp4 + otp5 + otp6;

            start = true;

            // Sends the joined code with id to the repository for confirmation.
            var benar = await _authRepo.ConfirmEmail(id!, gabungOTP);

            start = false;

            if (benar.Sukses)
            {
                _toast.ShowInfo("Konfirmasi Email Berhasil", "Berhasil");

                _navMan.NavigateTo("/");
            }
            else
            {
                // The too-many-failures result opens the warning instead of showing a toast.
                if (benar.Isi == EndPoint.GagalBanyakConfirmationEmail)
                {
                    isBukaWarningOTP = true;
                    return;
                }

                // Any other failure shows the server's message text from Isi.
                _toast.ShowError(benar.Isi, "Gagal");
            }

        }

    }
}
