/*
 * Holds one deserialized code dictionary and translates between its code keys and display texts.
 * GetValue walks from the code to its definition for a standard and then to the text for a
 * language, falling back to the definition's Long text; GetKey searches the other way, over
 * localized texts only. The default overloads take the standard from Description.DefaultStandard.
 * The constructor creates every member empty, so lookups on a new instance end in the not-found
 * exceptions instead of failing on a null Description.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_Dictionary
    {
        [JsonProperty("Description")]
        public TGClass_DictionaryDescription Description { get; set; }

        [JsonProperty("Codes")]
        public List<TGClass_DictionaryCode> Codes { get; set; }

        [JsonProperty("Params")]
        public List<TGClass_DictionaryParam> Params { get; set; }

        [JsonProperty("TypeParams")]
        public List<TGClass_DictionaryTypeParam> TypeParams { get; set; }

        [JsonProperty("DictionaryTree")]
        public TGClass_DictionaryTree DictionaryTree { get; set; }

        public TGClass_Dictionary()
        {
            Description = new TGClass_DictionaryDescription();
            Codes = new List<TGClass_DictionaryCode>();
            Params = new List<TGClass_DictionaryParam>();
            TypeParams = new List<TGClass_DictionaryTypeParam>();
            DictionaryTree = new TGClass_DictionaryTree();
        }

        /// <summary>
        /// Finds the first code whose Code equals key, then the first of its definitions for
        /// standard, then the first localized string for language. If no string exists for that
        /// language, the definition's Long text is returned, so a missing translation silently
        /// gives the untranslated text.
        /// </summary>
        public string GetValue(CodeStandard standard, Language language, string key)
        {
            try
            {
                // List.Find returns null when nothing matches, so a missing key or a missing
                // standard turns into a NullReferenceException here or on the next line.
                TGClass_DictionaryCodeDef codeDef = Codes.Find(c => c.Code == key).CodeDefs.Find(cd => cd.CodeStandard == standard);
                TGClass_LocalizeString localizeString = codeDef.LocalizeStrings.Find(l => l.Language == language);
                if (localizeString != null)
                {
                    return localizeString.Content;
                }
                return codeDef.Long;
            }
            catch(NullReferenceException)
            {
                throw new Exception(String.Format(QuareTix.Language.Language.GetText("keyNotFound"), key, Description.DisplayName));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the dictionary's own default standard, so two dictionaries can answer the same key
        /// from different definitions.
        /// </summary>
        public string GetDefaultValue(Language language, string key)
        {
            try
            {
                CodeStandard standard = Description.DefaultStandard;
                return GetValue(standard, language, key);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above with the language fixed to English.
        /// </summary>
        public string GetDefaultValue(string key)
        {
            try
            {
                CodeStandard standard = Description.DefaultStandard;
                return GetValue(standard, Language.English, key);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Matches value by exact, case-sensitive equality against localized texts of definitions
        /// for standard; Long is never compared. Codes are searched in list order and the first hit
        /// wins when two codes share a text.
        /// </summary>
        public string GetKey(CodeStandard standard, string value)
        {
            try
            {
                foreach (TGClass_DictionaryCode c in Codes)
                {
                    foreach (TGClass_DictionaryCodeDef cd in c.CodeDefs)
                    {
                        if (cd.CodeStandard == standard)
                        {
                            foreach (TGClass_LocalizeString l in cd.LocalizeStrings)
                            {
                                if (l.Content == value)
                                {
                                    return c.Code;
                                }
                            }
                        }
                    }
                }
                // Thrown inside the try, but the bare catch below rethrows it unchanged, so
                // callers see this valueNotFound message.
                throw new Exception(String.Format(QuareTix.Language.Language.GetText("valueNotFound"), value, Description.DisplayName));
            }
            catch
            {
                throw;
            }
        }

        public string GetDefaultKey(string value)
        {
            try
            {
                CodeStandard standard = Description.DefaultStandard;
                return GetKey(standard, value);
            }
            catch
            {
                throw;
            }
        }
    }
}
