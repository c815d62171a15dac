using System.Collections;
using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Delayed area effect: after waitBeforeWork seconds it deals damage countTick times, delayTick
    /// apart, then deactivates.
    /// </summary>
    public class InstantProjectile : MonoBehaviour
    {
        [SerializeField] private float damage;
        [SerializeField] private float waitBeforeWork;
        [SerializeField] private DoDamage doDamage;
        [SerializeField] private int countTick;
        [SerializeField] private float delayTick;

        private void Start()
        {
            StartCoroutine(ApplyEffect());
        }

        private IEnumerator ApplyEffect()
        {
            yield return new WaitForSeconds(waitBeforeWork);
            // With countTick zero no damage is dealt and the object deactivates right after the
            // initial wait.
            for (var i = 0; i < countTick; i++)
            {
                doDamage.Damage(damage, gameObject.transform);
                yield return new WaitForSeconds(delayTick);
            }
            // Only deactivated, not destroyed, so each spawned instance stays in the scene.
            gameObject.SetActive(false);
        }
    }
}
