// Stand-in for the OutlineFx package's outline component (asset-store package, not rebuilt here): only switched on and off.
using UnityEngine;

namespace OutlineFx
{
    public class OutlineFx : MonoBehaviour
    {
    }
}
