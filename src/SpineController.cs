/*
 * Wraps one Spine skeleton, either a world-space SkeletonAnimation or a UI SkeletonGraphic chosen
 * by isSprite, behind a single API for playing, queuing and comparing motions, mixing, flipping,
 * sorting and skins. Awake looks up only the component that matches isSprite, so every public
 * method repeats the same branch and the other reference stays null; isSprite must therefore be
 * set before Awake and not changed later. Start hooks SpineSoundEvent to the animation state, so
 * Spine events whose names appear in Events become sound effects. Motions, skins and events are
 * all matched to Spine data by the exact text of their enum names.
 */
using System;
using UnityEngine;
using Spine.Unity;

public sealed class SpineController : MonoBehaviour
{
    /// <summary>
    /// True takes the SkeletonAnimation path and false the SkeletonGraphic path; it is read in
    /// Awake, so set it in the inspector or before the component wakes.
    /// </summary>
    public bool isSprite = false;
    [HideInInspector] SkeletonAnimation anim;
    [HideInInspector] SkeletonGraphic graphic;
    /// <summary>
    /// The first MeshRenderer found under this object, used only by SetSortingOrder.
    /// </summary>
    MeshRenderer meshRender;
    /// <summary>
    /// Each name is passed through ToString to the skeleton data, so it must equal an animation
    /// name there, including case; a renamed member makes that motion silently do nothing.
    /// </summary>
    public enum motion
    {
        BF_defeat,// ual_じごく_敗北=
        BF_hit,// ual_ボス戦被弾=
        N_cry,// ual_通常_泣き=
        N_run,// uga_通常_走り=
        N_stand,// ual_通常_待機=
        N_dash,// uga_通常_ダッシュ=
        N_def,// ual_通常_防御=
        N_atk1,// ual_通常_攻撃_掃除機=
        N_atk2,// ual_通常_攻撃=
        N_atk3,// ual_通常_攻撃_読み聞かせ=
        N_atk4,// ual_通常_攻撃_介護=
        N_atk5,// ual_通常_攻撃_教師=
        S1_trans,// ual_演出形態変化_掃除=
        S2_trans,// ual_形態変化_教師=
        S3_trans,// ual_演出_ロボ不問_介護=
        S1_atk1,// ual_掃除機形態_攻撃_特殊=
        S1_atk2,// ual_掃除機形態_攻撃_弱=
        S1_atk3,// ual_掃除機形態_攻撃_強=
        S1_atk4,// ual_掃除機形態_攻撃_歩行=
        S1_dash,// uga_掃除機形態_ダッシュ=
        S1_def,// ual_掃除機形態_防御=
        S2_atk1,// ual_教師形態_攻撃_特殊=
        S2_atk2,// ual_教師形態_攻撃_弱=
        S2_atk3,// ual_教師形態_攻撃_強=
        S2_atk4,// ual_教師形態_攻撃_歩行=
        S2_dash,// uga_教師形態_ダッシュ=
        S2_def,// ual_教師形態_防御=
        S3_atk1,// ual_読み聞かせ形態_攻撃_特殊=
        S3_atk2,// ual_読み聞かせ形態_攻撃_弱=
        S3_atk3,// ual_読み聞かせ形態_攻撃_強=
        S3_atk4,// ual_読み聞かせ形態_攻撃_歩行=
        S3_dash,// uga_読み聞かせ形態_ダッシュ=
        S3_def,// ual_読み聞かせ形態_防御=
        R_hit,// ual_ロボット_攻撃を受ける=
        R_defeat,// ual_ロボット_敗北するの=
        R_trans,// ual_ロボット_乗るの=
        R_cry,// ual_ロボット_悲しむの=
        R_run,// uga_ロボット_走る=
        R_stand,// ual_ロボット_立つ=
        R_atk1,// ual_ロボット_攻撃_パンチ=
        R_atk2,// ual_ロボット_攻撃_キック=
        R_atk3,// ual_ロボット_攻撃_特殊1=
        R_atk4,// ual_ロボット_攻撃_特殊2=
        R_atk5,// ual_ロボット_攻撃_特殊3=
        R_dash,// uga_ロボット_ダッシュ=
        R_def// ual_ロボット_防御=
    }
    /// <summary>
    /// Member names other than none are looked up as skin names in the skeleton data; none selects
    /// the data's default skin.
    /// </summary>
    public enum Skin
    {
        none,//default
        skin1,//skin-1
        skin2,//skin-2
        skin3,//skin-3
    }

