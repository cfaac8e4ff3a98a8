// Stand-in for Unity's Animator (engine stand-in, no animation: records triggers, bools and speed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }
}
