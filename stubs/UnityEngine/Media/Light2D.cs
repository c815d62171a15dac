// Stand-in for UnityEngine.Rendering.Universal.Light2D (URP 2D, not rebuilt here): light state only, nothing lit.
namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }
}
