/*
 * Handles the submit tap of the interpreter profile edit form. It reads every entry and picker and
 * validates them in a fixed order, then makes sure that device permissions, connectivity and GPS
 * are available before it posts the profile to modifica_interprete.php. Each failed check ends the
 * call after it writes a localized message to the settings keys "isMessage" and "messaggio",
 * pushes MessaggiPopupPage and recolors the frameInvia frame and lblInvia label, so the user must
 * tap again. A missing permission is requested on that tap instead of being reported, and the next
 * tap checks all four again. After a GPS fix, a server probe answering "OK" and a
 * duplicate-language check, the form values and coordinates go out in one asynchronous WebClient
 * POST handled by ModificaInterpreteCompleted.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Evbera
{

    public partial class ModificaInterpretePage : ContentPage
    {

 



		/// <summary>
		/// Async void event handler: any awaited step may yield back to the UI thread, and
		/// exceptions outside the try block further down are not observed by a caller. Control runs
		/// through one long if/else-if chain, so exactly one branch executes per tap. Validation
		/// branches come first, then permission requests, then connectivity and GPS availability,
		/// and only the final else reaches the network.
		/// </summary>
		async void ModificaInterprete(object sender, EventArgs e)
		{
			// Switches the button to ff7514 background and border with white text while the checks
			// run. Every exit branch below assigns all three properties again, so no path leaves
			// this intermediate look in place.
			frameInvia.BackgroundColor = Color.FromHex("ff7514");
			frameInvia.BorderColor = Color.FromHex("ff7514");
			lblInvia.TextColor = Color.White;
			// Values are captured once, at the start of the tap. All later checks and the POST
			// parameters use these locals, not the live Entry text. The trimming and space removal
			// applied further down happen only after validation, so every check sees the text
			// exactly as typed.
			string codiceFiscale = enCodiceFiscale.Text;
			string nome = enNome.Text;
			string cognome = enCognome.Text;
			string telefono = enTelefono.Text;
			string email = enEmail.Text;
			string indirizzo = enIndirizzo.Text;
			string residenza = enResidenza.Text;
			string iban = enIban.Text;
			// DateTime.ToString() uses the current culture. Splitting on a space drops the time
			// part. For a culture that prints "dd.MM.yyyy HH:mm:ss", element 0 is "dd.MM.yyyy".
			string[] partiData = dpDataNascita.Date.ToString().Split(' ');
			// Dots are replaced with slashes, so the example above becomes "dd/MM/yyyy". A culture
			// that already uses slashes passes through unchanged. This string is both compared
			// against Utils.GetCurrentDate() and sent as dataNascita.
			string dataNascita = partiData[0].Replace('.', '/');
			// All four permission statuses are read before any validation, on every tap. They are
			// consulted only after every field check has passed, and the branches that request a
			// permission store the new status in these locals, which the method then discards.
			var statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
			var statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
			var statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
			var statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
			// First link of the validation chain. Presence checks run in form order: fiscal code,
			// name, surname, nation, birth date, sex, phone, email, address, residence, IBAN, day
			// and hour availability, mother tongue, specialization and interpreted language.
			// Format checks run only afterwards, so an empty field is always reported before any
			// malformed one.
			if (string.IsNullOrEmpty(codiceFiscale))
			{
				// The popup page is created with no arguments; the text travels only through the
				// settings store. "isMessage" is set to true and "messaggio" holds the localized
				// text, and both are written before the popup is pushed. Every message branch
				// below repeats this three-step pattern.
				CrossSettings.Current.AddOrUpdateValue("isMessage", true);
				// Language selection compares linguaDevice by exact, case-sensitive string
				// equality against ten two-letter codes. Any other value, including a differently
				// cased code, falls through to the English text in the final else. Every localized
				// block in this method follows the same order and fallback, so a new language has
				// to be added to each block.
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
				else if (linguaDevice.Equals("ro"))
				{
					messaggio = "Trebuie să introduceți codul fiscal";
				}
				else
				{
					// English fallback for every linguaDevice value not matched above.
					messaggio = "You must enter the fiscal code";
				}
				// Storing the text before PushPopupAsync matters, because the popup is created
				// right after this line and no other path hands it the message.
				CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
				// Awaited, so the button colors below change only after the push completes.
				await Navigation.PushPopupAsync(new MessaggiPopupPage());
				// Validation failures leave the ff7514 background but set a white border and white
				// text. This differs from the white-background, 5f5f5f look that the connectivity,
				// GPS and network failures set further down.
				frameInvia.BackgroundColor = Color.FromHex("ff7514");
				frameInvia.BorderColor = Color.White;
				lblInvia.TextColor = Color.White;
			}
			else if (string.IsNullOrEmpty(nome))
			{
				// Name is checked only once the fiscal code is present. IsNullOrEmpty treats a
				// name of only spaces as present, and the trim happens only just before sending.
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
				// Surname presence. Like the name, a whitespace-only value passes here and is
				// trimmed only when the parameters are built.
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
				// SelectedIndex -1 means no item is chosen in the nation picker. The check is
				// required because piNazione.SelectedItem.ToString() is called later without a
				// null check.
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
				// A birth date whose text equals Utils.GetCurrentDate() is treated as not chosen,
				// so leaving the picker on the current day blocks sending. The comparison is plain
				// string equality, so it matches only when both sides come out in the same textual
				// format.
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
				// Requires a sex selection. Later, index 0 is sent as "M" and any other index as
				// "F", so the picker's item order determines the mapping.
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
				// Only presence is checked here. Digit-only content and the leading "3" are
				// checked further down, after every other field has been checked for presence.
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
				// Email presence only. Its format is checked later by Utils.isValidEmail.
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
			else if (string.IsNullOrEmpty(indirizzo))
			{
				// Address presence. The value is trimmed before sending.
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
				// Residence presence. The value is trimmed before sending.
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
				// IBAN presence only. Utils.isValidIban validates it later, and it is upper-cased
				// and trimmed before sending.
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
			else if (piGG1.SelectedIndex == -1 || piGG2.SelectedIndex == -1)
			{
				// Both ends of the day availability range must be chosen. Either picker left at -1
				// triggers this single message, and their SelectedItem text is later sent as
				// disponibilitaGG1 and disponibilitaGG2.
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
			else if (piHH1.SelectedIndex == -1 || piHH2.SelectedIndex == -1)
			{
				// Same rule for the hour range: both piHH1 and piHH2 must be set, and their item
				// text is sent as disponibilitaHH1 and disponibilitaHH2.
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
				// Mother tongue is required. Its item text is sent as linguaMadre.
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
				// Specialization is required, because its index (plus one) becomes the
				// specializzazione parameter.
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
				// Only the first interpreted-language picker is mandatory. Pickers 2 to 5 and the
				// sector language are optional and are never validated here.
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
				// Format checks start here. The fiscal code is already known to be non-empty, so
				// Utils.isValidFiscalCode never receives an empty value from this method.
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
				// Utils.isDigits receives the raw, untrimmed phone text, because spaces are
				// removed only when the parameters are built.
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
				// After the digit check, the number must also begin with "3". Any other first
				// digit is rejected with the mobile-number message.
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
				// Email format is checked only after the fiscal code and phone checks have passed.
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
			else if (!Utils.isValidIban(iban))
			{
				// IBAN validity is checked on the text as typed. Upper-casing and trimming happen
				// only later, so Utils.isValidIban sees the original case and spacing.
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
				// All fields are valid at this point. The rationale text is shown only when the
				// Permissions plugin says an explanation should be given; otherwise the request
				// below is made directly.
				if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
				{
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
				// The new status goes into the local variable, but the chain ends with this
				// branch. Nothing is sent on this tap; the next tap reads all four statuses again
				// from scratch.
				statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
				frameInvia.BackgroundColor = Color.FromHex("ff7514");
				frameInvia.BorderColor = Color.White;
				lblInvia.TextColor = Color.White;
			}
			else if (statusPermissionLocation != PermissionStatus.Granted)
			{
				// Location permission is handled only once phone permission is granted, so a user
				// missing several permissions needs one tap for each.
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
				// As with the phone permission, the tap ends after the request; the GPS fix is
				// attempted only on a later tap once this is granted.
				statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
				frameInvia.BackgroundColor = Color.FromHex("ff7514");
				frameInvia.BorderColor = Color.White;
				lblInvia.TextColor = Color.White;
			}
			else if (statusPermissionStorage != PermissionStatus.Granted)
			{
				// Storage permission comes third in the fixed order phone, location, storage,
				// microphone.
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
				// Request result stored locally. The method ends without sending.
				statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
				frameInvia.BackgroundColor = Color.FromHex("ff7514");
				frameInvia.BorderColor = Color.White;
				lblInvia.TextColor = Color.White;
			}
			else if (statusPermissionMicrophone != PermissionStatus.Granted)
			{
				// Microphone is the last permission. Once it and the other three are granted, the
				// chain moves on to connectivity.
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
				// Last permission request. The connectivity check is reached only on a tap where
				// all four statuses are already granted.
				statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
				frameInvia.BackgroundColor = Color.FromHex("ff7514");
				frameInvia.BorderColor = Color.White;
				lblInvia.TextColor = Color.White;
			}
			else if (!CrossConnectivity.Current.IsConnected)
			{
				// From here on, failures restore the idle look (white background, 5f5f5f border
				// and text) instead of the ff7514 validation look.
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
				// Idle colors, also set by the GPS-unavailable, GPS-error, duplicate-language and
				// connection-error paths.
				frameInvia.BackgroundColor = Color.White;
				frameInvia.BorderColor = Color.FromHex("5f5f5f");
				lblInvia.TextColor = Color.FromHex("5f5f5f");
			}
			else if (!CrossGeolocator.Current.IsGeolocationAvailable || !CrossGeolocator.Current.IsGeolocationEnabled)
			{
				// Either condition blocks sending: the device has no geolocation support, or
				// location services are turned off. GetPositionAsync is never called in that case.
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
				frameInvia.BackgroundColor = Color.White;
				frameInvia.BorderColor = Color.FromHex("5f5f5f");
				lblInvia.TextColor = Color.FromHex("5f5f5f");
			}
			else
			{
				// The try block covers the position request, the server probe and the building and
				// start of the upload. An exception from any of them lands in the single catch
				// below, which always shows the GPS error message.
				try
				{
					// Waits at most Utils.timeoutGPS seconds for a fix. A timeout or plugin
					// failure surfaces as an exception and is handled by the catch block.
					Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS));
					// double.ToString() follows the current culture, so the decimal separator may
					// be a comma. It is normalized to a dot only in the success path below.
					var latitudine = position.Latitude.ToString();
					var longitudine = position.Longitude.ToString();
					// Guards the case where the coordinate text comes out empty. This path shows
					// the GPS error and also sends a report, but posts nothing.
					if (string.IsNullOrEmpty(latitudine) || string.IsNullOrEmpty(longitudine))
					{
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
						frameInvia.BackgroundColor = Color.White;
						frameInvia.BorderColor = Color.FromHex("5f5f5f");
						lblInvia.TextColor = Color.FromHex("5f5f5f");
						// ID and email are read from settings with "" as the default, so the
						// report is still sent, with blank fields, when they were never stored.
						string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
						string emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
						string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
						// Report sent through Utils.InviaErrore as HTML-like text with <br> and
						// <b> tags. It names this screen and method so that reports from here can
						// be told apart.
						Utils.InviaErrore("Un interprete ha riscontrato un errore del GPS<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + emailInterprete + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> ModificaInterpretePage/ModificaInterprete<br><b>Errore:</b> Errore del GPS");
					}
					else
					{
						// Probes test.php before uploading. Only the exact string "OK" lets the
						// form be sent; any other returned text is treated as a connection error
						// and is put into the error report.
						string httpStatusCode = Utils.GetHttpStatusCode("test.php");
						if (httpStatusCode.Equals("OK"))
						{
							// Normalizes the decimal separator, so "12,5" becomes "12.5" under a
							// comma culture. Dot-culture values are unchanged.
							latitudine = latitudine.Replace(",", ".");
							longitudine = longitudine.Replace(",", ".");
							// Coordinates are saved to settings before the upload starts, so they
							// stay stored even when the later duplicate check stops the send.
							CrossSettings.Current.AddOrUpdateValue("latitudine", latitudine);
							CrossSettings.Current.AddOrUpdateValue("longitudine", longitudine);
							// Cleanup runs only after every check has passed, so the sent values
							// can differ from what was validated: trimmed, and the phone without
							// inner spaces.
							nome = nome.Trim();
							cognome = cognome.Trim();
							telefono = telefono.Trim();
							// Removes inner spaces too, so "333 123" is sent as "333123". Trim
							// alone would leave inner spaces.
							telefono = telefono.Replace(" ", "");
							indirizzo = indirizzo.Trim();
							residenza = residenza.Trim();
							// IBAN goes out upper-cased with outer whitespace removed. Inner
							// spaces are kept.
							iban = iban.ToUpper().Trim();
							// Safe to dereference because the nation picker was checked for -1
							// earlier. The picker's item text, not its index, is sent.
							string nazione = piNazione.SelectedItem.ToString();
							string sesso = "";
							// Index 0 becomes "M". Every other valid index becomes "F", since -1
							// was already excluded.
							if (piSesso.SelectedIndex == 0)
							{
								sesso = "M";
							}
							else
							{
								sesso = "F";
							}
							// The availability ranges are sent as the pickers' display text. All
							// four were checked earlier to have a selection, so SelectedItem is
							// not null here.
							string disponibilitaGG1 = piGG1.SelectedItem.ToString();
							string disponibilitaGG2 = piGG2.SelectedItem.ToString();
							string disponibilitaHH1 = piHH1.SelectedItem.ToString();
							string disponibilitaHH2 = piHH2.SelectedItem.ToString();
							string linguaMadre = piLinguaMadre.SelectedItem.ToString();
							// Sent one-based: the first item (index 0) becomes "1", and the third
							// item (index 2) becomes "3".
							int specializzazione = piSpecializzazione.SelectedIndex + 1;
							string linguaInterpretata1 = piLinguaInterpretata.SelectedItem.ToString();
							// lingueInterpretate collects every chosen language, comma-joined,
							// only so that duplicates can be checked. The server receives each
							// language in its own parameter.
							string lingueInterpretate = linguaInterpretata1;
							string linguaInterpretata2 = "";
							// Each optional picker adds its item text only when something is
							// chosen. Unchosen ones are still sent, as an empty string parameter.
							if (piLinguaInterpretata2.SelectedIndex > -1)
							{
								linguaInterpretata2 = piLinguaInterpretata2.SelectedItem.ToString();
								lingueInterpretate = lingueInterpretate + "," + linguaInterpretata2;
							}
							string linguaInterpretata3 = "";
							if (piLinguaInterpretata3.SelectedIndex > -1)
							{
								linguaInterpretata3 = piLinguaInterpretata3.SelectedItem.ToString();
								lingueInterpretate = lingueInterpretate + "," + linguaInterpretata3;
							}
							string linguaInterpretata4 = "";
							if (piLinguaInterpretata4.SelectedIndex > -1)
							{
								linguaInterpretata4 = piLinguaInterpretata4.SelectedItem.ToString();
								lingueInterpretate = lingueInterpretate + "," + linguaInterpretata4;
							}
							string linguaInterpretata5 = "";
							if (piLinguaInterpretata5.SelectedIndex > -1)
							{
								linguaInterpretata5 = piLinguaInterpretata5.SelectedItem.ToString();
								lingueInterpretate = lingueInterpretate + "," + linguaInterpretata5;
							}
							// The sector language is optional and never validated or checked for
							// duplicates. When nothing is chosen it is sent as "".
							string linguaSettoriale = "";
							if (piLinguaSettoriale.SelectedIndex > -1)
							{
								linguaSettoriale = piLinguaSettoriale.SelectedItem.ToString();
							}
							// A comma appears only when at least one optional language was added.
							// With the first language alone, the duplicate check is skipped and
							// the else branch posts directly.
							if (lingueInterpretate.Contains(","))
							{
								// For "EN,FR,EN" the split yields three items with EN twice, so
								// the duplicate message is shown and nothing is posted. This
								// relies on the item texts themselves containing no commas.
								if (Utils.arrayContainsDuplicates(lingueInterpretate.Split(',')))
								{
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
									frameInvia.BackgroundColor = Color.White;
									frameInvia.BorderColor = Color.FromHex("5f5f5f");
									lblInvia.TextColor = Color.FromHex("5f5f5f");
								}
								else
								{
									// The indicator is started just before the asynchronous
									// upload. Nothing in this method stops it, including on later
									// failures.
									activityIndicator.IsRunning = true;
									// The endpoint is built from the Utils.url base plus the
									// script name, so Utils.url must end with the path separator.
									var uri = new Uri(Utils.url + "modifica_interprete.php");
									// Sent as form fields in a POST body. The keys here must stay
									// identical to those in the single-language branch below,
									// which builds the same set in a different order.
									NameValueCollection parameters = new NameValueCollection();
									parameters["idInterprete"] = idInterprete;
									parameters["nome"] = nome;
									parameters["cognome"] = cognome;
									parameters["nazione"] = nazione;
									parameters["dataNascita"] = dataNascita;
									parameters["sesso"] = sesso;
									parameters["telefono"] = telefono;
									parameters["indirizzo"] = indirizzo;
									parameters["residenza"] = residenza;
									parameters["iban"] = iban;
									parameters["disponibilitaGG1"] = disponibilitaGG1;
									parameters["disponibilitaGG2"] = disponibilitaGG2;
									parameters["disponibilitaHH1"] = disponibilitaHH1;
									parameters["disponibilitaHH2"] = disponibilitaHH2;
									parameters["linguaMadre"] = linguaMadre;
									parameters["specializzazione"] = specializzazione.ToString();
									parameters["linguaInterpretata"] = linguaInterpretata1;
									parameters["linguaInterpretata2"] = linguaInterpretata2;
									parameters["linguaInterpretata3"] = linguaInterpretata3;
									parameters["linguaInterpretata4"] = linguaInterpretata4;
									parameters["linguaInterpretata5"] = linguaInterpretata5;
									parameters["linguaSettoriale"] = linguaSettoriale;
									parameters["latitudine"] = latitudine;
									parameters["longitudine"] = longitudine;
									parameters["linguaDevice"] = linguaDevice;
									parameters["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;
									// Along with the device language code, the culture display
									// name and the local time zone display name are sent, so the
									// server receives display text, not identifiers.
									parameters["timeZone"] = TimeZoneInfo.Local.DisplayName;
									// A fresh WebClient is created for each send, and nothing in
									// this method disposes of it.
									var webClient = new WebClient();
									// UploadValuesAsync returns immediately, and the handler
									// returns right after. The outcome arrives later through the
									// UploadValuesCompleted event.
									webClient.UploadValuesAsync(uri, "POST", parameters);
									// ModificaInterpreteCompleted receives the completion event
									// for this client.
									webClient.UploadValuesCompleted += ModificaInterpreteCompleted;
								}
							}
							else
							{
								// Path with only one interpreted language. It posts the same keys
								// as the duplicate-checked branch, so any new parameter has to be
								// added to both blocks.
								activityIndicator.IsRunning = true;
								var uri = new Uri(Utils.url + "modifica_interprete.php");
								NameValueCollection parameters = new NameValueCollection();
								parameters["idInterprete"] = idInterprete;
								parameters["nome"] = nome;
								parameters["cognome"] = cognome;
								parameters["nazione"] = nazione;
								parameters["dataNascita"] = dataNascita;
								parameters["sesso"] = sesso;
								parameters["disponibilitaGG1"] = disponibilitaGG1;
								parameters["disponibilitaGG2"] = disponibilitaGG2;
								parameters["disponibilitaHH1"] = disponibilitaHH1;
								parameters["disponibilitaHH2"] = disponibilitaHH2;
								parameters["telefono"] = telefono;
								parameters["indirizzo"] = indirizzo;
								parameters["residenza"] = residenza;
								parameters["iban"] = iban;
								parameters["linguaMadre"] = linguaMadre;
								parameters["specializzazione"] = specializzazione.ToString();
								parameters["linguaInterpretata"] = linguaInterpretata1;
								parameters["linguaInterpretata2"] = linguaInterpretata2;
								parameters["linguaInterpretata3"] = linguaInterpretata3;
								parameters["linguaInterpretata4"] = linguaInterpretata4;
								parameters["linguaInterpretata5"] = linguaInterpretata5;
								parameters["linguaSettoriale"] = linguaSettoriale;
								parameters["latitudine"] = latitudine;
								parameters["longitudine"] = longitudine;
								parameters["linguaDevice"] = linguaDevice;
								parameters["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;
								parameters["timeZone"] = TimeZoneInfo.Local.DisplayName;
								// A new client is created here as well. Its completion is routed
								// to the same ModificaInterpreteCompleted handler as the
								// multi-language path.
								var webClient = new WebClient();
								// Started without awaiting, like the other branch. The method ends
								// right after the event subscription on the next line.
								webClient.UploadValuesAsync(uri, "POST", parameters);
								webClient.UploadValuesCompleted += ModificaInterpreteCompleted;
							}
						}
						else
						{
							// Reached when the test.php probe returned anything other than "OK".
							// Nothing is posted, and the coordinates saved earlier in this branch
							// do not get there either, because that save happens only in the "OK"
							// path.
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
							frameInvia.BackgroundColor = Color.White;
							frameInvia.BorderColor = Color.FromHex("5f5f5f");
							lblInvia.TextColor = Color.FromHex("5f5f5f");
							// Only the email is read from settings here. The ID in the report
							// below comes from the same idInterprete member that the parameter
							// blocks use.
							string emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
							string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
							// The report carries the probe result httpStatusCode as the error text, so the
							// server-side diagnosis depends on what GetHttpStatusCode returns.
							Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + emailInterprete + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> ModificaInterpretePage/ModificaInterprete<br><b>Errore:</b> " + httpStatusCode);
						}
					}

				}
				catch (Exception ex)
				{
					// Catches every exception thrown inside the try block, including from the
					// probe and the upload setup, and always shows the GPS error text. The actual
					// cause is kept only in ex.Message, which the report below carries.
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
					frameInvia.BackgroundColor = Color.White;
					frameInvia.BorderColor = Color.FromHex("5f5f5f");
					lblInvia.TextColor = Color.FromHex("5f5f5f");
					// Read again here because locals from the try block are out of scope in the
					// catch. The defaults are empty strings, as in the other report paths.
					string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
					string emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
					string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
					// The report's error field is ex.Message, so timeouts, plugin errors and any
					// other failure in the try block can only be told apart on the receiving side
					// through this text.
					Utils.InviaErrore("Un interprete ha riscontrato un errore del GPS<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + emailInterprete + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> ModificaInterpretePage/ModificaInterprete<br><b>Errore:</b> " + ex.Message);
				}
			}
		}

	}
}
