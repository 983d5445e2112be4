/*
 * Maps each interface text key to the Polish text shown for it, held in a System.ComponentModel
 * Description attribute on the enum member, so code that reads a member's attribute gets its text.
 * Members carry no explicit values, so C# numbers them from 0 in declaration order. Keys
 * containing {0} are composite format masks that take one argument. The other keys are plain
 * texts.
 */
using System.ComponentModel;

namespace Mobile.Shared.Norravo.Model.Enumerators
{
    /// <summary>
    /// Keys for interface texts. Each Description holds the Polish text that is shown.
    /// </summary>
    public enum TranslationKeys
    {
        /// <summary>
        /// Some keys share the same text, such as ZAPISZ or DODAJ, so each page can change its
        /// wording on its own.
        /// </summary>
        [Description("NIE USTAWIONO APLIKACJI POŁĄCZEŃ")]
        NO_DEFAULT_DIALER_APP_CONFIGURED,

        [Description("NIE USTAWIONO APLIKACJI SMS")]
        NO_DEFAULT_SMS_APP_CONFIGURED,

        /// <summary>
        /// The two NO_PERMISSION keys carry separate texts: one for changing the default dialer and
        /// one for the app's required permissions as a whole.
        /// </summary>
        [Description("BRAK ZGODY NA USTAWIENIE EKRANU ROZMOWY TELEFONICZNEJ")]
        NO_PERMISSION_FOR_CHANGE_DEFAULT_DIALER,

        [Description("BRAK ZGODY NA UPRAWNIENIA WYMAGANYCH PRZEZ APLIKACJĘ")]
        NO_PERMISSION_FOR_REQUIRED_PERMISSIONS,

        /// <summary>
        /// The welcome page caption comes first, followed by its time mask and then one caption per
        /// welcome page button from 36 to 54.
        /// </summary>
        [Description("WITAJ")]
        WELCOME_PAGE_CAPTION,

        /// <summary>
        /// Entries with {0} are composite format masks and need exactly one argument.
        /// </summary>
        [Description("Jest {0}")]
        WELCOME_TIME_TEXT_MASK,

        [Description("POŁĄCZENIA")]
        WELCOME_PHONECALL_BUTTON_CAPTION,

        [Description("PRZYJACIEL")]
        WELCOME_FRIEND_BUTTON_CAPTION,

        [Description("WIADOMOŚĆ SMS")]
        WELCOME_SMS_BUTTON_CAPTION,

        /// <summary>
        /// The WELCOME_*_BUTTON_CAPTION texts are independent of the list and page captions further
        /// down, so renaming a button here leaves the page it opens unchanged.
        /// </summary>
        [Description("POŁĄCZENIE SMS")]
        WELCOME_SOS_BUTTON_CAPTION,

        [Description("AKTYWNOŚĆ")]
        WELCOME_ACTIVITY_BUTTON_CAPTION,

        [Description("LEKARZ")]
        WELCOME_DOCTOR_BUTTON_CAPTION,

        [Description("LEKI")]
        WELCOME_MEDICINES_BUTTON_CAPTION,

        [Description("POŁĄCZ")]
        FRIEND_CALL_BUTTON_CAPTION,

        [Description("PRZYJACIEL")]
        FRIEND_LIST_PAGE_CAPTION,

        [Description("POŁĄCZ")]
        CONTACT_CALL_BUTTON_CAPTION,

        [Description("ZADZWOŃ")]
        CONTACT_CALL_PAGE_CAPTION,

        [Description("KONTAKTY")]
        CONTACT_LIST_PAGE_CAPTION,

        [Description("BRAK WYBRANEGO KONTAKTU")]
        NO_SELECTED_CONTACT_TO_CALL,

        [Description("WIADOMOŚCI SMS")]
        SMS_LIST_PAGE_CAPTION,

        [Description("DODAJ")]
        SMS_WRITE_BUTTON_CAPTION,

        [Description("NAPISZ SMS")]
        SMS_PAGE_CAPTION,

        [Description("KONWERSACJA")]
        SMS_READ_PAGE_CAPTION,

        [Description("ODPISZ")]
        SMS_REPLY_BUTTON_CAPTION,

        [Description("WYŚLIJ")]
        SMS_SEND_BUTTON_CAPTION,

        [Description("ZAPISZ")]
        ACTIVITY_SETTINGS_SAVE_BUTTON_CAPTION,

