// Stand-in for Spine's runtime (Spine, Spine.Unity): no skeleton is drawn; the state keeps which
// animation plays on each track and what is queued after it.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, List<string>> tracks = new Dictionary<int, List<string>>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = new List<string> { animationName };

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!tracks.ContainsKey(trackIndex)) tracks[trackIndex] = new List<string>();
            tracks[trackIndex].Add(animationName);
        }

        public string GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var track) ? track.FirstOrDefault() : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState state = new AnimationState();
    }
}
