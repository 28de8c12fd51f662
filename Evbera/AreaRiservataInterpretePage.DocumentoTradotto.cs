/*
 * Lets an interpreter pick a document from device storage and upload it to the server as a
 * translated document, then reports each outcome in lblMessaggio in the device language.
 * SelezionaDocumento checks the storage permission, stores the picked file in the shared `file`
 * field and sets `isDocument` only for .pdf, .docx or .txt names. InviaDocumentoTradotto does
 * nothing unless `isDocument` is true; it checks connectivity and probes the server, then posts
 * the file as Base64 form values. InviaDocumentoTradottoCompleted maps the server's text reply to
 * a message, stops the activity indicator and clears `isDocument`, so each upload needs a new
 * pick. Every text is chosen from the two-letter `linguaDevice` code, with English as the
 * fallback, and two further helpers push popups through Rg.Plugins.Popup.
 */
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
	public partial class AreaRiservataInterpretePage : ContentPage
	{
		/// <summary>
		/// Hides the soft keyboard through the platform service, then replaces the application's
		/// root page instead of pushing onto Navigation, so this page is not left on a navigation
		/// stack to return to.
		/// </summary>
		private void Modifica(object sender, EventArgs e)
		{
			DependencyService.Get<INativeHelper>().NascondiTastiera();
			Application.Current.MainPage = new ModificaInterpretePage();
		}

		/// <summary>
		/// Picking only happens when the storage permission is already granted; otherwise this call
		/// only explains and requests the permission, then returns, so the user has to tap again
		/// after granting.
		/// </summary>
		private async void SelezionaDocumento(object sender, EventArgs e)
		{			
			if (await CrossPermissions.Current.
				CheckPermissionStatusAsync<StoragePermission>() != PermissionStatus.Granted)
			{
				// The explanation alert is shown only when the platform reports that a rationale
				// should be shown; the request below runs either way.
				if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
				{
					// `linguaDevice` must be non-null here and in every language branch below,
					// because Equals is called on it directly.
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
				// The request result is not inspected, so nothing is picked in this call even if
				// the user grants access at once.
				await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
			}
			else
			{
				// A null result leaves the label, `file`-dependent flags and `isDocument` as they
				// were before this tap.
				file = await CrossFilePicker.Current.PickFile();
				if (file != null)
				{
					// These three assignments are overwritten by one of the branches below, so
					// what the user finally sees is decided by the extension check.
					lblMessaggio.TextColor = Color.White;
					lblMessaggio.Text = file.FileName;
					isDocument = true;
					// GetExtension keeps the leading dot and the comparisons are case-sensitive:
					// "report.pdf" gives ".pdf" and is accepted, while "report.PDF" gives ".PDF"
					// and is rejected, as is a name with no extension.
					var estensione = System.IO.Path.GetExtension(file.FileName);
					if (estensione.Equals(".pdf") || estensione.Equals(".docx") || estensione.Equals(".txt"))
					{
						// Accepted files are shown in the accent colour used for normal messages;
						// rejected ones below are shown in red.
						lblMessaggio.TextColor = Color.FromHex("ff7514");
						lblMessaggio.Text = file.FileName;
						isDocument = true;
						lblMessaggio.IsVisible = true;
					}
					else
					{
						lblMessaggio.TextColor = Color.Red;
						if (linguaDevice.Equals("it"))
						{
							lblMessaggio.Text = "Tipo di documento non permesso";
						}
						else if (linguaDevice.Equals("es"))
						{
							lblMessaggio.Text = "Tipo de documento no permitido";
						}
						else if (linguaDevice.Equals("fr"))
						{
							lblMessaggio.Text = "Type de document non autorisé";
						}
						else if (linguaDevice.Equals("pt"))
						{
							lblMessaggio.Text = "Tipo de documento não permitido";
						}
						else if (linguaDevice.Equals("ru"))
						{
							lblMessaggio.Text = "Тип документа не разрешен";
						}
						else if (linguaDevice.Equals("de"))
						{
							lblMessaggio.Text = "Art des dokuments nicht erlaubt";
						}
						else if (linguaDevice.Equals("ar"))
						{
							lblMessaggio.Text = "نوع الوثيقة غير مسموح بها";
						}
						else if (linguaDevice.Equals("zh"))
						{
							lblMessaggio.Text = "不允許的文件類型";
						}
						else if (linguaDevice.Equals("da"))
						{
							lblMessaggio.Text = "Dokumenttype er ikke tilladt";
						}
						else if (linguaDevice.Equals("ro"))
						{
							lblMessaggio.Text = "Tipul de document nu este permis";
						}
						else
						{
							lblMessaggio.Text = "Type of document not allowed";
						}
						lblMessaggio.IsVisible = true;
						// Clearing `isDocument` is what blocks InviaDocumentoTradotto; the
						// rejected file stays in `file` but is never sent while the flag is false.
						isDocument = false;
					}
				}
			}
		}

		/// <summary>
		/// Send handler: with no accepted document picked it returns without any feedback;
		/// otherwise it checks the network, probes the server and starts an asynchronous form
		/// upload.
		/// </summary>
		private void InviaDocumentoTradotto(object sender, EventArgs e)
		{
			if (isDocument)
			{
				// Clears any earlier message, such as the file name or a previous result, before
				// the checks below write a new one.
				lblMessaggio.Text = "";
				// When offline, each language branch writes a red message and returns before the
				// activity indicator is started or any request is made.
				if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
				{
					lblMessaggio.TextColor = Color.Red;
					if (linguaDevice.Equals("it"))
					{
						lblMessaggio.Text = "Non sei connesso a internet";
						return;
					}
					else if (linguaDevice.Equals("es"))
					{
						lblMessaggio.Text = "No estás conectado a internet";
						return;
					}
					else if (linguaDevice.Equals("fr"))
					{
						lblMessaggio.Text = "Vous n'êtes pas connecté à internet";
						return;
					}
					else if (linguaDevice.Equals("pt"))
					{
						lblMessaggio.Text = "Você não está conectado à internet";
						return;
					}
					else if (linguaDevice.Equals("ru"))
					{
						lblMessaggio.Text = "Вы не подключены к Интернету";
						return;
					}
					else if (linguaDevice.Equals("de"))
					{
						lblMessaggio.Text = "Sie sind nicht mit dem internet verbunden";
						return;
					}
					else if (linguaDevice.Equals("ar"))
					{
						lblMessaggio.Text = "أنت غير متصل بالإنترنت";
						return;
					}
					else if (linguaDevice.Equals("zh"))
					{
						lblMessaggio.Text = "您沒有連接到互聯網";
						return;
					}
					else if (linguaDevice.Equals("da"))
					{
						lblMessaggio.Text = "Du er ikke tilsluttet internettet";
						return;
					}
					else if (linguaDevice.Equals("ro"))
					{
						lblMessaggio.Text = "Nu sunteți conectat la internet";
						return;
					}
					else
					{
						lblMessaggio.Text = "You are not connected to the internet";
						return;
					}
				}

				// The `action` form value is posted to richiesta_utente.php along with the
				// document, so that endpoint has to recognise this value.
				string action = "interpreteInviaDocumentoTradotto";
				// Utils.GetCurrentDateTime is always called with "it", whatever the device
				// language.
				var currentDateTime = Utils.GetCurrentDateTime("it");
				// Synchronous probe of test.php before the upload; only the exact string "OK" lets
				// the upload go ahead, and any other value is included in the error report below.
				var httpStatusCode = Utils.GetHttpStatusCode("test.php");
				if (httpStatusCode.Equals("OK"))
				{
					// Started here and stopped only in InviaDocumentoTradottoCompleted, so a
					// completion event is needed to turn it off.
					activityIndicator.IsRunning = true;
					var uri = new Uri(Utils.url + "richiesta_utente.php");
					var parameters = new NameValueCollection();
					parameters["action"] = action;
					// The whole file is sent inline as Base64, which turns every 3 bytes into 4
					// characters: a 300,000-byte PDF becomes a 400,000-character form field.
					parameters["documento"] = Convert.ToBase64String(file.DataArray);
					parameters["nomeDocumento"] = file.FileName;
					parameters["idInterprete"] = idInterprete;
					parameters["currentDateTime"] = currentDateTime;
					parameters["linguaDevice"] = linguaDevice;
					// The server receives both the short code in `linguaDevice` and the full
					// display name of the current culture.
					parameters["nomeLinguaDevice"] = System.Globalization.CultureInfo.CurrentCulture.DisplayName;
					var client = new WebClient();
					// UploadValuesAsync returns at once; the server's reply or the transport error
					// arrives later through the UploadValuesCompleted event, which is wired to
					// InviaDocumentoTradottoCompleted.
					client.UploadValuesAsync(uri, "POST", parameters);
					client.UploadValuesCompleted += InviaDocumentoTradottoCompleted;
				}
				else
				{
					// Stores `isMessage` as true in settings, the same key
					// ShowMessageDocumentazioneNonInviata sets to true and OpenLinkBanner sets to
					// false.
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
					// Falls back to an empty string when no email has been stored in settings.
					string email = CrossSettings.Current.GetValueOrDefault("email", "");
					// Combines the upper-cased code with the culture's display name, such as "IT -
					// " followed by that name, for the error report.
					var lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
					// Sends an HTML-formatted report with the interpreter ID, email, language,
					// screen name and the probe result that was not "OK".
					Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br><b>ID:</b> "
					+ idInterprete + "<br><b>Email:</b> "
					+ email + "<br><b>Lingua Device:</b> "
					+ lingua + "<br><b>Schermata:</b> "
					+ "AreaRiservataInterpretePage/InviaDocumentoTradotto<br><b>Errore:</b> "
					+ httpStatusCode);
				}
			}
		}

		/// <summary>
		/// The reply is checked in a fixed order: any text containing lowercase "error" is a server
		/// error, then two exact replies are matched, and any other reply counts as success.
		/// </summary>
		void InviaDocumentoTradottoCompleted(object sender, UploadValuesCompletedEventArgs e)
		{
			// The accent colour is applied for every outcome, server errors included.
			lblMessaggio.TextColor = Color.FromHex("ff7514");
			// `e.Result` is only read when `e.Error` is null, because reading it after a failed
			// transfer raises the stored error; the error message is prefixed with "error: " so
			// the Contains check below routes it to the server-error branch.
			var response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
			// Contains is case-sensitive, so "Errore invio email" (capital E) does not match here
			// and reaches its own branch, while "error: timed out" does match.
			if (response.Contains("error"))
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
				// Unlike the connection report in InviaDocumentoTradotto, this report carries no
				// email and names the screen as InviaDocumento, and it appends the raw reply text.
				string nomeLinguaDevice = System.Globalization.CultureInfo.CurrentCulture.DisplayName;
				Utils.InviaErrore("Un interprete ha riscontrato un errore"
				+ "<br><br><b>ID:</b> " + idInterprete + "<br><b>Lingua Device:</b> "
				+ nomeLinguaDevice + "<br><b>Schermata:</b> "
				+ "AreaRiservataInterpretePage/InviaDocumento<br><b>Errore:</b>"
				+ response);
			}
			else if (response.Equals("Nessun documento tradotto da inviare"))
			{
				if (linguaDevice.Equals("it"))
				{
					lblMessaggio.Text = "Non c'è nessun documento tradotto da inviare";
				}
				else if (linguaDevice.Equals("es"))
				{
					lblMessaggio.Text = "No hay documento traducido para enviar";
				}
				else if (linguaDevice.Equals("fr"))
				{
					lblMessaggio.Text = "Il n'y a pas de document traduit à envoyer";
				}
				else if (linguaDevice.Equals("pt"))
				{
					lblMessaggio.Text = "Não é um documento tradotto da inviare";
				}
				else if (linguaDevice.Equals("ru"))
				{
					lblMessaggio.Text = "Отсутствует переведенный документ для отправки";
				}
				else if (linguaDevice.Equals("de"))
				{
					lblMessaggio.Text = "Es gibt kein übersetztes dokument zum senden";
				}
				else if (linguaDevice.Equals("ar"))
				{
					lblMessaggio.Text = "لا يوجد مستند مترجم لإرساله";
				}
				else if (linguaDevice.Equals("zh"))
				{
					lblMessaggio.Text = "沒有要翻譯的文件";
				}
				else if (linguaDevice.Equals("da"))
				{
					lblMessaggio.Text = "Der er intet oversat dokument at sende";
				}
				else if (linguaDevice.Equals("ro"))
				{
					lblMessaggio.Text = "Nu există niciun document tradus de trimis";
				}
				else
				{
					lblMessaggio.Text = "There is no translated document to send";
				}
			}
			else if (response.Equals("Errore invio email"))
			{
				if (linguaDevice.Equals("it"))
				{
					lblMessaggio.Text = "C'è stato un errore nell'invio del documento. Riprova";
				}
				else if (linguaDevice.Equals("es"))
				{
					lblMessaggio.Text = "Hubo un error al enviar el documento. Por favor, inténtelo de nuevo";
				}
				else if (linguaDevice.Equals("fr"))
				{
					lblMessaggio.Text = "Une erreur s'est produite lors de l'envoi du document. S'il vous plaît essayer de nouveau";
				}
				else if (linguaDevice.Equals("pt"))
				{
					lblMessaggio.Text = "Houve um erro no envio do documento. Por favor tente novamente";
				}
				else if (linguaDevice.Equals("ru"))
				{
					lblMessaggio.Text = "При отправке документа произошла ошибка. Пожалуйста, попробуйте еще раз";
				}
				else if (linguaDevice.Equals("de"))
				{
					lblMessaggio.Text = "Beim senden des dokuments ist ein fehler aufgetreten. Bitte versuchen sie es erneut";
				}
				else if (linguaDevice.Equals("ar"))
				{
					lblMessaggio.Text = "كان هناك خطأ في إرسال المستند. يرجى المحاولة مرة أخرى";
				}
				else if (linguaDevice.Equals("zh"))
				{
					lblMessaggio.Text = "發送文檔時出錯。請再試一次";
				}
				else if (linguaDevice.Equals("da"))
				{
					lblMessaggio.Text = "Der opstod en fejl ved afsendelse af dokumentet. Prøv igen";
				}
				else if (linguaDevice.Equals("ro"))
				{
					lblMessaggio.Text = "A apărut o eroare la trimiterea documentului. Vă rugăm să încercați din nou";
				}
				else
				{
					lblMessaggio.Text = "There was an error in sending the document. Try again";
				}
			}
			else
			{
				if (linguaDevice.Equals("it"))
				{
					lblMessaggio.Text = "Il documento tradotto è stato inviato correttamente";
				}
				else if (linguaDevice.Equals("es"))
				{
					lblMessaggio.Text = "El documento traducido ha sido enviado correctamente";
				}
				else if (linguaDevice.Equals("fr"))
				{
					lblMessaggio.Text = "Le document traduit a été envoyé correctement";
				}
				else if (linguaDevice.Equals("pt"))
				{
					lblMessaggio.Text = "O documento traduzido foi enviado corretamente";
				}
				else if (linguaDevice.Equals("ru"))
				{
					lblMessaggio.Text = "Переведенный документ отправлен правильно";
				}
				else if (linguaDevice.Equals("de"))
				{
					lblMessaggio.Text = "Das übersetzte dokument wurde korrekt gesendet";
				}
				else if (linguaDevice.Equals("ar"))
				{
					lblMessaggio.Text = "تم إرسال المستند المترجم بشكل صحيح";
				}
				else if (linguaDevice.Equals("zh"))
				{
					lblMessaggio.Text = "已翻譯的文件已成功發送";
				}
				else if (linguaDevice.Equals("da"))
				{
					lblMessaggio.Text = "Det oversatte dokument er sendt korrekt";
				}
				else if (linguaDevice.Equals("ro"))
				{
					lblMessaggio.Text = "Documentul tradus a fost trimis corect";
				}
				else
				{
					lblMessaggio.Text = "The translated document has been sent correctly";
				}
			}
			// Runs for every outcome, so after a failed send the user must pick the document again
			// before retrying.
			activityIndicator.IsRunning = false;
			isDocument = false;
		}

		/// <summary>
		/// Picks the localized reminder text into the `messaggio` field, stores it and the
		/// `isMessage` flag in settings, then pushes a new MessaggiPopupPage with animation; both
		/// settings are written before the popup is pushed.
		/// </summary>
		async void ShowMessageDocumentazioneNonInviata()
		{
			CrossSettings.Current.AddOrUpdateValue("isMessage", true);
			if (linguaDevice.Equals("it"))
			{
				messaggio = "Ricordati di inviare la documentazione richiesta";
			}
			else if (linguaDevice.Equals("es"))
			{
				messaggio = "Recuerda enviar la documentación requerida";
			}
			else if (linguaDevice.Equals("fr"))
			{
				messaggio = "N'oubliez pas d'envoyer la documentation requise";
			}
			else if (linguaDevice.Equals("pt"))
			{
				messaggio = "Lembre-se de enviar a documentação necessária";
			}
			else if (linguaDevice.Equals("ru"))
			{
				messaggio = "Не забудьте отправить необходимую документацию";
			}
			else if (linguaDevice.Equals("de"))
			{
				messaggio = "Denken sie daran die erforderlichen unterlagen zu senden";
			}
			else if (linguaDevice.Equals("ar"))
			{
				messaggio = "تذكر أن ترسل الوثائق المطلوبة";
			}
			else if (linguaDevice.Equals("zh"))
			{
				messaggio = "請記住發送所需的文檔";
			}
			else if (linguaDevice.Equals("da"))
			{
				messaggio = "Husk at sende den krævede dokumentation";
			}
			else if (linguaDevice.Equals("ro"))
			{
				messaggio = "Nu uitați să trimiteți documentația necesară";
			}
			else
			{
				messaggio = "Remember to send the required documentation";
			}
			CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
			await Navigation.PushPopupAsync(new MessaggiPopupPage(), true);
		}

		/// <summary>
		/// Reuses the shared `messaggiPopupPage` instance as a web view for `urlBanner`: every
		/// other view on it (message label, email entry, recovery sections, send and accept
		/// buttons, privacy view) is hidden explicitly, because settings made by another caller on
		/// the same instance would otherwise remain.
		/// </summary>
		private async void OpenLinkBanner(object sender, EventArgs e)
		{
			// Sets `isMessage` to false, the opposite of the message-showing paths in this class.
			CrossSettings.Current.AddOrUpdateValue("isMessage", false);
			messaggiPopupPage.GetLblMessaggio.IsVisible = false;
			messaggiPopupPage.GetWvPaypal.Source = urlBanner;
			messaggiPopupPage.GetWvPaypal.IsVisible = true;
			// Widens the close label to 340 to match the banner layout, a width that the other
			// paths in this class do not set.
			messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
			messaggiPopupPage.GetEnEmail.IsVisible = false;
			messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
			messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
			messaggiPopupPage.GetBtnInvia.IsVisible = false;
			messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
			messaggiPopupPage.GetBtnAccetto.IsVisible = false;
			await Navigation.PushPopupAsync(messaggiPopupPage);
		}
	}
}
