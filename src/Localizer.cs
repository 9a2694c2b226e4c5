using UnityEngine;

public class Localizer : MonoBehaviour
{
    public LocalizeSource source;
    private SystemLanguage language;

    private static Localizer instance;

    /// <summary>
    /// Sets the static instance; the static Language property throws before any Localizer has
    /// woken. A later copy (the services object of a reloaded scene) keeps the language picked.
    /// </summary>
    void Awake()
    {
        if (instance != null) return;
        instance = this;
        language = FoldChinese(Application.systemLanguage);
        source.Language = language;
        LocalizeMessageSource.Instance.Language = language;
    }

    /// <summary>
    /// Folds the Simplified and Traditional variants into Chinese, so a single set of Chinese
    /// assets covers all three.
    /// </summary>
    static SystemLanguage FoldChinese(SystemLanguage lang){
        return (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional) ? SystemLanguage.Chinese: lang;
    }

    public static SystemLanguage Language
    {
        get { return instance.source.Language; }
        set { 
			instance.language = FoldChinese(value);
			instance.source.Language = instance.language;
			LocalizeMessageSource.Instance.Language = instance.language;
		}
    }
}
