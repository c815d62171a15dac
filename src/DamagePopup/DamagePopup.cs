/*
 * Floating damage number drawn on a UI canvas and positioned from a world point. Setup fills in
 * the rounded text and the colour for the damage type, bolding only enemy crits. It then resets
 * the clock, shrinks the popup to zero and activates it. Each Update moves it up along a power
 * curve and reprojects it to the screen, then runs three phases in order: grow to maxScale, hold,
 * then shrink toward the base scale while fading. Once the summed lifetime passes, it hands itself
 * back to DamagePopupManager's pool.
 */
using Enum;
using TMPro;
using UnityEngine;

namespace DamagePopup
{
    public class DamagePopup : MonoBehaviour
    {
        [Header("Animation Settings")]
        [SerializeField] private float scaleUpDuration = 0.2f;
        [SerializeField] private float stayDuration = 0.5f;
        [SerializeField] private float fadeOutDuration = 0.5f;
        [SerializeField] private float maxScale = 1.5f;

        [Header("Float Settings")]
        [SerializeField] private float floatHeight = 1.5f;
        [SerializeField] private float floatCurvePower = 1.5f;

        private TextMeshProUGUI textMesh;
        private RectTransform rectTransform;
        /// <summary>
        /// Kept in world space and reprojected every frame, so the number stays over the same world
        /// spot while the camera moves.
        /// </summary>
        private Vector3 worldStartPosition;
        private float totalLifetime;
        private float currentTime;
        private Vector3 initialScale;

        private void Awake()
        {
            textMesh = GetComponentInChildren<TextMeshProUGUI>();
            rectTransform = GetComponent<RectTransform>();
            // Cached so every animated scale is a multiple of the prefab's own scale rather than
            // of one.
            initialScale = rectTransform.localScale;
        }

        public void Setup(float damageAmount, DamageColorEnum damageColor,
            Vector3 position)
        {
            // Mathf.RoundToInt rounds to the nearest whole number, so 12.6 damage shows as "13".
            textMesh.text = $"{Mathf.RoundToInt(damageAmount)}";
            textMesh.color = GetColorForDamageType(damageColor);

            textMesh.fontStyle = IsCritical(damageColor) ? FontStyles.Bold : FontStyles.Normal;

            worldStartPosition = position;
            UpdateScreenPosition(worldStartPosition);

            currentTime = 0f;
            // With the default durations 0.2 + 0.5 + 0.5, the popup lives 1.2 seconds.
            totalLifetime = scaleUpDuration + stayDuration + fadeOutDuration;

            // Starts at zero scale so nothing shows until the first Update begins the grow phase.
            rectTransform.localScale = Vector3.zero;

            gameObject.SetActive(true);
        }

        private void Update()
        {
            currentTime += Time.deltaTime;

            // Returned to the pool before any movement or scaling, so an expired popup does no
            // more work; the next Setup resets currentTime.
            if (currentTime >= totalLifetime)
            {
                DamagePopupManager.Instance.ReturnPopup(this);
                return;
            }

            float progress = Mathf.Clamp01(currentTime / totalLifetime);
            // A power above 1 makes the rise start slow and speed up: with power 1.5, at progress
            // 0.5 the curve is about 0.35, so it has risen about 0.53 units of the default 1.5.
            float curveProgress = Mathf.Pow(progress, floatCurvePower);

            Vector3 newWorldPosition =
                worldStartPosition + Vector3.up * (floatHeight * curveProgress);
            UpdateScreenPosition(newWorldPosition);

            if (currentTime <= scaleUpDuration)
            {
                // Grow phase: at 0.1 s of a 0.2 s scale-up, t is 0.5 and the scale is 0.75 times
                // the base with maxScale 1.5.
                float t = currentTime / scaleUpDuration;
                float scale = Mathf.Lerp(0f, maxScale, t);
                rectTransform.localScale = initialScale * scale;
            }
            else if (currentTime <= scaleUpDuration + stayDuration)
            {
                rectTransform.localScale = initialScale * maxScale;
            }
            else
            {
                // t runs 0 to 1 across the fade phase: at 0.95 s with the defaults, t = (0.95 -
                // 0.7) / 0.5 = 0.5, giving scale 1.25 and alpha 0.5.
                float t = (currentTime - (scaleUpDuration + stayDuration)) / fadeOutDuration;

                float scale = Mathf.Lerp(maxScale, 1f, t);
                rectTransform.localScale = initialScale * scale;

                // Alpha is changed on the text colour in place; Setup's next colour assignment
                // brings it back to fully opaque.
                Color color = textMesh.color;
                color.a = Mathf.Lerp(1f, 0f, t);
                textMesh.color = color;
            }
        }

        private void UpdateScreenPosition(Vector3 worldPos)
        {
            // Requires a camera tagged MainCamera; the screen-pixel result is written straight
            // into the rect's position.
            Vector2 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            rectTransform.position = screenPos;
        }

        private bool IsCritical(DamageColorEnum type)
        {
            // Only EnemyCrit counts as critical, so it is the one type drawn in bold.
            return type == DamageColorEnum.EnemyCrit;
        }

        private Color GetColorForDamageType(DamageColorEnum type)
        {
            switch (type)
            {
                case DamageColorEnum.Heal:
                    return new Color(0.3f, 0.8f, 0.3f);
                case DamageColorEnum.Damage:
                    return new Color(0.9f, 0.3f, 0.3f);
                case DamageColorEnum.EnemyDamage:
                    return new Color(1f, 0.6f, 0.3f);
                case DamageColorEnum.EnemyCrit:
                    return new Color(0.8f, 0.3f, 0f);
                default:
                    // Any type without its own case, including ones added later, shows as opaque
                    // white.
                    return Color.white;
            }
        }
    }
}
