/*
 * Enemy ability projectile with two modes chosen by _toPoint. In one it slides toward its target
 * until within 0.3 units, then plays its active animation, can enable its collider and hides after
 * exitTime. In the other, on its first frame, it turns toward the target and launches with an
 * impulse of 6. SetTarget should run before the first Update, or the target stays at the origin.
 */
using System.Collections;
using UnityEngine;

public class ProjectilesEnemyAbility : MonoBehaviour
{
    [SerializeField] private bool _toPoint;
    [SerializeField] private bool isColliderNeeded;
    [SerializeField] private int speed;
    [SerializeField] private float exitTime;
    [SerializeField] private Animator anim;
    [SerializeField] private Collider2D colliderPrefab;
    [SerializeField] private Rigidbody2D rb;

    private Vector2 _target;

    private bool _isAction;

    private void Update()
    {
        if (_isAction) return;
        if (_toPoint)
        {
            if (Vector2.Distance(transform.position, _target) > 0.3f)
            {
                transform.position = Vector3.MoveTowards(transform.position, _target, speed * Time.deltaTime);
            }
            else
            {
                _isAction = true;
                Action();
            }
        }
        else
        {
            _isAction = true;
            Vector2 direction = (_target - (Vector2)transform.position).normalized;
            // Rotate adds to the current angle, so the projectile faces the target only if its z
            // rotation starts at zero; equal x and y offsets give 45 degrees.
            transform.Rotate(0.0f, 0.0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            rb.AddForce(direction * 6, ForceMode2D.Impulse);
        }
    }

    public void SetTarget(Vector2 target)
    {
        _target = target;
    }

    private void Action()
    {
        anim.SetBool("isActive", true);
        if (isColliderNeeded) colliderPrefab.enabled = true;
        StartCoroutine(HideProjectile());
    }

    private IEnumerator HideProjectile()
    {
        yield return new WaitForSeconds(exitTime);
        gameObject.SetActive(false);
    }
}
