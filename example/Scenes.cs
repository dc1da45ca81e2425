// The host's scene builders: each scene is a GameObject named "Canvas" plus the game's root
// components (some start hidden, as windows the code opens), wired by Wiring.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Scenes
{
    public static void Register()
    {
        // Each name maps to a builder; a scene is built only when SceneManager loads that name.
        SceneManager.Register("Main", BuildMain);
        SceneManager.Register("InGame", BuildInGame);
        SceneManager.Register("LoadingScene01", () => new Builder().Add("LoadingScene01Animation", typeof(LoadingScene01Animation)).Wire());
        SceneManager.Register("LoadingScene02", () => new Builder().Add("LoadingScene02Animation", typeof(LoadingScene02Animation)).Wire());
    }

    static void BuildMain()
    {
        // Roots are kept in the order they are added, and Wire processes them in that order.
        var s = new Builder()
            .Add("Main", typeof(Main))
            .Add("PublicData", typeof(PublicData))
            .Add("Buttons", typeof(Buttons))
            .Add("DinoSound", typeof(DinoSound))
            .Add("ResourceBanner", typeof(ResourceBanner))
            .Hidden("Gacha", typeof(GachaUI), typeof(Gacha), typeof(GAnimation), typeof(GFunction), typeof(GSpine))
            .Hidden("GContinueUI", typeof(GContinueUI))
            .Hidden("DinoBattle", typeof(DinoBattle), typeof(DinoBattleSelect))
            .Hidden("Shop", typeof(Shop))
            .Hidden("Management", typeof(Management), typeof(MDropdown))
            // MInfo opens last so that the parts it drives are awake first.
            .Hidden("MInfo", typeof(MInfoSpine), typeof(MInfoView), typeof(MInfoStat), typeof(MInfoCollect),
                typeof(MInfoStory), typeof(MInfoSkin), typeof(MInfoMotion), typeof(MInfo))
            .Hidden("MBuyQuestion", typeof(MBuyQuestion))
            .Hidden("MStatUp", typeof(MStatUp))
            .Hidden("MStory", typeof(MStory))
            .Hidden("LevelUpCenter", typeof(LevelUpCenter), typeof(LAnimation), typeof(LUI), typeof(LFunction))
            .Add("GameServiceUI", typeof(GameServiceUI))
            .Add("GameService", typeof(GameService))
            .Add("GameCheat", typeof(GameCheat))
            .Add("NetworkLoadingManager", typeof(NetworkLoadingManager))
            .Add("BriveNexBanner", typeof(BriveNexBanner));
        // These assignments come before Wire because Wiring leaves non-null fields alone. Setting
        // them first keeps the real prefabs and spine arrays instead of blank placeholders.
        Assets.Fill(s.Get<PublicData>());
        s.Get<GAnimation>().eggPrefab = Assets.GachaEgg;
        s.Get<GAnimation>().backLightParticlePrefab = Assets.BackLight;
        s.Get<DinoBattleSelect>().cardPrefab = Assets.OpponentCard;
        s.Get<Management>().cardPrefab = Assets.DinoCard;
        s.Wire();
        // MDropdown's dropdown field is null until Wire fills it with a placeholder Dropdown, so
        // the change listener can only be attached afterwards.
        var dropdown = s.Get<MDropdown>();
        dropdown.dropdown.onValueChanged.AddListener(_ => dropdown._DropdownChange());
    }

    static void BuildInGame()
    {
        var s = new Builder()
            .Add("InGame", typeof(InGame))
            .Add("PublicData", typeof(PublicData))
            .Add("Buttons", typeof(Buttons))
            .Add("DinoSound", typeof(DinoSound))
            .Add("Scene02Game", typeof(Scene02GameData), typeof(Scene02GameUI), typeof(Scene02GameAction), typeof(Scene02GameFlow))
            .Add("playerInfo", typeof(InfoContainer))
            .Add("enemyInfo", typeof(InfoContainer))
            // The action panel opens as each round begins and closes while the round plays (its tween).
            .Hidden("ActionInfoUser", typeof(ActionInfoUser))
            .Add("ActionInfoEnemy", typeof(ActionInfoEnemy))
            .Add("GameIcon", typeof(GameIcon))
            .Add("GameGuide", typeof(GameGuide))
            .Hidden("GameResult", typeof(GameResult), typeof(GameResultUI), typeof(GameResultFunction), typeof(GameResultAnimation))
            .Hidden("GameResultDiceBuyQuestion", typeof(GameResultDiceBuyQuestion))
            .Add("Surrender", typeof(Surrender));
        Assets.Fill(s.Get<PublicData>());
        var flow = s.Get<Scene02GameFlow>();
        flow.explosionPrefab = Assets.Explosion;
        flow.hitPrefab = Assets.Hit;
        flow.healPrefab = Assets.Heal;
        s.Wire();
        // The result window's animation moves the same objects the window's UI fills.
        var result = s.Get<GameResultAnimation>();
        var resultUI = s.Get<GameResultUI>();
        // These run after Wire and replace the placeholders Wiring gave GameResultAnimation with
        // GameResultUI's own objects. As a result, both components act on the same text, slider
        // and exp text.
        result.resultTextTrnas = resultUI.gameResultText.transform;
        result.expSlider = resultUI.expSlider;
        result.expText = resultUI.expText;
        // The tween is pointed at the panel's own transform, so tweening it moves the
        // ActionInfoUser object.
        s.Get<ActionInfoUser>().tween.rectTransform = (RectTransform)s.Get<ActionInfoUser>().transform;
    }

    /// <summary>Creates the scene's "Canvas" and its root objects; Wire then fills their fields.</summary>
    sealed class Builder
    {
        /// <summary>
        /// This holds every component added, including those on hidden objects, in the order added.
        /// Get and Wire both read it.
        /// </summary>
        readonly List<Component> roots = new List<Component>();

        /// <summary>
        /// The Canvas object is created but not kept, and root objects are not parented to it.
        /// </summary>
        public Builder() => new GameObject("Canvas").AddComponent<Canvas>();

        public Builder Add(string name, params Type[] components) => Root(name, false, components);
        public Builder Hidden(string name, params Type[] components) => Root(name, true, components);

        Builder Root(string name, bool hidden, Type[] components)
        {
            var go = new GameObject(name);
            // The object is deactivated before its components are added, so they are placed on an
            // already hidden object.
            if (hidden) go.SetActive(false);
            foreach (var type in components) roots.Add(go.AddComponent(type));
            return this;
        }

        /// <summary>
        /// First returns the earliest root of type T and throws if there is none. In InGame,
        /// Get&lt;InfoContainer&gt; returns the "playerInfo" one.
        /// </summary>
        public T Get<T>() where T : Component => roots.OfType<T>().First();

        public Builder Wire()
        {
            Wiring.Wire(roots);
            return this;
        }
    }
}
