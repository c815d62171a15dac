// Stand-in for Graphy's Tayx.Graphy.Utils.NumString.G_FloatString (asset-store package, not rebuilt here).
namespace Tayx.Graphy.Utils.NumString
{
    public static class G_FloatString
    {
        /// <summary>Nearest int, halves away from zero.</summary>
        public static int ToInt(this float f) => f >= 0f ? (int)(f + 0.5f) : (int)(f - 0.5f);
    }
}
