/*
 * Holds shared art references and picks the object to spawn for a dinosaur. Normal dinosaurs come
 * from the spine arrays by index, while the double-root path ignores the index and picks a
 * dedicated object by dinosaur number.
 */
using UnityEngine;

public class PublicData : MonoBehaviour {

    // ### 참조 ###
    public GameObject dino16Sprite_R;
    public GameObject dino16UI_R;
    [Space]
    public GameObject dino31Sprite_R;
    public GameObject dino31UI_R;
    [Space]
    public GameObject dino46Sprite_R;
    public GameObject dino46UI_R;
    [Space]
    public GameObject[] spineSprite;
    public GameObject[] spineUI;

    [Space]
    public Sprite[] illustSprite;
    public Sprite[] headSprtie;
    [Space]
    public Sprite[] emblemSprtie;

    /// <summary>
    /// _dinoNumber is used only on the double-root path and _dinoIndex only on the other; GetDinoUI
    /// differs only in returning the UI variant.
    /// </summary>
    public GameObject GetDinoSprite(int _dinoIndex, int _dinoNumber, bool _isDoubleRoot) {
        if (_isDoubleRoot) {
            return GetDoubleRoot(_dinoNumber, false);
        } else {
            return spineSprite[_dinoIndex];
        }
    }
    public GameObject GetDinoUI(int _dinoIndex, int _dinoNumber, bool _isDoubleRoot) {
        if (_isDoubleRoot) {
            return GetDoubleRoot(_dinoNumber, true);
        } else {
            return spineUI[_dinoIndex];
        }
    }

    /// <summary>
    /// Only dinosaur numbers 16, 31 and 46 have double-root objects, and any other number returns
    /// null, so callers must handle that.
    /// </summary>
    private GameObject GetDoubleRoot(int _dinoNum, bool isUI) {
        switch (_dinoNum) {
            case 16:
                return isUI ? dino16UI_R : dino16Sprite_R;
            case 31:
                return isUI ? dino31UI_R : dino31Sprite_R;
            case 46:
                return isUI ? dino46UI_R : dino46Sprite_R;
            default:
                return null;
        }
    }
}
