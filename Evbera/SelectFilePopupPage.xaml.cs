/*
 * Lets the user pick a document in a popup and upload it to a server for translation, with every
 * status shown in one label, localized by the device's two-letter language code. The constructor
 * reads the language once. The pick handler asks for storage permission first. Once access is
 * granted, it picks a file and sets a flag only for .pdf, .docx or .txt names. The send handler
 * acts only while that flag is set: it checks connectivity and a test page, then posts the file as
 * Base64 along with saved settings values. The completion handler maps the server's reply text to
 * a message, reports failures through Utils.InviaErrore and clears the flag, so each send needs a
 * valid pick first.
 */
using Obnoro.CCheck;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectFilePopupPage : PopupPage
	{
		/// <summary>
		/// Last file returned by the picker. A cancelled pick leaves it unchanged, and nothing
		/// clears it after a send.
		/// </summary>
		private FileData file;
		/// <summary>
		/// Gate for sending. It becomes true only when the current file has an allowed extension,
		/// and false after a rejected pick or after any server reply. Offline or test-page failures
		/// leave it true, so the same file can be sent again without picking.
		/// </summary>
		private bool isDocument;
		/// <summary>
		/// Two-letter ISO code read once in the constructor, e.g. "es" for any Spanish culture.
		/// Every message chain compares against it, and codes not listed fall to the English texts.
		/// </summary>
		private string linguaDevice;

		public SelectFilePopupPage()
		{
			InitializeComponent();

			// Read only here, so a culture change while the popup is open does not re-localize it.
			linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

			// Only the prompt label and the two buttons are set here. For "it" nothing is
			// assigned, so the texts from InitializeComponent remain. Any code not listed, e.g.
			// "ja", gets the English texts.
			if (linguaDevice.Equals("es"))
			{
				this.lblText.Text = "Seleccione el documento que se enviará para la traducción";
				this.btnSeleziona.Text = "Seleccionar";
				this.btnInvia.Text = "Envia";
			}
			else if (linguaDevice.Equals("fr"))
			{
				this.lblText.Text = "Sélectionnez le document à envoyer pour traduction (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Sélectionner";
				this.btnInvia.Text = "Envoi";
			}
			else if (linguaDevice.Equals("pt"))
			{
				this.lblText.Text = "Selecione o documento para enviar para tradução (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Selecionar";
				this.btnInvia.Text = "Envia";
			}
			else if (linguaDevice.Equals("ru"))
			{
				this.lblText.Text = "Выберите документ который будет отправлен для перевода (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "выбрать";
				this.btnInvia.Text = "выслать";
			}
			else if (linguaDevice.Equals("de"))
			{
				this.lblText.Text = "Wählen sie das dokument aus das zur Übersetzung gesendet werden soll (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Wählen";
				this.btnInvia.Text = "Senden";
			}
			else if (linguaDevice.Equals("ar"))
			{
				this.lblText.Text = "حدد الوثيقة التي سيتم إرسالها للترجمة (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "اختر";
				this.btnInvia.Text = "عرض";
			}
			else if (linguaDevice.Equals("zh"))
			{
				this.lblText.Text = "選擇要發送的文檔進行翻譯 (PDF，DOCX，TXT)";
				this.btnSeleziona.Text = "選擇";
				this.btnInvia.Text = "发送";
			}
			else if (linguaDevice.Equals("da"))
			{
				this.lblText.Text = "Vælg det dokument, der skal sendes til oversættelse (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Vælg";
				this.btnInvia.Text = "Indsend";
			}
			else if (linguaDevice.Equals("ro"))
			{
				this.lblText.Text = "Selectați documentul care urmează să fie trimis pentru traducere (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Selectați";
				this.btnInvia.Text = "Trimite";
			}
			else if (!linguaDevice.Equals("it"))
			{
				this.lblText.Text = "Select the document to be sent for translation (PDF, DOCX, TXT)";
				this.btnSeleziona.Text = "Select";
				this.btnInvia.Text = "Send";
			}
		}

		//	seleziona il documento da inviare
		private async void SelezionaDocumento(object sender, EventArgs e)
		{
			// When storage access is not granted, this branch only asks for it and returns without
			// opening the picker. After granting, the user has to tap the select button again.
			if (await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>() != PermissionStatus.Granted)
			{
				// The explanatory alert appears only when the platform says a rationale should be
				// shown. The permission request below follows either way.
				if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
				{
					// Unlike the constructor, "it" has its own branch here, and the final else
					// covers unlisted codes in English.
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
				// The result of the request is not examined. The next tap repeats the status check
				// above and only then opens the picker.
				await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
			}
			else
			{
				// A cancelled pick returns null, and the ?? keeps the earlier file. The extension
				// check below then runs again on that earlier file and can set isDocument back to
				// true.
				file = await CrossFilePicker.Current.PickFile() ?? file;

				// Still null only when nothing has been picked since the popup opened and the
				// picker was cancelled.
				if (file != null)
				{
					//	controllo se il "tipo" di documento è tra quelli permessi
					var estensione = Path.GetExtension(file.FileName).ToLower();

					// The extension is compared in lower case, so "report.PDF" is allowed too; a
					// name with no extension gives an empty string, which fails every check.
					if (estensione.Equals(".pdf") || estensione.Equals(".docx") || estensione.Equals(".txt"))
					{
						// Black text with the file name confirms a valid choice and replaces any
						// earlier red message.
						this.lblMessaggio.TextColor = Color.Black;
						this.lblMessaggio.Text = file.FileName;
						isDocument = true;
					}
					else
					{
						// Red text marks a rejected type. isDocument is cleared below, so a
						// previously valid file can no longer be sent after a bad pick.
						this.lblMessaggio.TextColor = Color.Red;
						if (linguaDevice.Equals("it"))
						{
							this.lblMessaggio.Text = "Tipo di documento non permesso";
						}
						else if (linguaDevice.Equals("es"))
						{
							this.lblMessaggio.Text = "Tipo de documento no permitido";
						}
						else if (linguaDevice.Equals("fr"))
						{
							this.lblMessaggio.Text = "Type de document non autorisé";
						}
						else if (linguaDevice.Equals("pt"))
						{
							this.lblMessaggio.Text = "Tipo de documento não permitido";
						}
						else if (linguaDevice.Equals("ru"))
						{
							this.lblMessaggio.Text = "Тип документа не разрешен";
						}
						else if (linguaDevice.Equals("de"))
						{
							this.lblMessaggio.Text = "Art des dokuments nicht erlaubt";
						}
						else if (linguaDevice.Equals("ar"))
						{
							this.lblMessaggio.Text = "نوع الوثيقة غير مسموح بها";
						}
						else if (linguaDevice.Equals("zh"))
						{
							this.lblMessaggio.Text = "不允許的文件類型";
						}
						else if (linguaDevice.Equals("da"))
						{
							this.lblMessaggio.Text = "Dokumenttype er ikke tilladt";
						}
						else if (linguaDevice.Equals("ro"))
						{
							this.lblMessaggio.Text = "Tip de document nepermis";
						}
						else
						{
							this.lblMessaggio.Text = "Type of document not allowed";
						}
						isDocument = false;
					}
				}
			}
		}

		//	invia il documento da tradurre
		private void InviaDocumento(object sender, EventArgs e)
		{
			// Without a valid pick the tap does nothing and shows no message.
			if (isDocument)
			{
				// Offline: only a red message is shown, and isDocument stays true so the same file
				// can be sent once connected.
				if (!CrossConnectivity.Current.IsConnected)
				{
					this.lblMessaggio.TextColor = Color.Red;
					if (linguaDevice.Equals("it"))
					{
						this.lblMessaggio.Text = "Non sei connesso a internet";
					}
					else if (linguaDevice.Equals("es"))
					{
						this.lblMessaggio.Text = "No estás conectado a internet";
					}
					else if (linguaDevice.Equals("fr"))
					{
						this.lblMessaggio.Text = "Vous n'êtes pas connecté à internet";
					}
					else if (linguaDevice.Equals("pt"))
					{
						this.lblMessaggio.Text = "Você não está conectado à internet";
					}
					else if (linguaDevice.Equals("ru"))
					{
						this.lblMessaggio.Text = "Вы не подключены к Интернету";
					}
					else if (linguaDevice.Equals("de"))
					{
						this.lblMessaggio.Text = "Sie sind nicht mit dem internet verbunden";
					}
					else if (linguaDevice.Equals("ar"))
					{
						this.lblMessaggio.Text = "أنت غير متصل بالإنترنت";
					}
					else if (linguaDevice.Equals("zh"))
					{
						this.lblMessaggio.Text = "您沒有連接到互聯網";
					}
					else if (linguaDevice.Equals("da"))
					{
						this.lblMessaggio.Text = "Du er ikke tilsluttet internettet";
					}
					else if (linguaDevice.Equals("ro"))
					{
						this.lblMessaggio.Text = "Nu sunteți conectat la internet";
					}
					else
					{
						this.lblMessaggio.Text = "You are not connected to the internet";
					}
				}
				else
				{
					//	recupero i dati salvati
					var idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", string.Empty);
					// Read before the probe because it is needed both in the request and in the
					// error report below. An unsaved setting gives string.Empty.
					var numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", string.Empty);
					//	controllo il sito sia up
					var httpStatusCode = Utils.GetHttpStatusCode("test.php");
					if (httpStatusCode.Equals("OK"))
					{
						//	mostro l'indicatore di attività
						this.activityIndicator.IsRunning = true;
						//	recupero i dati salvati
						var idInterpreti = CrossSettings.Current.GetValueOrDefault("idInterpreti", string.Empty);
						// Read only on this path, since only the request uses these two values.
						// Missing settings are sent as empty strings.
						var codiceServizio = CrossSettings.Current.GetValueOrDefault("codiceServizio", string.Empty);
						//	invio la richiesta
						var uri = new Uri(Utils.url + "traduzione_documento.php");
						var param = new NameValueCollection();
						// The whole file travels as Base64 text in a form field, about 4/3 of its
						// raw size. For example, a 300,000-byte file becomes 400,000 characters,
						// which the form post then URL-encodes.
						param.Add("documento", Convert.ToBase64String(file.DataArray));
						param.Add("nomeDocumento", file.FileName);
						param.Add("numeroCarta", numeroCarta);
						param.Add("idInterpreti", idInterpreti);
						param.Add("codiceServizio", codiceServizio);

						//	invio i dati al server
						WebClient client = new WebClient();
						// Starts the POST without blocking the UI. The reply is handled only in
						// InviaDocumentoCompleted, which also stops the spinner started above.
						client.UploadValuesAsync(uri, "POST", param);
						//	gestisco la risposta del server
						client.UploadValuesCompleted += InviaDocumentoCompleted;
					}
					else
					{
						//	imposto il messaggio di errore
						CrossSettings.Current.AddOrUpdateValue("isMessage", true);
						//	scrivo il messaggio
						if (linguaDevice.Equals("it"))
						{
							this.lblMessaggio.Text = "Errore di connessione. Riprova più tardi";
						}
						else if (linguaDevice.Equals("es"))
						{
							this.lblMessaggio.Text = "Error de conexión. Inténtalo de nuevo más tarde";
						}
						else if (linguaDevice.Equals("fr"))
						{
							this.lblMessaggio.Text = "Erreur de connexion. Réessayez plus tard";
						}
						else if (linguaDevice.Equals("pt"))
						{
							this.lblMessaggio.Text = "Erro de conexão. Tente novamente mais tarde";
						}
						else if (linguaDevice.Equals("ru"))
						{
							this.lblMessaggio.Text = "Ошибка подключения. Повторите попытку позже";
						}
						else if (linguaDevice.Equals("de"))
						{
							this.lblMessaggio.Text = "Verbindungsfehler versuchen sie es später noch einmal";
						}
						else if (linguaDevice.Equals("ar"))
						{
							this.lblMessaggio.Text = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
						}
						else if (linguaDevice.Equals("zh"))
						{
							this.lblMessaggio.Text = "連接錯誤。 請稍後再試";
						}
						else if (linguaDevice.Equals("da"))
						{
							this.lblMessaggio.Text = "Forbindelsesfejl. Prøv senere";
						}
						else if (linguaDevice.Equals("ro"))
						{
							this.lblMessaggio.Text = "Eroare de conexiune. Încercați mai târziu";
						}
						else
						{
							this.lblMessaggio.Text = "Connection error. Try later";
						}
						//	recupero la lingua del device
						var lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
						//	invio la mail all'amministratore per segnalare l'errore
						Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br>"
							+ "<b>ID:</b> " + idUtente + "<br>"
							+ "<b>Numero Carta:</b> " + numeroCarta + "<br>"
							+ "<b>Lingua Device:</b> " + lingua + "<br>"
							+ "<b>Schermata:</b> SelectFilePopupPage/InviaDocumento<br>"
							+ "<b>Errore:</b> " + httpStatusCode);
					}
				}
			}
		}

		//	completato l'invio della richiesta
		private void InviaDocumentoCompleted(object sender, UploadValuesCompletedEventArgs e)
		{
			//	recupero la risposta
			var result = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
			//	controllo se c'è stato un errore
			if (result.Contains("error"))
			{
				//	scrivo il messaggio
				if (linguaDevice.Equals("it"))
				{
					// This branch runs when the transport failed, in which case the result starts
					// with "error: ". It also runs when the reply contains lowercase "error"
					// anywhere. The check is case-sensitive, so a reply of "Errore del documento"
					// does not land here. TextColor is not changed on this path, and the report
					// sent below includes the raw result.
					this.lblMessaggio.Text = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
				}
				else if (linguaDevice.Equals("es"))
				{
					this.lblMessaggio.Text = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
				}
				else if (linguaDevice.Equals("fr"))
				{
					this.lblMessaggio.Text = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
				}
				else if (linguaDevice.Equals("pt"))
				{
					this.lblMessaggio.Text = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
				}
				else if (linguaDevice.Equals("ru"))
				{
					this.lblMessaggio.Text = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
				}
				else if (linguaDevice.Equals("de"))
				{
					this.lblMessaggio.Text = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
				}
				else if (linguaDevice.Equals("ar"))
				{
					this.lblMessaggio.Text = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
				}
				else if (linguaDevice.Equals("zh"))
				{
					this.lblMessaggio.Text = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
				}
				else if (linguaDevice.Equals("da"))
				{
					this.lblMessaggio.Text = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
				}
				else if (linguaDevice.Equals("ro"))
				{
					this.lblMessaggio.Text = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
				}
				else
				{
					this.lblMessaggio.Text = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
				}
				//	recupero l'id utente
				var idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", string.Empty);
				//	recupero la lingua del device
				var lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
				//	invio la mail all'amministratore per segnalare l'errore
				Utils.InviaErrore("Un utente ha riscontrato un errore<br><br>"
					+ "<b>ID:</b> " + idUtente + "<br>"
					+ "<b>Lingua Device:</b> " + lingua + "<br>"
					+ "<b>Schermata:</b> SelectFilePopupPage/InviaDocumento<br>"
					+ "<b>Errore:</b>" + result);
			}
			else if (result.Equals("Errore del documento"))
			{
				// Exact, case-sensitive match of the whole reply. A reply with extra text, such as
				// a trailing newline, does not match and falls through to the success branch.
				this.lblMessaggio.TextColor = Color.Red;
				if (linguaDevice.Equals("it"))
				{
					this.lblMessaggio.Text = "Errore del documento";
				}
				else if (linguaDevice.Equals("es"))
				{
					this.lblMessaggio.Text = "Error de documento";
				}
				else if (linguaDevice.Equals("fr"))
				{
					this.lblMessaggio.Text = "Erreur de document";
				}
				else if (linguaDevice.Equals("pt"))
				{
					this.lblMessaggio.Text = "Erro de documento";
				}
				else if (linguaDevice.Equals("ru"))
				{
					this.lblMessaggio.Text = "Ошибка документа";
				}
				else if (linguaDevice.Equals("de"))
				{
					this.lblMessaggio.Text = "Dokumentfehler";
				}
				else if (linguaDevice.Equals("ar"))
				{
					this.lblMessaggio.Text = "خطأ في المستند";
				}
				else if (linguaDevice.Equals("zh"))
				{
					this.lblMessaggio.Text = "文件錯誤";
				}
				else if (linguaDevice.Equals("da"))
				{
					this.lblMessaggio.Text = "Dokumentfejl";
				}
				else if (linguaDevice.Equals("ro"))
				{
					this.lblMessaggio.Text = "Eroare document";
				}
				else
				{
					this.lblMessaggio.Text = "Document error";
				}
			}
			else if (result.Equals("Credito insufficiente"))
			{
				// Same exact-match rule as the document error above. Only the literal reply
				// "Credito insufficiente" reaches this branch.
				this.lblMessaggio.TextColor = Color.Red;
				if (linguaDevice.Equals("it"))
				{
					this.lblMessaggio.Text = "Non hai credito sufficiente";
				}
				else if (linguaDevice.Equals("es"))
				{
					this.lblMessaggio.Text = "No tienes suficiente crédito";
				}
				else if (linguaDevice.Equals("fr"))
				{
					this.lblMessaggio.Text = "Vous n'avez pas assez de crédit";
				}
				else if (linguaDevice.Equals("pt"))
				{
					this.lblMessaggio.Text = "Você não tem crédito suficiente";
				}
				else if (linguaDevice.Equals("ru"))
				{
					this.lblMessaggio.Text = "У вас недостаточно кредитов";
				}
				else if (linguaDevice.Equals("de"))
				{
					this.lblMessaggio.Text = "Sie haben nicht genug kredit";
				}
				else if (linguaDevice.Equals("ar"))
				{
					this.lblMessaggio.Text = "ليس لديك رصيد كافٍ";
				}
				else if (linguaDevice.Equals("zh"))
				{
					this.lblMessaggio.Text = "你沒有足夠的信用";
				}
				else if (linguaDevice.Equals("da"))
				{
					this.lblMessaggio.Text = "Du har ikke nok kredit";
				}
				else if (linguaDevice.Equals("ro"))
				{
					this.lblMessaggio.Text = "Nu aveți suficient credit";
				}
				else
				{
					this.lblMessaggio.Text = "You do not have enough credit";
				}
			}
			else
			{
				// Any other reply, including an empty body, counts as a successful send. After
				// every branch the spinner stops and isDocument is cleared. Another send therefore
				// needs a new trip through the picker, where even a cancel re-validates the kept
				// file.
				this.lblMessaggio.TextColor = Color.Black;
				if (linguaDevice.Equals("it"))
				{
					this.lblMessaggio.Text = "Il documento da tradurre è stato inviato correttamente";
				}
				else if (linguaDevice.Equals("es"))
				{
					this.lblMessaggio.Text = "El documento a traducir ha sido enviado correctamente";
				}
				else if (linguaDevice.Equals("fr"))
				{
					this.lblMessaggio.Text = "Le document à traduire a été envoyé correctement";
				}
				else if (linguaDevice.Equals("pt"))
				{
					this.lblMessaggio.Text = "O documento a ser traduzido foi enviado corretamente";
				}
				else if (linguaDevice.Equals("ru"))
				{
					this.lblMessaggio.Text = "Документ который нужно перевести был отправлен правильно";
				}
				else if (linguaDevice.Equals("de"))
				{
					this.lblMessaggio.Text = "Das zu übersetzende dokument wurde korrekt gesendet";
				}
				else if (linguaDevice.Equals("ar"))
				{
					this.lblMessaggio.Text = "تم إرسال المستند المطلوب ترجمته بشكل صحيح";
				}
				else if (linguaDevice.Equals("zh"))
				{
					this.lblMessaggio.Text = "要翻譯的文檔已正確發送";
				}
				else if (linguaDevice.Equals("da"))
				{
					this.lblMessaggio.Text = "Dokumentet der skal oversættes er sendt korrekt";
				}
				else if (linguaDevice.Equals("ro"))
				{
					this.lblMessaggio.Text = "Documentul care trebuie tradus a fost trimis corect";
				}
				else
				{
					this.lblMessaggio.Text = "The document to be translated has been sent correctly";
				}
			}
			//	nascondo l'indicatore di attività
			this.activityIndicator.IsRunning = false;
			//	reimposto il flag del documento
			isDocument = false;
		}

		//	chiudo la popup
		private async void ClosePopup(object sender, EventArgs e)
		{
			// Removes the topmost popup from the Rg.Plugins.Popup navigation stack. Nothing here
			// cancels an upload already started by InviaDocumento, whose completion handler still
			// writes to this page's label.
			await PopupNavigation.Instance.PopAsync();
		}

	}
}
