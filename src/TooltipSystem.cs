/*
 * Holds one persistent tooltip reached through static methods. Show fills it in and displays it,
 * SetStats adds stat lines, and Hide clears them. Update hides the tooltip while selectedObject is
 * null or inactive, so a shown tooltip stays up only while a selected object is set and active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TooltipSystem : MonoBehaviour
{
    public static TooltipSystem Instance;

    public Tooltip tooltip;
    public GameObject selectedObject;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != null && Instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (selectedObject == null || !selectedObject.activeInHierarchy)
        {
            selectedObject = null;
            Hide();
        }
    }

    public static void SetStats(Enum.TooltipDataTypeEnum dataType, float value, bool isPercent, bool isPositive)
    {
        Instance.tooltip.SetAdditionalStat(dataType, value, isPercent, isPositive);
    }

    public static void Show(string content, string header = "")
    {
        Instance.tooltip.SetText(content, header);
        Instance.tooltip.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        // Returns early when the tooltip is already hidden, so ClearStats runs only when it was
        // showing.
        if (!Instance.tooltip.gameObject.activeInHierarchy) return;

        Instance.tooltip.gameObject.SetActive(false);
        Instance.tooltip.ClearStats();
    }
}
