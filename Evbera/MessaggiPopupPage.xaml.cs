/*
 * Shows a popup that either displays a saved message or lets the person recover credentials by
 * email, with every visible text chosen from the device language. Persisted settings steer it:
 * isMessage picks message mode or the form, loginType picks the "utente" layout and request or the
 * other one, and the handlers write isMessage, aggiornaCredito, isPaypal and accettaPrivacy back
 * for later readers. RecuperaCredenziali validates the inputs in a fixed order, probes "test.php"
 * through Utils.GetHttpStatusCode and, only when that returns "OK", posts the form to
 * recupera_credenziali.php with a WebClient. RecuperaCredenzialiCompleted turns the reply into a
 * localized message and passes failures to Utils.InviaErrore. Public getters expose the named
 * controls to other code.
 */
using Obnoro.CCheck;
using Plugin.Connectivity;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessaggiPopupPage : PopupPage
	{
        /// <summary>
        /// Read-only accessors for controls declared in the markup. The two web views and the close
        /// image are never touched inside this class, so any content or handling for them has to
        /// come from other code through these getters.
        /// </summary>
        public Image GetImgClosePopup { get { return imgClosePopup; } }
        public Label GetLblMessaggio { get { return lblMessaggio; } }
        public Entry GetEnEmail { get { return enEmail; } }
        public Button GetBtnInvia { get { return btnInvia; } }
        public Button GetBtnAccetto { get { return btnAccetto; } }
        public WebView GetWvPrivacyCondizioniServizio { get { return wvPrivacyCondizioniServizio; } }
        public StackLayout GetSlRecuperaCarta { get { return slRecuperaCarta; } }
        public StackLayout GetSlRecuperaPassword { get { return slRecuperaPassword; } }
        public WebView GetWvPaypal { get { return wvPaypal; } }
        public Label GetLblClosePopup { get { return lblClosePopup; } }

        /// <summary>
        /// Language code from TwoLetterISOLanguageName, e.g. "it" for an it-IT culture. It is read
        /// once in the constructor and compared in every handler, so the popup keeps the language
        /// it was built with even if the culture changes while it is open.
        /// </summary>
        private string linguaDevice;
        /// <summary>
        /// Saved login kind. The exact value "utente" selects the card-and-password layout and the
        /// "utente" request; any other value, including the empty default, selects the
        /// password-only layout and action "interprete". It is assigned only here in the
        /// constructor, so the send and completion handlers always agree on the branch.
        /// </summary>
        private string loginType;

        public MessaggiPopupPage()
		{
			InitializeComponent ();

			// Only the language part of the culture is kept, so for example every "zh" culture
			// gets the same strings, whatever its region or script.
			linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

			// An unsaved value gives an empty string, which takes the non-"utente" branches below
			// and in both handlers.
			loginType = CrossSettings.Current.GetValueOrDefault("loginType", "", null);

            // Overwrites the markup texts per language. There is no branch for "it", so Italian
            // keeps the texts from the markup; ru, de and ar are the only languages that also
            // replace the email placeholder, the rest keep the markup placeholder.
            if (linguaDevice.Equals("es"))
            {
                lblText1.Text = "Recuperar Tarjeta";
                lblText2.Text = "¿Olvidaste tu contraseña?";
                btnInvia.Text = "Envia";
                btnAccetto.Text = "Acepto";
                enNuovaPassword.Placeholder = "Nueva contraseña";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblText1.Text = "Récupérer la Carte";
                lblText2.Text = "Avez-vous oublié votre mot de passe?";
                btnInvia.Text = "Envoi";
                btnAccetto.Text = "J'accepte";
                enNuovaPassword.Placeholder = "Nouveau mot de passe";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblText1.Text = "Recuperar Cartão";
                lblText2.Text = "Você esqueceu sua senha?";
                btnInvia.Text = "Envio";
                btnAccetto.Text = "Eu aceito";
                enNuovaPassword.Placeholder = "Nova senha";
            }
            else if (linguaDevice.Equals("ru"))
            {
                enEmail.Placeholder = "электронная почта";           
                lblText1.Text = "Восстановить карту";
                lblText2.Text = "Вы забыли свой пароль?";
                btnInvia.Text = "выслать";
                btnAccetto.Text = "Я принимаю";
                enNuovaPassword.Placeholder = "Новый пароль";
            }
            else if (linguaDevice.Equals("de"))
            {
                enEmail.Placeholder = "E-Mail";
                lblText1.Text = "Karte wiederherstellen";
                lblText2.Text = "Haben sie ihr passwort vergessen?";
                btnInvia.Text = "Senden";
                btnAccetto.Text = "Ich akzeptiere";
                enNuovaPassword.Placeholder = "Neues passwort";
            }
            else if (linguaDevice.Equals("ar"))
            {
                enEmail.Placeholder = "البريد الإلكتروني";
                lblText1.Text = "استرداد البطاقة";
                lblText2.Text = "هل نسيت كلمة المرور الخاصة بك؟";
                btnInvia.Text = "عرض";
                btnAccetto.Text = "أنا أقبل";
                enNuovaPassword.Placeholder = "كلمة سر جديدة";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblText1.Text = "恢復卡";
                lblText2.Text = "你忘記密碼了嗎？";
                btnInvia.Text = "发送";
                btnAccetto.Text = "我接受";
                enNuovaPassword.Placeholder = "新密碼";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblText1.Text = "Gendan Kort";
                lblText2.Text = "Har du glemt din adgangskode?";
                btnInvia.Text = "Indsend";
                btnAccetto.Text = "Jeg accepterer";
                enNuovaPassword.Placeholder = "Nyt kodeord";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblText1.Text = "Recupera Card";
                lblText2.Text = "Ti-ai uitat parolă?";
                btnInvia.Text = "Trimite";
                btnAccetto.Text = "Accept";
                enNuovaPassword.Placeholder = "Parolă nouă";
            }
            else if(!linguaDevice.Equals("it"))
            {
                lblText1.Text = "Recover Card";
                lblText2.Text = "Did you forget your password?";
                btnInvia.Text = "Send";
                btnAccetto.Text = "I accept";
                enNuovaPassword.Placeholder = "New password";
            }

            // isMessage is persisted, so it survives after the popup closes. Both handlers below
            // can set it to true and this class never sets it back to false, so once set the next
            // construction opens in message mode.
            if (CrossSettings.Current.GetValueOrDefault("isMessage", false, null))
			{
				// Message mode hides the whole form and shows the text saved under "messaggio";
				// with nothing saved the label is shown empty.
				enEmail.IsVisible = false;
				btnInvia.IsVisible = false;
                slRecuperaCarta.IsVisible = false;
                slRecuperaPassword.IsVisible = false;
				lblMessaggio.Text = CrossSettings.Current.GetValueOrDefault("messaggio", "", null);
				lblMessaggio.IsVisible = true;
			}
			else
			{
				// Form mode. The fixed width request for the close label is applied only in this
				// layout, message mode keeps the markup size.
				lblClosePopup.WidthRequest = 340;
				enEmail.IsVisible = true;
				btnInvia.IsVisible = true;
				// The "utente" layout shows both recovery sections; the card checkbox and the
				// new-password entry inside them are read by RecuperaCredenziali, and the entry is
				// revealed by MostraEntryPassword.
				if (loginType.Equals("utente"))
				{
					slRecuperaCarta.IsVisible = true;
                    slRecuperaPassword.IsVisible = true;
				}
                else
				{
					// Any other login type hides the card section and the lblText2 prompt and
					// shows the new-password entry at once, since this path always requires a
					// password.
					slRecuperaCarta.IsVisible = false;
					slRecuperaPassword.IsVisible = true;
					lblText2.IsVisible = false;
					enNuovaPassword.IsVisible = true;					
				}
				lblMessaggio.IsVisible = false;
			}
		}

		/// <summary>
		/// Handler for sending the recovery request. It stops at the first failed check and sets
		/// one localized message for it; only when all checks pass and the probe returns "OK" does
		/// it start the indicator and the asynchronous POST, whose outcome is handled in
		/// RecuperaCredenzialiCompleted.
		/// </summary>
		private void RecuperaCredenziali(object sender, EventArgs e)
		{
			// Read as typed: the checks below see the untrimmed text, and lowercasing and trimming
			// happen only just before the request is built.
			string email = enEmail.Text;
            string nuovaPassword = enNuovaPassword.Text;
			// The two branches differ in checks and order. "utente" tests empty email, email
			// format, then that card recovery or a new password was asked for; the other branch
			// tests empty email, then empty password, then email format.
			if (loginType.Equals("utente"))
			{
				// Null and empty text both count as missing; whitespace-only text passes this test
				// and goes on to Utils.isValidEmail.
				if (string.IsNullOrEmpty(email))
				{
					// Each message chain uses the same language order and ends in English for any
					// unmatched code, including "en". Unlike the constructor, Italian has its own
					// branch here because these texts do not come from the markup.
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "Devi inserire l'indirizzo email";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "Debes ingresar la dirección de email";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "Vous devez entrer l'adresse email";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "Você deve digitar o endereço de email";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Вы должны ввести адрес электронной почты";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Sie müssen die E-Mail-Adresse eingeben";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "يجب عليك إدخال عنوان البريد الإلكتروني";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您必須輸入電子郵件地址";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Du skal indtaste e-mail-adressen";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Trebuie să introduceți adresa de e-mail";
                    }
                    else
					{
						lblMessaggio.Text = "You must enter the email address";
					}
				}
				else if (!Utils.isValidEmail(email))
				{
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "L'indirizzo email non è valido";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "La dirección de email no es válida";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "L'adresse email n'est pas valide";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "O endereço de email não é válido";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Недействительный адрес электронной почты";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Die E-Mail-Adresse ist nicht gültig";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "عنوان البريد الإلكتروني غير صالح";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "電子郵件地址無效";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "E-mail-adressen er ikke gyldig";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Adresa de e-mail nu este validă";
                    }
                    else
					{
						lblMessaggio.Text = "The email address is not valid";
					}
				}
				else if (!checkRecuperaCarta.Checked && string.IsNullOrEmpty(nuovaPassword))
				{
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Cosa devi recuperare?";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "¿Qué necesitas para recuperarte?";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "De quoi avez-vous besoin pour récupérer?";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "O que você precisa recuperar?";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Что вам нужно для восстановления?";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Was brauchen sie um sich zu erholen?";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "ماذا تحتاج للتعافي؟";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您需要恢復什麼？";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Hvad har du brug for for at komme dig?";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Ce aveți nevoie pentru a recupera?";
                    }
                    else
					{
						lblMessaggio.Text = "What do you need to recover?";
					}
				}
				else if (!CrossConnectivity.Current.IsConnected)
				{
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "Non sei connesso a internet";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "No estás conectado a internet";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "Vous n'êtes pas connecté à internet";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "Você não está conectado à internet";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Вы не подключены к Интернету";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Sie sind nicht mit dem internet verbunden";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "أنت غير متصل بالإنترنت";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您沒有連接到互聯網";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Du er ikke tilsluttet internettet";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Nu sunteți conectat la internet";
                    }
                    else
					{
						lblMessaggio.Text = "You are not connected to the internet";
					}
				}
				else
				{					
					// Leading and trailing spaces are removed and letters lowercased, so " AbC "
					// becomes "abc"; the lowered form is what is posted and what goes into the
					// error report.
					email = email.ToLower().Trim();

					// Utils.GetHttpStatusCode returns before the request is built. Only the exact
					// string "OK" counts as success; any other returned text is treated as a
					// connection failure and copied into the report.
					string statusCode = Utils.GetHttpStatusCode("test.php");

					if (statusCode.Equals("OK"))
					{
						// Started here and stopped only at the end of
						// RecuperaCredenzialiCompleted, so it keeps spinning until a reply or a
						// transport failure comes back.
						activityIndicator.IsRunning = true;
						string action = "utente";
						string recuperaCarta = "";
						// The checkbox state is sent as the strings "yes" or "no".
						if (checkRecuperaCarta.Checked)
						{
							recuperaCarta = "yes";
						}
						else
						{
							recuperaCarta = "no";
						}

						Uri uri = new Uri(Utils.url + "recupera_credenziali.php");

						// Posted fields: action names the account kind, then the normalized email,
						// the card flag, the new password, and the device language both as code
						// and as the culture display name.
						NameValueCollection PostData = new NameValueCollection();
						PostData["action"] = action;
						PostData["email"] = email;
						PostData["recuperaCarta"] = recuperaCarta;
						PostData["nuovaPassword"] = nuovaPassword;
						PostData["linguaDevice"] = linguaDevice;
						PostData["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;
						// A new WebClient per send. UploadValuesAsync returns at once, and the
						// outcome is delivered through the UploadValuesCompleted event to
						// RecuperaCredenzialiCompleted.
						WebClient client = new WebClient();
						client.UploadValuesAsync(uri, "POST", PostData);
						client.UploadValuesCompleted += RecuperaCredenzialiCompleted;
					}
					else
					{
						// Persists message mode, so the next time this popup is constructed it
						// opens showing a message instead of the form.
						CrossSettings.Current.AddOrUpdateValue("isMessage", true);
						if (linguaDevice.Equals("it"))
						{
							lblMessaggio.Text = "Errore di connessione. Riprova più tardi";
						}
						else if (linguaDevice.Equals("es"))
						{
							lblMessaggio.Text = "Error de conexión. Inténtalo de nuevo más tarde";
						}
						else if (linguaDevice.Equals("fr"))
						{
							lblMessaggio.Text = "Erreur de connexion. Réessayez plus tard";
						}
						else if (linguaDevice.Equals("pt"))
						{
							lblMessaggio.Text = "Erro de conexão. Tente novamente mais tarde";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            lblMessaggio.Text = "Ошибка подключения. Повторите попытку позже";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            lblMessaggio.Text = "Verbindungsfehler versuchen sie es später noch einmal";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            lblMessaggio.Text = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            lblMessaggio.Text = "連接錯誤。 請稍後再試";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            lblMessaggio.Text = "Forbindelsesfejl. Prøv senere";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            lblMessaggio.Text = "Eroare de conexiune. Încercați mai târziu";
                        }
                        else
						{
							lblMessaggio.Text = "Connection error. Try later";
						}

						// Report data: the saved user ID and card number, each an empty string if
						// never saved, alongside the normalized email.
						string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "", null);
						string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "", null);
						// Combined language tag, e.g. "EN - English (United States)" for an en-US
						// culture.
						string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
						// HTML-formatted report with line breaks and bold labels; the last field
						// is the text the probe returned instead of "OK".
						Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br><b>ID:</b> " + idUtente + "<br><b>Numero Carta:</b> " + numeroCarta + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> MessaggiPopupPage/RecuperaCredenziali" + "<br><b>Errore:</b> " + statusCode);
					}
				}
			}
			else
			{
				// Path for any loginType other than "utente", including the empty default.
				if (string.IsNullOrEmpty(email))
				{
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "Devi inserire l'indirizzo email";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "Debes ingresar la dirección de email";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "Vous devez entrer l'adresse email";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "Você deve digitar o endereço de email";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Вы должны ввести адрес электронной почты";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Sie müssen die E-Mail-Adresse eingeben";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "يجب عليك إدخال عنوان البريد الإلكتروني";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您必須輸入電子郵件地址";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Du skal indtaste e-mail-adressen";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Trebuie să introduceți adresa de e-mail";
                    }
                    else
					{
						lblMessaggio.Text = "You must enter the email address";
					}
				}
				else if (string.IsNullOrEmpty(nuovaPassword))
				{
					CrossSettings.Current.AddOrUpdateValue("isMessage", true);
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Devi inserire una password";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "Debes ingresar una contraseña";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Vous devez entrer un mot de passe";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Você deve digitar uma senha";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Вы должны ввести пароль";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Sie müssen ein passwort eingeben";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "يجب عليك إدخال كلمة مرور";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您必須輸入密碼";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Du skal indtaste en adgangskode";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Trebuie să introduceți o parolă";
                    }
                    else
					{
						lblMessaggio.Text = "You must enter a password";
					}
				}
				else if (!Utils.isValidEmail(email))
				{
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "L'indirizzo email non è valido";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "La dirección de email no es válida";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "L'adresse email n'est pas valide";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "O endereço de email não é válido";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Недействительный адрес электронной почты";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Die E-Mail-Adresse ist nicht gültig";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "عنوان البريد الإلكتروني غير صالح";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "電子郵件地址無效";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "E-mail-adressen er ikke gyldig";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Adresa de e-mail nu este validă";
                    }
                    else
					{
						lblMessaggio.Text = "The email address is not valid";
					}
				}
				else if (!CrossConnectivity.Current.IsConnected)
				{
					if (linguaDevice.Equals("it"))
					{
                        lblMessaggio.Text = "Non sei connesso a internet";
					}
					else if (linguaDevice.Equals("es"))
					{
                        lblMessaggio.Text = "No estás conectado a internet";
					}
					else if (linguaDevice.Equals("fr"))
					{
                        lblMessaggio.Text = "Vous n'êtes pas connecté à internet";
					}
					else if (linguaDevice.Equals("pt"))
					{
                        lblMessaggio.Text = "Você não está conectado à internet";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Вы не подключены к Интернету";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Sie sind nicht mit dem internet verbunden";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "أنت غير متصل بالإنترنت";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "您沒有連接到互聯網";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Du er ikke tilsluttet internettet";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Nu sunteți conectat la internet";
                    }
                    else
					{
						lblMessaggio.Text = "You are not connected to the internet";
					}
				}
				else
				{
					// Same normalization as the "utente" path, e.g. " AbC " becomes "abc".
					email = email.ToLower().Trim();

					// Same probe as the "utente" path; only "OK" lets the request go out.
					string statusCode = Utils.GetHttpStatusCode("test.php");

					if (statusCode.Equals("OK"))
					{
						activityIndicator.IsRunning = true;
						// This request has no recuperaCarta field; only action, email, new
						// password and language are posted.
						string action = "interprete";

						Uri uri = new Uri(Utils.url + "recupera_credenziali.php");

						NameValueCollection PostData = new NameValueCollection();
						PostData["action"] = action;
						PostData["email"] = email;
						PostData["nuovaPassword"] = nuovaPassword;
						PostData["linguaDevice"] = linguaDevice;
						PostData["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;
						WebClient client = new WebClient();
						client.UploadValuesAsync(uri, "POST", PostData);
						client.UploadValuesCompleted += RecuperaCredenzialiCompleted;
					}
					else
					{
						// Persists message mode, as in the "utente" failure path.
						CrossSettings.Current.AddOrUpdateValue("isMessage", true);
						if (linguaDevice.Equals("it"))
						{
							lblMessaggio.Text = "Errore di connessione. Riprova più tardi";
						}
						else if (linguaDevice.Equals("es"))
						{
							lblMessaggio.Text = "Error de conexión. Inténtalo de nuevo más tarde";
						}
						else if (linguaDevice.Equals("fr"))
						{
							lblMessaggio.Text = "Erreur de connexion. Réessayez plus tard";
						}
						else if (linguaDevice.Equals("pt"))
						{
							lblMessaggio.Text = "Erro de conexão. Tente novamente mais tarde";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            lblMessaggio.Text = "Ошибка подключения. Повторите попытку позже";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            lblMessaggio.Text = "Verbindungsfehler versuchen sie es später noch einmal";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            lblMessaggio.Text = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            lblMessaggio.Text = "連接錯誤。 請稍後再試";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            lblMessaggio.Text = "Forbindelsesfejl. Prøv senere";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            lblMessaggio.Text = "Eroare de conexiune. Încercați mai târziu";
                        }
                        else
						{
							lblMessaggio.Text = "Connection error. Try later";
						}

						// The report uses the saved interpreter ID and carries no card number.
						string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "", null);
						string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
						Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> MessaggiPopupPage/RecuperaCredenziali" + "<br><b>Errore:</b> " + statusCode);
					}
				}
			}

			// Runs on every path. When the request was started, the label keeps its previous text
			// until the completion handler replaces it.
			lblMessaggio.IsVisible = true;
		}

		/// <summary>
		/// Completion handler for both request kinds. It branches on loginType again, which matches
		/// the sending branch because that field is set only in the constructor.
		/// </summary>
		private void RecuperaCredenzialiCompleted(object sender, UploadValuesCompletedEventArgs e)
		{
			// Result is read only when Error is null, since reading it after a failure throws. A
			// transport failure becomes "error: " plus the message, which always lands in the
			// Contains("error") branch below; otherwise the body is decoded as UTF-8.
			string responso = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
			if (loginType.Equals("utente"))
			{
				// Exact, case-sensitive match on the server's Italian not-found text, which is
				// replaced by the localized version; a reply with extra spaces or different case
				// falls through.
				if (responso.Equals("Utente non presente in archivio"))
				{
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Utente non presente in archivio";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "Usuario no presente en el archivo";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Utilisateur non présent dans l'archive";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Usuário não presente no arquivo";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Пользователь не присутствует в архиве";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Benutzer ist nicht im archiv vorhanden";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "المستخدم غير موجود في الأرشيف";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "用戶不在存檔中";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Bruger er ikke til stede i arkivet";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Utilizatorul care nu este prezent în arhivă";
                    }
                    else
					{
						lblMessaggio.Text = "User not present in the archive";
					}
				}
				else if (responso.Contains("error"))
				{
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
                    }
                    else
					{
						lblMessaggio.Text = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
					}

					// enEmail is read again here, so the report carries whatever the entry holds
					// when the reply arrives, normalized the same way as at send time.
					string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "", null);
					string email = enEmail.Text.ToLower().Trim();
					string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
					Utils.InviaErrore("Un utente ha riscontrato un errore<br><br><b>ID:</b> " + idUtente + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> MessaggiPopupPage/RecuperaCredenziali" + "<br><b>Errore:</b>" + responso);
				}
				else
				{
					// Any other reply is shown exactly as the server sent it, untranslated.
					lblMessaggio.Text = responso;
				}
			}
			else
			{
				// Exact, case-sensitive match on the server's Italian interpreter-not-found text,
				// replaced by the localized version.
				if (responso.Equals("Interprete non presente in archivio"))
				{
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Interprete non presente in archivio";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "Intérprete no presente en el archivo";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Interprète non présent dans l'archive";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Intérprete não presente no arquivo";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Переводчик не присутствует в архиве";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Interpreter nicht im archiv vorhanden";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "المترجم غير موجود في الأرشيف";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "翻譯不在檔案中";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Tolk der ikke er til stede i arkivet";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Interpret care nu este prezent în arhivă";
                    }
                    else
					{
						lblMessaggio.Text = "Interpreter not present in the archive";
					}
				}
				else if(responso.Contains("error"))
				{
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblMessaggio.Text = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblMessaggio.Text = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblMessaggio.Text = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblMessaggio.Text = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblMessaggio.Text = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblMessaggio.Text = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
                    }
                    else
					{
						lblMessaggio.Text = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
					}

					// The report differs from the "utente" one only in using the saved interpreter
					// ID; the email again comes from the entry at reply time.
					string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "", null);
					string email = enEmail.Text.ToLower().Trim();
					string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
					Utils.InviaErrore("Un utente ha riscontrato un errore<br><br><b>ID:</b> " + idInterprete + "<br><b>Email:</b> " + email + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> MessaggiPopupPage/RecuperaCredenziali" + "<br><b>Errore:</b>" + responso);
				}
				else
				{
					// Any other reply is shown exactly as the server sent it, untranslated.
					lblMessaggio.Text = responso;
				}
			}
			// Stops the indicator started in RecuperaCredenziali on every reply outcome, success
			// or failure.
			activityIndicator.IsRunning = false;
		}

		/// <summary>
		/// Only makes the new-password entry visible; nothing in this class hides it again.
		/// </summary>
		private void MostraEntryPassword(object sender, EventArgs e)
		{
			enNuovaPassword.IsVisible = true;
		}

		/// <summary>
		/// Closes the popup. When isPaypal is set it is cleared and aggiornaCredito is set to true
		/// first, so these flags are already saved when the popup is popped.
		/// </summary>
		private async void ClosePopup(object sender, EventArgs e)
		{
			if(CrossSettings.Current.GetValueOrDefault("isPaypal", false, null))
			{
				CrossSettings.Current.AddOrUpdateValue("aggiornaCredito", true);
				CrossSettings.Current.AddOrUpdateValue("isPaypal", false);
			}
			await PopupNavigation.Instance.PopAsync();
		}

		/// <summary>
		/// Records acceptance as the string "yes" under accettaPrivacy, not as a boolean, before
		/// closing; code reading it has to compare against that string.
		/// </summary>
		private async void ClosePopupAccetto(object sender, EventArgs e)
		{
			CrossSettings.Current.AddOrUpdateValue("accettaPrivacy", "yes");
			await PopupNavigation.Instance.PopAsync();
		}
    }
}
