/*
 * Game-wide events: screens add and remove listeners by event, and anyone can trigger one. A
 * listener may take a callback, which TriggerEvent hands on (null when none is given). Every frame
 * the back key (Escape) going down raises EscapeKeyPressEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
    public enum Events
    {
        UpdateResource,
        LanguageEvent,
        TryCloudSave,
        GpgsClassExpUiUpdate,
        SurrenderButtonClick,
        EscapeKeyPressEvent
    }

    /// <summary>
    /// Plain listeners and listeners taking a callback are kept apart; one event may have both, and
    /// TriggerEvent calls the plain ones first. The tables are static, so they outlive any one
    /// EventManager object.
    /// </summary>
    private static Dictionary<Events, Action> events = new Dictionary<Events, Action>();
    private static Dictionary<Events, Action<Action>> callbackEvents = new Dictionary<Events, Action<Action>>();

    private void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Escape raises the
        // event once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TriggerEvent(Events.EscapeKeyPressEvent);
        }
    }

    public static void AddListening(Events _event, Action _listener)
    {
        // A new event gives null here, and null plus a delegate is that delegate alone; adding the
        // same listener twice makes it run twice.
        events.TryGetValue(_event, out Action listeners);
        events[_event] = listeners + _listener;
    }

    public static void AddListening(Events _event, Action<Action> _listener)
    {
        callbackEvents.TryGetValue(_event, out Action<Action> listeners);
        callbackEvents[_event] = listeners + _listener;
    }

    public static void RemoveListening(Events _event, Action _listener)
    {
        if (events.TryGetValue(_event, out Action listeners))
        {
            // Taking away the last listener leaves null under the event, which TriggerEvent skips;
            // taking one never added changes nothing.
            events[_event] = listeners - _listener;
        }
    }

    public static void RemoveListening(Events _event, Action<Action> _listener)
    {
        if (callbackEvents.TryGetValue(_event, out Action<Action> listeners))
        {
            callbackEvents[_event] = listeners - _listener;
        }
    }

    public static void TriggerEvent(Events _event)
    {
        TriggerEvent(_event, null);
    }

    public static void TriggerEvent(Events _event, Action _callback)
    {
        if (events.TryGetValue(_event, out Action listeners) && listeners != null)
        {
            // Listeners run in the order added; if one throws, those after it do not run.
            listeners();
        }

        if (callbackEvents.TryGetValue(_event, out Action<Action> callbackListeners) && callbackListeners != null)
        {
            callbackListeners(_callback);
        }
    }
}