    /// <summary>
    /// A Spine event plays a sound only if its name equals one of these names, and that name is
    /// then used as the key into DinoSound.sound.
    /// </summary>
    public enum Events
    {
        SE_DINO_DASH,
        SE_DINO_DASH2,
        SE_DINO_DASH3,
        SE_DINO_UNARU,
        SE_DINO_EYE,
        SE_DINO_FOOTSTEP,
        SE_DINO_FOOTSTEP2,
        SE_DINO_FOOTSTEP_ICE,
        SE_DINO_ATK1,
        SE_DINO_ATK2,
        SE_DINO_ATK3,
        SE_DINO_ATK_STONE,
        SE_DINO_BEAM,
        SE_DINO_BEAM2,
        SE_DINO_BEAM3,
        SE_DINO_BEAM4,
        SE_DINO_BEAM5,
        SE_DINO_BEAMGAGE,
        SE_DINO_BOOM,
        SE_DINO_GUN,
        SE_DINO_SHILDE,
        SE_DINO_SHILDE2,
        SE_DINO_WARP1,
        SE_DINO_WARP2,
        SE_DINO_WARP3,
        SE_DINO_WARP4,
        SE_DINO_CRY,
        SE_DINO_CHARGE_SHORT,
        SE_DINO_BOOST_SHORT,
        SE_DINO_GUN1,
        SE_DINO_BOOST_SHARP,
        SE_DINO_COMPUTER,
        SE_DINO_EMERALD,
        SE_DINO_FIRE,
        SE_DINO_SIREN,
        SE_DINO_MISSLE,
        SE_DINO_STONESLIDE,
        SE_DINO_SWORD1,
        SE_DINO_SWORD2,
        SE_DINO_SWORD3,
        SE_DINO_SWORD4,
        SE_DINO_SWORD5,
        SE_DINO_IRONBREAK,
        SE_DINO_BIGSPARK1,
        SE_DINO_BIGSPARK2,
        SE_DINO_BIGSPARK3,
        SE_DINO_BIGSPARK4,
        SE_DINO_BIGSPARK5,
        SE_DINO_BIGSPARK6,
        SE_DINO_BIGSPARK7,
        SE_DINO_ITEM_EQU,
        SE_DINO_RELOAD,
        SE_DINO_EMPTY_BULLET,
        SE_DINO_CRY_HIGHTONE,
        SE_DINO_WING,
        SE_DINO_SEARCH_BUSH,
        SE_DINO_ROBOT_MOVE,
        SE_DINO_ROBOT_MOVE2,
        SE_DINO_SELL,
        SE_DINO_ICE_STICK,
        SE_DINO_STEAM,
        SE_DINO_WATERLONG,
        SE_DINO_EXPLO,
        SE_DINO_BUFF1,
        SE_DINO_BUFF2,
        SE_DINO_BUFF3,
        SE_DINO_SPARK1,
        SE_DINO_SPARK2,
        SE_DINO_DASH_FIRE,
        SE_DINO_ATK_FIRE,
        SE_DINO_ATK_FIRE2,
        SE_DINO_ATK_FIRE3,
        SE_DINO_ATK_FIRE4,
        SE_DINO_ICE_BREATH,
        SE_DINO_MISSLE_ICE,
        SE_DINO_SWIM1,
        SE_DINO_SWIM2,
        SE_DINO_IRON_SHAKE,
        SE_DINO_BUBBLE1,
        SE_DINO_BUBBLE2,
        SE_DINO_GUN2,
        SE_DINO_GUN3,
        SE_DINO_WATER1,
        SE_DINO_WATER2,
        SE_DINO_HEAL,
        SE_DINO_WIND,
        SE_DINO_BLACKHOLE,
        SE_DINO_BUFF4,
        SE_DINO_ATK_DARK1,
        SE_DINO_ATK_DARK2,
        SE_DINO_WHIP,
        SE_DINO_WHIP2,
        SE_DINO_COMBINE,
        SE_DINO_ENGINE,
        SE_DINO_CAR_BREAK,
        SE_DINO_CAR_HORN,
        SE_DINO_DASH_HELI,
        SE_DINO_HELI_OFF,
        SE_DINO_HELI_ON,
        SE_DINO_IRON_SHORT,
        SE_DINO_ICE_AURORA,
        SE_DINO_MOTER,
        SE_DINO_MOTER2,
        SE_DINO_ROAR,
        SE_DINO_CRY_MSTR,
        SE_DINO_CATERPILLAR,
        SE_DINO_IRON_HIT,
        SE_DINO_SWAMP_SHORT,
        SE_DINO_SWAMP_HIT,
        SE_DINO_WIND2,
        SE_DINO_BIKE,
        SE_DINO_BIKE2,
        SE_DINO_BIKE3,
        SE_DINO_CHAINSAW,
        SE_ROBOTCOME,
        SE_DINO_LIGHT,
        SE_DINO_WAVE,
        SE_DINO_CRY_FEAR,
        SE_DINO_CRY_BIG,
        SE_DINO_BITE1,
        SE_DINO_DRIVE,
        SE_DINO_DROP_BALL,
        SE_DINO_CARENGINE,
        SE_DINO_CAR_ENGINE1,
        SE_DINO_CAR_ENGINE2,
        SE_DINO_CAR_ENGINE3,
        SE_DINO_BIKE_MOVE,
        SE_DINO_CARMOVE2,
        SE_DINO_GRILL1,
        SE_DINO_GRILL2,
        SE_DINO_SAND1,
        SE_DINO_SAND2,
        SE_DINO_SPLASH3,
        SE_DINO_WATER3,
        SE_DINO_WATER4
    }

