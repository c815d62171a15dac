/*
 * Holds the icon and value text of one stat row shown under a tooltip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdditionalStat : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI value;
    
    public Image Icon => icon;
    public TextMeshProUGUI Value => value;
}
