// Stand-in for the DOTween tweening library: DOPath moves a transform along its waypoints, one step each engine frame.
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { CatmullRom }
    public enum PathMode { TopDown2D }
    public enum AxisConstraint { None }
    public enum Ease { Linear }

    public class Tween
    {
        readonly Transform target;
        readonly Vector3[] path;
        readonly float duration;
        float length, elapsed;
        internal int loops = 1;
        int done;
        internal bool playing = true;

        // Like DOTween, the path starts from where the target is when the tween is made.
        internal Tween(Transform target, Vector3[] points, float duration)
        {
            this.target = target;
            this.duration = duration;
            path = new Vector3[points.Length + 1];
            path[0] = target.position;
            points.CopyTo(path, 1);
            for (int i = 1; i < path.Length; i++)
                length += Vector3.Distance(path[i - 1], path[i]);
            Engine.Stepped += Step;
        }

        internal void Step()
        {
            if (target == null)
            {
                this.Kill();
                return;
            }
            if (!playing)
                return;
            elapsed += Engine.FrameTime;
            if (elapsed >= duration)
            {
                if (loops >= 0 && ++done >= loops)
                {
                    target.position = path[path.Length - 1];
                    this.Kill();
                    return;
                }
                elapsed -= duration;
            }
            float d = duration > 0 ? elapsed / duration * length : length;
            for (int i = 1; i < path.Length; i++)
            {
                float s = Vector3.Distance(path[i - 1], path[i]);
                if (d <= s)
                {
                    target.position = Vector3.Lerp(path[i - 1], path[i], s > 0 ? d / s : 1);
                    return;
                }
                d -= s;
            }
            target.position = path[path.Length - 1];
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Ignores pathType, pathMode and resolution: this stub moves in straight segments at
        /// constant speed, unlike DOTween, which follows a CatmullRom curve here.
        /// </summary>
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return new Tween(target, path, duration);
        }

        /// <summary>
        /// These three return the tween unchanged and ignore their arguments, whereas DOTween
        /// applies the path options, the look-ahead rotation and the ease.
        /// </summary>
        public static Tween SetOptions(this Tween t, bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation) => t;
        public static Tween SetLookAt(this Tween t, float lookAhead) => t;
        public static Tween SetEase(this Tween t, Ease ease) => t;

        // loops < 0: forever; each loop restarts from the first point.
        public static Tween SetLoops(this Tween t, int loops)
        {
            t.loops = loops;
            return t;
        }

        public static void Play(this Tween t)
        {
            if (t != null)
                t.playing = true;
        }

        // Safe on a null tween, as DOTween's is.
        public static void Kill(this Tween t)
        {
            if (t == null)
                return;
            t.playing = false;
            Engine.Stepped -= t.Step;
        }
    }
}
