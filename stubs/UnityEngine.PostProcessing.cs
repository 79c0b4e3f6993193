// Stand-in for the post-processing stack v1 (UnityEngine.PostProcessing): the camera's behaviour,
// its profile asset and GraphicsUtils.Destroy. No effects are drawn. Not Unity's code.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : Object
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