        [Description("USTAWIENIA")]
        ACTIVITY_SETTINGS_PAGE_CAPTION,

        [Description("TWOJE LEKI")]
        MEDICINES_LIST_PAGE_CAPTION,

        [Description("DODAJ")]
        MEDICINES_LIST_ADD_BUTTON_CAPTION,

        [Description("DODAJ")]
        DOCTOR_VISIT_LIST_ADD_BUTTON_CAPTION,

        [Description("TWOJE WIZYTY")]
        DOCTOR_VISIT_LIST_PAGE_CAPTION,

        [Description("USTAWIENIA")]
        DOCTOR_VISIT_EDIT_PAGE_CAPTION,

        [Description("ZAPISZ")]
        DOCTOR_VISIT_EDIT_SAVE_BUTTON_CAPTION,

        [Description("USTAWIENIA")]
        MEDICINES_EDIT_PAGE_CAPTION,

        [Description("ZAPISZ")]
        MEDICINES_EDIT_SAVE_BUTTON_CAPTION,

        [Description("WPROWADŹ TEKST")]
        ENTRY_TEXT_PAGE_CAPTION,

        [Description("ZAPISZ")]
        ENTRY_TEXT_COMMIT_BUTTON_CAPTION,

        [Description("WYBIERZ")]
        SELECTION_PHONE_CONTACT_PAGE_COMMIT_BUTTON_CAPTION,

        [Description("WYBÓR KONTAKTU")]
        SELECTION_PHONE_CONTACT_PAGE_CAPTION,

        /// <summary>
        /// ACTIVITY_REMINDER_PAGE_CAPTION, MEDICINES_REMINDER_PAGE_CAPTION and
        /// DOCTOR_VISIT_REMINDER_PAGE_CAPTION all hold ALARM, so each reminder page's title can be
        /// changed alone.
        /// </summary>
        [Description("ALARM")]
        ACTIVITY_REMINDER_PAGE_CAPTION,

        [Description("ANULUJ")]
        ACTIVITY_REMINDER_CANCEL_BUTTON_CAPTION,

        /// <summary>
        /// This caption has no placeholder, while the key after it is its mask counterpart. For
        /// example, 3 formats that mask as OD 3 GODZIN.
        /// </summary>
        [Description("TELEFON NIEAKTYWNY")]
        ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_CAPTION,

        /// <summary>
        /// {0} receives the number of hours without activity.
        /// </summary>
        [Description("OD {0} GODZIN")]
        ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_TEXT_MASK,

        /// <summary>
        /// {0} receives the number of seconds left.
        /// </summary>
        [Description("ZA {0} SEKUND WYSYŁAM ALARM")]
        ACTIVITY_REMINDER_SEND_ALARM_TEXT_MASK,

        /// <summary>
        /// This message has no {0}, so passing it through string.Format returns it unchanged. The
        /// medicine time goes into the separate mask key below.
        /// </summary>
        [Description("PRZYJMIJ LEKI")]
        MEDICINES_REMINDER_PAGE_MESSAGE_TEXT,

        [Description("PRZYPOMNIENIE")]
        MEDICINES_REMINDER_PAGE_MESSAGE_CAPTION,

        [Description("PAMIĘTAM")]
        MEDICINES_REMINDER_CANCEL_BUTTON_CAPTION,

        [Description("ALARM")]
        MEDICINES_REMINDER_PAGE_CAPTION,

        /// <summary>
        /// {0} receives the reminder time.
        /// </summary>
        [Description("PRZYJMIJ O {0}")]
        MEDICINES_REMINDER_PAGE_MEDICINES_TIME_MASK_TEXT,

        [Description("ALARM")]
        DOCTOR_VISIT_REMINDER_PAGE_CAPTION,

        [Description("PRZYPOMNIENIE")]
        DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_CAPTION,

        [Description("PAMIĘTAM")]
        DOCTOR_VISIT_REMINDER_CANCEL_BUTTON_CAPTION,

        [Description("WIZYTA U LEKARZA")]
        DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_TEXT,

        /// <summary>
        /// This is the last member and has no trailing comma. Counting from
        /// NO_DEFAULT_DIALER_APP_CONFIGURED at 0, it gets the value 53. Adding a key anywhere above
        /// it shifts the numeric value of every later member, while appending after it keeps all
        /// existing values.
        /// </summary>
        [Description("USTAWIENIA")]
        SETTINGS_PAGE_CAPTION

    }
}
