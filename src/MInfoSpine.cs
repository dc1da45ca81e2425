/*
 * Owns the animated preview on the info screen. SetSpine or ReInstantiate replace the child under
 * spinePosition with a prefab chosen by dinosaur and skin, and cache its DinoSpine. PlayMotion
 * then runs one coroutine at a time, which shrinks the preview, plays the chosen animation, waits
 * for its length and grows the preview back. Scaling uses a second coroutine handle, and each new
 * scale request stops the previous one. SetSpine must run before PlayMotion, SetSkin or SetStand
 * use dinoSpine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MInfoSpine : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    /// <summary>
    /// Animation component of the instance currently under spinePosition; it is replaced on every
    /// rebuild.
    /// </summary>
    private DinoSpine dinoSpine;

    public enum Motion { Attack, Smash, Defence, Skin }
    private Coroutine scaleCoroutine;

    public PublicData publicData;
    public Transform spinePosition;
    public MInfo minfo;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    /// <summary>
    /// Resets the scale to 0.7 at once, cancelling any running scale animation, then rebuilds the
    /// preview.
    /// </summary>
    public void SetSpine(int _index, int _number)
    {
        ChangeScale(0.7f);

        foreach (Transform child in spinePosition)
        {
            Destroy(child.gameObject);
        }

        // The prefab depends on whether the current skin is double-root, so a skin change can need
        // a different prefab.
        bool isDoubleRootSkin = DinoDataFunction.GetIsDoubleRootSkin(_number, data[_number].currentSkin);
        GameObject prefab = publicData.GetDinoUI(_index, _number, isDoubleRootSkin);
        GameObject dino = Instantiate(prefab, spinePosition);

        dinoSpine = dino.GetComponent<DinoSpine>();
    }

    /// <summary>
    /// Same rebuild as SetSpine but keeps the current scale, so it can run in the middle of an
    /// animation.
    /// </summary>
    public void ReInstantiate(int _index, int _number)
    {
        foreach (Transform child in spinePosition)
        {
            Destroy(child.gameObject);
        }

        bool isDoubleRootSkin = DinoDataFunction.GetIsDoubleRootSkin(_number, data[_number].currentSkin);
        GameObject prefab = publicData.GetDinoUI(_index, _number, isDoubleRootSkin);
        GameObject dino = Instantiate(prefab, spinePosition);

        dinoSpine = dino.GetComponent<DinoSpine>();
    }

    void ChangeScale(float _scale)
    {
        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
        }

        spinePosition.localScale = new Vector2(_scale, _scale);
    }

    void PlayChangeScale(float _scale)
    {
        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
        }

        scaleCoroutine = StartCoroutine(IEChageScale(_scale));
    }

    /// <summary>
    /// Moves the scale 0.02 per frame toward _scale and stops once it is within 0.05, so it halts
    /// short of the target: going from 0.7 toward 0.35, it ends a little above 0.35 after about 15
    /// frames. It works from the scale read at the start, not the live value.
    /// </summary>
    IEnumerator IEChageScale(float _scale)
    {
        Vector2 currentScale = spinePosition.localScale;
        float direction = _scale - currentScale.x > 0 ? 1 : -1;
        float speed = 0.02f * direction;

        while (true)
        {
            if (Mathf.Abs(currentScale.x - _scale) <= 0.05f)
            {
                yield break;
            }

            currentScale += new Vector2(speed, speed);

            spinePosition.localScale = currentScale;

            yield return null;
        }
    }

    Coroutine motionCoroutine;

    /// <summary>
    /// Stops any motion still running, so only the newest request animates.
    /// </summary>
    public void PlayMotion(int _index, int _number, Motion _selecMotion)
    {
        if (motionCoroutine != null)
        {
            StopCoroutine(motionCoroutine);
        }

        motionCoroutine = StartCoroutine(IEMotionPlay(_index, _number, _selecMotion));
    }

    IEnumerator IEMotionPlay(int _index, int _number, Motion _selecMotion)
    {
        // Every motion starts from the stand pose.
        SetStand(_number);

        // Switching to skin 0 starts growing back to 0.7 without waiting. Every other case waits,
        // through the yielded coroutine, until the shrink toward 0.35 finishes.
        if (_selecMotion == Motion.Skin && data[_number].currentSkin == 0)
        {
            PlayChangeScale(0.7f);
        }

        else
        {
            if (scaleCoroutine != null)
            {
                StopCoroutine(scaleCoroutine);
            }

            yield return scaleCoroutine = StartCoroutine(IEChageScale(0.35f));
        }

        int skinNum = data[_number].currentSkin;

        bool isRobot = DinoDataFunction.GetIsRobot(_number, skinNum);

        switch (_selecMotion)
        {
            case Motion.Attack:
                dinoSpine.Attack(data[_number].currentAttack, isRobot);
                yield return new WaitForSeconds(dinoSpine.GetTime());
                break;

            case Motion.Smash:
                dinoSpine.Smash(data[_number].currentSmash, isRobot);
                yield return new WaitForSeconds(dinoSpine.GetTime());
                break;

            case Motion.Defence:
                dinoSpine.Defence(data[_number].currentDefence, isRobot);
                yield return new WaitForSeconds(dinoSpine.GetTime());
                break;

            case Motion.Skin:

                // For double-root dinosaurs the instance is usually rebuilt before the transform
                // plays, because the new skin may need a different prefab.
                bool isDoubleRootDino = DinoDataFunction.GetIsDoubleRootDino(_number);
                bool isDoubleRootSkin = DinoDataFunction.GetIsDoubleRootSkin(_number, skinNum);

                if (isDoubleRootDino)
                {
                    if (isDoubleRootSkin)
                    {
                        // Dinosaur 16 on a double-root skin instead plays the transform on the old
                        // instance, waits GetTightTime, then rebuilds and stands. The skin is
                        // applied again because the rebuild creates a fresh instance.
                        if (_number == 16)
                        {
                            dinoSpine.Trans(skinNum, isRobot);
                            SetSkin(_number);

                            yield return new WaitForSeconds(dinoSpine.GetTightTime());

                            ReInstantiate(_index, _number);

                            dinoSpine.SetStand(isRobot);
                            SetSkin(_number);
                        }

                        else
                        {
                            ReInstantiate(_index, _number);
                            dinoSpine.Trans(skinNum, isRobot);
                            SetSkin(_number);

                            yield return new WaitForSeconds(dinoSpine.GetTime());
                        }
                    }

                    else
                    {
                        ReInstantiate(_index, _number);
                        dinoSpine.Trans(skinNum, isRobot);
                        SetSkin(_number);

                        yield return new WaitForSeconds(dinoSpine.GetTime());
                    }
                }

                else
                {
                    dinoSpine.Trans(skinNum, isRobot);
                    SetSkin(_number);
                    yield return new WaitForSeconds(dinoSpine.GetTime());
                }
                break;
        }

        // Grows back to 0.7 once the animation's wait has passed.
        PlayChangeScale(0.7f);
        yield return null;
    }

    /// <summary>
    /// Maps skin numbers 0 to 3 onto the Spine skins; any other number leaves the skin unchanged.
    /// </summary>
    public void SetSkin(int _number)
    {
        int skinNum = data[_number].currentSkin;

        switch (skinNum)
        {
            case 0:
                dinoSpine.SetSkin(SpineController.Skin.none);
                break;

            case 1:
                dinoSpine.SetSkin(SpineController.Skin.skin1);
                break;

            case 2:
                dinoSpine.SetSkin(SpineController.Skin.skin2);
                break;

            case 3:
                dinoSpine.SetSkin(SpineController.Skin.skin3);
                break;
        }
    }

    /// <summary>
    /// The robot flag, which depends on both dinosaur and skin, picks which stand pose plays.
    /// </summary>
    public void SetStand(int _number)
    {
        bool isRobot = DinoDataFunction.GetIsRobot(_number, data[_number].currentSkin);
        dinoSpine.SetStand(isRobot);
    }
}
