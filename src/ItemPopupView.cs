/*
 * One popup row. Activate fills in the item and count, then a coroutine fades the row in, waits
 * the lifetime, fades it out and returns it to the manager through Release. Each new pickup
 * restarts that coroutine, so the row stays visible as long as pickups keep coming.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ItemPopupView : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private CanvasGroup canvasGroup;

    public ItemAbstractObject Item { get; private set; }
    
    private Coroutine lifeRoutine;
    private float lifetime;
    private ItemPopupManager owner;
    private int count;

    private const float FADE_TIME = 0.25f;

    public void Initialize(ItemPopupManager manager)
    {
        owner = manager;
    }

    public void Activate(ItemAbstractObject item, int count, float lifeTime)
    {
        Item = item;
        lifetime = lifeTime;
        this.count = count;
        // A count of zero shows only the name, and a null name gives an empty string.
        text.text = count != 0 ? $"{item.Name} x{this.count}" : item.Name ?? "";
        canvasGroup.alpha = 0f;
        gameObject.SetActive(true);

        RestartLife();
    }

    public void UpdateCount(int newCount)
    {
        // Adds to the existing count instead of replacing it; for example, 2 and then 3 shows
        // "x5".
        count += newCount;
        text.text = count != 0 ? $"{Item.Name} x{count}" : Item.Name ?? "";
        RestartLife();
    }

    private void RestartLife()
    {
        if (lifeRoutine != null)
            StopCoroutine(lifeRoutine);
        lifeRoutine = StartCoroutine(LifeCycle());
    }

    private IEnumerator LifeCycle()
    {
        // Fades from the current alpha, so a restart during the fade-out brightens the row from
        // where it was.
        yield return Fade(canvasGroup.alpha, 1f);
        yield return new WaitForSeconds(lifetime);
        yield return Fade(1f, 0f);
        owner.Release(this);
    }

    private IEnumerator Fade(float from, float to)
    {
        float t = 0f;

        while (t < FADE_TIME)
        {
            t += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(from, to, t / FADE_TIME);
            yield return null;
        }

        canvasGroup.alpha = to;
    }

    public void Deactivate()
    {
        if (lifeRoutine != null)
            StopCoroutine(lifeRoutine);
        
        Item = null;
        gameObject.SetActive(false);
    }
}
