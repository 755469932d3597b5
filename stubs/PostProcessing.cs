// Stand-in for the Post Processing Stack v1 (UnityEngine.PostProcessing).
// Renders nothing: the behaviour and the profile only hold the values they are given.
// PostProcessingBehaviour.profile is null until set, as when none is assigned in the inspector.
// BloomModel.Settings and its bloom part are value types, so a copy must be assigned back.
// Only the members the game calls are here.

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile
    {
        public BloomModel bloom = new BloomModel();
    }

    public class BloomModel
    {
        public struct BloomSettings
        {
            public float intensity;
        }

        public struct Settings
        {
            public BloomSettings bloom;
        }

        public Settings settings;
    }
}
