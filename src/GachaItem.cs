/*
 * Shows one gacha result entry, where the item list holds the grade at position 0 and the dinosaur
 * number at position 1. ItemSet fills the portrait, the grade icon and the outline colour from
 * those two values. SetItemInfo then shows either the grade icon or, for a duplicate, an
 * experience bar read from Gacha.data. When the level differs from a given earlier level, it
 * starts a looping pulse on a level-up label. The remaining methods switch the button sprite,
 * transparency and interactivity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaItem : MonoBehaviour
{
  /// <summary>
  /// Set by the caller before SetItemInfo. It decides whether the experience bar or the grade icon
  /// is shown.
  /// </summary>
  [HideInInspector] public bool overlap = false;
  private List<int> item;
  public PublicData publicData;

  [Space] public Image illustOutline;
  public Image itemOutline;

  [Space] public Sprite[] buttonSprite;
  public Sprite[] iconSprite;

  [Space] public GameObject expObejct;
  public Transform LevelUpTextTrans;

  [Space] public Image illustImage;
  public Image iconImage;
  public Image buttonImage;

  [Space] public CanvasGroup itemButtonCanvasGroup;

  [Space] public Slider expSlider;
  public Text expText;

  private Coroutine anim;


  /// <summary>
  /// StopAllCoroutines is the only thing that ends the endless pulse loop, and the label is hidden
  /// along with it.
  /// </summary>
  private void OnDisable()
  {
    LevelUpTextTrans.gameObject.SetActive(false);
    StopAllCoroutines();
  }

  public void ItemSet(List<int> _item)
  {
    item = _item;
    SetIlust();
    SetItemIcon();
    SetOutlineColor();
  }


  private void SetIlust()
  {
    var dinoNum = item[1];
    var index = DinoDataFunction.GetNumberToIndex(dinoNum);
    illustImage.sprite = publicData.headSprtie[index];
  }

  public void SetItemInfo(int _beforlevel = -1)
  {
    expObejct.SetActive(overlap);
    iconImage.gameObject.SetActive(!overlap);
    // The default of -1 means no earlier level is known, so no animation plays.
    if (overlap) SetExp(_beforlevel);
  }

  private void SetOutlineColor()
  {
    var grade = item[0];
    Color32 color = new Color32();

    // A grade outside 0 to 5 keeps the default Color32, which is fully transparent.
    switch (grade)
    {
      case 0: // Dice
        color = new Color32(255, 247, 90, 255);
        break;
      case 1: // Comm
        color = new Color32(121, 208, 69, 255);
        break;
      case 2: // Rare
        color = new Color32(255, 149, 221, 255);
        break;
      case 3: case 4: case 5: // Ultra, Super, Legend
        color = new Color32(122, 184, 255, 255);
        break;
    }

    illustOutline.color = color;
    itemOutline.color = color;
  }

  private void SetItemIcon()
  {
    var grade = item[0];
    iconImage.gameObject.SetActive(true);
    // Grades 3 and above share icon slot 3.
    iconImage.sprite = iconSprite[grade < 3 ? grade : 3];
    iconImage.SetNativeSize();
  }

  /// <summary>
  /// 선택된 이미지로 바꿔줍니다.
  /// </summary>
  /// <param name="_click"></param>
  public void SetClickButtonImage(bool _click)
  {
    buttonImage.sprite = _click ? buttonSprite[0] : buttonSprite[1];
  }

  public void SetHide(bool _set)
  {
    // Changes only the alpha, not interactivity. false gives the same dimmed 0.8 as a disabled
    // button.
    itemButtonCanvasGroup.alpha = _set ? 0f : 0.8f;
  }

  public void SetButtonCanvas(bool _set)
  {
    itemButtonCanvasGroup.interactable = _set;
    itemButtonCanvasGroup.alpha = _set ? 1f : 0.8f;
  }

  private void SetExp(int _beforLevel)
  {
    var dinoNum = item[1];
    var dino = Gacha.data[dinoNum];

    var level = dino.stat.level;
    // At MAX_LEVEL the bar is pinned full at 10 of 10 instead of using the needed experience.
    expSlider.maxValue = level < GameConst.MAX_LEVEL ? DinoDataFunction.GetLevelToNeedExp(level) : 10;
    expSlider.value = level < GameConst.MAX_LEVEL ? dino.stat.exp : 10;
    expText.text = $"Lv {level}";

    // Restarts the pulse only when an earlier level was given and differs, for example 4 before
    // and 5 now. Any running pulse is stopped first.
    if (_beforLevel != -1 && _beforLevel != level)
    {
      if (anim != null) StopCoroutine(anim);
      anim = StartCoroutine(IELevelUpTextAnimation());
    }
  }

  private IEnumerator IELevelUpTextAnimation()
  {
    LevelUpTextTrans.gameObject.SetActive(true);
    // Scale changes by 0.005 each frame and reverses direction once x leaves the 0.94 to 1.06
    // band. It starts from whatever scale the label already has.
    Vector3 scale = new Vector3(0.005f, 0.005f);
    while (true)
    {
      LevelUpTextTrans.localScale += scale;

      if (LevelUpTextTrans.localScale.x > 1.06f || LevelUpTextTrans.localScale.x < 0.94f)
        scale *= -1;

      yield return null;
    }
  }
}
