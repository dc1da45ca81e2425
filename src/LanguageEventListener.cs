/*
 * Keeps the UI Text on this object in step with the current language. On Start, and whenever
 * EventManager raises LanguageEvent, it asks Xml for the string of each configured element and
 * writes each non-empty result into the Text. The listener is added in OnEnable and removed in
 * OnDisable, so a change made while the object is disabled is not applied when it is re-enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public sealed class LanguageEventListener : MonoBehaviour
{
    Text text;

    public Xml.SystemElement system;
    public Xml.ResourceElement resource;
    public Xml.GameServiceElement GameService;
    public Xml.UIElement UI;
    public Xml.DinoUIElement DinoUI;
    public Xml.BattleElement battle;
    public Xml.DinoNameElement dinoName;
    public Xml.DinoStoryElement dinoStroy;
    public Xml.DinoSkinName1Element dinoSkinName1;
    public Xml.DinoSkinName1Element dinoSkinName2;
    public Xml.DinoSkinName1Element dinoSkinName3;

    void Awake()
    {
        // Cached here because Start and the event handler both write through it.
        text = GetComponent<Text>();
    }

    void Start()
    {
        UpdateLanguage();
    }

    void OnEnable()
    {
        EventManager.AddListening(EventManager.Events.LanguageEvent, UpdateLanguage);
    }

    void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.LanguageEvent, UpdateLanguage);
    }

    //mono気づた言語変更した時にそれに対応した-文言に切り替えるもの
    void UpdateLanguage()
    {
        // Every non-empty result overwrites the previous one, so when several fields are set, the
        // one latest in this list wins.
        Check(Xml.GetXmlString<Xml.SystemElement>(system));
        Check(Xml.GetXmlString<Xml.ResourceElement>(resource));
        Check(Xml.GetXmlString<Xml.GameServiceElement>(GameService));
        Check(Xml.GetXmlString<Xml.UIElement>(UI));
        Check(Xml.GetXmlString<Xml.DinoUIElement>(DinoUI));
        Check(Xml.GetXmlString<Xml.BattleElement>(battle));
        Check(Xml.GetXmlString<Xml.DinoNameElement>(dinoName));
        Check(Xml.GetXmlString<Xml.DinoStoryElement>(dinoStroy));
        Check(Xml.GetXmlString<Xml.DinoSkinName1Element>(dinoSkinName1));
        Check(Xml.GetXmlString<Xml.DinoSkinName1Element>(dinoSkinName2));
        Check(Xml.GetXmlString<Xml.DinoSkinName1Element>(dinoSkinName3));
    }

    void Check(string _str)
    {
        if (_str != string.Empty)
        {
            text.text = _str;
        }
    }
}
