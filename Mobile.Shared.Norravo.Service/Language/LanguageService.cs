/*
 * Holds two in-memory lookup tables of Polish user interface texts, one keyed by TranslationKeys
 * and one by DialingCallStateTranslation, and returns entries through the GetValue overloads. The
 * constructor fills both tables once; nothing is read from storage or chosen by device locale.
 * Some entries are format masks with {0} or {1} placeholders that callers fill in, and any key not
 * added here makes a lookup throw.
 */
using System.Collections.Generic;

using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;

namespace Mobile.Shared.Norravo.Service.Language
{
    public class LanguageService : ILanguageService
    {
        /// <summary>
        /// Returns null for a null key without touching the table; for a key that has a value it
        /// uses the Dictionary indexer, which throws KeyNotFoundException if
        /// InitializeGlobalTranslation never added that key, so a new TranslationKeys member needs
        /// a matching Add.
        /// </summary>
        public string GetValue(TranslationKeys? key)
        {
            if (key.HasValue)
            {
                return LanguageDictionary[key.Value];
            }

            return null;
        }

        /// <summary>
        /// Same rule for call-state texts: null in gives null out, and a
        /// DialingCallStateTranslation value missing from the table throws KeyNotFoundException.
        /// </summary>
        public string GetValue(DialingCallStateTranslation? key)
        {
            if (key.HasValue)
            {
                return DialingCallStateLanguageDictionary[key.Value];
            }

            return null;
        }

        /// <summary>
        /// Property initializers run before the constructor body, so this table exists before
        /// InitializeGlobalTranslation adds to it. The public setter lets a caller swap the whole
        /// table, and GetValue reads whatever table is set at call time.
        /// </summary>
        public Dictionary<TranslationKeys, string> LanguageDictionary { get; set; } = new Dictionary<TranslationKeys, string>();
        /// <summary>
        /// Separate table for call-screen texts; its keys are independent of LanguageDictionary, so
        /// the same text may appear in both.
        /// </summary>
        public Dictionary<DialingCallStateTranslation, string> DialingCallStateLanguageDictionary { get; set; } = new Dictionary<DialingCallStateTranslation, string>();

        /// <summary>
        /// Both fill methods use Dictionary.Add, which throws ArgumentException on a repeated key,
        /// so a duplicated entry in either method makes construction fail.
        /// </summary>
        public LanguageService()
        {
            InitializeGlobalTranslation();
            InitializeDialingCallStateTranslation();
        }

