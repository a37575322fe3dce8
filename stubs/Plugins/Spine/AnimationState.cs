// Stand-in for the Spine runtime's AnimationState and Skeleton (spine-unity 2.x era): tracks of named animations,
// each lasting one virtual second; a finished pass raises Complete (every pass of a looping one), and an animation
// queued with AddAnimation follows when the one before it completes. The skeleton has no bones to pose.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        /// <summary>Virtual seconds one pass of any animation lasts.</summary>
        internal const float Duration = 1f;

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;

        class Track
        {
            public string name;
            public bool loop, done;
            public float time;
            public int loopCount;
            public readonly Queue<(string name, bool loop)> next = new Queue<(string, bool)>();
        }

        readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            tracks[trackIndex] = new Track { name = animationName, loop = loop };
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (tracks.TryGetValue(trackIndex, out Track track) && !track.done) track.next.Enqueue((animationName, loop));
            else SetAnimation(trackIndex, animationName, loop);
        }

        public void ClearTracks() { tracks.Clear(); }

        internal void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        /// <summary>The animation on a track, or null.</summary>
        internal string Current(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out Track track) ? track.name : null;
        }

        internal void Update(float delta)
        {
            foreach (int index in new List<int>(tracks.Keys))
            {
                if (!tracks.TryGetValue(index, out Track track) || track.done) continue;
                track.time += delta;
                while (track.time >= Duration && !track.done)
                {
                    track.time -= Duration;
                    track.loopCount++;
                    Complete?.Invoke(this, index, track.loopCount);
                    if (!tracks.TryGetValue(index, out Track now) || now != track) break;
                    if (track.next.Count > 0)
                    {
                        var (name, loop) = track.next.Dequeue();
                        track.name = name;
                        track.loop = loop;
                        track.loopCount = 0;
                    }
                    else if (!track.loop) track.done = true;
                }
            }
        }
    }

    public class Skeleton
    {
        public void SetToSetupPose() { }
    }
}
