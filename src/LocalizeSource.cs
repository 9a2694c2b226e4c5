/*
 * Holds named sprite terms per language and resolves them against a current language with a
 * default fallback; setting Language broadcasts LANGUAGE_CHANGED so listening Localize components
 * refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalizeSource : ScriptableObject
{
    public LocalizedTerm[] terms;
    public SystemLanguage defaultLanguage = SystemLanguage.English;

    private SystemLanguage language = SystemLanguage.English;

    public string[] TermNames()
    {
        string[] names = new string[terms.Length];
        for (int i = 0; i < names.Length; ++i)
        {
            names[i] = terms[i].name;
        }
        return names;
    }

    public LocalizedTerm this[string name]
    {
        get
        {
            foreach (LocalizedTerm t in terms)
            {
                if (t.name == name) return t;
            }
            return null;
        }
    }

    public LocalizedItem GetLocalizedItem(string name, out SystemLanguage effective)
    {
        // An unknown term name gives null here, and the call below throws.
        LocalizedTerm term = this[name];
        return term.GetLocalizedItem(language, defaultLanguage, out effective);
    }

    public SystemLanguage[] supportedLanguages()
    {
        List<SystemLanguage> sl = new List<SystemLanguage>();
        foreach (var m in terms)
        {
            foreach (var mm in m.items)
            {
                if (!sl.Contains(mm.language))
                    sl.Add(mm.language);
            }
        }

        return sl.ToArray();
    }

    public SystemLanguage Language
    {
        get { return language; }
        set
        {
            language = value;
            // Fires even when the value is unchanged, with null parameters.
            EventManager.TriggerEvent("LANGUAGE_CHANGED", null);
        }
    }

}

[Serializable]
public class LocalizedTerm
{
    public string name;
    public LocalizedItem[] items;

    public LocalizedItem GetLocalizedItem(SystemLanguage language, SystemLanguage defaultLanguage, out SystemLanguage effective)
    {
        LocalizedItem fallback = null;
        // effective stays the requested language only on an exact match. Otherwise it becomes the
        // default, even when no default item exists and null is returned. Example: items Japanese
        // and English, Korean requested, default English gives the English item with effective
        // English.
        effective = language;
        foreach (LocalizedItem t in items)
        {
            if (t.language == language) return t;
            // When several items have the default language, the last one is kept.
            if (t.language == defaultLanguage) fallback = t;
        }

        effective = defaultLanguage;
        return fallback;
    }
}
