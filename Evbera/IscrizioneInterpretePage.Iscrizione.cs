/// <summary>
/// Pagina per la richiesta di iscrizione come interprete
/// </summary>

using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;

using Rg.Plugins.Popup.Extensions;

using System;
using System.Collections.Generic;
using System.Net;

using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    public partial class IscrizioneInterpretePage : ContentPage
    {
        /// <summary>
        /// Click handler for the send button. It reads the form fields, then walks one long
        /// if/else-if chain in which the first failing condition ends the press. Presence checks
        /// come first, then format checks, then the four runtime permissions, then network and GPS
        /// state. Only when every condition passes does it fetch a position and ask the server for
        /// a status string. If that string is "OK", it posts the registration form. Each stopping
        /// branch shows a localized message and restores the button colors, so the user can fix the
        /// input and press again.
        /// </summary>
        private async void IscrizioneInterprete(object sender, EventArgs e)
        {
            // Gives the button its pressed look, a white frame with a colored label, while the
            // press is being processed. Every branch that stops without uploading swaps these
            // colors back. The upload branches leave them as set here.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.FromHex("ff7514");

            // Entry texts are captured here, before the permission awaits, so they reflect the
            // form at the moment of the press. The pickers are read later, when their checks and
            // the submission run. An Entry that was never typed into can hold null as well as an
            // empty string, and the IsNullOrEmpty checks below treat both the same way.
            var codiceFiscale = enCodiceFiscale.Text;
            var nome = enNome.Text;
            var cognome = enCognome.Text;
            // DateTime.ToString() uses the current culture and appends the time, so splitting on
            // the space keeps only the date part. On a de-DE device, 25 December 1990 becomes
            // "25.12.1990 00:00:00" and element 0 is "25.12.1990". On en-US it becomes "12/25/1990
            // 12:00:00 AM", giving "12/25/1990". The day/month order therefore follows the device
            // culture, not a fixed layout.
            string[] partiDataNascita = dpDataNascita.Date.ToString().Split(' ');
            // Dots and dashes both become slashes, so the text has one separator whatever the
            // culture: "25.12.1990" becomes "25/12/1990" and "1990-12-25" becomes "1990/12/25".
            // This one string feeds both the unchanged-picker check against Utils.GetCurrentDate()
            // and the dataNascita form field.
            var dataNascita = partiDataNascita[0].Replace('.', '/').Replace('-', '/');
            var telefono = enTelefono.Text;
            var email = enEmail.Text;
            var password = enPassword.Text;
            var indirizzo = enIndirizzo.Text;
            var residenza = enResidenza.Text;
            var iban = enIban.Text;

            //
            // Controllo permesso telefono
            //
            PermissionStatus statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();

            //
            // Controllo permesso GPS
            //
            PermissionStatus statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

            //
            // Controllo permesso storage
            //
            PermissionStatus statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();

            //
            // Controllo permesso microfono
            //
            PermissionStatus statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            //
            // Controllo dei vari campi
            //
            if (string.IsNullOrEmpty(codiceFiscale))
            {
                // Every validation failure follows the same steps. It sets the "isMessage" setting
                // to true and picks a message in the device language. It stores that message under
                // "messaggio" and then pushes MessaggiPopupPage with no constructor argument. This
                // first check rejects a null or empty tax code. Because it runs before the format
                // section, Utils.isValidFiscalCode further down never receives an empty value.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                // linguaDevice is compared by exact, case-sensitive equality against two-letter
                // codes in a fixed order: it, es, fr, pt, ru, de, ar, zh, da, ro. Any other value
                // falls through to the English text in the final else, including a regional form
                // such as "it-IT" or an uppercase "IT". The same chain and fallback are used by
                // every message in this method.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il codice fiscale";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debe ingresar el código fiscal";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le code fiscal";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve inserir o código fiscal";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести налоговый код";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen das steuerkennzeichen eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رمز الضريبة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入稅碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste skattekoden";
                }
                else if(linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți codul fiscal";
                }
                else
                {
                    messaggio = "You must enter the fiscal code";
                }

                // The chosen text is written to settings before the popup is pushed. The push is
                // awaited before the button colors change back.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                // Restores the idle look (colored frame, white label), undoing the pressed style
                // set at the top of the method. This trio of assignments closes every branch that
                // ends the press without starting an upload.
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(nome))
            {
                // The name must be non-null and non-empty. A value made only of spaces passes
                // here, because IsNullOrEmpty ignores whitespace content. It becomes "" only when
                // it is trimmed just before submission.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il nome";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar el nombre";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le nom";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o nome";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести имя";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen den namen eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال الاسم";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入名稱";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste navnet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți numele";
                }
                else
                {
                    messaggio = "You must enter the name";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(cognome))
            {
                // The surname follows the same presence rule: null or "" stops here, while
                // whitespace is accepted and trimmed later. Because the chain is ordered, this
                // message can appear only once the tax code and the name are both filled in.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il cognome";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar el apellido";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le nom de famille";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o sobrenome";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести фамилию";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen den nachnamen eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال اللقب";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "你必須輸入姓氏";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste efternavnet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți numele de familie";
                }
                else
                {
                    messaggio = "You must enter the surname";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piNazione.SelectedIndex == -1)
            {
                // A Xamarin.Forms Picker reports SelectedIndex -1 when no item is chosen. The
                // country picker must have a selection because its SelectedItem is converted with
                // ToString() when the form is built, and with no selection there would be no item
                // to convert.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la nazione";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar la nación";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner la nation";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar a nação";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать страну";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen das land auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك اختيار الدولة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇國家/地區";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge nationen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați națiunea";
                }
                else
                {
                    messaggio = "You must select the nation";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (dataNascita.Equals(Utils.GetCurrentDate()))
            {
                // An untouched date picker is detected by comparing the normalized birth-date text
                // with Utils.GetCurrentDate(). When the two are equal, the user is asked to pick a
                // date. The match works only if both strings share the same format, so a change to
                // the normalization above must be checked against that helper too. A birth date
                // equal to today is treated the same as one never chosen.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la tua data di nascita";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar tu fecha de nacimiento";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner votre date de naissance";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar sua data de nascimento";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать дату рождения";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen Ihr geburtsdatum auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك تحديد تاريخ ميلادك";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇出生日期";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge din fødselsdato";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați data nașterii";
                }
                else
                {
                    messaggio = "You must select your date of birth";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piSesso.SelectedIndex == -1)
            {
                // The sex picker must have a selection because its index alone later decides the
                // value sent. Index 0 maps to "M" and any other index maps to "F", so the order of
                // the picker's items matters.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare il sesso";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar al sexo";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le sexe";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve entrar em sexo";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать пол";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen das geschlecht auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك تحديد الجنس";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "你必須選擇性別";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste sexen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să intri în sex";
                }
                else
                {
                    messaggio = "You must enter the sex";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(telefono))
            {
                // Only the phone's presence is checked here. Its content is checked after every
                // other presence check, in the format section further down: digits only, then a
                // leading 3. A user missing several fields therefore sees all presence messages,
                // one per press, before any format message.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il numero di telefono";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar el número de teléfono";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le numéro de téléphone";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o número de telefone";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести номер телефона";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die telefonnummer eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رقم الهاتف";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入電話號碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste telefonnummeret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți numărul de telefon";
                }
                else
                {
                    messaggio = "You must enter the phone number";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(email))
            {
                // An empty email stops here. Whether the address is well formed is decided later
                // by Utils.isValidEmail, which receives the raw text, before lowercasing and
                // trimming.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire un indirizzo email";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar una dirección de correo electrónico";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer une adresse email";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve inserir um endereço de email";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести адрес электронной почты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen eine E-Mail-Adresse eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال عنوان بريد إلكتروني";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入電子郵件地址";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste en e-mail-adresse";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți o adresă de e-mail";
                }
                else
                {
                    messaggio = "You must enter an email address";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(password))
            {
                // Guarantees that password is non-null, which the later password.Length comparison
                // relies on. Unlike the other text fields, the password is never trimmed or
                // case-changed: it is posted exactly as typed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire una password";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar una contraseña";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer un mot de passe";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar uma senha";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести пароль";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen ein passwort eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال كلمة مرور";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入密碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste en adgangskode";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți o parolă";
                }
                else
                {
                    messaggio = "You must enter a password";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(indirizzo))
            {
                // Address and residence only have to be non-empty, and no format check follows for
                // either one. Both are trimmed before submission, so leading and trailing spaces
                // are dropped from what the server receives.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire l'indirizzo";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar la dirección";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer l'adresse";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o endereço";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести адрес";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die adresse eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال العنوان";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入地址";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste adressen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți adresa";
                }
                else
                {
                    messaggio = "You must enter the address";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(residenza))
            {
                // Residence has the same rule as the address: null or "" is rejected, and anything
                // else is accepted as typed and trimmed later.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire la residenza";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar a la residencia";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer dans la résidence";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve entrar na residência";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны войти в резиденцию";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die residenz betreten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك دخول الإقامة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須進入住所";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal gå ind i boligen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să intri în reședință";
                }
                else
                {
                    messaggio = "You must enter the residence";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(iban))
            {
                // The IBAN must be present here. Its structure is tested by Utils.isValidIban in
                // the format section, on the raw text before it is uppercased and trimmed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire l'iban";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar a iban";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer dans l'iban";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o iban";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести код кредитной карты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen den iban eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك الدخول إلى بنك إيبان";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "你必須輸入汇款信息";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste ibanen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți iban";
                }
                else
                {
                    messaggio = "You must enter the iban";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if ((piGG1.SelectedIndex == -1) || (piGG2.SelectedIndex == -1))
            {
                // Both day-availability pickers must be chosen, and the message is the same
                // whichever one is missing. Nothing compares the two selections, so any pair of
                // items in either order is accepted. Their item texts are sent as disponibilitaGG1
                // and disponibilitaGG2.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la disponibilità dei giorni";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar la disponibilidad de los días";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner la disponibilité des jours";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar a disponibilidade de dias";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать доступность дней";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die verfügbarkeit der tage auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك تحديد توافر الأيام";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇日期的可用性";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge dagernes tilgængelighed";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați disponibilitatea zilelor";
                }
                else
                {
                    messaggio = "You have to select the availability of the days";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if ((piHH1.SelectedIndex == -1) || (piHH2.SelectedIndex == -1))
            {
                // The two hour pickers follow the same rule: each must have an index other than
                // -1. Their texts are sent unchanged as disponibilitaHH1 and disponibilitaHH2,
                // with no check that one comes before the other.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la disponibilità delle ore";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar la disponibilidad de las horas";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner la disponibilité des heures";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar a disponibilidade de horas";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать доступность часов";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die verfügbarkeit der stunden auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك تحديد مدى توافر الساعات";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇小時的可用性";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge timernes tilgængelighed";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați disponibilitatea orelor";
                }
                else
                {
                    messaggio = "You have to select the availability of the hours";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piLinguaMadre.SelectedIndex == -1)
            {
                // The mother tongue is required, and its picker item text is posted as
                // linguaMadre. It is not compared with the interpreted languages, so the same
                // language may appear in both places.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la tua lingua madre";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar tu lengua materna";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner votre langue maternelle";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar sua língua materna";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать свой родной язык";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen Ihre muttersprache auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك اختيار لغتك الأم";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇您的母語";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge dit modersmål";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să vă selectați limba maternă";
                }
                else
                {
                    messaggio = "You must select your mother tongue";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piSpecializzazione.SelectedIndex == -1)
            {
                // The specialization is required because its numeric value is derived from the
                // index when the form is built (SelectedIndex + 1). With no selection, that value
                // would be 0.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la specializzazione";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar la especialización";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner la spécialisation";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar a especialização";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать специализацию";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die spezialisierung auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك اختيار التخصص";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇專業化";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge specialiseringen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați specializarea";
                }
                else
                {
                    messaggio = "You must select the specialization";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piLinguaInterpretata.SelectedIndex == -1)
            {
                // Only the first interpreted-language picker is mandatory. Pickers two to five are
                // optional and are read only when they have a selection. This check therefore
                // guarantees that the comma-separated list built later always has at least one
                // entry.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la lingua interpretata";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar el idioma interpretado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer la langue interprétée";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve inserir a linguagem interpretada";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать язык, который вы интерпретируете";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die sprache auswählen die sie interpretieren";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك اختيار اللغة التي تقوم بتفسيرها";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇解釋語言";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge det tolkede sprog";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să selectați limba interpretată";
                }
                else
                {
                    messaggio = "You must select the language interpreted";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Utils.isValidFiscalCode(codiceFiscale))
            {
                // From here on, every field is known to be present, and the checks move to
                // content. The tax code is validated in its raw form: it is uppercased and trimmed
                // only at submission, so Utils.isValidFiscalCode receives exactly what was typed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Il codice fiscale non è valido";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El código fiscal no es válido";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le code fiscal n'est pas valide";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O código fiscal não é válido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Налоговый код недействителен";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die steuernummer ist nicht gültig";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "رمز الضريبة غير صالح";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "稅碼無效";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Skattekoden er ikke gyldig";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Codul fiscal nu este valid";
                }
                else
                {
                    messaggio = "The fiscal code is not valid";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Utils.isDigits(telefono))
            {
                // Utils.isDigits receives the untrimmed phone text. This check sits before the
                // leading-digit test, so a value that fails Utils.isDigits gets the digits message
                // even if it also does not start with 3.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Il numero di telefono deve contenere solo cifre";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El número de teléfono debe contener solo dígitos";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le numéro de téléphone ne doit contenir que des chiffres";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O número de telefone deve conter apenas números";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Номер телефона должен содержать только цифры";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die telefonnummer darf nur ziffern enthalten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب أن يحتوي رقم الهاتف على أرقام فقط";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "電話號碼必須僅包含數字";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Telefonnummeret må kun indeholde cifre";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Numărul de telefon trebuie să conțină doar cifre";
                }
                else
                {
                    messaggio = "The phone number must contain only digits";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!telefono.StartsWith("3"))
            {
                // Only numbers whose first character is '3' pass: "3331234567" is accepted, while
                // "0612345678" stops here with the mobile-number message. The test applies to the
                // national number only. The dialing prefix is chosen in its own picker and is not
                // part of this string.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire un numero di cellulare";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar un número de teléfono móvil";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer un numéro de portable";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve inserir um número de celular";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести номер мобильного телефона";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen eine handynummer eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رقم الهاتف المحمول";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入手機號碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste et mobilnummer";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți un număr de telefon";
                }
                else
                {
                    messaggio = "You must enter a mobile number";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Utils.isValidEmail(email))
            {
                // Email format is delegated to Utils.isValidEmail, which gets the text as typed.
                // Lowercasing and trimming come only after all checks have passed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "L'indirizzo email non è valido";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "La dirección de email no es válida";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "L'adresse email n'est pas valide";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O endereço de email não é válido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Недействительный адрес электронной почты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die E-Mail-Adresse ist nicht gültig";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "عنوان البريد الإلكتروني غير صالح";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "電子郵件地址無效";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "E-mail-adressen er ikke gyldig";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Adresa de e-mail nu este validă";
                }
                else
                {
                    messaggio = "The email address is not valid";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (password.Length > 10)
            {
                // Passwords longer than ten characters are rejected: a 10-character password
                // passes, and an 11-character one stops here. The only lower bound is the earlier
                // non-empty check, so a single character is accepted.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "La password deve contenere al massimo 10 caratteri";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "La contraseña debe contener un máximo de 10 caracteres";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le mot de passe doit contenir au maximum 10 caractères";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "A senha deve conter no máximo 10 caracteres";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Пароль должен содержать не более 10 символов";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Das passwort muss maximal 10 zeichen enthalten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب أن تحتوي كلمة المرور على 10 أحرف كحد أقصى";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "密碼最多必須包含10個字符";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Adgangskoden skal højst indeholde 10 tegn";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Parolă trebuie să conțină maximum 10 caractere";
                }
                else
                {
                    messaggio = "The password must contain a maximum of 10 characters";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Utils.isValidIban(iban))
            {
                // This is the last content check before the permission branches. Once the IBAN
                // passes Utils.isValidIban, all form values are settled, and the remaining
                // branches deal only with device state.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "L'iban non è valido";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El iban no es válido";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "L'iban n'est pas valide";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O Iban não é válido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "код кредитной карты недействителен";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Das iban ist nicht gültig";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "بنك إبان غير صالح";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "汇款信息無效";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Iban er ikke gyldig";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Iban nu este valid";
                }
                else
                {
                    messaggio = "The iban is not valid";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionPhone != PermissionStatus.Granted)
            {
                // All four permission statuses were read at the start of the method, before any
                // field was checked. When phone access is not granted, the explanation alert is
                // shown only if the platform reports that a rationale should be given. The
                // permission is requested in either case.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    // DisplayAlert takes a title, a message and a cancel-button label, and each
                    // language supplies its own three. The call is awaited, so the system
                    // permission request below starts only after the user closes the alert.
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Telefono", "Parla per me ha bisogno di accedere allo stato delle chiamate telefoniche", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos telefónicos", "Habla por mi necesita acceder al estado de las llamadas telefónicas", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations de téléphone", "Parlez pour moi a besoin d'accéder à l'état des appels téléphoniques", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de telefone", "Falar para mim precisa acessar o status de chamadas telefônicas", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Телефонные права", "Rовори за меня необходимо получить доступ к статусу телефонных звонков", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Telefonberechtigungen", "Sprich für mich muss auf den status von telefonanrufen zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الهاتف", "التحدث معي يحتاج إلى الوصول إلى حالة المكالمات الهاتفية", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("手機權限", "與我交談需要訪問電話的狀態", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Telefon tilladelser", "Tal for mig skal have adgang til telefonopkaldets tilstand", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile telefonice", "Vorbeste pentru mine are nevoie pentru a accesa starea apelurilor telefonice", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Phone Permissions", "Speak for me needs to access the status of phone calls", "OK");
                    }
                }
                
                // The new status goes into the local variable, but the press ends here without
                // reaching the other checks or the upload. Even after the user grants access, the
                // send button must be pressed again, and the next press reads every status afresh.
                statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionLocation != PermissionStatus.Granted)
            {
                // Location access is checked only once phone access is granted, because each
                // permission branch ends the press. A user may need several presses, one per
                // missing permission, in the order phone, location, storage, microphone.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi GPS", "Parla per me ha bisogno di accedere alla tua posizione", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos de GPS", "Habla por mi necesita acceder a su posición", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations GPS", "Parlez pour moi a besoin d'accéder à votre position", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de GPS", "Falar para mim precisa acessar sua posição", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение GPS", "Rовори за меня ему нужно получить доступ к вашей должности", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("GPS Berechtigungen", "Sprich für mich muss auf deine position zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("يسمح نظام تحديد المواقع", "التحدث نيابة عني يحتاج للوصول إلى موقفك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("GPS權限", "與我交談需要訪問您的位置", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("GPS-tilladelser", "Tal for mig skal få adgang til din placering", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile GPS", "Vorbeste pentru mine trebuie să vă acceseze poziția", "OK");
                    }
                    else
                    {
                        await DisplayAlert("GPS Permissions", "Speak for me needs to access your position", "OK");
                    }
                }
                
                // As with the phone permission, the request's result is kept only in the local
                // variable, and the button is reset. A position is fetched only on a later press
                // that finds all four statuses granted when they are read at the top.
                statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionStorage != PermissionStatus.Granted)
            {
                // Storage is the third permission in the chain and is reached only after phone and
                // location are granted. The explanation alert is again shown only when the
                // platform asks for a rationale.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Lettura documenti", "Parla per me ha bisogno di accedere ai tuoi documenti", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Lectura de documentos", "Habla por mi necesita acceder a sus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Lecture de documents", "Parlez pour moi a besoin d'accéder à vos documents", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões Lendo documentos", "Falar para mim precisa acessar seus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешения Чтение документов", "Rовори за меня должен получить доступ к вашим документам", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Berechtigungen Dokumente lesen", "Sprich für mich muss auf Ihre dokumente zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات قراءة الوثائق", "التحدث نيابة عني يحتاج إلى الوصول إلى المستندات الخاصة بك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("允許閱讀文件", "與我交談需要訪問您的文檔", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Tillader læsning af dokumenter", "Tal for mig har brug for adgang til dine dokumenter", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Citirea documentelor Permisiuni", "Vorbeste pentru mine trebuie să vă acceseze documentele", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Reading documents Permissions", "Speak for me needs to access your documents", "OK");
                    }
                }
                
                // Requests storage access and ends the press with the button restored, whatever
                // the user answers in the system dialog.
                statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionMicrophone != PermissionStatus.Granted)
            {
                // Microphone is the last permission checked. Once it is granted, the chain moves
                // on to connectivity and GPS state.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Microfono", "Parla per me ha bisogno di accedere al microfono", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Micrófono", "Habla por mi necesita acceder al micrófono", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Microphone", "Parlez pour moi a besoin d'accéder au microphone", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de microfone", "Falar para mim precisa acessar o microfone", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение микрофона", "Rовори за меня ему нужно получить доступ к микрофону", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Mikrofonberechtigungen", "Sprich für mich muss auf das Mikrofon zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الميكروفون", "الكلام بالنسبة لي يحتاج إلى الوصول إلى الميكروفون", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("麥克風權限", "和我說話需要訪問麥克風", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Mikrofontilladelser", "Tal med mig skal få adgang til mikrofonen", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile microfonului", "Vorbeste pentru mine trebuie să acceseze microfonul", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Microphone Permissions", "Speak for me needs to access the microphone", "OK");
                    }
                }

                // After this request the method stops, as the other permission branches do. The
                // registration is sent only from a press in which all four statuses were already
                // granted when read at the top.
                statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Connectivity is checked only after all permissions are granted.
                // CrossConnectivity.Current.IsConnected reports whether the device has a network
                // connection. Whether the server answers is tested separately, further down,
                // through Utils.GetHttpStatusCode.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Non sei connesso a internet";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "No estás conectado a internet";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous n'êtes pas connecté à internet";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você não está conectado à internet";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы не подключены к Интернету";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie sind nicht mit dem internet verbunden";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "أنت غير متصل بالإنترنت";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您沒有連接到互聯網";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du er ikke tilsluttet internettet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Nu sunteți conectat la internet";
                }
                else
                {
                    messaggio = "You are not connected to the internet";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if ((!CrossGeolocator.Current.IsGeolocationAvailable) || (!CrossGeolocator.Current.IsGeolocationEnabled))
            {
                // The position request needs geolocation to be both supported on the device and
                // switched on, and either being false gives the same message. Only when this
                // passes does the final else request a fix.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Il GPS non è disponibile o non è attivato";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El GPS no está disponible o no está activado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le GPS n'est pas disponible ou n'est pas activé";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "GPS não está disponível ou não está ativado";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "GPS недоступен или не активирован";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "GPS ist nicht verfügbar oder nicht aktiviert";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "نظام تحديد المواقع غير متاح أو غير نشط";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "GPS無法使用或未激活";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "GPS er ikke tilgængelig eller er ikke aktiveret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "GPS-ul nu este disponibil sau nu este activat";
                }
                else
                {
                    messaggio = "GPS is not available or is not activated";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else
            {
                //
                // Prendi latitudine e longitudine dell'interprete
                //
                try
                {
                    // Waits at most Utils.timeoutGPS seconds for a fix. A timeout or any other
                    // exception from the plugin goes to the catch at the end, which shows the GPS
                    // error message and reports ex.Message through Utils.InviaErrore.
                    Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS));

                    // double.ToString() uses the current culture. On a device whose decimal
                    // separator is a comma, 45.4642 becomes "45,4642". The commas are swapped for
                    // dots only after the server check succeeds.
                    var latitudine = position.Latitude.ToString();
                    var longitudine = position.Longitude.ToString();

                    if(string.IsNullOrEmpty(latitudine) || string.IsNullOrEmpty(longitudine))
                    {
                        // This branch shows the GPS error message and restores the button. It then
                        // sends an error report with the stored interpreter id, the lowercased
                        // email and the device language, and the press ends there.
                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Errore del GPS. Riprova";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Error de GPS. Inténtalo de nuevo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Erreur GPS. Réessayer";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Erro de GPS. Tentar novamente";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "GPS錯誤。請再試一次";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "GPS-fejl. Prøv igen";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Eroare GPS. Încearcă din nou";
                        }
                        else
                        {
                            messaggio = "GPS error. Try again";
                        }

                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                        frameInvia.BackgroundColor = Color.FromHex("ff7514");
                        frameInvia.BorderColor = Color.White;
                        lblInvia.TextColor = Color.White;

                        // GetValueOrDefault returns "" when no "idInterprete" setting has been
                        // stored, so the report can still be built in that case.
                        var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                        email = email.ToLower().Trim();
                        // Combines the uppercased language code with the current culture's display
                        // name. For linguaDevice "it", the result starts with "IT - ", followed by
                        // that display name. This string identifies the device language in the
                        // error reports.
                        var linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                        // The report body is HTML: <br> separates lines and <b> marks the labels
                        // for id, email, device language, screen and error. The screen label names
                        // this page and method, so a report can be traced to this branch. The
                        // error text here is fixed, not taken from an exception.
                        Utils.InviaErrore("Un interprete ha riscontrato un errore del GPS<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + linguaDeviceNazione + "<br><b>Schermata:</b> IscrizioneInterpretePage/IscrizioneInterprete<br><b>Errore:</b> Errore del GPS");
                    }
                    else
                    {
                        //
                        // Controllo del codice http tra app e server
                        //
                        var codiceRisposta = Utils.GetHttpStatusCode("test.php");

                        // Utils.GetHttpStatusCode is called with "test.php" before anything is
                        // stored or sent. Only the exact string "OK" lets the registration
                        // continue. Any other result goes to the connection-error branch, which
                        // includes that result in its report.
                        if (codiceRisposta.Equals("OK"))
                        {
                            // Commas become dots so the coordinates have one decimal format
                            // whatever the device culture: "45,4642" becomes "45.4642". Values
                            // that already use a dot pass through unchanged.
                            latitudine = latitudine.Replace(",", ".");
                            longitudine = longitudine.Replace(",", ".");

                            // The normalized coordinates are saved to settings before the
                            // duplicate-language check and the upload. They therefore remain
                            // stored even when that check stops the press.
                            CrossSettings.Current.AddOrUpdateValue("latitudine", latitudine);
                            CrossSettings.Current.AddOrUpdateValue("longitudine", longitudine);

                            //
                            // Facciamo il trim delle stringhe
                            //
                            codiceFiscale = codiceFiscale.ToUpper().Trim();
                            // Names, address and residence are trimmed only now, after validation.
                            // A name made only of spaces becomes "" here and is sent empty. The
                            // tax code on the line above was also uppercased, so it reaches the
                            // server in capitals however it was typed.
                            nome = nome.Trim();
                            cognome = cognome.Trim();
                            // The dialing prefix comes from its own picker. Its item text is
                            // posted in the prefisso field, separate from the phone number checked
                            // above.
                            var prefisso = piPrefisso.SelectedItem.ToString();
                            telefono = telefono.Trim();
                            email = email.ToLower().Trim();
                            indirizzo = indirizzo.Trim();
                            residenza = residenza.Trim();
                            // Lowercase letters typed in the IBAN are sent uppercase, and
                            // surrounding spaces are removed. Any spaces inside the IBAN are left
                            // as they are.
                            iban = iban.ToUpper().Trim();
                            
                            //
                            // Prepariamo i valori delle stringhe
                            //
                            var nazione = piNazione.SelectedItem.ToString();
                            // sesso starts empty and is always replaced by the branch below.
                            var sesso = "";

                            // Index 0 sends "M", and every other index (1 or higher) sends "F".
                            // The presence check above already excluded -1, so the else branch
                            // never runs for an empty selection.
                            if (piSesso.SelectedIndex == 0)
                            {
                                sesso = "M";
                            }
                            else
                            {
                                sesso = "F";
                            }

                            // Day and hour availability are sent as the picker item texts
                            // themselves. The specialization, by contrast, is sent as a number.
                            var disponibilitaGG1 = piGG1.SelectedItem.ToString();
                            var disponibilitaGG2 = piGG2.SelectedItem.ToString();
                            var disponibilitaHH1 = piHH1.SelectedItem.ToString();
                            var disponibilitaHH2 = piHH2.SelectedItem.ToString();
                            var linguaMadre = piLinguaMadre.SelectedItem.ToString();
                            // The specialization is sent as a 1-based number: the first item
                            // (index 0) gives 1, and the fourth item (index 3) gives 4. Reordering
                            // the picker's items therefore changes the numbers the server
                            // receives.
                            var specializzazione = piSpecializzazione.SelectedIndex + 1;

                            //
                            // Prepariamo le lingue interpretate
                            //
                            var lingueInterpretate = "";
                            // The optional language variables start as "". Their form fields are
                            // therefore still posted, with empty values, when their pickers are
                            // left unset.
                            var linguaInterpretata2 = "";
                            var linguaInterpretata3 = "";
                            var linguaInterpretata4 = "";
                            var linguaInterpretata5 = "";

                            //
                            // Lingua interpretata obbigatoria
                            //
                            var linguaInterpretata = piLinguaInterpretata.SelectedItem.ToString();
                            // The mandatory language starts the comma-separated list. Each
                            // optional language is then appended with a leading comma, so the list
                            // never begins or ends with a comma.
                            lingueInterpretate += linguaInterpretata;

                            //
                            // Lingue interpretate facoltative
                            //
                            if (piLinguaInterpretata2.SelectedIndex > -1)
                            {
                                // Each optional picker is checked on its own, so gaps are allowed.
                                // Suppose picker 1 holds Inglese, picker 2 is empty and picker 3
                                // holds Francese. The list is then "Inglese,Francese",
                                // linguaInterpretata2 stays "" and linguaInterpretata3 is
                                // "Francese".
                                linguaInterpretata2 = piLinguaInterpretata2.SelectedItem.ToString();
                                lingueInterpretate = lingueInterpretate + "," + linguaInterpretata2;
                            }

                            if (piLinguaInterpretata3.SelectedIndex > -1)
                            {
                                linguaInterpretata3 = piLinguaInterpretata3.SelectedItem.ToString();
                                lingueInterpretate = lingueInterpretate + "," + linguaInterpretata3;
                            }

                            if (piLinguaInterpretata4.SelectedIndex > -1)
                            {
                                linguaInterpretata4 = piLinguaInterpretata4.SelectedItem.ToString();
                                lingueInterpretate = lingueInterpretate + "," + linguaInterpretata4;
                            }

                            // The fifth picker is the last optional one, so at most five languages
                            // can end up in the list and in the five form fields.
                            if (piLinguaInterpretata5.SelectedIndex > -1)
                            {
                                linguaInterpretata5 = piLinguaInterpretata5.SelectedItem.ToString();
                                lingueInterpretate = lingueInterpretate + "," + linguaInterpretata5;
                            }

                            //
                            // Lingua principale settoriale
                            //
                            var linguaSettoriale = "";

                            // The sector language is optional and independent of the interpreted
                            // list. It is not part of the duplicate check, and it is posted as ""
                            // when unset.
                            if (piLinguaSettoriale.SelectedIndex > -1)
                            {
                                linguaSettoriale = piLinguaSettoriale.SelectedItem.ToString();
                            }

                            //
                            // Controllo se le lingue interpretate inserite siano differenti (un interprete non può interpretare ad esempio 3 volte Francese)
                            //
                            if(lingueInterpretate.Contains(","))
                            {
                                // A comma appears only when at least one optional language was
                                // chosen. With a single language, the duplicate check is skipped
                                // and the else branch uploads directly. For
                                // "Inglese,Francese,Inglese", Split returns three items, and
                                // Utils.arrayContainsDuplicates decides whether any of them
                                // repeats.
                                if (Utils.arrayContainsDuplicates(lingueInterpretate.Split(',')))
                                {
                                    // When two pickers hold the same language, the press ends with
                                    // this message and nothing is uploaded. The coordinates saved
                                    // just before remain in settings.
                                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                                    if (linguaDevice.Equals("it"))
                                    {
                                        messaggio = "Devi scegliere lingue interpretate differenti";
                                    }
                                    else if (linguaDevice.Equals("es"))
                                    {
                                        messaggio = "Tienes que elegir diferentes lenguajes interpretados";
                                    }
                                    else if (linguaDevice.Equals("fr"))
                                    {
                                        messaggio = "Vous devez choisir différents langages interprétés";
                                    }
                                    else if (linguaDevice.Equals("pt"))
                                    {
                                        messaggio = "Você tem que escolher diferentes idiomas interpretados";
                                    }
                                    else if (linguaDevice.Equals("ru"))
                                    {
                                        messaggio = "Вы должны выбрать разные интерпретируемые языки";
                                    }
                                    else if (linguaDevice.Equals("de"))
                                    {
                                        messaggio = "Sie müssen verschiedene interpretierte sprachen wählenl";
                                    }
                                    else if (linguaDevice.Equals("ar"))
                                    {
                                        messaggio = "يجب عليك اختيار لغات مختلفة";
                                    }
                                    else if (linguaDevice.Equals("zh"))
                                    {
                                        messaggio = "您必須選擇不同的解釋語言";
                                    }
                                    else if (linguaDevice.Equals("da"))
                                    {
                                        messaggio = "Du skal vælge forskellige tolkede sprog";
                                    }
                                    else if (linguaDevice.Equals("ro"))
                                    {
                                        messaggio = "Trebuie să alegeți diferite limbi interpretate";
                                    }
                                    else
                                    {
                                        messaggio = "You have to choose different interpreted languages";
                                    }

                                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                                    await Navigation.PushPopupAsync(new MessaggiPopupPage());
                                    frameInvia.BackgroundColor = Color.FromHex("ff7514");
                                    frameInvia.BorderColor = Color.White;
                                    lblInvia.TextColor = Color.White;
                                }
                                else
                                {
                                    //
                                    // Inserimento del nuovo interprete sul database
                                    //
                                    activityIndicator.IsRunning = true;

                                    //
                                    // Chiamo lo script php di inserimento
                                    //
                                    Uri targetUri = new Uri(Utils.url + "iscrizione_interprete.php");

                                    // The activity indicator was started just above and is not
                                    // stopped in this method. WebClient.UploadValuesAsync posts
                                    // the collection as an application/x-www-form-urlencoded form
                                    // and returns without waiting. The server's answer is
                                    // delivered through the UploadValuesCompleted event.
                                    var client = new WebClient();
                                    var data = new System.Collections.Specialized.NameValueCollection();

                                    // The keys are the form field names posted to
                                    // iscrizione_interprete.php under Utils.url. Every value is a
                                    // string, so numbers such as the specialization are converted
                                    // first.
                                    data["codiceFiscale"] = codiceFiscale;
                                    data["nome"] = nome;
                                    data["cognome"] = cognome;
                                    data["nazione"] = nazione;
                                    data["dataNascita"] = dataNascita.Replace("-", "/");
                                    data["sesso"] = sesso;
                                    data["prefisso"] = prefisso;
                                    data["telefono"] = telefono;
                                    data["email"] = email;
                                    // The password goes out exactly as typed, without trimming or
                                    // case change, unlike the other text fields.
                                    data["password"] = password;
                                    data["indirizzo"] = indirizzo;
                                    data["residenza"] = residenza;
                                    data["iban"] = iban;
                                    data["disponibilitaGG1"] = disponibilitaGG1;
                                    data["disponibilitaGG2"] = disponibilitaGG2;
                                    data["disponibilitaHH1"] = disponibilitaHH1;
                                    data["disponibilitaHH2"] = disponibilitaHH2;
                                    data["linguaMadre"] = linguaMadre;
                                    // Concatenating with "" turns the 1-based integer into its
                                    // decimal text; for example, 3 becomes "3".
                                    data["specializzazione"] = "" + specializzazione;
                                    data["linguaInterpretata"] = linguaInterpretata;
                                    data["linguaInterpretata2"] = linguaInterpretata2;
                                    data["linguaInterpretata3"] = linguaInterpretata3;
                                    data["linguaInterpretata4"] = linguaInterpretata4;
                                    data["linguaInterpretata5"] = linguaInterpretata5;
                                    data["linguaSettoriale"] = linguaSettoriale;
                                    // The coordinates use a dot as the decimal separator here,
                                    // whatever the device culture.
                                    data["latitudine"] = latitudine;
                                    data["longitudine"] = longitudine;
                                    // linguaDevice is sent as the same raw code used to choose the
                                    // messages, while nomeLinguaDevice carries the current
                                    // culture's display name.
                                    data["linguaDevice"] = linguaDevice;
                                    data["nomeLinguaDevice"] = System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                                    // TimeZoneInfo.Local.DisplayName is a readable name for the
                                    // device time zone, and its exact text depends on the
                                    // platform.
                                    data["timeZone"] = TimeZoneInfo.Local.DisplayName;

                                    //
                                    // Salviamo l'email e il nome dell'interprete come impostazioni
                                    //
                                    CrossSettings.Current.AddOrUpdateValue("email", email);
                                    // The normalized email, name and surname are written to
                                    // settings as the upload starts, before any server answer.
                                    // They stay saved whatever the request's outcome.
                                    CrossSettings.Current.AddOrUpdateValue("nome", nome);
                                    CrossSettings.Current.AddOrUpdateValue("cognome", cognome);

                                    // The request runs in the background, and
                                    // IscrizioneInterpreteCompleted handles its outcome once
                                    // UploadValuesCompleted is raised. This method returns right
                                    // after, with the spinner running and the button still in its
                                    // pressed colors.
                                    client.UploadValuesAsync(targetUri, "POST", data);
                                    client.UploadValuesCompleted += IscrizioneInterpreteCompleted;
                                }
                            }
                            else
                            {
                                //
                                // Inserimento del nuovo interprete sul database
                                //
                                activityIndicator.IsRunning = true;

                                //
                                // Chiamo lo script php di inserimento
                                //
                                Uri targetUri = new Uri(Utils.url + "iscrizione_interprete.php");

                                // Single-language path, built from the same values as the request
                                // in the duplicate-free branch. linguaInterpretata2 to
                                // linguaInterpretata5 are all "" here, since no optional picker
                                // added a comma-separated entry to the list.
                                var client = new WebClient();
                                var data = new System.Collections.Specialized.NameValueCollection();

                                data["codiceFiscale"] = codiceFiscale;
                                data["nome"] = nome;
                                data["cognome"] = cognome;
                                data["nazione"] = nazione;
                                data["dataNascita"] = dataNascita.Replace("-", "/");
                                data["sesso"] = sesso;
                                data["prefisso"] = prefisso;
                                data["telefono"] = telefono;
                                data["email"] = email;
                                data["password"] = password;
                                data["indirizzo"] = indirizzo;
                                data["residenza"] = residenza;
                                data["iban"] = iban;
                                data["disponibilitaGG1"] = disponibilitaGG1;
                                data["disponibilitaGG2"] = disponibilitaGG2;
                                data["disponibilitaHH1"] = disponibilitaHH1;
                                data["disponibilitaHH2"] = disponibilitaHH2;
                                data["linguaMadre"] = linguaMadre;
                                data["specializzazione"] = "" + specializzazione;
                                data["linguaInterpretata"] = linguaInterpretata;
                                data["linguaInterpretata2"] = linguaInterpretata2;
                                data["linguaInterpretata3"] = linguaInterpretata3;
                                data["linguaInterpretata4"] = linguaInterpretata4;
                                data["linguaInterpretata5"] = linguaInterpretata5;
                                data["linguaSettoriale"] = linguaSettoriale;
                                data["latitudine"] = latitudine;
                                data["longitudine"] = longitudine;
                                data["linguaDevice"] = linguaDevice;
                                data["nomeLinguaDevice"] = System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                                data["timeZone"] = TimeZoneInfo.Local.DisplayName;

                                //
                                // Salviamo l'email e il nome dell'interprete come impostazioni
                                //
                                CrossSettings.Current.AddOrUpdateValue("email", email);
                                CrossSettings.Current.AddOrUpdateValue("nome", nome);
                                CrossSettings.Current.AddOrUpdateValue("cognome", cognome);

                                // Starts the same background post as the other branch and leaves
                                // completion handling to IscrizioneInterpreteCompleted.
                                client.UploadValuesAsync(targetUri, "POST", data);
                                client.UploadValuesCompleted += IscrizioneInterpreteCompleted;
                            }
                        }
                        else
                        {
                            // Reached when the status check returned anything other than "OK". The
                            // user sees a generic connection error, and the actual returned value
                            // is kept for the report below.
                            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                            if (linguaDevice.Equals("it"))
                            {
                                messaggio = "Errore di connessione. Riprova più tardi";
                            }
                            else if (linguaDevice.Equals("es"))
                            {
                                messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                            }
                            else if (linguaDevice.Equals("fr"))
                            {
                                messaggio = "Erreur de connexion. Réessayez plus tard";
                            }
                            else if (linguaDevice.Equals("pt"))
                            {
                                messaggio = "Erro de conexão. Tente novamente mais tarde";
                            }
                            else if (linguaDevice.Equals("ru"))
                            {
                                messaggio = "Ошибка подключения. Повторите попытку позже";
                            }
                            else if (linguaDevice.Equals("de"))
                            {
                                messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                            }
                            else if (linguaDevice.Equals("ar"))
                            {
                                messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                            }
                            else if (linguaDevice.Equals("zh"))
                            {
                                messaggio = "連接錯誤。 請稍後再試";
                            }
                            else if (linguaDevice.Equals("da"))
                            {
                                messaggio = "Forbindelsesfejl. Prøv senere";
                            }
                            else if (linguaDevice.Equals("ro"))
                            {
                                messaggio = "Eroare de conexiune. Încercați mai târziu";
                            }
                            else
                            {
                                messaggio = "Connection error. Try later";
                            }

                            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                            await Navigation.PushPopupAsync(new MessaggiPopupPage());
                            frameInvia.BackgroundColor = Color.FromHex("ff7514");
                            frameInvia.BorderColor = Color.White;
                            lblInvia.TextColor = Color.White;

                            // In this branch the email is reported as typed, because lowercasing
                            // and trimming happen only on the "OK" path. The error field carries
                            // codiceRisposta, the value the status check returned.
                            var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                            var linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                            Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + linguaDeviceNazione + "<br><b>Schermata:</b> IscrizioneInterpretePage/IscrizioneInterprete<br><b>Errore:</b> " + codiceRisposta);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The catch covers the whole try block, not only the position request. An
                    // exception from the HTTP status check, the form building or the start of the
                    // upload also lands here and is shown to the user as a GPS error.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                    if (linguaDevice.Equals("it"))
                    {
                        messaggio = "Errore del GPS. Riprova";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        messaggio = "Error de GPS. Inténtalo de nuevo";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        messaggio = "Erreur GPS. Réessayer";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        messaggio = "Erro de GPS. Tentar novamente";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        messaggio = "GPS錯誤。請再試一次";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        messaggio = "GPS-fejl. Prøv igen";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        messaggio = "Eroare GPS. Încearcă din nou";
                    }
                    else
                    {
                        messaggio = "GPS error. Try again";
                    }

                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    frameInvia.BackgroundColor = Color.FromHex("ff7514");
                    frameInvia.BorderColor = Color.White;
                    lblInvia.TextColor = Color.White;

                    var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                    // This report lowercases and trims the email itself, because the catch can be
                    // reached before the normalization on the success path has run.
                    email = email.ToLower().Trim();
                    var linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                    // The report ends with ex.Message, the only place where the actual exception
                    // text is kept. The user sees only the generic GPS message.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore del GPS<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + linguaDeviceNazione + "<br><b>Schermata:</b> IscrizioneInterpretePage/IscrizioneInterprete<br><b>Errore:</b> " + ex.Message);
                }
            }
        }
    }
}
