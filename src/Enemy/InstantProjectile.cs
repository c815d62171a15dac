using System.Collections;
using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Delayed area effect: after waitBeforeWork seconds it deals damage countTick times, delayTick
    /// apart, then is destroyed.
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
            // With countTick zero no damage is dealt and the object is destroyed right after the
            // initial wait.
            for (var i = 0; i < countTick; i++)
            {
                doDamage.Damage(damage, gameObject.transform);
                yield return new WaitForSeconds(delayTick);
            }
            // Destroyed once done, since every use spawns a new instance.
            Destroy(gameObject);
        }
    }
}