        /// <summary>
        /// Registers one text per call-state key; the order of the Add calls has no effect on
        /// lookups.
        /// </summary>
        void InitializeDialingCallStateTranslation()
        {
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.AcceptButtonCaption, "AKCEPTUJ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.DiscardButtonCaption, "ODRZUĆ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.CancelButtonCaption, "ANULUJ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.DisconnectButtonCaption, "ROZŁĄCZ");

            // Mask with two placeholders: String.Format(text, 3, 15) yields "3 minuty 15 sekund";
            // a caller passing only one argument gets a FormatException.
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.ActiveCallCaption, "{0} minuty {1} sekund");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.ConnectingCallCaption, "Nawiązywanie połączenia");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.DialingCallCaption, "Wybieranie numeru");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.DisconnectedCallCaption, "Rozłączono");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.DisconnectingCallCaption, "Rozłączanie");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.HoldingCallCaption, "Zatrzymano");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.PullingCallCallCaption, "Wznowiono");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.RingingCallCaption, "Przychodzące połączenie");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.SelectPhoneAccountCallCaption, "");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.NewCallCaption, "");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.ActiveCallPageCaption, "TRWA ROZMOWA");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.OutcomingCallPageCaption, "POŁĄCZENIE");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.IncomingCallPageCaption, "TELEFON DZWONI");
        }

        /// <summary>
        /// Registers one text per TranslationKeys value; several keys share the same text, which
        /// Dictionary allows because only keys must be unique.
        /// </summary>
        void InitializeGlobalTranslation()
        {
            LanguageDictionary.Add(TranslationKeys.NO_DEFAULT_DIALER_APP_CONFIGURED, "NIE USTAWIONO APLIKACJI POŁĄCZEŃ");
            LanguageDictionary.Add(TranslationKeys.NO_DEFAULT_SMS_APP_CONFIGURED, "NIE USTAWIONO APLIKACJI SMS");
            LanguageDictionary.Add(TranslationKeys.NO_PERMISSION_FOR_CHANGE_DEFAULT_DIALER, "BRAK ZGODY NA USTAWIENIE EKRANU ROZMOWY TELEFONICZNEJ");
            LanguageDictionary.Add(TranslationKeys.NO_PERMISSION_FOR_REQUIRED_PERMISSIONS, "BRAK ZGODY NA UPRAWNIENIA WYMAGANYCH PRZEZ APLIKACJĘ");

            LanguageDictionary.Add(TranslationKeys.WELCOME_PAGE_CAPTION, "WITAJ");
            // Mask with one placeholder, e.g. String.Format(text, "10:30") gives "Jest 10:30".
            LanguageDictionary.Add(TranslationKeys.WELCOME_TIME_TEXT_MASK, "Jest {0}");

            LanguageDictionary.Add(TranslationKeys.WELCOME_PHONECALL_BUTTON_CAPTION, "POŁĄCZENIA");
            LanguageDictionary.Add(TranslationKeys.WELCOME_FRIEND_BUTTON_CAPTION, "PRZYJACIEL");

            LanguageDictionary.Add(TranslationKeys.WELCOME_SMS_BUTTON_CAPTION, "WIADOMOŚĆ SMS");
            LanguageDictionary.Add(TranslationKeys.WELCOME_SOS_BUTTON_CAPTION, "POŁĄCZENIE SOS");

            LanguageDictionary.Add(TranslationKeys.WELCOME_ACTIVITY_BUTTON_CAPTION, "AKTYWNOŚĆ");

            LanguageDictionary.Add(TranslationKeys.WELCOME_DOCTOR_BUTTON_CAPTION, "LEKARZ");
            LanguageDictionary.Add(TranslationKeys.WELCOME_MEDICINES_BUTTON_CAPTION, "LEKI");

            LanguageDictionary.Add(TranslationKeys.FRIEND_LIST_PAGE_CAPTION, "PRZYJACIEL");
            LanguageDictionary.Add(TranslationKeys.FRIEND_CALL_BUTTON_CAPTION, "POŁĄCZ");
            LanguageDictionary.Add(TranslationKeys.CONTACT_CALL_PAGE_CAPTION, "ZADZWOŃ");
            LanguageDictionary.Add(TranslationKeys.CONTACT_LIST_PAGE_CAPTION, "KONTAKTY");
            LanguageDictionary.Add(TranslationKeys.CONTACT_CALL_BUTTON_CAPTION, "POŁĄCZ");
            LanguageDictionary.Add(TranslationKeys.NO_SELECTED_CONTACT_TO_CALL, "BRAK WYBRANEGO KONTAKTU");

            LanguageDictionary.Add(TranslationKeys.SMS_LIST_PAGE_CAPTION, "WIADOMOŚCI SMS");
            LanguageDictionary.Add(TranslationKeys.SMS_WRITE_BUTTON_CAPTION, "NAPISZ");
            LanguageDictionary.Add(TranslationKeys.SMS_PAGE_CAPTION, "NAPISZ SMS");
            LanguageDictionary.Add(TranslationKeys.SMS_READ_PAGE_CAPTION, "KONWERSACJA");
            LanguageDictionary.Add(TranslationKeys.SMS_REPLY_BUTTON_CAPTION, "ODPISZ");
            LanguageDictionary.Add(TranslationKeys.SMS_SEND_BUTTON_CAPTION, "WYŚLIJ");
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_SETTINGS_SAVE_BUTTON_CAPTION, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_SETTINGS_PAGE_CAPTION, "USTAWIENIA");

            LanguageDictionary.Add(TranslationKeys.MEDICINES_LIST_PAGE_CAPTION, "TWOJE LEKI");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_LIST_ADD_BUTTON_CAPTION, "DODAJ");
            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_LIST_ADD_BUTTON_CAPTION, "DODAJ");

            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_LIST_PAGE_CAPTION, "TWOJE WIZYTY");

            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_EDIT_PAGE_CAPTION, "USTAWIENIA");
            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_EDIT_SAVE_BUTTON_CAPTION, "ZAPISZ");

            LanguageDictionary.Add(TranslationKeys.MEDICINES_EDIT_PAGE_CAPTION, "USTAWIENIA");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_EDIT_SAVE_BUTTON_CAPTION, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.ENTRY_TEXT_PAGE_CAPTION, "WPROWADŹ TEKST");
            LanguageDictionary.Add(TranslationKeys.ENTRY_TEXT_COMMIT_BUTTON_CAPTION, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.SELECTION_PHONE_CONTACT_PAGE_CAPTION, "WYBÓR KONTAKTU");
            LanguageDictionary.Add(TranslationKeys.SELECTION_PHONE_CONTACT_PAGE_COMMIT_BUTTON_CAPTION, "WYBIERZ");
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_REMINDER_PAGE_CAPTION, "ALARM");
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_REMINDER_CANCEL_BUTTON_CAPTION, "ANULUJ");

            LanguageDictionary.Add(TranslationKeys.ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_CAPTION, "TELEFON NIEAKTYWNY");
            // One placeholder; formatting with 5 gives "OD 5 GODZIN".
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_TEXT_MASK, "OD {0} GODZIN");
            // Interpolated string: the doubled braces stay as a literal {0} placeholder for later
            // formatting, and Environment.NewLine is inserted when this line runs, so formatting
            // with 10 gives "ZA 10 SEKUND" and "WYSYŁAM ALARM" on the next line, split by the
            // platform's line break.
            LanguageDictionary.Add(TranslationKeys.ACTIVITY_REMINDER_SEND_ALARM_TEXT_MASK, $"ZA {{0}} SEKUND{System.Environment.NewLine}WYSYŁAM ALARM");

            // One placeholder filled by the caller.
            LanguageDictionary.Add(TranslationKeys.MEDICINES_REMINDER_PAGE_MEDICINES_TIME_MASK_TEXT, "PRZYJMIJ O {0}");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_REMINDER_PAGE_MESSAGE_TEXT, "PRZYJMIJ LEKI");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_REMINDER_PAGE_MESSAGE_CAPTION, "PRZYPOMNIENIE");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_REMINDER_CANCEL_BUTTON_CAPTION, "PAMIĘTAM");
            LanguageDictionary.Add(TranslationKeys.MEDICINES_REMINDER_PAGE_CAPTION, "ALARM");

            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_CAPTION, "ALARM");
            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_CAPTION, "PRZYPOMNIENIE");
            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_REMINDER_CANCEL_BUTTON_CAPTION, "PAMIĘTAM");
            LanguageDictionary.Add(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_TEXT, "WIZYTA U LEKARZA");

            // Last entry; any TranslationKeys value not added above stays missing, and GetValue
            // throws for it.
            LanguageDictionary.Add(TranslationKeys.SETTINGS_PAGE_CAPTION, "USTAWIENIA");
        }
    }
}
