/*
 * Flies a projectile along a quadratic Bezier arc from a spawn transform to a 2D target in one
 * second, then calls the subclass's Action once. Init must run before Start, because Start reads
 * the spawn position.
 */
using UnityEngine;

public abstract class BallisticProjectileAbstract : MonoBehaviour
{
    private bool isEnd;

    public float arcHeight = 1;

    private Transform startPoint;
    private Vector2 endPoint;

    private float time;
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 peakPos;

    protected abstract void Action();

    private void Start()
    {
        startPos = startPoint.position;
        endPos = endPoint;
        // The control point sits arcHeight above the midpoint, so the curve peaks at half that
        // height. For example, start (0,0), end (4,0) and arcHeight 1 give control (2,1) and
        // position (2,0.5) at time 0.5.
        peakPos = (startPos + endPos) / 2f + Vector3.up * arcHeight;
    }

    private void Update()
    {
        time += Time.deltaTime * 1f;
        if (time > 1f) time = 1f;
        var pos = Mathf.Pow(1 - time, 2) * startPos + 2 * (1 - time) * time * peakPos + Mathf.Pow(time, 2) * endPos;
        transform.position = pos;
        // Because time clamps at 1, the projectile lands exactly on endPos, so this check always
        // passes in the end. isEnd keeps Action from firing again on every later frame.
        if (Vector2.Distance(endPos, transform.position) <= 0.1f && !isEnd)
        {
            isEnd = true;
            Action();
        }
    }

    public void Init(Transform spawn, Vector2 target)
    {
        startPoint = spawn;
        endPoint = target;
        isEnd = false;
    }

    [ContextMenu("BallisticProjectileAbstract/Restore")]
    public void Restore()
    {
        transform.position = startPos;
        time = 0;
        isEnd = false;
    }
}