    void Awake()
    {
        if (isSprite)
        {
            anim = GetComponentInChildren<SkeletonAnimation>();
        }
        else
        {
            graphic = GetComponentInChildren<SkeletonGraphic>();
        }

        meshRender = GetComponentInChildren<MeshRenderer>();
    }

    /// <summary>
    /// Sets the crossfade time used between any two animations that have no mix of their own, 0.2
    /// seconds by default; call it only after Awake has found the component.
    /// </summary>
    public void SetMixDuration(float _duration = 0.2f)
    {
        if (isSprite)
        {
            anim.state.Data.DefaultMix = _duration;
        }
        else
        {
            graphic.AnimationState.Data.DefaultMix = _duration;
        }
    }

    /// <summary>
    /// Subscribing in Start relies on Awake having already found the component whose animation
    /// state raises the events.
    /// </summary>
    void Start()
    {
        if (isSprite)
        {
            anim.state.Event += SpineSoundEvent;
        }
        else
        {
            graphic.AnimationState.Event += SpineSoundEvent;
        }
    }

    void SpineSoundEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.Data.Name;
        // The enum names are fetched on every event and scanned one by one; the comparison is
        // exact and case-sensitive, so an event with any other name is ignored without error.
        string[] names = Enum.GetNames(typeof(Events));
        for(int i = 0; i < names.Length; i++)
        {
            if(names[i] == eventName)
            {
                // The matched event name doubles as the key into DinoSound.sound; break stops at
                // the first match because enum names are unique.
                Singleton<SoundManager>.singleton.SEPlay(DinoSound.sound[eventName]);
                break;
            }
        }
    }

    /// <summary>
    /// Replaces whatever plays on track 0 at once; when the skeleton data lacks an animation with
    /// the motion's name, the call does nothing and the current motion keeps running.
    /// </summary>
    public void SetMotion(motion _motionName, bool loop = true)
    {
        if (isSprite)
        {
            if (anim.Skeleton.Data.FindAnimation(_motionName.ToString()) != null)
            {
                anim.state.SetAnimation(0, _motionName.ToString(), loop);
            } 
        }
        else
        {
            if (graphic.SkeletonData.FindAnimation(_motionName.ToString()) != null)
            {
                graphic.AnimationState.SetAnimation(0, _motionName.ToString(), loop);
            }
        }
    }

    /// <summary>
    /// Queues the motion on track 0 after the current entry instead of interrupting it, passing
    /// mixDelay as Spine's delay argument; like SetMotion, it skips names absent from the data.
    /// </summary>
    public void AddMotion(motion _motionName, bool loop = true, float mixDelay = 0)
    {
        if (isSprite)
        {
            if (anim.skeleton.Data.FindAnimation(_motionName.ToString()) != null)
            {
                anim.state.AddAnimation(0, _motionName.ToString(), loop, mixDelay);
            }
        }
        else
        {
            if (graphic.SkeletonData.FindAnimation(_motionName.ToString()) != null)
            {
                graphic.AnimationState.AddAnimation(0, _motionName.ToString(), loop, mixDelay);
            }
        }
    }

    /// <summary>
    /// Maps the name of the animation on track 0 back to a motion with Enum.Parse and compares the
    /// two; an empty track gives false, while an animation whose name is not a motion member makes
    /// Enum.Parse throw ArgumentException.
    /// </summary>
    public bool CompareCurrentMotion(motion _motion)
    {
        if (isSprite)
        {
            if (anim.state.GetCurrent(0) != null)
            {
                if (_motion == (motion)Enum.Parse(typeof(motion), anim.state.GetCurrent(0).Animation.Name))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        else
        {
            if (graphic.AnimationState.GetCurrent(0) != null)
            {
                if (_motion == (motion)Enum.Parse(typeof(motion), graphic.AnimationState.GetCurrent(0).Animation.Name))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
    }


    /// <summary>
    /// Toggles the skeleton's horizontal flip and mirrors the child object's local x, e.g. 1.5
    /// becomes -1.5; two calls restore both the flip and the position.
    /// </summary>
    public void FlipX()
    {
        if (isSprite)
        {
            anim.skeleton.FlipX = !anim.skeleton.FlipX;
            var position = anim.gameObject.transform.localPosition;
            anim.gameObject.transform.localPosition = new Vector3(position.x * (-1), position.y, position.z);
        }
        else
        {
            graphic.Skeleton.FlipX = !graphic.Skeleton.FlipX;
            var position = graphic.gameObject.transform.localPosition;
            graphic.gameObject.transform.localPosition = new Vector3(position.x * (-1), position.y, position.z);
        }
    }

    /// <summary>
    /// Returns the full length of the animation on track 0 plus extraTime, not the time left, e.g.
    /// a 1.2 second motion with extraTime 0.3 gives 1.5; track 0 must hold an entry, since it is
    /// read without a check.
    /// </summary>
    public float GetCurrentMotionTime(float extraTime = 0.0f)
    {
        if (isSprite)
        {
            return anim.state.GetCurrent(0).Animation.Duration + extraTime;
        }
        else
        {
            return graphic.AnimationState.GetCurrent(0).Animation.Duration + extraTime;
        }
    }

    /// <summary>
    /// Looks the motion up by name and returns its duration in seconds, or 0 when the skeleton data
    /// has no such animation.
    /// </summary>
    float FindMotionTime(motion _motionName)
    {
        if (isSprite)
        {
            if (anim.skeleton.Data.FindAnimation(_motionName.ToString()) != null)
            {
                return anim.skeleton.Data.FindAnimation(_motionName.ToString()).Duration;
            }
        }
        else
        {
            if (graphic.SkeletonData.FindAnimation(_motionName.ToString()) != null)
            {
                return graphic.SkeletonData.FindAnimation(_motionName.ToString()).Duration;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Writes the sorting order of the MeshRenderer cached in Awake; higher values draw over lower
    /// ones within the same sorting layer.
    /// </summary>
    public void SetSortingOrder(int _Layer)
    {
        meshRender.sortingOrder = _Layer;
    }

    /// <summary>
    /// True when the skeleton data has a skin whose name equals the enum member's name.
    /// </summary>
    bool HasSkin(Skin _skin)
    {
        if (isSprite)
        {
            if (anim.Skeleton.Data.FindSkin(_skin.ToString()) != null)
            {
                return true;
            }
        }
        else
        {
            if (graphic.SkeletonData.FindSkin(_skin.ToString()) != null)
            {
                return true;
            }
        }
        return false;
    }

    public void SetSkin(Skin _skin)
    {
        if (isSprite)
        {
            // Both none and a skin missing from the data fall back to the data's default skin, so
            // every call sets some skin rather than leaving the previous one.
            if (_skin != Skin.none)
            {
                if (HasSkin(_skin))
                {
                    anim.Skeleton.SetSkin(_skin.ToString());
                }
                else
                {
                    anim.Skeleton.SetSkin(anim.skeleton.Data.DefaultSkin);
                }
            }
            else
            {
                anim.Skeleton.SetSkin(anim.skeleton.Data.DefaultSkin);
            }
            // Resetting slots to the setup pose makes the new skin's attachments replace those
            // left by the old skin, and applying the animation state re-poses the skeleton at once
            // instead of waiting for the next update.
            anim.Skeleton.SetSlotsToSetupPose();
            anim.AnimationState.Apply(anim.Skeleton);
        }
        else
        {
            // Same selection as the branch above, applied to the SkeletonGraphic's skeleton and
            // data.
            if (_skin != Skin.none)
            {
                if (HasSkin(_skin))
                {
                    graphic.Skeleton.SetSkin(_skin.ToString());
                }
                else
                {
                    graphic.Skeleton.SetSkin(graphic.SkeletonData.DefaultSkin);
                }
            }
            else
            {
                graphic.Skeleton.SetSkin(graphic.SkeletonData.DefaultSkin);
            }
            graphic.Skeleton.SetSlotsToSetupPose();
            graphic.AnimationState.Apply(graphic.Skeleton);
        }
    }
}
