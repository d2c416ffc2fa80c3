/*
 * Plays a named Animator state. When autoDispose is on, it destroys its GameObject once that state
 * on layer 0 has run past the end of its first loop.
 */
using UnityEngine;

namespace component
{
    public class AniAutoDispose : MonoBehaviour
    {
        private Animator animator;
        private AnimatorStateInfo stateinfo;
        public string aniname;
        public bool autoDispose;

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void Play(string aniname)
        {
            this.aniname = aniname;
            // Uses layer 0 and normalized time 0, so the state restarts from its beginning even if
            // it is already playing.
            animator.Play(aniname, 0, 0);
        }


        void Update()
        {
            if (!autoDispose)
            {
                return;
            }
            stateinfo = animator.GetCurrentAnimatorStateInfo(0);
            // normalizedTime counts completed loops, so a value above 1 means one full pass has
            // finished. The name check stops a different current state from triggering the
            // destroy.
            if (stateinfo.normalizedTime > 1 && stateinfo.IsName(aniname))
            {
                Destroy(gameObject);
            }
        }
    }
}
