// The host's prefabs and placeholder assets: inert assets (Engine.Asset) that the scenes reference
// and that Resources.Load finds under the paths the code uses.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

static class Assets
{
    public static GameObject DinoCard, OpponentCard, GachaEgg;
    public static GameObject Explosion, Hit, Heal, BackLight;
    static GameObject[] spineSprite, spineUI;
    static GameObject dino16Sprite_R, dino16UI_R, dino31Sprite_R, dino31UI_R, dino46Sprite_R, dino46UI_R;

    public static void Register()
    {
        Resources.Register("Alert/Alert", Prefab("Alert", typeof(Alert)));
        Resources.Register("Alert/AlertWindow", Prefab("AlertWindow", typeof(AlertWindow)));
        Resources.Register("Alert/CoinAlert", Prefab("CoinAlert", typeof(CoinAlert)));
        Resources.Register("Loading/Loading", Prefab("Loading", typeof(LoadingAnimation)));
        Resources.Register("Option/Option", Prefab("Option", typeof(Option)));
        Resources.Register("Sound/sysCancel", Wiring.Blank(typeof(AudioClip), "sysCancel"));
        Resources.Register("GPGS/Cover", Wiring.Blank(typeof(Texture2D), "Cover"));

        DinoCard = Prefab("DinoCard", typeof(DinoCard));
        OpponentCard = Prefab("OpponentCard", typeof(OpponentCard));
        GachaEgg = Prefab("GachaEgg", typeof(GachaEgg));
        Explosion = Prefab("Explosion", typeof(ParticleSystem), typeof(ParticleAutoRemove));
        Hit = Prefab("Hit", typeof(ParticleSystem), typeof(ParticleAutoRemove));
        Heal = Prefab("Heal", typeof(ParticleSystem), typeof(ParticleAutoRemove));
        BackLight = Prefab("BackLight", typeof(ParticleSystem), typeof(ParticleAutoRemove));

        // PublicData's arrays are indexed by the dino's place in the 33-dino table.
        int[] numbers = DinoSetting.setting.Keys.ToArray();
        spineSprite = new GameObject[numbers.Length];
        spineUI = new GameObject[numbers.Length];
        foreach (int number in numbers)
        {
            int index = DinoDataFunction.GetNumberToIndex(number);
            spineSprite[index] = Dino("dino" + number + "Sprite", true);
            spineUI[index] = Dino("dino" + number + "UI", false);
        }
        dino16Sprite_R = Dino("dino16Sprite_R", true); dino16UI_R = Dino("dino16UI_R", false);
        dino31Sprite_R = Dino("dino31Sprite_R", true); dino31UI_R = Dino("dino31UI_R", false);
        dino46Sprite_R = Dino("dino46Sprite_R", true); dino46UI_R = Dino("dino46UI_R", false);
    }

    /// <summary>Sets PublicData's spine prefabs (its sprites are left to the wiring).</summary>
    public static void Fill(PublicData data)
    {
        data.spineSprite = spineSprite;
        data.spineUI = spineUI;
        data.dino16Sprite_R = dino16Sprite_R; data.dino16UI_R = dino16UI_R;
        data.dino31Sprite_R = dino31Sprite_R; data.dino31UI_R = dino31UI_R;
        data.dino46Sprite_R = dino46Sprite_R; data.dino46UI_R = dino46UI_R;
    }

    /// <summary>A prefab: one object holding the given components, wired among themselves.</summary>
    static GameObject Prefab(string name, params Type[] components) => Engine.Asset(() =>
    {
        var go = new GameObject(name);
        var roots = components.Select(t => go.AddComponent(t)).ToList();
        Wiring.Wire(roots);
        return go;
    });

    /// <summary>A dino: SpineController + DinoSpine over a child skeleton (SkeletonAnimation with a
    /// MeshRenderer in battle, SkeletonGraphic in UI) whose placeholder data has every motion and skin.</summary>
    static GameObject Dino(string name, bool isSprite) => Engine.Asset(() =>
    {
        var go = new GameObject(name);
        var skeleton = new GameObject("skeleton");
        skeleton.transform.SetParent(go.transform, false);
        var data = new SkeletonDataAsset(new global::Spine.SkeletonData(
            Enum.GetNames(typeof(SpineController.motion)), 1f, new[] { "skin1", "skin2", "skin3" }) { Name = name });
        if (isSprite)
        {
            skeleton.AddComponent<SkeletonAnimation>().skeletonDataAsset = data;
            skeleton.AddComponent<MeshRenderer>();
        }
        else skeleton.AddComponent<SkeletonGraphic>().skeletonDataAsset = data;
        go.AddComponent<SpineController>().isSprite = isSprite;
        go.AddComponent<DinoSpine>();
        return go;
    });
}
