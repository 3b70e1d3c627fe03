/*
 * Renders a password-reset form and sends its result to the authentication repository. On
 * initialization the reset token and email address are read from the query string and copied into
 * the bound model. Both password inputs write to the model on every keystroke and re-run form
 * validation on key-up, using the form reference captured during rendering. A valid submit sends
 * the model to the repository, showing a spinner meanwhile, then either shows an error toast or
 * shows a success toast and navigates to the root page.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace LormeNix.Pages.Users
{
    [Route("/BuatPasswordBaru/")]
    public class BuatPasswordBaru : ComponentBase
    {
        [Inject] private IAuthenticationRepository _repo { get; set; }
        [Inject] private IToastService _toast { get; set; }
        [Inject] private NavigationManager _navMan { get; set; }

        /// <summary>
        /// Assigned by the reference capture in the render tree, so it is null until the first
        /// render has finished; Validate depends on it.
        /// </summary>
        private EditForm ResetPassword;
        [Parameter] public string? Id { get; set; }
        [Parameter] public string? EmailAddress { get; set; }
        /// <summary>
        /// Bound to the form; its Token and EmailAddress come from the query string, and its
        /// Password and Password2 come from the two inputs.
        /// </summary>
        public ResetPassUserModel Model { get; set; } = new ResetPassUserModel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer literals are sequence numbers the renderer uses to match frames between
            // renders, so each must stay a fixed, unique literal within its builder, in source
            // order.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "wrapperReset");
            builder.AddAttribute(2, "b-rife0oglt4");
            builder.AddMarkupContent(3, "<div class=\"bunder\" b-rife0oglt4><div b-rife0oglt4></div><div b-rife0oglt4></div><div b-rife0oglt4></div></div>\r\n    ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "kontenReset");
            builder.AddAttribute(6, "b-rife0oglt4");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "isi");
            builder.AddAttribute(9, "b-rife0oglt4");
            builder.OpenComponent<EditForm>(10);
            builder.AddAttribute(11, "Model", Model);
            // Submit runs only when the data-annotations validation of Model passes; an invalid
            // form shows its messages instead.
            builder.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
            builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(14);
                form.CloseComponent();
                form.AddMarkupContent(15, "\r\n                ");
                form.AddMarkupContent(16, "<p b-rife0oglt4>Buat Password Baru</p>\r\n                ");
                form.AddMarkupContent(17, "<p b-rife0oglt4>Buat password baru untuk akun anda</p>\r\n\r\n                ");

                form.OpenElement(18, "div");
                form.AddAttribute(19, "class", "form-group");
                form.AddAttribute(20, "b-rife0oglt4");
                form.OpenElement(21, "input");
                form.AddAttribute(22, "type", "password");
                form.AddAttribute(23, "class", "form-control");
                form.AddAttribute(24, "placeholder", "Tulis password baru...");
                form.AddAttribute(25, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Validate));
                form.AddAttribute(26, "value", BindConverter.FormatValue(Model.Password));
                // Binding on input rather than change means Model.Password is already updated by
                // the time the key-up handler calls Validate, since input fires before keyup.
                form.AddAttribute(27, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => Model.Password = value, Model.Password));
                form.SetUpdatesAttributeName("value");
                form.AddAttribute(28, "b-rife0oglt4");
                form.CloseElement();
                form.AddMarkupContent(29, "\r\n                    ");
                form.OpenElement(30, "small");
                form.AddAttribute(31, "b-rife0oglt4");
                form.OpenComponent<ValidationMessage<string>>(32);
                form.AddAttribute(33, "For", (Expression<Func<string>>)(() => Model.Password));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(34, "\r\n                ");

                form.OpenElement(35, "div");
                form.AddAttribute(36, "class", "form-group");
                form.AddAttribute(37, "b-rife0oglt4");
                form.OpenElement(38, "input");
                form.AddAttribute(39, "type", "password");
                form.AddAttribute(40, "class", "form-control");
                form.AddAttribute(41, "placeholder", "Tulis ulang password baru...");
                form.AddAttribute(42, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Validate));
                form.AddAttribute(43, "value", BindConverter.FormatValue(Model.Password2));
                form.AddAttribute(44, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => Model.Password2 = value, Model.Password2));
                form.SetUpdatesAttributeName("value");
                form.AddAttribute(45, "b-rife0oglt4");
                form.CloseElement();
                form.AddMarkupContent(46, "\r\n                    ");
                form.OpenElement(47, "small");
                form.AddAttribute(48, "b-rife0oglt4");
                form.OpenComponent<ValidationMessage<string>>(49);
                form.AddAttribute(50, "For", (Expression<Func<string>>)(() => Model.Password2));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();

                // While a request is pending, a disabled button with a spinner replaces the submit
                // button, so the form cannot be submitted twice.
                if (isLoading)
                {
                    form.OpenElement(51, "button");
                    form.AddAttribute(52, "class", "btnDefault btnFull");
                    form.AddAttribute(53, "disabled");
                    form.AddAttribute(54, "b-rife0oglt4");
                    form.AddContent(55, "Harap Tunggu ");
                    form.OpenComponent<SharedComponent.ModalGeneral.LoadingSpinner>(56);
                    form.CloseComponent();
                    form.CloseElement();
                }
                else
                {
                    form.AddMarkupContent(57, "<button type=\"submit\" class=\"btnDefault btnFull\" b-rife0oglt4>Simpan</button>");
                }
            }));
            // Stores the rendered EditForm so its EditContext can be validated from the key-up
            // handler.
            builder.AddComponentReferenceCapture(58, value => ResetPassword = (EditForm)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            var uri = _navMan.ToAbsoluteUri(_navMan.Uri);
            // When the Id key appears more than once, only the first value is used; for example
            // ?Id=a&Id=b gives "a".
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Id", out var userId))
            {
                Id = userId.First();
                // Query parsing turns '+' into a space, so a token sent as "ab+cd" arrives as "ab
                // cd"; this restores it to "ab+cd".
                Id = Id.Replace(" ", "+");
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Email", out var addr))
            {
                EmailAddress = addr.First();
            }
            // Without an Email key, the model receives whatever EmailAddress already holds, which
            // is null unless it was set some other way.
            Model.EmailAddress = EmailAddress;
            Model.Token = Id;
        }
        private bool isLoading = false;
        private async Task Submit()
        {
            // Because the handler is an event callback, the component re-renders at the first
            // incomplete await, so the spinner is shown while the request runs.
            isLoading = true;
            var result = await _repo.ResetPassword(Model);
            isLoading = false;
            // Sukses selects the outcome, and on failure Isi supplies the error text shown in the
            // toast.
            if (!result.Sukses)
            {
                _toast.ShowError(result.Isi, "Reset Password Gagal");
            }
            else
            {
                _toast.ShowSuccess("Reset Password Berhasil.", "Berhasil");
                // Navigates within the app, without forcing a full page reload and without
                // replacing the history entry.
                _navMan.NavigateTo("/", false, false);
            }
        }
        private void Validate()
        {
            // Validates the whole form, so the messages for both password fields refresh on each
            // key-up in either input.
            ResetPassword.EditContext.Validate();
        }
    }
}
