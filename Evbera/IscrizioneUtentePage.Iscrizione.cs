/*
 * Validates a sign-up form for a new user, checks device permissions, connectivity and location,
 * and then posts the registration data to a server script. IscrizioneUtente runs as a tap handler.
 * It reads every input, tests the inputs in a fixed order and stops at the first failure, showing
 * either a localized message in MessaggiPopupPage or a permission prompt. Error text is placed in
 * the CrossSettings keys isMessage and messaggio before the popup is pushed. When every check
 * passes, it reads a GPS fix, probes the server and sends the form as a POST whose reply goes to
 * IscrizioneUtenteCompleted. GPS and connection failures are also reported through
 * Utils.InviaErrore.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using System.Net;
using System.Collections.Specialized;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Extensions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Globalization;


namespace Evbera
{
    public partial class IscrizioneUtentePage : ContentPage
    {

        /// <summary>
        /// Handles a tap on the send button. As an async void handler it gives control back to the
        /// UI at its first await, and its caller cannot wait for it. The if/else-if chain is
        /// ordered: empty fields first, in the order fiscal code, nickname, email, password, phone,
        /// birth date, sex and mother tongue. Then come format rules, contract acceptance, the four
        /// permissions, connectivity and GPS state, and only after all of these the network work.
        /// Exactly one branch runs per tap, so a user with several problems sees them one tap at a
        /// time.
        /// </summary>
        async void IscrizioneUtente(object sender, EventArgs e)
        {
            // The button turns into a white frame with orange text as soon as it is tapped. Every
            // branch that ends without sending restores the orange frame and white text. The
            // sending path keeps the white look and starts activityIndicator instead.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = coloreArancio;

            // Raw Text values are read once here. An Entry's Text is null until the user types,
            // which is why the checks below use String.IsNullOrEmpty. Trimming and case changes
            // happen only on the sending path, so every validation check sees the text exactly as
            // typed.
            String codiceFiscale = enCodiceFiscale.Text;
            String nickname = enNickname.Text;
            String email = enEmail.Text;
            String password = enPassword.Text;
            String telefono = enTelefono.Text;

            // DateTime.ToString() with no format uses the current culture, so the first
            // space-separated token is the date part. On a German device 25 December 1990 prints
            // as "25.12.1990 00:00:00", giving "25.12.1990". With en-US it prints "12/25/1990
            // 12:00:00 AM", giving "12/25/1990".
            String[] partiDataNascita = dpDataNascita.Date.ToString().Split(' ');
            // Dots and dashes become slashes so the string has one separator whatever the culture:
            // "25.12.1990" becomes "25/12/1990" and "1990-12-25" becomes "1990/12/25". The day and
            // month order still follows the culture. This string is compared with
            // Utils.GetCurrentDate below and is also sent as dataNascita.
            String dataNascita = partiDataNascita[0].Replace('.', '/').Replace('-', '/');

            // All four permission statuses are read up front, before any field is checked. These
            // awaits therefore run on every tap, even when a field error ends the method. The
            // values are used only by the permission branches near the end of the chain.
            var statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
            var statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
            var statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            var statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            // Required-field checks come first. Null and empty text both count as missing, but
            // text made only of spaces passes here because trimming happens only when sending.
            if (String.IsNullOrEmpty(codiceFiscale))
            {
                // isMessage is set to true, the chosen text is stored under messaggio, and then
                // MessaggiPopupPage is pushed. Every message branch in this method repeats these
                // steps in this order, so the popup is created only after both keys hold the new
                // values.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                // linguaDevice picks the text through an exact, case-sensitive match against ten
                // codes, and any other value falls through to English. The same ten codes and the
                // same fallback are used in every message chain of this method, so adding a
                // language means extending each chain.
                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire il codice fiscale";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debe ingresar el código fiscal";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer le code fiscal";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve inserir o código fiscal";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести налоговый код";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen das steuerkennzeichen eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال رمز الضريبة";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入稅碼";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste skattekoden";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți codul fiscal";
                else
                    messaggio = "You must enter the fiscal code";
                
                // Only the final chosen text is written. It replaces whatever message an earlier
                // tap left under the key messaggio.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // PushPopupAsync comes from Rg.Plugins.Popup. Because it is awaited, the colours
                // below are restored after the push completes, not when the user dismisses the
                // popup.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Restoring the orange frame and white label returns the button to its resting
                // look so the user can tap again. The same three assignments close every branch
                // that stops without sending.
                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (String.IsNullOrEmpty(nickname))
            {
                // The nickname is tested only after a fiscal code was found present, because the
                // chain stops at the first empty field.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire il nickname";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar el apodo";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer le surnom";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve digitar o apelido";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести псевдоним";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen den spitznamen eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال الاسم المستعار";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入暱稱";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste kaldenavnet";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți porecla";
                else
                    messaggio = "You must enter the nickname";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (String.IsNullOrEmpty(email))
            {
                // An empty email stops here. Whether the address is well formed is checked later,
                // after the fiscal code format and the nickname comma rule.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire un indirizzo email";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar una dirección de correo electrónico";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer une adresse email";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve inserir um endereço de email";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести адрес электронной почты";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen eine E-Mail-Adresse eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال عنوان بريد إلكتروني";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入電子郵件地址";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste en e-mail-adresse";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți o adresă de e-mail";
                else
                    messaggio = "You must enter an email address";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (String.IsNullOrEmpty(password))
            {
                // An empty password stops here. The length limit is checked much later, after the
                // format checks for fiscal code, nickname and email.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire una password";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar una contraseña";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer un mot de passe";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve digitar uma senha";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести пароль";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen ein passwort eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال كلمة مرور";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入密碼";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste en adgangskode";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți o parolă";
                else
                    messaggio = "You must enter a password";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (String.IsNullOrEmpty(telefono))
            {
                // The phone number only has to be non-empty at this point. The digits-only rule
                // and the leading-3 rule come later in the chain.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire il numero di telefono";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar el número de teléfono";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer le numéro de téléphone";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve digitar o número de telefone";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести номер телефона";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen die telefonnummer eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال رقم الهاتف";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入電話號碼";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste telefonnummeret";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți numărul de telefon";
                else
                    messaggio = "You must enter the phone number";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (dataNascita.Equals(Utils.GetCurrentDate()))
            {
                // This branch runs when the birth date string equals the string from
                // Utils.GetCurrentDate, so a picker date matching that value counts as not chosen.
                // The comparison is plain text, so both strings must use the same separators and
                // the same day and month order to match.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi selezionare la tua data di nascita";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes seleccionar tu fecha de nacimiento";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez sélectionner votre date de naissance";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve selecionar sua data de nascimento";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны выбрать дату рождения";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen Ihr geburtsdatum auswählen";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك تحديد تاريخ ميلادك";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須選擇出生日期";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal vælge din fødselsdato";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să selectați data nașterii";
                else
                    messaggio = "You must select your date of birth";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piSesso.SelectedIndex == -1)
            {
                // A SelectedIndex of -1 means no item is chosen in piSesso. The sending path maps
                // index 0 to "M" and any other index to "F", so this check is what keeps -1 from
                // being sent as "F".
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi selezionare il sesso";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar al sexo";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer le sexe";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve entrar em sexo";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны выбрать пол";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen das geschlecht auswählen";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك تحديد الجنس";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "你必須選擇性別";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste sexen";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să intri în sex";
                else
                    messaggio = "You must enter the sex";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (piLinguaMadre.SelectedIndex == -1)
            {
                // -1 again means nothing is selected. The sending path calls
                // piLinguaMadre.SelectedItem.ToString(), which depends on this check having
                // passed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi selezionare la tua lingua madre";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes seleccionar tu lengua materna";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez sélectionner votre langue maternelle";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve selecionar sua língua materna";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны выбрать свой родной язык";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen Ihre muttersprache auswählen";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك اختيار لغتك الأم";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須選擇您的母語";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal vælge dit modersmål";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să vă selectați limba maternă";
                else
                    messaggio = "You must select your mother tongue";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            
            else if ( !Utils.isValidFiscalCode(codiceFiscale))
            {
                // Format checks start here, once all required fields are known to be present.
                // Utils.isValidFiscalCode receives the fiscal code as typed, before the
                // upper-casing and trimming applied on the sending path.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Il codice fiscale non è valido";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "El código fiscal no es válido";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Le code fiscal n'est pas valide";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "O código fiscal não é válido";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Налоговый код недействителен";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Die steuernummer ist nicht gültig";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "رمز الضريبة غير صالح";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "稅碼無效";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Skattekoden er ikke gyldig";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Codul fiscal nu este valid";
                else
                    messaggio = "The fiscal code is not valid";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;

            }
            else if (nickname.Contains(","))
            {
                // A nickname containing a comma, such as "ab,cd", is rejected. Apart from this
                // rule the nickname is free text and is only trimmed before sending.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Il nickname non deve contenere le virgole";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "El apodo no debe contener comas";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Le surnom ne doit pas contenir de virgules";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "O apelido não deve conter vírgulas";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Ник не должен содержать запятых";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Der nickname darf keine kommas enthalten";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب ألا يحتوي اللقب على فواصل";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "暱稱不得包含逗號";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Kælenavnet må ikke indeholde kommaer";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Porecla nu trebuie să conțină virgule";
                else
                    messaggio = "The nickname must not contain commas";
                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;

            }
            else if ( !Utils.isValidEmail(email))
            {
                // Utils.isValidEmail decides whether the address is valid. As with the fiscal
                // code, the address is checked as typed and is lower-cased and trimmed only when
                // sent.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "L'indirizzo email non è valido";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "La dirección de email no es válida";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "L'adresse email n'est pas valide";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "O endereço de email não é válido";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Недействительный адрес электронной почты";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Die E-Mail-Adresse ist nicht gültig";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "عنوان البريد الإلكتروني غير صالح";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "電子郵件地址無效";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "E-mail-adressen er ikke gyldig";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Adresa de e-mail nu este validă";
                else
                    messaggio = "The email address is not valid";


                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }    
            else if (password.Length > 10 )
            {
                // The limit is an upper bound only. A 10-character password passes, an
                // 11-character one stops here, and a single character is accepted. The password is
                // later sent untrimmed and unchanged.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "La password deve contenere al massimo 10 caratteri";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "La contraseña debe contener un máximo de 10 caracteres";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Le mot de passe doit contenir au maximum 10 caractères";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "A senha deve conter no máximo 10 caracteres";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Пароль должен содержать не более 10 символов";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Das passwort muss maximal 10 zeichen enthalten";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب أن تحتوي كلمة المرور على 10 أحرف كحد أقصى";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "密碼最多必須包含10個字符";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Adgangskoden skal højst indeholde 10 tegn";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Parolă trebuie să conțină maximum 10 caractere";
                else
                    messaggio = "The password must contain a maximum of 10 characters";


                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if ( !Utils.isDigits(telefono))
            {
                // Utils.isDigits is applied to the untrimmed text, so how leading or trailing
                // spaces are treated depends on that helper. The prefix is chosen separately in
                // piPrefisso and is not part of this string.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Il numero di telefono deve contenere solo cifre";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "El número de teléfono debe contener solo dígitos";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Le numéro de téléphone ne doit contenir que des chiffres";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "O número de telefone deve conter apenas números";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Номер телефона должен содержать только цифры";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Die telefonnummer darf nur ziffern enthalten";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب أن يحتوي رقم الهاتف على أرقام فقط";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "電話號碼必須僅包含數字";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Telefonnummeret må kun indeholde cifre";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Numărul de telefon trebuie să conțină doar cifre";
                else
                    messaggio = "The phone number must contain only digits";


                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!telefono.StartsWith("3"))
            {
                // After the digits check, the first character must be 3: "3331234567" passes and
                // "0612345678" stops here. The popup text asks for a mobile number.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi inserire un numero di cellulare";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debes ingresar un número de teléfono móvil";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez entrer un numéro de portable";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve inserir um número de celular";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны ввести номер мобильного телефона";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen eine handynummer eingeben";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك إدخال رقم الهاتف المحمول";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須輸入手機號碼";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal indtaste et mobilnummer";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să introduceți un număr de telefon";
                else
                    messaggio = "You must enter a mobile number";

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (checkAccettoContratto.Checked == false)
            {
                // Contract acceptance is checked after all the field rules, so its message appears
                // only once the form itself is valid.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Devi accettare le clausole contrattuali";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "Debe aceptar los términos contractuales";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous devez accepter les conditions contractuelles";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve aceitar os termos contratuais";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы должны принять условия договора";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie müssen die vertragsbedingungen akzeptieren";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "يجب عليك قبول الشروط التعاقدية";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您必須接受合同條款";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du skal acceptere de kontraktlige betingelser";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Trebuie să acceptați condițiile contractuale";
                else
                    messaggio = "You must accept the contractual terms";

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionPhone != PermissionStatus.Granted)
            {
                // Permission branches do not use the message popup. When the permissions plugin
                // reports that an explanation should be shown (on Android, typically after an
                // earlier denial), a localized DisplayAlert is awaited first. The system request
                // is made afterwards.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    if (linguaDevice.Equals("it")) 
                        await DisplayAlert("Permessi Telefono", "Parla per me ha bisogno di accedere allo stato delle chiamate telefoniche", "OK");
                    else if (linguaDevice.Equals("es")) 
                        await DisplayAlert("Permisos telefónicos", "Habla por mi necesita acceder al estado de las llamadas telefónicas", "OK");
                    else if (linguaDevice.Equals("fr")) 
                        await DisplayAlert("Autorisations de téléphone", "Parlez pour moi a besoin d'accéder à l'état des appels téléphoniques", "OK");
                    else if (linguaDevice.Equals("pt"))
                        await DisplayAlert("Permissões de telefone", "Falar para mim precisa acessar o status de chamadas telefônicas", "OK");
                    else if (linguaDevice.Equals("ru")) 
                        await DisplayAlert("Телефонные права", "Rовори за меня необходимо получить доступ к статусу телефонных звонков", "OK");
                    else if (linguaDevice.Equals("de")) 
                        await DisplayAlert("Telefonberechtigungen", "Sprich für mich muss auf den status von telefonanrufen zugreifen", "OK");
                    else if (linguaDevice.Equals("ar")) 
                        await DisplayAlert("أذونات الهاتف", "التحدث معي يحتاج إلى الوصول إلى حالة المكالمات الهاتفية", "OK");
                    else if (linguaDevice.Equals("zh")) 
                        await DisplayAlert("手機權限", "與我交談需要訪問電話的狀態", "行");
                    else if (linguaDevice.Equals("da")) 
                        await DisplayAlert("Telefon tilladelser", "Tal for mig skal have adgang til telefonopkaldets tilstand", "OK");
                    else if (linguaDevice.Equals("ro")) 
                        await DisplayAlert("Permisiunile telefonice", "Vorbeste pentru mine are nevoie pentru a accesa starea apelurilor telefonice", "OK");
                    else
                        await DisplayAlert("Phone Permissions", "Speak for me needs to access the status of phone calls", "OK");
                }

                // The new status is written back into the local variable, but the method ends
                // after this branch. The next permission, or the registration itself, is reached
                // only on a later tap, once the fresh check at the top of the method reads
                // Granted.
                statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionLocation != PermissionStatus.Granted)
            {
                // Location is requested only after the phone permission is granted. Each tap makes
                // at most one system permission request.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    if (linguaDevice.Equals("it")) 
                        await DisplayAlert("Permessi GPS", "Parla per me ha bisogno di accedere alla tua posizione", "OK");
                    else if (linguaDevice.Equals("es")) 
                        await DisplayAlert("Permisos de GPS", "Habla por mi necesita acceder a su posición", "OK");
                    else if (linguaDevice.Equals("fr")) 
                        await DisplayAlert("Autorisations GPS", "Parlez pour moi a besoin d'accéder à votre position", "OK");
                    else if (linguaDevice.Equals("pt"))
                        await DisplayAlert("Permissões de GPS", "Falar para mim precisa acessar sua posição", "OK");
                    else if (linguaDevice.Equals("ru")) 
                        await DisplayAlert("Разрешение GPS", "Rовори за меня ему нужно получить доступ к вашей должности", "OK");
                    else if (linguaDevice.Equals("de")) 
                        await DisplayAlert("GPS Berechtigungen", "Sprich für mich muss auf deine position zugreifen", "OK");
                    else if (linguaDevice.Equals("ar")) 
                        await DisplayAlert("يسمح نظام تحديد المواقع", "التحدث نيابة عني يحتاج للوصول إلى موقفك", "OK");
                    else if (linguaDevice.Equals("zh")) 
                        await DisplayAlert("GPS權限", "與我交談需要訪問您的位置", "行");
                    else if (linguaDevice.Equals("da")) 
                        await DisplayAlert("GPS-tilladelser", "Tal for mig skal få adgang til din placering", "OK");
                    else if (linguaDevice.Equals("ro")) 
                        await DisplayAlert("Permisiunile GPS", "Vorbeste pentru mine trebuie să vă acceseze poziția", "OK");
                    else
                        await DisplayAlert("GPS Permissions", "Speak for me needs to access your position", "OK");
                }

                // As with the phone permission, this result is not acted on during this tap. The
                // GPS checks further down run only when this status reads Granted at the start of
                // a later tap.
                statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionStorage != PermissionStatus.Granted)
            {
                // Storage comes third in the permission order, so its explanation and request
                // appear only once phone and location are both granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    if (linguaDevice.Equals("it")) 
                        await DisplayAlert("Permessi Lettura documenti", "Parla per me ha bisogno di accedere ai tuoi documenti", "OK");
                    else if (linguaDevice.Equals("es")) 
                        await DisplayAlert("Permisos Lectura de documentos", "Habla por mi necesita acceder a sus documentos", "OK");
                    else if (linguaDevice.Equals("fr")) 
                        await DisplayAlert("Autorisations Lecture de documents", "Parlez pour moi a besoin d'accéder à vos documents", "OK");
                    else if (linguaDevice.Equals("pt"))
                        await DisplayAlert("Permissões Lendo documentos", "Falar para mim precisa acessar seus documentos", "OK");
                    else if (linguaDevice.Equals("ru")) 
                        await DisplayAlert("Разрешения Чтение документов", "Rовори за меня должен получить доступ к вашим документам", "OK");
                    else if (linguaDevice.Equals("de")) 
                        await DisplayAlert("Berechtigungen Dokumente lesen", "Sprich für mich muss auf Ihre dokumente zugreifen", "OK");
                    else if (linguaDevice.Equals("ar")) 
                        await DisplayAlert("أذونات قراءة الوثائق", "التحدث نيابة عني يحتاج إلى الوصول إلى المستندات الخاصة بك", "OK");
                    else if (linguaDevice.Equals("zh")) 
                        await DisplayAlert("允許閱讀文件", "與我交談需要訪問您的文檔", "行");
                    else if (linguaDevice.Equals("da")) 
                        await DisplayAlert("Tillader læsning af dokumenter", "Tal for mig har brug for adgang til dine dokumenter", "OK");
                    else if (linguaDevice.Equals("ro")) 
                        await DisplayAlert("Citirea documentelor Permisiuni", "Vorbeste pentru mine trebuie să vă acceseze documentele", "OK");
                    else
                        await DisplayAlert("Reading documents Permissions", "Speak for me needs to access your documents", "OK");
                }

                // The storage result, like the others, is re-read by CheckPermissionStatusAsync at
                // the top of the next tap rather than used here.
                statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionMicrophone != PermissionStatus.Granted)
            {
                // The microphone is the last of the four permissions. Its branch is reached only
                // when phone, location and storage all read Granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                {
                    if (linguaDevice.Equals("it")) 
                        await DisplayAlert("Permessi Microfono", "Parla per me ha bisogno di accedere al microfono", "OK");
                    else if (linguaDevice.Equals("es")) 
                        await DisplayAlert("Permisos Micrófono", "Habla por mi necesita acceder al micrófono", "OK");
                    else if (linguaDevice.Equals("fr")) 
                        await DisplayAlert("Autorisations Microphone", "Parlez pour moi a besoin d'accéder au microphone", "OK");
                    else if (linguaDevice.Equals("pt"))
                        await DisplayAlert("Permissões de microfone", "Falar para mim precisa acessar o microfone", "OK");
                    else if (linguaDevice.Equals("ru")) 
                        await DisplayAlert("Разрешение микрофона", "Rовори за меня ему нужно получить доступ к микрофону", "OK");
                    else if (linguaDevice.Equals("de")) 
                        await DisplayAlert("Mikrofonberechtigungen", "Sprich für mich muss auf das Mikrofon zugreifen", "OK");
                    else if (linguaDevice.Equals("ar")) 
                        await DisplayAlert("أذونات الميكروفون", "الكلام بالنسبة لي يحتاج إلى الوصول إلى الميكروفون", "OK");
                    else if (linguaDevice.Equals("zh")) 
                        await DisplayAlert("麥克風權限", "和我說話需要訪問麥克風", "行");
                    else if (linguaDevice.Equals("da")) 
                        await DisplayAlert("Mikrofontilladelser", "Tal med mig skal få adgang til mikrofonen", "OK");
                    else if (linguaDevice.Equals("ro")) 
                        await DisplayAlert("Permisiunile microfonului", "Vorbeste pentru mine trebuie să acceseze microfonul", "OK");
                    else
                        await DisplayAlert("Microphone Permissions", "Speak for me needs to access the microphone", "OK");
                }

                // Once the microphone is granted as well, a later tap passes all four permission
                // checks and moves on to the connectivity test.
                statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!CrossConnectivity.Current.IsConnected)
            {
                // Connectivity is checked only after every permission is granted. IsConnected
                // reports whether the device has any network connection. Whether the server itself
                // responds is probed later with Utils.GetHttpStatusCode.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Non sei connesso a internet";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "No estás conectado a internet";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Vous n'êtes pas connecté à internet";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você não está conectado à internet";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "Вы не подключены к Интернету";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "Sie sind nicht mit dem internet verbunden";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "أنت غير متصل بالإنترنت";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "您沒有連接到互聯網";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "Du er ikke tilsluttet internettet";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "Nu sunteți conectat la internet";
                else
                    messaggio = "You are not connected to the internet";

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!CrossGeolocator.Current.IsGeolocationAvailable ||
                !CrossGeolocator.Current.IsGeolocationEnabled)
            {
                // IsGeolocationAvailable and IsGeolocationEnabled must both be true. The first
                // reports whether the device offers location, the second whether location services
                // are switched on. If either is false, the method stops here, because the sending
                // path needs a position fix.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it")) 
                    messaggio = "Il GPS non è disponibile o non è attivato";
                else if (linguaDevice.Equals("es")) 
                    messaggio = "El GPS no está disponible o no está activado";
                else if (linguaDevice.Equals("fr")) 
                    messaggio = "Le GPS n'est pas disponible ou n'est pas activé";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "GPS não está disponível ou não está ativado";
                else if (linguaDevice.Equals("ru")) 
                    messaggio = "GPS недоступен или не активирован";
                else if (linguaDevice.Equals("de")) 
                    messaggio = "GPS ist nicht verfügbar oder nicht aktiviert";
                else if (linguaDevice.Equals("ar")) 
                    messaggio = "نظام تحديد المواقع غير متاح أو غير نشط";
                else if (linguaDevice.Equals("zh")) 
                    messaggio = "GPS無法使用或未激活";
                else if (linguaDevice.Equals("da")) 
                    messaggio = "GPS er ikke tilgængelig eller er ikke aktiveret";
                else if (linguaDevice.Equals("ro")) 
                    messaggio = "GPS-ul nu este disponibil sau nu este activat";
                else
                    messaggio = "GPS is not available or is not activated";

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = coloreArancio;
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else
            {


                // Everything that can throw on the sending path sits inside this try: the GPS
                // read, the server probe, preparing the fields and starting the upload. The catch
                // below handles all of these the same way.
                try
                {



                    // GetPositionAsync waits at most Utils.timeoutGPS seconds, passes no
                    // cancellation token and does not ask for heading. A timeout or a provider
                    // failure throws and is handled by the catch below.
                    var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS), null, false);

                    // double.ToString() uses the current culture, so on an Italian device 45.4642
                    // prints as "45,4642". The commas are turned back into dots just before
                    // sending.
                    String latitude = position.Latitude.ToString();
                    String longitude = position.Longitude.ToString();

                    // If either coordinate string is empty, the GPS error is shown and a report is
                    // sent, and no registration is attempted.
                    if ((String.IsNullOrEmpty(latitude)) || (String.IsNullOrEmpty(longitude)))
                    {
                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                        if (linguaDevice.Equals("it")) 
                            messaggio = "Errore del GPS. Riprova";
                        else if (linguaDevice.Equals("es")) 
                            messaggio = "Error de GPS. Inténtalo de nuevo";
                        else if (linguaDevice.Equals("fr")) 
                            messaggio = "Erreur GPS. Réessayer";
                        else if (linguaDevice.Equals("pt"))
                            messaggio = "Erro de GPS. Tentar novamente";
                        else if (linguaDevice.Equals("ru")) 
                            messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                        else if (linguaDevice.Equals("de")) 
                            messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                        else if (linguaDevice.Equals("ar")) 
                            messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                        else if (linguaDevice.Equals("zh")) 
                            messaggio = "GPS錯誤。請再試一次";
                        else if (linguaDevice.Equals("da")) 
                            messaggio = "GPS-fejl. Prøv igen";
                        else if (linguaDevice.Equals("ro")) 
                            messaggio = "Eroare GPS. Încearcă din nou";
                        else
                            messaggio = "GPS error. Try again";

                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());

                        frameInvia.BackgroundColor = coloreArancio;
                        frameInvia.BorderColor = Color.White;
                        lblInvia.TextColor = Color.White;
                        
                        // The report includes the stored idUtente and numeroCarta settings. Either
                        // one is an empty string if its key has never been saved.
                        String idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

                        String numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");

                        // Builds the language label from the upper-cased device code plus the
                        // culture's display name, for example "IT - Italian (Italy)" when
                        // linguaDevice is "it".
                        String lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                        // Utils.InviaErrore receives an HTML fragment in which <br> separates
                        // lines and <b> marks each label. The Schermata line names this page and
                        // method.
                        Utils.InviaErrore("Un utente ha riscontrato un errore del GPS<br><br>" +
                            "<b>ID:</b> " + idUtente + "<br>" +
                            "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                            "<b>Lingua Device:</b> " + lingua + "<br>" +
                            "<b>Schermata:</b> IscrizioneUtentePage/IscrizioneUtente<br>" +
                            "<b>Errore:</b>Errore del GPS");
                    }
                    else
                    {
                        // Before any data is prepared, the server script test.php is probed. Only
                        // the exact string "OK" from Utils.GetHttpStatusCode lets registration
                        // continue. Any other value is treated as a connection error and is copied
                        // into the report.
                        String httpStatusCode = Utils.GetHttpStatusCode("test.php");

                        if (httpStatusCode.Equals("OK"))
                        {
                            // The activity indicator is started here, and nothing in this method
                            // stops it. On this path the button also keeps its white pressed look.
                            activityIndicator.IsRunning = true;

                            // Comma decimal separators become dots, so "45,4642" is sent as
                            // "45.4642". Values that already use dots are unchanged.
                            latitude = latitude.Replace(",", ".");
                            longitude = longitude.Replace(",", ".");
                            // Normalisation happens only now. The fiscal code is upper-cased and
                            // trimmed, so " abc123 " becomes "ABC123", and the nickname is trimmed
                            // without changing its case.
                            codiceFiscale = codiceFiscale.ToUpper().Trim();
                            nickname = nickname.Trim();
                            email = email.ToLower().Trim();
                            // The dialling prefix is the text of the item selected in piPrefisso.
                            // It is sent as its own field, separate from telefono.
                            String prefisso = piPrefisso.SelectedItem.ToString();
                            telefono = telefono.Trim();

                            // Index 0 maps to "M" and any other index to "F". Index -1 cannot
                            // reach this point because the earlier check stops it. The mapping
                            // relies on piSesso listing two choices with the male option first.
                            string sesso = "";

                            if (piSesso.SelectedIndex == 0)
                                sesso = "M";
                            else
                                sesso = "F";

                            // The mother tongue is sent as the selected item's text, not as its
                            // index.
                            string linguaMadre = piLinguaMadre.SelectedItem.ToString();

                            // The endpoint is Utils.url with iscrizione_utente.php appended. The
                            // System.Uri constructor throws UriFormatException on a malformed
                            // result, which would end in the catch below and be shown as a GPS
                            // error.
                            System.Uri uri = new System.Uri(Utils.url + "iscrizione_utente.php");

                            // Each key becomes a form field in the POST body, which
                            // UploadValuesAsync sends URL-encoded. Renaming a key changes the
                            // field name the server receives.
                            NameValueCollection nvc = new NameValueCollection();

                            nvc["codiceFiscale"] = codiceFiscale;
                            nvc["nickname"] = nickname;
                            nvc["linguaMadre"] = linguaMadre;
                            nvc["email"] = email;
                            nvc["password"] = password;
                            // dataNascita carries the culture-ordered date with slashes, for
                            // example "25/12/1990" on a German device.
                            nvc["dataNascita"] = dataNascita.Replace("-", "/");
                            nvc["sesso"] = sesso;
                            nvc["prefisso"] = prefisso;
                            nvc["telefono"] = telefono;
                            // Both the short device language code and the culture's display name
                            // are sent, for example "it" together with a name such as "Italian
                            // (Italy)".
                            nvc["linguaDevice"] = linguaDevice;
                            nvc["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;
                            nvc["latitudine"] = latitude;
                            nvc["longitudine"] = longitude;

                            // TimeZoneInfo.ToString returns the zone's display name, such as
                            // "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna", so
                            // the server receives readable text rather than an offset number.
                            nvc["timeZone"] = TimeZoneInfo.Local.ToString();

                            // A new WebClient is created for each submission.
                            WebClient webClient = new WebClient();

                            // UploadValuesAsync returns at once and performs the POST in the
                            // background. The server's reply is delivered through the
                            // UploadValuesCompleted event, handled by IscrizioneUtenteCompleted,
                            // so this method ends without seeing the outcome.
                            webClient.UploadValuesAsync(uri, "POST", nvc);
                            webClient.UploadValuesCompleted += IscrizioneUtenteCompleted;

                        }
                        else
                        {
                            // Any probe result other than "OK" lands here: the connection error
                            // popup is shown and a report is sent.
                            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                            if (linguaDevice.Equals("it")) 
                                messaggio = "Errore di connessione. Riprova più tardi";
                            else if (linguaDevice.Equals("es")) 
                                messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                            else if (linguaDevice.Equals("fr")) 
                                messaggio = "Erreur de connexion. Réessayez plus tard";
                            else if (linguaDevice.Equals("pt"))
                                messaggio = "Erro de conexão. Tente novamente mais tarde";
                            else if (linguaDevice.Equals("ru")) 
                                messaggio = "Ошибка подключения. Повторите попытку позже";
                            else if (linguaDevice.Equals("de")) 
                                messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                            else if (linguaDevice.Equals("ar")) 
                                messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                            else if (linguaDevice.Equals("zh")) 
                                messaggio = "連接錯誤。 請稍後再試";
                            else if (linguaDevice.Equals("da")) 
                                messaggio = "Forbindelsesfejl. Prøv senere";
                            else if (linguaDevice.Equals("ro")) 
                                messaggio = "Eroare de conexiune. Încercați mai târziu";
                            else
                                messaggio = "Connection error. Try later";

                            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                            await Navigation.PushPopupAsync(new MessaggiPopupPage());
                            frameInvia.BackgroundColor = coloreArancio;
                            frameInvia.BorderColor = Color.White;
                            lblInvia.TextColor = Color.White;

                            // This report carries the email the user typed instead of the card
                            // number. The email is not lower-cased here, because that happens only
                            // in the "OK" branch.
                            String idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

                            String lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                            // The Errore field holds the raw string returned by the probe, so the
                            // actual status appears in the report.
                            Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br>" +
                                "<b>ID:</b> " + idUtente + "<br>" +
                                "<b>Email:</b> " + email + "<br>" +
                                "<b>Lingua Device:</b> " + lingua + "<br>" +
                                "<b>Schermata:</b> IscrizioneUtentePage/IscrizioneUtente<br>" +
                                "<b>Errore:</b> " + httpStatusCode);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // This catch handles any exception from the try, not only GPS failures, and it
                    // always shows the GPS error text. The exception's Message is put into the
                    // report, where the actual cause can be read.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                    if (linguaDevice.Equals("it")) 
                        messaggio = "Errore del GPS. Riprova";
                    else if (linguaDevice.Equals("es")) 
                        messaggio = "Error de GPS. Inténtalo de nuevo";
                    else if (linguaDevice.Equals("fr")) 
                        messaggio = "Erreur GPS. Réessayer";
                    else if (linguaDevice.Equals("pt"))
                        messaggio = "Erro de GPS. Tentar novamente";
                    else if (linguaDevice.Equals("ru")) 
                        messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                    else if (linguaDevice.Equals("de")) 
                        messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                    else if (linguaDevice.Equals("ar")) 
                        messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                    else if (linguaDevice.Equals("zh")) 
                        messaggio = "GPS錯誤。請再試一次";
                    else if (linguaDevice.Equals("da")) 
                        messaggio = "GPS-fejl. Prøv igen";
                    else if (linguaDevice.Equals("ro")) 
                        messaggio = "Eroare GPS. Încearcă din nou";
                    else
                        messaggio = "GPS error. Try again";


                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    frameInvia.BackgroundColor = coloreArancio;
                    frameInvia.BorderColor = Color.White;
                    lblInvia.TextColor = Color.White;

                    // As in the empty-coordinate branch, the stored user id and card number are
                    // added to the report, with empty strings when the keys are missing.
                    String idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

                    String numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");

                    String lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                    // The report has the same layout as in the empty-coordinate case, except that
                    // Errore carries ex.Message.
                    Utils.InviaErrore("Un utente ha riscontrato un errore del GPS<br><br>" +
                        "<b>ID:</b> " + idUtente + "<br>" +
                        "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                        "<b>Lingua Device:</b> " + lingua + "<br>" +
                        "<b>Schermata:</b> IscrizioneUtentePage/IscrizioneUtente<br>" +
                        "<b>Errore:</b> " + ex.Message);
                }

            }
        }

    }
}
