// SHELL: to be written (issue 4)
namespace MelvoVex.LaMP.com.microsofttranslator.api
{
    public class SoapService
    {
        public string Translate(string appId, string text, string from, string to, string contentType, string category) { return text; }
        public GetTranslationsResponse GetTranslations(string appId, string text, string from, string to, int maxTranslations, bool maxTranslationsSpecified, TranslateOptions options) { return new GetTranslationsResponse(); }
    }
    public class TranslateOptions { }
    public class TranslationMatch { public string TranslatedText; }
    public class GetTranslationsResponse { public TranslationMatch[] Translations = new TranslationMatch[0]; }
}
