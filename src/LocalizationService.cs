using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key and language, read from Resources/Localization: a tab-separated table whose
/// first row names the languages, one key per row after it ("\n" in a text is a line break).
/// </summary>
public class LocalizationService : MonoBehaviour
{
    public static LocalizationService LocalizationRef = null;

    // The language the texts are shown in.
    public string Localization = "English";

    private Dictionary<string, Dictionary<string, string>> TextsByLanguage = new Dictionary<string, Dictionary<string, string>>();

    void Awake()
    {
        LocalizationRef = this;
        DontDestroyOnLoad(transform.gameObject);
        LoadTexts(Resources.Load<TextAsset>("Localization").text);
    }

    void LoadTexts(string Table_)
    {
        string[] Rows = Table_.Replace("\r", string.Empty).Split('\n');
        string[] Languages = Rows[0].Split('\t');
        for (int Column = 1; Column < Languages.Length; Column++)
        {
            TextsByLanguage[Languages[Column]] = new Dictionary<string, string>();
        }
        for (int Row = 1; Row < Rows.Length; Row++)
        {
            string[] Cells = Rows[Row].Split('\t');
            for (int Column = 1; Column < Cells.Length && Column < Languages.Length; Column++)
            {
                TextsByLanguage[Languages[Column]][Cells[0]] = Cells[Column].Replace("\\n", "\n");
            }
        }
    }

    /// <summary>
    /// The text of Key_ in Language_; the key itself when the table has no such text.
    /// </summary>
    public string GetTextByKeyWithLocalize(string Key_, string Language_)
    {
        Dictionary<string, string> Texts;
        string Text;
        if (TextsByLanguage.TryGetValue(Language_, out Texts) && Texts.TryGetValue(Key_, out Text))
        {
            return Text;
        }
        return Key_;
    }
}
