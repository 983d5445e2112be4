using System.Collections.Generic;

using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;

namespace Mobile.Shared.Norravo.Service.Language
{
    /// <summary>
    /// Holds the fixed Polish strings. Both tables are filled in the constructor, and Add throws if
    /// a key appears twice.
    /// </summary>
    public class _languageService : ILanguageService
    {
        /// <summary>
        /// A null key gives null. A key missing from the table throws KeyNotFoundException.
        /// </summary>
        public string GetValue(TranslationKeys? key)
        {
            if (key.HasValue)
            {
                return LanguageDictionary[key.Value];
            }

            return null;
        }

        public string GetValue(DialingCallStateTranslation? key)
        {
            if (key.HasValue)
            {
                return DialingCallStateLanguageDictionary[key.Value];
            }

            return null;
        }

        public Dictionary<TranslationKeys, string> LanguageDictionary { get; set; } = new Dictionary<TranslationKeys, string>();
        public Dictionary<DialingCallStateTranslation, string> DialingCallStateLanguageDictionary { get; set; } = new Dictionary<DialingCallStateTranslation, string>();

        public _languageService()
        {
            InitializeGlobalTranslation();
            InitializeDialingCallStateTranslation();
        }

        void InitializeDialingCallStateTranslation()
        {
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallAccept, "AKCEPTUJ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallHungUp, "ODRZUĆ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallCancel, "ANULUJ");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallEnd, "ROZŁĄCZ");

