using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class EventManager
{
    /// Объект-одиночка, несколько классов могут использовать
    private static readonly EventManager _instance = new EventManager();

    /// <summary>
    /// One multicast delegate per name for listeners without an argument. After the last
    /// unsubscribe, the name stays with a null value.
    /// </summary>
    private Dictionary<string, System.Action> _events;
    /// <summary>
    /// Listeners with an argument, kept as a list per name and separate from _events.
    /// SendEvent&lt;T&gt; must use the same T the listener was subscribed with, or the cast gives
    /// null and the call throws.
    /// </summary>
    private Dictionary<string, List<System.Delegate>> _eventsWithParam;

    // Чтение объекта-одиночки
    /// Константное чтение может делать кто угодно
    public static EventManager Instance => _instance;

    // Частный конструктор
    /// В конструкторе можно инициализировать нужные поля
    private EventManager()
    {
        // Runs once, when the static instance is created on first use of the type.
        Initialization();
    }

    private void Initialization()
    {
        Debug.Log("Инициализация EventManager");

        if (_events == null)
            _events = new Dictionary<string, System.Action>();
        if (_eventsWithParam == null)
            _eventsWithParam = new Dictionary<string, List<System.Delegate>>();
    }

    #region Без параметров

    /// Для подписки на событие без параметра
    /// Имя события; Что будет происходить при его вызове
    public void StartListening(string _eventName, System.Action _listener)
    {
        // Если такое событие уже есть и на него кто-то подписан
        if (_events.TryGetValue(_eventName, out var thisEvent))
        {
            // Добавляем подписчика
            thisEvent += _listener;
            // Delegates are immutable, so += builds a new one that has to be written back.
            _events[_eventName] = thisEvent;
        }
        // Если нет такого события
        else
        {
            // Создаем событие и подписываем на него обработку
            thisEvent += _listener;
            // thisEvent is null here, and null += listener gives just that listener.
            _events.Add(_eventName, thisEvent);
        }
    }

    /// Для отписки от события
    public void StopListening(string _eventName, System.Action _listener)
    {
        // Если есть такое событие, то удаляем из подписчиков обработку
        if (_events.TryGetValue(_eventName, out var thisEvent))
        {
            thisEvent -= _listener;
            // Removing the last listener stores null under the name rather than deleting the key.
            _events[_eventName] = thisEvent;
        }
    }

    /// Для рассылки события
    public void SendEvent(string _eventName)
    {
        // Ищем объявленное событие и запускаем его
        System.Action thisEvent = null;
        // The null check covers names whose listeners have all unsubscribed.
        if (_events.TryGetValue(_eventName, out thisEvent))
            if (thisEvent != null)
                thisEvent();
    }
    #endregion

    #region С параметром

    /// <summary>
    /// Подписка на событие с параметром
    /// </summary>
    public void StartListening<T>(string _eventName, System.Action<T> _listener)
    {
        // Находим список подписчиков на событие
        if (!_eventsWithParam.TryGetValue(_eventName, out var actions))
        {
            actions = new List<System.Delegate>();
            _eventsWithParam.Add(_eventName, actions);
        }
        // Добавляем нового подписчика в список делегатов
        actions.Add(_listener);
    }

    /// <summary>
    /// Отписка от события с параметром
    /// </summary>
    public void StopListening<T>(string _eventName, System.Action<T> _listener)
    {
        // Удаляем подписчика из списка, ссылки должны совпасть
        if (_eventsWithParam.TryGetValue(_eventName, out var actions))
        {
            if (actions.Contains(_listener))
            {
                // Delegates compare by target and method, so a freshly created lambda never
                // matches. Only the first of duplicate subscriptions is removed.
                actions.Remove(_listener);
            }
        }
    }

    /// <summary>
    /// Запуск события с параметром
    /// </summary>
    public void SendEvent<T>(string _eventName, T _arg)
    {
        // Находим список подписчиков на событие
        if (_eventsWithParam.TryGetValue(_eventName, out var actions))
            // Вызываем всех подписчиков по очереди
            foreach (var item in actions)
                // Преобразовав Delegate в Action типа T, вызываем
                (item as System.Action<T>)(_arg);
    }

    #endregion
}
