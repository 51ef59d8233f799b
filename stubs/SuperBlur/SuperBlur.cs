// Stand-in for the SuperBlur camera effect (SuperBlur.SuperBlurBase, SuperBlurFast): stores its settings, draws nothing.
using UnityEngine;

namespace SuperBlur
{
    public class SuperBlurBase : MonoBehaviour
    {
        public int downsample = 1;
        public float interpolation = 1f;
    }

    public class SuperBlurFast : SuperBlurBase { }
}
