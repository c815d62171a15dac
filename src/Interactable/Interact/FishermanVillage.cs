/*
 * Villager who, until GameSettings records the HelloFisher task as done, starts in the fishing
 * animation. On first interaction he plays a pull-and-catch sequence before the base dialogue.
 * Start reads that flag before the base Start runs. Interact always clears isInteractable first.
 * Without the flag, it pauses player movement and starts a coroutine; about three seconds later
 * the coroutine sets the flag and calls Interact again, which now takes the base branch.
 */
using System.Collections;
using Enum;
using UnityEngine;

namespace Interactable.Interact
{
    public class FishermanVillage : DialogueVillage
    {
        /// <summary>
        /// Parameter hashes computed once and shared by every instance, so animator calls avoid
        /// string lookups.
        /// </summary>
        private static readonly int CastRodAnimation = Animator.StringToHash("CastRod");
        private static readonly int FishingAnimation = Animator.StringToHash("Fishing");
        private static readonly int PullRodAnimation = Animator.StringToHash("PullRod");
        private static readonly int CatchFishAnimation = Animator.StringToHash("CatchFish");
        [Header("Components"), SerializeField]
        private Animator animator;

        private bool isHelloFisher;

        protected override void Start()
        {
            isHelloFisher = GameSettings.Instance.IsTaskCompleted(CompletedTaskEnum.HelloFisher);

            if (!isHelloFisher)
            {
                animator.SetTrigger(CastRodAnimation);
                animator.SetBool(FishingAnimation, true);
            }
            base.Start();
        }


        public override void Interact()
        {
            isInteractable = false;
            if (!isHelloFisher)
                PullRod();
            else
                base.Interact();
        }


        /// <summary>
        /// Only forwards to GameSettings.StartDruidGrove; nothing else in this class calls it.
        /// </summary>
        public void StartDruidGrove()
        {
            GameSettings.Instance.StartDruidGrove();
        }

        private void PullRod()
        {
            PlayerInstance.Instance.PlayerMovement.IsPause = true;
            StartCoroutine(PullRodCoroutine());
        }

        private IEnumerator PullRodCoroutine()
        {
            animator.SetBool(PullRodAnimation, true);
            yield return new WaitForSeconds(1f);
            animator.SetBool(CatchFishAnimation, true);
            yield return new WaitForSeconds(2f);
            // Set before calling Interact so the re-entry goes to base.Interact instead of
            // starting PullRod a second time.
            isHelloFisher = true;
            Interact();
        }
    }
}
