/*
 * Moves a Rigidbody2D platform along a looping path that starts at its own position and runs
 * through the world positions of wayPointHolder's children. A DOTween path tween drives a hidden
 * helper transform. FixedUpdate moves the rigidbody to the helper and pins carriedObject to the
 * rigidbody.
 */
using DG.Tweening;
using UnityEngine;

public class MoveablePlatform : MonoBehaviour
{
    private Rigidbody2D rb;
    [SerializeField] private Transform target;
    private Vector3[] wayPoints;
    [SerializeField] private Transform wayPointHolder;
    private Transform _target;
    [SerializeField] private Transform carriedObject;
    [SerializeField] private float speed = 3f;
    private Tween t;
    private float time;
    private bool init = false;

    private PathType pathType = PathType.CatmullRom;
    // Use this for initialization
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Path setup is delayed 0.5 s. Until then _target is null, and FixedUpdate's catch leaves
        // the platform in place.
        Invoke("Active", 0.5f);
    }

    private void Active()
    {
        _target = new GameObject().transform;
        _target.position = transform.position;
        //gen waypoints
        if (wayPointHolder != null)
        {
            wayPoints = new Vector3[wayPointHolder.childCount + 1];
            wayPoints[0] = _target.position;
            float totalDistance = 0;
            for (int i = 1; i <= wayPointHolder.childCount; i++)
            {
                wayPoints[i] = wayPointHolder.GetChild(i - 1).position;
                totalDistance += Vector3.Distance(wayPoints[i], wayPoints[i - 1]);
            }
            // Duration is the summed leg length over speed: legs of 3 and 4 units at speed 3 give
            // 7 / 3 ≈ 2.33 s. The closing leg back to the start, added by SetOptions(true), is not
            // in the sum.
            time = totalDistance / speed;
            init = true;
            t = _target.DOPath(wayPoints, time, pathType, PathMode.TopDown2D, 10).SetOptions(true, AxisConstraint.None, AxisConstraint.None).SetLookAt(0.001f);
            t.SetEase(Ease.Linear).SetLoops(999999);
            t.Play();
        }
    }

    private void OnDisable()
    {
        t.Kill();
    }

    private void OnDestroy()
    {
        // The helper is a separate runtime GameObject, so it is destroyed together with the
        // platform.
        if (_target != null)
            Destroy(_target.gameObject);
    }

    private void OnEnable()
    {
        // A killed tween cannot be replayed, so re-enabling rebuilds it from the stored waypoints
        // and time; before Active has run there is nothing to rebuild.
        if (!init)
        {
            return;
        }

        t = _target.DOPath(wayPoints, time, pathType, PathMode.TopDown2D, 10).SetOptions(true, AxisConstraint.None, AxisConstraint.None).SetLookAt(0.001f);
        t.SetEase(Ease.Linear).SetLoops(999999);
        t.Play();
    }
    private void FixedUpdate()
    {
        try
        {
            // Only the helper's position is copied, so rotation from SetLookAt does not reach the
            // body; MovePosition moves it during the physics step.
            rb.MovePosition(_target.position);//attach an invisible object to move following a path
            try
            {
                carriedObject.position = rb.position;//carried object and the platfrom must not move at the same time, but follow its own path
            }
            catch
            {

            }
        }
        catch
        {

        }
    }
}
