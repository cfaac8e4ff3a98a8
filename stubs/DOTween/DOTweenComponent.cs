// Stand-in for DOTween's hidden "[DOTween]" manager: advances every running tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        /// <summary>
        /// Every tween advances by Time.deltaTime in Update, unlike DOTween, which can also update
        /// in LateUpdate, FixedUpdate or on unscaled time.
        /// </summary>
        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.createdFrame == Time.frameCount) continue;
                t.elapsed += Time.deltaTime;
                t.Step(t.elapsed);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        void OnDestroy()
        {
            if (!ReferenceEquals(instance, this)) return;
            instance = null;
            tweens.Clear();
        }
    }
}
