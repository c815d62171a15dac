using Events.Event;
using UnityEngine;

/// <summary>
/// Game clock: the time of day runs from 0 (midnight) to 1 over dayDuration seconds and wraps. When
/// night begins or ends it raises onNightStartEvent or onDayStartEvent, which a scene wires to the
/// villagers' CharacterAI.Sleep/Unsleep and the lamps' LightFader.FadeIn/FadeOut.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public static DayNightCycle Instance;

    [Header("Время суток")]
    [Tooltip("Длительность суток в секундах")]
    [SerializeField] private float dayDuration = 600f;
    [Tooltip("Текущее время: 0 - полночь, 0.5 - полдень")]
    [Range(0f, 1f)] [SerializeField] private float timeOfDay = 0.5f;
    [Range(0f, 1f)] [SerializeField] private float nightStart = 0.8f;
    [Range(0f, 1f)] [SerializeField] private float nightEnd = 0.25f;

    [Header("Events")]
    [SerializeField] private VoidEvent onNightStartEvent;
    [SerializeField] private VoidEvent onDayStartEvent;

    public bool IsNight => timeOfDay >= nightStart || timeOfDay < nightEnd;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        var wasNight = IsNight;
        timeOfDay = (timeOfDay + Time.deltaTime / dayDuration) % 1f;

        if (IsNight == wasNight)
        {
            return;
        }

        if (IsNight)
        {
            onNightStartEvent.Raise();
        }
        else
        {
            onDayStartEvent.Raise();
        }
    }
}
