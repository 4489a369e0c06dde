// Stand-in for the Unity engine: Animator. No clips: the scene builder maps each trigger to the
// state it enters, and a state's time runs at speed, one second per clip length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Trigger name -> state it enters; a trigger not in the map enters the state of its own name.
        public Dictionary<string, string> triggerStates = new Dictionary<string, string>();
        public float speed = 1f;

        string state = "Idle";
        float stateTime;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            string next;
            if (!triggerStates.TryGetValue(name, out next))
                next = name;
            state = next;
            stateTime = 0f;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, stateTime);
        }

        internal override void EngineUpdate(float dt)
        {
            stateTime += dt * speed;
        }
    }

    public struct AnimatorStateInfo
    {
        string state;

        // Seconds in the state over a one-second clip.
        public float normalizedTime;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }
}
