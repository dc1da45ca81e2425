using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;


/// <summary>
/// Invokes the OnPress event, set up in the inspector, as soon as a pointer goes down on this
/// object rather than when it is released.
/// </summary>
public class LinkEventHandler : MonoBehaviour, IPointerDownHandler
{
    [System.Serializable]
    public class ButtonPressEvent : UnityEvent{ }
     
    public ButtonPressEvent OnPress = new ButtonPressEvent();



    public void OnPointerDown(PointerEventData eventData) 
    {
        OnPress.Invoke();
    }
}
