/*
 * Looks up localized strings. The first lookup loads the Language/Language TextAsset from
 * Resources, parses it and caches each section under the Locale root in a static field. A string
 * is the attribute named by the current language code on a child element of a section. One
 * overload names the section and child directly; the generic one searches all sections by an enum
 * value's name in a fixed order. A missing key gives an empty string.
 */
using System.Xml;
using UnityEngine;

public sealed class Xml : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first GetXmlString call runs Init.
    /// </summary>
    private static XmlDocument document;
    
    /// <summary>
    /// These are set only by Init, so they are null until the first lookup. GetXmlString(ref ...)
    /// reads _parent.Name directly, so the element it gets must not be null.
    /// </summary>
    public static XmlElement Root;
    public static XmlElement System;
    public static XmlElement GameService;
    public static XmlElement Resource;
    public static XmlElement UI;
    public static XmlElement DinoUI;
    public static XmlElement Battle;
        
    public static XmlElement Group;
    public static XmlElement DinoName;

    public static XmlElement DinoStory;
    public static XmlElement DinoSkinName1;
    public static XmlElement DinoSkinName2;
    public static XmlElement DinoSkinName3;

    private const string XmlFileName = "Language/Language";
    private const string XmlRoot = "Locale";
    
    /// <summary>
    /// Korean maps to "ko", and English and every other language map to "en"; for example, Japanese
    /// reads the en attribute.
    /// </summary>
    private static string GetLanguageSelect
    {
        get
        {
            switch(LanguageUtil.Language)
            {
                case SystemLanguage.English: return EnumLanguage.en.ToString();
                case SystemLanguage.Korean: return EnumLanguage.ko.ToString();
                default: return EnumLanguage.en.ToString();
            }
        }
    }

    private static void Init()
    {
        // The path is relative to a Resources folder and has no file extension.
        TextAsset asset = Resources.Load<TextAsset>(XmlFileName);

        document = new XmlDocument();
        document.LoadXml(asset.text);
        
        // The indexer returns the first child element with that name. A section missing from the
        // file leaves its field null, and the generic lookup reads every one of these fields.
        Root = document[XmlRoot];
        System = Root["System"];
        GameService = Root["GameService"];
        DinoUI = Root["DinoUI"];
        Resource = Root["Resource"];
        Group = Root["Group"];
        DinoName = Root["DinoName"];
        DinoStory = Root["DinoStory"];
        DinoSkinName1 = Root["DinoSkinName1"];
        DinoSkinName2 = Root["DinoSkinName2"];
        DinoSkinName3 = Root["DinoSkinName3"];

        UI = Root["UI"];
        Battle = Root["Battle"];
    }

    public static string GetXmlString(ref XmlElement _parent, string _child)
    {
        if(document == null)
        {
            Init();
        }
        
        if(document[XmlRoot][_parent.Name][_child] != null)
        {
            // XmlElement.GetAttribute returns an empty string when the language attribute is
            // absent.
            return Root[_parent.Name][_child].GetAttribute(GetLanguageSelect);
        }

        return string.Empty;
    }
    
    /// <summary>
    /// Only _child.ToString() is used, not the enum type. A name that exists in several sections
    /// therefore resolves by the search order below. For example, UIElement.Battle and
    /// BattleElement.Battle both return the UI section's Battle entry whenever UI has one.
    /// </summary>
    public static string GetXmlString<T>(T _child)
    {
        if(document == null)
        {
            Init();
        }
        
        // Every enum below begins with None, which returns empty without searching.
        if(_child.ToString() != "None")
        {
            string result = string.Empty;
            
            // The order matters because Check stops writing once result is non-empty.
            Check(System, _child, ref result);
            Check(GameService, _child, ref result);
            Check(DinoUI, _child, ref result);
            Check(Resource, _child, ref result);
            Check(Group, _child, ref result);
            Check(DinoName, _child, ref result);
            Check(DinoStory, _child, ref result);
            Check(DinoSkinName1, _child, ref result);
            Check(DinoSkinName2, _child, ref result);
            Check(DinoSkinName3, _child, ref result);
            Check(UI, _child, ref result);
            Check(Battle, _child, ref result);

            return result;
        }

        return string.Empty;
    }

    /// <summary>
    /// Writes only while _str is still empty, so the first section with a non-empty value wins. A
    /// match with an empty attribute leaves _str empty, and later sections can still fill it.
    /// </summary>
    public static void Check<T>(XmlElement _element, T _child, ref string _str)
    {
        if (_element[_child.ToString()] != null && _str == string.Empty)
        {
            _str = _element[_child.ToString()].GetAttribute(GetLanguageSelect);
        }
    }

    #region Element

    /// <summary>
    /// The member names are attribute names in the language file, but GetLanguageSelect only
    /// produces en and ko.
    /// </summary>
    public enum EnumLanguage
    {
        zh,
        en,
        ja,
        ko,
        pt,
        vi,
    }

    /// <summary>
    /// Each member name must match a child element name in the language file for a lookup to return
    /// text.
    /// </summary>
    public enum ResourceElement
    {
        None,
        
        Reward,
        MaxDice,
        Receive,
        WatchReward,
        WatchRewardQuestion,
        WatchRewardResult1,
        WatchRewardResult2,
        RewardFailGetCoin,
        RewardFailGetDouble,
        RewardFailContinue,
        DiceBuy,
        DiceBuyInfo,
        PurchaseFailed,

        DinoCoin,

        RewardDouble,

        Shop,
        PaidShop,
        ThankPurchase,
        Price,
    }
    
    public enum GameServiceElement
    {
        None,
        
        CloudSaveQuestion,
        LogoutQuestion,
        
        LoginInfo,
        Login,
        Logout,
        Save,
        Load,

        SuccessLogin,
        FailLogin,
        SuccessSave,
        FailSave,
        SuccessLoad,
        FailLoad,
        
        FailOpen,
    }
    
    public enum UIElement
    {
        None,
        
        DinoBattle,
        DinoGacha,
        DinoManagement,
        AttackGuide,
        BattleStart,
        MotionSelect,
        AllUnlock,
        SelectingDino,
        HowTo,
        CoinEnough,
        CoinGetTip,
        HowToExp,
        OverlapItem,

        Level,
        Exp,
        Up,
        LevelUp,
        ExpUp,
        Center,
        LevelUpCenterInfo,
        TotalSumLevel,

        BuyDino,
        BuyStory,
        BuySkin,
        BuyMotion,

        Random,
        Select,
        Default,
        New,
        Complete,

        Gacha,
        Etc,
        Unlock,

        Battle,
        Story,
        Motion,

        Collect,

        UnusedPoints,
    }

    public enum DinoUIElement
    {
        None,
        
        Dino,
        
        Skin,
        Skin0,
        Skin1,
        Skin2,
        Skin3,
        
        Stat,
        Attack,
        Smash,
        Defence,
        Vitality,
        Value,

        StatPoint,
        StatPointReset,
    }
    
    public enum SystemElement
    {
        None,
        
        Ok,
        Yes,
        No,

        Language,
        
        NoInternet,
    }

    public enum GroupElement
    {
        None,
        All,
        StormDragon,
        HolyDino,
        DoubleTarget,
        BlackUnion,
        MachineCorps,
        PteranLab,
        BladeOfNinja,

        Independent,
    }

    public enum DinoNameElement
    {
        None,
        
        Dino1,
        Dino2,
        Dino3,
        Dino4,
        Dino5,
        Dino7,
        Dino8,
        Dino9,
        Dino11,
        Dino12,
        Dino13,
        Dino14,
        Dino15,
        Dino16,
        Dino17,
        Dino18,
        Dino19,
        Dino21,
        Dino22,
        Dino23,
        Dino31,
        Dino42,
        Dino46,
        Dino60,
        Dino61,
        Dino62,
        Dino63,
        Dino64,
        Dino65,
        Dino66,
        Dino67,
    }

    public enum DinoStoryElement
    {
        None,
        
        Dino1,
        Dino2,
        Dino3,
        Dino4,
        Dino5,
        Dino7,
        Dino8,
        Dino9,
        Dino11,
        Dino12,
        Dino13,
        Dino14,
        Dino15,
        Dino16,
        Dino17,
        Dino18,
        Dino19,
        Dino21,
        Dino22,
        Dino23,
        Dino31,
        Dino42,
        Dino46,
        Dino60,
        Dino61,
        Dino62,
        Dino63,
        Dino64,
        Dino65,
        Dino66,
        Dino67,
    }
    
    public enum DinoSkinName1Element
    {
        None,
        
        Dino1,
        Dino2,
        Dino3,
        Dino4,
        Dino5,
        Dino7,
        Dino8,
        Dino9,
        Dino11,
        Dino12,
        Dino13,
        Dino14,
        Dino15,
        Dino16,
        Dino17,
        Dino18,
        Dino19,
        Dino21,
        Dino22,
        Dino23,
        Dino31,
        Dino42,
        Dino46,
        Dino60,
        Dino61,
        Dino62,
        Dino63,
        Dino64,
        Dino65,
        Dino66,
        Dino67,
    }
    
    public enum DinoSkinName2Element
    {
        None,
        
        Dino1,
        Dino2,
        Dino3,
        Dino4,
        Dino5,
        Dino7,
        Dino8,
        Dino9,
        Dino11,
        Dino12,
        Dino13,
        Dino14,
        Dino15,
        Dino16,
        Dino17,
        Dino18,
        Dino19,
        Dino21,
        Dino22,
        Dino23,
        Dino31,
        Dino42,
        Dino46,
        Dino60,
        Dino61,
        Dino62,
        Dino63,
        Dino64,
        Dino65,
        Dino66,
        Dino67,
    }
    
    public enum DinoSkinName3Element
    {
        None,
        
        Dino1,
        Dino2,
        Dino3,
        Dino4,
        Dino5,
        Dino7,
        Dino8,
        Dino9,
        Dino11,
        Dino12,
        Dino13,
        Dino14,
        Dino15,
        Dino16,
        Dino17,
        Dino18,
        Dino19,
        Dino21,
        Dino22,
        Dino23,
        Dino31,
        Dino42,
        Dino46,
        Dino60,
        Dino61,
        Dino62,
        Dino63,
        Dino64,
        Dino65,
        Dino66,
        Dino67,
    }

    public enum BattleElement
    {
        None,
        
        SurrenderBattle,
        AdContinue,
        NormalBattle,
        Battle,
        Victory,
        Defeat,
        Surrender,
        
        Easy,
        Normal,
        Hard,
        VeryHard,
        Expert,
    }

    #endregion
}
