/*
 * Holds the current language and looks up translated text in data loaded at Start; before Start
 * every lookup returns null.
 */
using UnityEngine;

public class GameLocalization : GameComponent
{
    private LocaData m_data;
    public ELanguages m_currentLanguage;
    
    public ELanguages currentLanguage
    {
        get { return m_currentLanguage; }
    }

    public void SetLanguage(string _language)
    {
        // Enum.Parse throws ArgumentException if the name matches no ELanguages member.
        m_currentLanguage = (ELanguages)System.Enum.Parse(typeof(ELanguages), _language);
    }

    public string GetText(string _key, params object[] _params)
    {
        if (m_data != null)
            return string.Format(m_data.GetText(currentLanguage, _key), _params);
        else
            return null;
    }
    /// <summary>
    /// A call with only a key binds to this overload, so the text is not passed through
    /// string.Format.
    /// </summary>
    public string GetText(string _key)
    {
        if (m_data != null)
            return m_data.GetText(currentLanguage, _key);
        else
            return null;
    }
    
    void Start()
    {
        m_data = LocaData.Load();
    }

    public string MakeKeyPlatformDepending(string _locaKey)
    {
        // For example "title" becomes "m_title".
        return "m_" + _locaKey;
    }    
}
