// Stand-in for the Spriter2UnityDX renderer component: nothing is drawn; it keeps its settings.
using UnityEngine;

namespace Spriter2UnityDX
{
    public class EntityRenderer : MonoBehaviour
    {
        public bool ApplySpriterZOrder { get; set; }
        public int SortingOrder { get; set; }
        public Color Color { get; set; } = Color.white;
    }
}
