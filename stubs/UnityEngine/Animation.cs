// Stand-in for the Unity engine's legacy Animation, AnimationClip and AnimationState (nothing animates): records the clips played;
// a clip added under a name that keys its object's active flag off leaves the object inactive when played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public string lastPlayed;
        public int playCount;
        readonly List<AnimationState> states = new();
        public bool isPlaying { get; private set; }

        public bool Play() => Play("default");
        public bool Play(string animation)
        {
            lastPlayed = animation; playCount++; isPlaying = true;
            if (states.Find(x => x.name == animation)?.clip?.endsInactive == true) gameObject.SetActive(false);
            return true;
        }
        public void Stop() => isPlaying = false;
        public void AddClip(AnimationClip clip, string newName) => this[newName].clip = clip;
        public void RemoveClip(string clipName) => states.RemoveAll(x => x.name == clipName);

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

    public class AnimationClip : Object
    {
        public bool endsInactive;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public AnimationClip clip;
    }
}