            // Format string: {0} is minutes and {1} is seconds, e.g. 2 and 5 give "2 minuty 5
            // sekund".
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.ActiveCallDurationTime, "{0} minuty {1} sekund");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallBeginConnected, "Nawiązywanie połączenia");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallDialing, "Wybieranie numeru");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallDiconnected, "Rozłączono");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallDisconnecting, "Rozłączanie");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallHolded, "Zatrzymano");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallUnholded, "Wznowiono");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallIncoming, "Przychodzące połączenie");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallRelay1, "");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.StateCallRelay2, "");

            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.InActiveCallDescription, "TRWA ROZMOWA");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.ActiveCallTitle, "POŁĄCZENIE");
            DialingCallStateLanguageDictionary.Add(DialingCallStateTranslation.IncomingCallTitle, "TELEFON DZWONI");
        }

        void InitializeGlobalTranslation()
        {
            LanguageDictionary.Add(TranslationKeys.ErrorPhoneIntent, "NIE USTAWIONO APLIKACJI POŁĄCZEŃ");
            LanguageDictionary.Add(TranslationKeys.ErrorSmsProgramIntent, "NIE USTAWIONO APLIKACJI SMS");
            LanguageDictionary.Add(TranslationKeys.ErrorCallPhoneIntent, "BRAK ZGODY NA USTAWIENIE EKRANU ROZMOWY TELEFONICZNEJ");
            LanguageDictionary.Add(TranslationKeys.ErrorPermission, "BRAK ZGODY NA UPRAWNIENIA WYMAGANYCH PRZEZ APLIKACJĘ");

            LanguageDictionary.Add(TranslationKeys.Welcome, "WITAJ");
            LanguageDictionary.Add(TranslationKeys.WelcomeIs, "Jest {0}");

            LanguageDictionary.Add(TranslationKeys.Calling, "POŁĄCZENIA");
            LanguageDictionary.Add(TranslationKeys.CallFriend, "PRZYJACIEL");

            LanguageDictionary.Add(TranslationKeys.Message, "WIADOMOŚĆ SMS");
            LanguageDictionary.Add(TranslationKeys.CallSos, "POŁĄCZENIE SOS");

            LanguageDictionary.Add(TranslationKeys.Norravo, "AKTYWNOŚĆ");

            LanguageDictionary.Add(TranslationKeys.Doctor, "LEKARZ");
            LanguageDictionary.Add(TranslationKeys.Medicines, "LEKI");

            LanguageDictionary.Add(TranslationKeys.Friend, "PRZYJACIEL");
            LanguageDictionary.Add(TranslationKeys.CallFriendAccept, "POŁĄCZ");
            LanguageDictionary.Add(TranslationKeys.CallFriendTitle, "ZADZWOŃ");
            LanguageDictionary.Add(TranslationKeys.SelectionPhoneContact, "KONTAKTY");
            LanguageDictionary.Add(TranslationKeys.PhoneContactCall, "POŁĄCZ");
            LanguageDictionary.Add(TranslationKeys.NoSelectedContact, "BRAK WYBRANEGO KONTAKTU");

            LanguageDictionary.Add(TranslationKeys.Sms, "WIADOMOŚCI SMS");
            LanguageDictionary.Add(TranslationKeys.Write, "NAPISZ");
            LanguageDictionary.Add(TranslationKeys.SmsWrite, "NAPISZ SMS");
            LanguageDictionary.Add(TranslationKeys.SmsConversation, "KONWERSACJA");
            LanguageDictionary.Add(TranslationKeys.SmsReplay, "ODPISZ");
            LanguageDictionary.Add(TranslationKeys.SmsSend, "WYŚLIJ");
            LanguageDictionary.Add(TranslationKeys.Save, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.SmsSettings, "USTAWIENIA");

            LanguageDictionary.Add(TranslationKeys.YourMedicines, "TWOJE LEKI");
            LanguageDictionary.Add(TranslationKeys.AddMedicine, "DODAJ");
            LanguageDictionary.Add(TranslationKeys.YouMedicinesRemind, "DODAJ");

            LanguageDictionary.Add(TranslationKeys.YourDoctors, "TWOJE WIZYTY");

            LanguageDictionary.Add(TranslationKeys.AppSettings, "USTAWIENIA");
            LanguageDictionary.Add(TranslationKeys.SaveChanges, "ZAPISZ");

            LanguageDictionary.Add(TranslationKeys.Settings, "USTAWIENIA");
            LanguageDictionary.Add(TranslationKeys.SettingsSave, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.EnterText, "WPROWADŹ TEKST");
            LanguageDictionary.Add(TranslationKeys.EnterTextSave, "ZAPISZ");
            LanguageDictionary.Add(TranslationKeys.ChoicePhoneContact, "WYBÓR KONTAKTU");
            LanguageDictionary.Add(TranslationKeys.Choice, "WYBIERZ");
            LanguageDictionary.Add(TranslationKeys.ChoicePhoneContacts, "ALARM");
            LanguageDictionary.Add(TranslationKeys.Cancel, "ANULUJ");

            LanguageDictionary.Add(TranslationKeys.AlarmCommunicateContent, "TELEFON NIEAKTYWNY");
            LanguageDictionary.Add(TranslationKeys.HourFormat, "OD {0} GODZIN");
            // The doubled braces leave a literal {0} in the interpolated string for later
            // string.Format. The countdown and the alarm text sit on separate lines.
            LanguageDictionary.Add(TranslationKeys.AlarmCancel, $"ZA {{0}} SEKUND{System.Environment.NewLine}WYSYŁAM ALARM");

            LanguageDictionary.Add(TranslationKeys.MedicinesAlarm, "PRZYJMIJ O {0}");
            LanguageDictionary.Add(TranslationKeys.MedicinesIn, "PRZYJMIJ LEKI");
            LanguageDictionary.Add(TranslationKeys.MedicinesReminder, "PRZYPOMNIENIE");
            LanguageDictionary.Add(TranslationKeys.MedicinesOk, "PAMIĘTAM");
            LanguageDictionary.Add(TranslationKeys.MedicinesAlarmView, "ALARM");

            LanguageDictionary.Add(TranslationKeys.DAlarmView, "ALARM");
            LanguageDictionary.Add(TranslationKeys.DReminder, "PRZYPOMNIENIE");
            LanguageDictionary.Add(TranslationKeys.DOk, "PAMIĘTAM");
            LanguageDictionary.Add(TranslationKeys.DType, "WIZYTA U LEKARZA");

            LanguageDictionary.Add(TranslationKeys.DSettings, "USTAWIENIA");
        }
    }
}
