// Stand-in for the SOAP proxy of the online translation service (its api.microsofttranslator.com
// SoapService), which can't be reached here. It translates word by word from a glossary file named
// by the environment variable TRANSLATOR_GLOSSARY; with no such file, or for a word the glossary
// lacks, the word stays as it is. Tags such as <br> and everything between words are kept.
// Translate answers wrapped in <p>...</p>, as the service did; GetTranslations gives the same
// result as its single match.
//
// Glossary format, one entry a line: from-language, to-language, word, translation, separated by
// spaces; the translation is the rest of the line. Lines that start with # are comments.
//     en ru hello привет
// Words are matched without regard to case; a capitalised word gives a capitalised translation.
// An empty from-language (not known) matches entries of any source language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MelvoVex.LaMP.com.microsofttranslator.api
{
    public class SoapService
    {
        public string Translate(string appId, string text, string from, string to, string contentType, string category)
        {
            return "<p>" + TranslateWords(text, from, to) + "</p>";
        }

        public GetTranslationsResponse GetTranslations(string appId, string text, string from, string to, int maxTranslations, bool maxTranslationsSpecified, TranslateOptions options)
        {
            GetTranslationsResponse response = new GetTranslationsResponse();
            response.Translations = new TranslationMatch[] { new TranslationMatch { TranslatedText = TranslateWords(text, from, to) } };
            return response;
        }

        static string TranslateWords(string text, string from, string to)
        {
            Dictionary<string, string> words = ReadGlossary(from ?? "", to ?? "");
            return Regex.Replace(text, @"<[^>]*>|\w+", m =>
            {
                string tr;
                if (m.Value.StartsWith("<") || !words.TryGetValue(m.Value.ToLowerInvariant(), out tr))
                    return m.Value;
                return char.IsUpper(m.Value[0]) ? char.ToUpper(tr[0]) + tr.Substring(1) : tr;
            });
        }

        static Dictionary<string, string> ReadGlossary(string from, string to)
        {
            Dictionary<string, string> words = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("TRANSLATOR_GLOSSARY");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return words;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 4 || parts[0].StartsWith("#")) continue;
                if ((from.Length == 0 || string.Equals(parts[0], from, StringComparison.OrdinalIgnoreCase))
                    && string.Equals(parts[1], to, StringComparison.OrdinalIgnoreCase))
                    words[parts[2].ToLowerInvariant()] = parts[3].Trim();
            }
            return words;
        }
    }
    public class TranslateOptions { }
    public class TranslationMatch { public string TranslatedText; }
    public class GetTranslationsResponse { public TranslationMatch[] Translations = new TranslationMatch[0]; }
}
