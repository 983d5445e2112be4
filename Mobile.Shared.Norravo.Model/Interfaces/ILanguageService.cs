/*
 * Looks up translated text by either of two key types. Both signatures accept null keys.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;

namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface ILanguageService
    {
        string GetValue(TranslationKeys? key);

        string GetValue(DialingCallStateTranslation? key);
    }
}
