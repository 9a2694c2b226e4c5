/*
 * A single global event bus that maps event-name strings to UnityEvents carrying an EventParams
 * argument. The first EventManager to wake becomes Instance and creates the dictionary. After
 * that, the static methods add listeners, remove them or invoke every listener for a name.
 * StartListening and TriggerEvent dereference Instance without a check, so a manager must have
 * woken before they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour {

	/// <summary>
	/// Each constant's value equals its name. Menu subscribes with the literal strings, so changing
	/// a value here silently breaks those subscriptions.
	/// </summary>
	public const string NEW_CHARACTER_UNLOCKED = "NEW_CHARACTER_UNLOCKED";
	public const string CHARACTER_SELECTED = "CHARACTER_SELECTED";
	public const string GAME_START = "GAME_START";
	public const string CHARACTER_SPINED = "CHARACTER_SPINED";
	public const string MACHINE_PRESSED = "MACHINE_PRESSED";
	public const string COIN_REWARDED = "COIN_REWARDED";
	public const string LANGUAGE_CHANGED = "LANGUAGE_CHANGED";
	public const string COIN_BOUGHT = "COIN_BOUGHT";
	public const string PURCHASE_START = "PURCHASE_START";
	public const string PURCHASE_FINISH = "PURCHASE_FINISH";
	public const string AD_AUDIO_START = "AD_AUDIO_START";
	public const string AD_AUDIO_FINISH = "AD_AUDIO_FINISH";

    #region Singleton
    private static EventManager instance = null;
    /// <summary>
    /// Static, so only the first manager that wakes sets instance and builds its dictionary. The
    /// static methods never use a later manager.
    /// </summary>
    private static bool _initialized;

    /// <summary>
    /// Listeners cast this to the subclass they expect, as Menu does with CoinRewardedEventParams.
    /// Senders may also pass null.
    /// </summary>
    public class EventParams
    {
        //Base event params class, one of these goes to all event triggers
    }

    public class ParameterizedEvent : UnityEvent<EventParams>
    {
        //Somewhat shorter to refer to 'ParameterizedEvent' type
    }

    void Awake()
    {
        if (!_initialized)
        {
            instance = this;
            _initialized = true;
            Init();
        }
    }
    #endregion

    public static EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    Dictionary<string, ParameterizedEvent> eventDictionary;

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, ParameterizedEvent>();
        } 
		
    }

	/// <summary>
	/// An event is created for a name the first time someone listens to it, so the dictionary only
	/// holds names that have had listeners.
	/// </summary>
	public static void StartListening(string eventName, UnityAction<EventParams> listener)
    {
        ParameterizedEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new ParameterizedEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction<EventParams> listener)
    {
        // Unlike StartListening and TriggerEvent, this returns quietly when no manager exists, so
        // OnDisable handlers such as Menu's can still call it.
        if (instance == null) return;
        ParameterizedEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// UnityEvent.Invoke runs the listeners synchronously, before this returns. Names that have
    /// never been listened to are ignored.
    /// </summary>
    public static void TriggerEvent(string eventName, EventParams param)
    {
        ParameterizedEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(param);
        }
    }

    //For testing rusume from background
    public void OnNativeMessage(string msg) {
    	Debug.Log("OnNativeMessage - " + msg);
    }
}
