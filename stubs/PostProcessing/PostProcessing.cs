// Stand-in for Unity's Post-Processing Stack v1 (UnityEngine.PostProcessing: PostProcessingBehaviour, GraphicsUtils): no effects are drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Object.Destroy(obj);
        }
    }
}
