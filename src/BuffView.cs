/*
 * Shows one buff icon whose border sprite marks a negative or positive effect and whose fill
 * drains as time runs out. Init binds the buff, Activate adds a stack and sets or extends the
 * timer by duration type, and Tick counts down until IsFinished is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuffView : MonoBehaviour
{
    [SerializeField] private Sprite positiveBuffBorder;
    [SerializeField] private Sprite negativeBuffBorder;
    [SerializeField] private TextMeshProUGUI effectStacksText;
    [SerializeField] private Image buffBorder;
    [SerializeField] private Image buffIcon;

    private float totalDuration;
    private float duration;
    private ScriptableBuff buff;
    private bool isFinished;
    private int effectStacks;

    public ScriptableBuff Buff => buff;
    public bool IsFinished => isFinished;

    public void Init(ScriptableBuff scriptableBuff)
    {
        buff = scriptableBuff;
        buffBorder.sprite = buff.IsNegativeEffect ? negativeBuffBorder : positiveBuffBorder;
        buffIcon.sprite = buff.DebuffIcon;
        buffBorder.fillAmount = 1;
    }
    

    public void Tick(float delta)
    {
        duration -= delta;
        // Fill is the remaining fraction, e.g. 4 s left of 10 gives 0.4.
        buffBorder.fillAmount = duration / totalDuration;
        if (duration <= 0)
        {
            isFinished = true;
        }
    }

    public void Activate()
    {
        if (buff.IsEffectStacked)
        {
            effectStacks += 1;
            effectStacksText.text = effectStacks.ToString();
        }

        // A Nothing-type buff that is still running ignores re-activation; once expired it falls
        // through to the Refresh reset.
        if (buff.DurationType == Enum.DurationTypeEnum.Nothing && !(duration <= 0)) return;
        switch (Buff.DurationType)
        {
            case Enum.DurationTypeEnum.Nothing:
                goto case Enum.DurationTypeEnum.Refresh;
            case Enum.DurationTypeEnum.Stacked:
                // Stacked extends both values, so 3 s left of 5 plus another 5 becomes 8 of 10,
                // fill 0.8.
                totalDuration += buff.Duration;
                duration += buff.Duration;
                return;
            // Refresh (and Nothing with no time left) restarts the timer at the full duration.
            case Enum.DurationTypeEnum.Refresh:
                totalDuration = buff.Duration;
                duration = buff.Duration;
                break;
            default:
                return;
        }
    }
}
