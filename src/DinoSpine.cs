/*
 * Plays one character's animations and its entry walk by turning game requests into calls on the
 * SpineController on the same GameObject. Callers pass integer codes, and these pick a normal, S1,
 * S2, or robot/S3 variant of attack, smash, defence and transformation motions. Each one-shot
 * action also queues a looping stand motion, so the character goes back to idle afterwards. Move
 * starts a coroutine that lerps the transform between start and end constants, one fixed-update
 * step at a time, and switches to stand on arrival. Awake must run before any other method,
 * because every call goes through the cached controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DinoSpine : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from the same GameObject. Every public method dereferences it, so if the
    /// component is missing, the first call fails with a null reference.
    /// </summary>
    SpineController spine;

    /// <summary>
    /// Fraction of the walk completed per second of game time. At 0.6, the lerp parameter reaches 1
    /// after about 1 / 0.6 ≈ 1.67 seconds.
    /// </summary>
    float moveSpeed = 0.6f;

    void Awake()
    {
        spine = GetComponent<SpineController>();
    }

    /// <summary>
    /// Sets the controller's mix duration to 0.1 for later motion changes. Call it after Awake.
    /// </summary>
    public void Init() {
        spine.SetMixDuration(0.1f);
    }

    public void SetSkin(SpineController.Skin _skin) {
        spine.SetSkin(_skin);
    }

    /// <summary>
    /// Maps 0, 1, 2 and 3 to none, skin1, skin2 and skin3. Any other value matches no case and
    /// leaves the current skin unchanged.
    /// </summary>
    public void SetSkin(int _skin) {
        switch (_skin) {
            case 0:
                spine.SetSkin(SpineController.Skin.none);
                break;
            case 1:
                spine.SetSkin(SpineController.Skin.skin1);
                break;
            case 2:
                spine.SetSkin(SpineController.Skin.skin2);
                break;
            case 3:
                spine.SetSkin(SpineController.Skin.skin3);
                break;
        }
    }

    /// <summary>
    /// Both getters read the current motion time from the controller. This one passes 0.5f, while
    /// GetTightTime uses the controller's default argument.
    /// </summary>
    public float GetTime() {
        return spine.GetCurrentMotionTime(0.5f);
    }

    public float GetTightTime() {
        return spine.GetCurrentMotionTime();
    }

    public bool CompareCurrentMotion(SpineController.motion _motion) {
        return spine.CompareCurrentMotion(_motion);
    }

    /// <summary>
    /// Starts the run motion and flips the enemy horizontally before the walk coroutine begins. A
    /// player character is left unflipped.
    /// </summary>
    public void Move(bool _isRobot, GameEnum.Player _player) {

        SetRun(_isRobot);

        switch (_player) {
            case GameEnum.Player.Player:
                break;
            case GameEnum.Player.Enemy:
                spine.FlipX();
                break;
        }       

        StartCoroutine(IEMove(_isRobot, _player));
    }

    /// <summary>
    /// The position is written before each yield, so the first step sits exactly on the start
    /// constant. After that, time grows by moveSpeed times the step's delta. Example: with a 0.02 s
    /// fixed step, time rises by 0.012 per step, and the loop ends after about 84 steps.
    /// </summary>
    IEnumerator IEMove(bool _isRobot, GameEnum.Player _player) 
    {
        WaitForFixedUpdate waitFrame = new WaitForFixedUpdate();

        float time = 0;
        while (time < 1) {

            switch (_player) {
                case GameEnum.Player.Player:
                    transform.position = Vector2.Lerp(GameConst.PLAYER_VECTOR_START, GameConst.PLAYER_VECTOR_END, time);
                    break;
                case GameEnum.Player.Enemy:
                    transform.position = Vector2.Lerp(GameConst.ENEMY_VECTOR_START, GameConst.ENEMY_VECTOR_END, time);
                    break;
            }

            yield return waitFrame;
            time += moveSpeed * Time.deltaTime;
        }

        // The loop exits as soon as time reaches 1, and its last write used a value below 1. The
        // end constant is therefore assigned directly before switching to the stand motion.
        transform.position = _player == GameEnum.Player.Player ? GameConst.PLAYER_VECTOR_END : GameConst.ENEMY_VECTOR_END;
        SetStand(_isRobot);
    }

    public void FlipX() {
        spine.FlipX();
    }

    public void SetSortingOrder(int _Layer) {
        spine.SetSortingOrder(_Layer);
    }

    /// <summary>
    /// Robot and normal forms each have their own stand and run motion. These use the one-argument
    /// SetMotion, while the action methods pass false.
    /// </summary>
    public void SetStand(bool _isRobot) {
        if (_isRobot) {
            spine.SetMotion(SpineController.motion.R_stand);
        } else {
            spine.SetMotion(SpineController.motion.N_stand);
        }
    }

    public void SetRun(bool _isRobot) {
        if (_isRobot) {
            spine.SetMotion(SpineController.motion.R_run);
        } else {
            spine.SetMotion(SpineController.motion.N_run);
        }
    }

    /// <summary>
    /// Codes come in groups of three: 0-2 normal, 3-5 S1, 6-8 S2, and 9-11 robot or S3 depending on
    /// _isRobot. Example: Attack(7, false) plays S2_atk2 once. A code outside 0-11 sets no motion
    /// but still queues the stand motion below.
    /// </summary>
    public void Attack(int _motion, bool _isRobot) {

        switch (_motion) {
            case 0:
                spine.SetMotion(SpineController.motion.N_atk1, false);
                break;
            case 1:
                spine.SetMotion(SpineController.motion.N_atk2, false);
                break;
            case 2:
                spine.SetMotion(SpineController.motion.N_atk3, false);
                break;
            case 3:
                spine.SetMotion(SpineController.motion.S1_atk1, false);
                break;
            case 4:
                spine.SetMotion(SpineController.motion.S1_atk2, false);
                break;
            case 5:
                spine.SetMotion(SpineController.motion.S1_atk3, false);
                break;
            case 6:
                spine.SetMotion(SpineController.motion.S2_atk1, false);
                break;
            case 7:
                spine.SetMotion(SpineController.motion.S2_atk2, false);
                break;
            case 8:
                spine.SetMotion(SpineController.motion.S2_atk3, false);
                break;
            case 9:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_atk1, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_atk1, false);
                }
                break;
            case 10:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_atk2, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_atk2, false);
                }
                break;
            case 11:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_atk3, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_atk3, false);
                }
                break;
        }

        // Queues the looping stand motion for the current form after the one-shot attack, so the
        // character returns to idle once the attack finishes.
        if (_isRobot) {
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// Uses the first code of each attack group (0, 3, 6, 9), plus 1 and 10 for the second smash
    /// variants. Codes 2, 4, 5, 7, 8 and 11 match no case, so only the stand motion is queued for
    /// them.
    /// </summary>
    public void Smash(int _motion , bool _isRobot) {

        switch (_motion) {
            case 0:
                spine.SetMotion(SpineController.motion.N_atk4, false);
                break;
            case 1:
                spine.SetMotion(SpineController.motion.N_atk5, false);
                break;
            case 3:
                spine.SetMotion(SpineController.motion.S1_atk4, false);
                break;
            case 6:
                spine.SetMotion(SpineController.motion.S2_atk4, false);
                break;
            case 9:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_atk4, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_atk4, false);
                }
                break;
            case 10:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_atk5, false);
                } else {
                }
                break;
        }

        if (_isRobot) {
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// Within each group, the first code defends and the next one dashes: 0/1 normal, 3/4 S1, 6/7
    /// S2, and 9/10 robot or S3. Example: Defence(4, false) plays S1_dash once, then stands.
    /// </summary>
    public void Defence(int _motion, bool _isRobot) {

        switch (_motion) {
            case 0:
                spine.SetMotion(SpineController.motion.N_def, false);
                break;
            case 1:
                spine.SetMotion(SpineController.motion.N_dash, false);
                break;
            case 3:
                spine.SetMotion(SpineController.motion.S1_def, false);
                break;
            case 4:
                spine.SetMotion(SpineController.motion.S1_dash, false);
                break;
            case 6:
                spine.SetMotion(SpineController.motion.S2_def, false);
                break;
            case 7:
                spine.SetMotion(SpineController.motion.S2_dash, false);
                break;
            case 9:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_def, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_def, false);
                }
                break;
            case 10:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_dash, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_dash, false);
                }
                break;
        }

        if (_isRobot) {
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// Plays the cry once and then returns to the stand motion of the same form.
    /// </summary>
    public void Cry(bool _isRobot) {
        if (_isRobot) {
            spine.SetMotion(SpineController.motion.R_cry, false);
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.SetMotion(SpineController.motion.N_cry, false);
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// Skin index 0 switches straight to the normal stand through the one-argument SetMotion.
    /// Indices 1-3 play the matching transformation once, and index 3 picks robot or S3. The stand
    /// queued afterwards follows _isRobot, not the skin index.
    /// </summary>
    public void Trans(int _skin , bool _isRobot) {
        switch (_skin) {
            case 0:
                spine.SetMotion(SpineController.motion.N_stand);
                break;
            case 1:
                spine.SetMotion(SpineController.motion.S1_trans, false);
                break;
            case 2:
                spine.SetMotion(SpineController.motion.S2_trans, false);
                break;
            case 3:
                if (_isRobot) {
                    spine.SetMotion(SpineController.motion.R_trans, false);
                } else {
                    spine.SetMotion(SpineController.motion.S3_trans, false);
                }
                break;
        }

        if (_isRobot) {
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// The non-robot form uses the BF_hit motion and then returns to the normal stand.
    /// </summary>
    public void Hit(bool _isRobot) {
        if (_isRobot) {
            spine.SetMotion(SpineController.motion.R_hit, false);
            spine.AddMotion(SpineController.motion.R_stand, true, 0);
        } else {
            spine.SetMotion(SpineController.motion.BF_hit, false);
            spine.AddMotion(SpineController.motion.N_stand, true, 0);
        }
    }

    /// <summary>
    /// No stand motion is queued, so the defeat motion remains the character's final state.
    /// </summary>
    public void Defeat(bool _isRobot) {
        if (_isRobot) {
            spine.SetMotion(SpineController.motion.R_defeat, false);
        } else {
             spine.SetMotion(SpineController.motion.BF_defeat, false);
        }
    }
}
