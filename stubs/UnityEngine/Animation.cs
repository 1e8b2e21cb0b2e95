// Stand-in for the Unity engine's legacy Animation, AnimationClip and AnimationState (nothing animates): records the clips played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public string lastPlayed;
        public int playCount;
        public readonly List<string> clips = new();
        readonly List<AnimationState> states = new();
        public bool isPlaying { get; private set; }

        public bool Play() => Play("default");
        public bool Play(string animation) { lastPlayed = animation; playCount++; isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
        public void AddClip(AnimationClip clip, string newName) { if (!clips.Contains(newName)) clips.Add(newName); }
        public void RemoveClip(string clipName) => clips.Remove(clipName);

        public AnimationState this[string name]
        {
            get
            {
                var s = states.Find(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }
    }

    public class AnimationClip : Object { }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }
}
