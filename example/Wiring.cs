// The host's one wiring helper: fills the serialized reference fields a Unity scene or prefab would hold.
// A field of a root's type points at that root; any other reference gets a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Wiring
{
    /// <summary>
    /// Only classes from this assembly are wired; fields that a type declares elsewhere are not
    /// filled.
    /// </summary>
    static readonly Assembly Game = typeof(Init).Assembly;

    /// <summary>Array and list lengths the code indexes, by "Type.field"; any other array gets 4.</summary>
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        ["PublicData.spineSprite"] = 33, ["PublicData.spineUI"] = 33,
        ["PublicData.illustSprite"] = 33, ["PublicData.headSprtie"] = 33, ["PublicData.emblemSprtie"] = 8,
        ["GachaUI.iconSprites"] = 4, ["GachaUI.canvasGroups"] = 2, ["GAnimation.leafClip"] = 3,
        ["GContinueUI.items"] = 11, ["GContinueUI.itemTrans"] = 11,
        ["GachaItem.buttonSprite"] = 2, ["GachaItem.iconSprite"] = 4,
        ["DinoBattle.colorTintObject"] = 5, ["DinoBattle.lockObject"] = 5,
        ["DinoBattle.maxDice"] = 5, ["DinoBattle.gameLevel"] = 5, ["DinoBattle.expReward"] = 5,
        ["DinoBattleSelect.buttonSprite"] = 2, ["DinoBattleSelect.pageButtonImages"] = 4,
        ["Shop.rewardInfoText"] = 2, ["Shop.ConsumableproductNameText"] = 5,
        ["Shop.ConsumableproductInfoText"] = 5, ["Shop.ConsumableproductPriceText"] = 5,
        ["Management.pageButtonSprites"] = 2, ["Management.pageButtonImages"] = 4,
        ["MInfoStat.levelText"] = 4, ["MInfoStat.statRankText"] = 4,
        ["MInfoStory.rectButtonSprite"] = 2, ["MInfoSkin.rectButtonSprite"] = 2,
        ["MInfoSkin.skinButtonImage"] = 4, ["MInfoSkin.skinLockObject"] = 4, ["MInfoSkin.skinSelectObject"] = 4,
        ["MInfoMotion.rectButtonSprite"] = 2,
        ["MInfoMotion.attackButtonImage"] = 3, ["MInfoMotion.attackLockObject"] = 3, ["MInfoMotion.attackSelectObject"] = 3,
        ["MInfoMotion.smashButtonImage"] = 2, ["MInfoMotion.smashLockObject"] = 2, ["MInfoMotion.smashSelectObject"] = 2,
        ["MInfoMotion.defenceButtonImage"] = 2, ["MInfoMotion.defenceLockObject"] = 2, ["MInfoMotion.defenceSelectObject"] = 2,
        ["MStatUp.statLevelText"] = 4, ["MStatUp.statText"] = 4,
        ["GameServiceUI.classSprites"] = 40,
        ["Alert.alertImages"] = 2, ["CoinAlert.alertImages"] = 2, ["CoinAlert.alertText"] = 2,
        ["GachaEgg.dustPaticles"] = 2,
        ["GameGuide.grayObject"] = 3, ["GameGuide.arrowImage"] = 3,
        ["ActionInfoUser.initButton"] = 3, ["ActionInfoUser.selectButton"] = 3, ["ActionInfoUser.nonSelectButton"] = 3,
        ["ActionInfoEnemy.actionObject"] = 3, ["InfoContainer.hpColor"] = 3, ["Scene02GameUI.mapSprites"] = 3,
        ["GameIcon.playerAction"] = 3, ["GameIcon.enemyAction"] = 3,
        ["GameIcon.iconRect"] = 2, ["GameIcon.group"] = 2, ["GameIcon.selectRect"] = 2,
        ["GameResultUI.diceLockObject"] = 3, ["GameResultUI.diceImage"] = 3, ["GameResultUI.diceLockButton"] = 3,
        ["GameResultUI.dicePriceCanvasGroup"] = 3, ["GameResultUI.diceOutline"] = 4,
        ["GameResultAnimation.diceRollEndParticle"] = 4, ["GameResultAnimation.diceSprite"] = 6,
        ["GameResultAnimation.diceImage"] = 4, ["GameResultAnimation.diceXText"] = 3, ["GameResultAnimation.dicePrice"] = 4,
        ["GameResultAnimation.diceTrans"] = 4, ["GameResultAnimation.dicePrcieTrans"] = 4,
    };
    /// <summary>
    /// This length is used for any array or List field whose "Type.field" key is missing from
    /// Lengths.
    /// </summary>
    const int DefaultLength = 4;

    /// <summary>Placeholders that a scene shows only when the code opens them.</summary>
    static readonly HashSet<string> StartHidden = new HashSet<string>
    {
        "BriveNexBanner.bannerContainer", "DinoBattleSelect.opponentSelectViewer", "Surrender.surrenderObject",
        "GameCheat.cheatObejct", "Option.gameInfoObejct", "Option.alertObejct", "Option.clickBlockObject",
        "GameServiceUI.clickBlockObject", "MBuyQuestion.alert",
        "GachaUI.overlapAlertObject", "GachaUI.expUpObject", "GachaUI.gachaInfoObject", "GachaUI.newDinoText",
    };

    /// <summary>Placeholders made inside another field's object (a text inside the panel the code shows).</summary>
    static readonly Dictionary<string, string> Inside = new Dictionary<string, string>
    {
        ["InGame.cheatText"] = "cheatObject", ["Surrender.surrenderText"] = "surrenderObject",
        ["Option.alertText"] = "alertObejct", ["Option.alertImages"] = "alertObejct",
        ["MBuyQuestion.alertText1"] = "alert", ["MBuyQuestion.alertText2"] = "alert", ["MBuyQuestion.alertImage"] = "alert",
        ["GachaUI.overlapItem"] = "overlapAlertObject", ["GachaUI.levelText"] = "overlapAlertObject",
        ["GachaUI.expSlider"] = "overlapAlertObject", ["GachaUI.expUp"] = "expUpObject", ["GachaUI.expValue"] = "expUpObject",
        ["GachaUI.gachaInfoText"] = "gachaInfoObject", ["GachaUI.infoIconImage"] = "gachaInfoObject",
        ["GContinueUI.infoText"] = "infoObject", ["GContinueUI.infoIcon"] = "infoObject",
        ["GContinueUI.overlapText"] = "overlapAlertObject", ["GContinueUI.expUpText"] = "overlapAlertObject",
        ["GachaItem.expSlider"] = "expObejct", ["GachaItem.expText"] = "expObejct",
        ["LUI.expSlider"] = "expObject", ["LUI.expText"] = "expObject",
        ["BriveNexBanner.bannerImage"] = "bannerContainer", ["GameResultUI.rewardAgainText"] = "defeatObjects",
    };

    /// <summary>
    /// Depth counts placeholder nesting. Roots are wired at 0, and a game component made as a
    /// placeholder is wired one level deeper, up to 2. Placeholders created while wiring a depth-2
    /// component keep null fields, which stops types that refer to each other from recursing
    /// forever.
    /// </summary>
    const int MaxDepth = 2;

    /// <summary>Wires every root, then the game components placed as placeholders (to MaxDepth).</summary>
    public static void Wire(IList<Component> roots)
    {
        // The loop iterates over a copy of the list.
        foreach (var root in roots.ToList()) Wire(root, roots, 0);
    }

    /// <summary>
    /// This walks from the owner's class up through its base classes while they stay in the game
    /// assembly. DeclaredOnly makes each field appear once, at its declaring class, including
    /// private fields of base classes.
    /// </summary>
    static void Wire(Component owner, IList<Component> roots, int depth)
    {
        // Only the game's own classes: the stand-ins' components set up their own fields.
        for (var t = owner.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                Fill(owner, f, roots, depth);
    }

    static object Fill(Component owner, FieldInfo f, IList<Component> roots, int depth)
    {
        object value = f.GetValue(owner);
        // Fields are skipped when they are not serialized, are marked HideInInspector, or already
        // hold a value. This keeps inline initializers and anything a builder set before Wire. A
        // value-type field is boxed to a non-null object, so ints, floats and structs are never
        // touched.
        if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector)) || value is not null) return value;
        // The key uses the declaring class, so Lengths, Inside and StartHidden entries must name
        // the class that declares the field, not a subclass.
        string key = f.DeclaringType.Name + "." + f.Name;
        var parent = owner.transform;
        if (Inside.TryGetValue(key, out string container))
            parent = ((GameObject)Fill(owner, f.DeclaringType.GetField(container), roots, depth)).transform;
        value = Make(f.FieldType, f.Name, key, parent, roots, depth);
        if (value != null) f.SetValue(owner, value);
        // Hiding happens after the field is set, and works whether the value is a component (via
        // its object) or a GameObject.
        if (StartHidden.Contains(key)) ((value as Component)?.gameObject ?? value as GameObject)?.SetActive(false);
        return value;
    }

    static bool IsSerialized(FieldInfo f) =>
        !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
        && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

    static object Make(Type type, string name, string key, Transform parent, IList<Component> roots, int depth)
    {
        // Strings become "" rather than null.
        if (type == typeof(string)) return "";
        if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            // For example, GContinueUI.items gets 11 elements named items0 to items10. An unlisted
            // array gets 4 elements.
            int n = Lengths.TryGetValue(key, out int len) ? len : DefaultLength;
            var items = type.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < n; i++)
            {
                // Value-type elements are left at their default. Reference elements are made like
                // a single field, named after the field plus the index, and share the field's key
                // and parent.
                object item = element.IsValueType ? Activator.CreateInstance(element) : Make(element, name + i, key, parent, roots, depth);
                if (type.IsArray) items[i] = item; else items.Add(item);
            }
            return items;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            var matches = roots.Where(type.IsInstanceOfType).ToList();
            // A component field links to a root of a matching type, preferring one whose object
            // name equals the field name, ignoring case. In InGame, a field named enemyInfo gets
            // the "enemyInfo" InfoContainer, while any other name gets the first match,
            // "playerInfo".
            if (matches.Count > 0)
                return matches.FirstOrDefault(r => string.Equals(r.gameObject.name, name, StringComparison.OrdinalIgnoreCase)) ?? matches[0];
            return Placeholder(type, name, parent, roots, depth);
        }
        // A GameObject field gets a new empty child of the parent, named after the field.
        if (type == typeof(GameObject)) return Child(parent, name);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Blank(type, name);
        // A plain [Serializable] class with a parameterless constructor is created with its
        // defaults but not wired further, since Wire handles only Components. Any other type
        // returns null and the field stays unset.
        if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    /// <summary>A child GameObject named after the field, holding a component of the field's type.</summary>
    static Component Placeholder(Type type, string name, Transform parent, IList<Component> roots, int depth)
    {
        var child = Child(parent, name);
        // A Transform field gets the child's own transform. An abstract type returns null, but the
        // empty child object has already been made.
        if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
        if (type.IsAbstract) return null;
        var component = child.AddComponent(type);
        switch (component)
        {
            case Text text: text.text = ""; break;
            case Dropdown dropdown:
                // MDropdown names one option per DinoSetting.Group.
                if (dropdown.captionText == null) dropdown.captionText = Placeholder(typeof(Text), "Label", dropdown.transform, roots, depth) as Text;
                // Options are added until there are as many as DinoSetting.Group has values;
                // existing options are kept.
                while (dropdown.options.Count < Enum.GetValues(typeof(DinoSetting.Group)).Length)
                    dropdown.options.Add(new Dropdown.OptionData());
                break;
        }
        // Only game components are wired further, one level deeper. Other components keep whatever
        // their own setup gives them.
        if (type.Assembly == Game && depth < MaxDepth) Wire(component, roots, depth + 1);
        return component;
    }

    static GameObject Child(Transform parent, string name)
    {
        var child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale unchanged by the
        // parent.
        child.transform.SetParent(parent, false);
        return child;
    }

    /// <summary>A blank asset (AudioClip, Sprite, Texture2D, ...) named after the field.</summary>
    public static UnityEngine.Object Blank(Type type, string name)
    {
        UnityEngine.Object asset;
        // A Sprite covers a whole 1x1 texture. Any other type is created through its parameterless
        // constructor, which may be non-public; Activator throws if the type has none.
        if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(1, 1);
        else asset = (UnityEngine.Object)Activator.CreateInstance(type, nonPublic: true);
        asset.name = name;
        return asset;
    }
}
