// Small working replacement for the EasyTween UI-animation asset: like the asset, its state starts closed and
// each OpenCloseObjectAnimation toggles it: opening activates the target, closing deactivates it (no motion).
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    // The animated object; when unset, this component's own object.
    public RectTransform rectTransform;
    bool opened;

    GameObject Target => rectTransform != null ? rectTransform.gameObject : gameObject;

    public bool IsObjectOpened() { return opened; }

    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        Target.SetActive(opened);
    }
}
