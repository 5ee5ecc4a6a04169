// Stand-in for the outside waypoint movers and tween packages (not the packages themselves): a mover
// is started, paused (for a time, or until resumed with 0) and resumed; no path is followed.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal bool playing;

        public bool IsPlaying() { return playing; }
    }
}

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public DG.Tweening.Tween tween;

        public void StartMove() { tween = new DG.Tweening.Tween { playing = true }; }

        /// <summary>
        /// Pauses; a positive time resumes by itself after that many seconds.
        /// </summary>
        public void Pause(float seconds)
        {
            StopAllCoroutines();
            tween.playing = false;
            if (seconds > 0f) StartCoroutine(ResumeAfter(seconds));
        }

        public void Resume() { tween.playing = true; }

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Resume();
        }
    }

    public class navMove : MonoBehaviour
    {
        public int startPoint;
        public bool moveToPath;
        public bool moving;

        void Start() { StartMove(); }

        public void StartMove() { moving = true; }

        /// <summary>
        /// Pauses; a positive time resumes by itself after that many seconds, 0 until the next call.
        /// </summary>
        public void Pause(float seconds)
        {
            StopAllCoroutines();
            moving = false;
            if (seconds > 0f) StartCoroutine(ResumeAfter(seconds));
        }

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            StartMove();
        }
    }
}
