using UnityEngine;

public class Pipe : MonoBehaviour
{
    private Transform _transform;
    private Transform blade;
    private SpriteRenderer pipeSprite;
    private ParticleSystem lightPS;
    private BoxCollider2D bc;


    private PointEffector2D pointEffector2D;

    [SerializeField] private BlockType type;
    //attributes
    private bool isActivated = true;//due to constrain of Unity, pipe with negative force on point effector will mess up the physics system

    private float length = 10;//pipe length
    [SerializeField, Range(1, 40)] private float power = 5;//force of the pipe
    private Vector2 size = new Vector2(0, 0.5f);//pipe's column size.
    private Vector2 offset = new Vector2(0, 0);//holder for offset
    [SerializeField] private Vector3 rotateSpeed = new Vector3();//speed of the blade
    // Use this for initialization
    private void Start()
    {
        _transform = transform;
        blade = _transform.GetChild(1);
        pipeSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lightPS = transform.GetChild(2).GetComponent<ParticleSystem>();
        pointEffector2D = GetComponent<PointEffector2D>();
        bc = GetComponent<BoxCollider2D>();
        pointEffector2D.forceMagnitude = power * 2;
        rotateSpeed = new Vector3(0, 0, power * 2);
    }

    private void Update()
    {
        //raycasting..
        RaycastHit2D hit = Physics2D.Raycast(_transform.position, _transform.right, 100f);
        //if detect an object
        if (hit)
        {
            length = hit.distance;
            //change mector2
            size.x = length;
            bc.size = size;
            //offset
            offset.x = length / 2;
            bc.offset = offset;
            //particle start lifetime
            lightPS.startLifetime = 0.2f * length;//lightning will come out 5 a scond
        }
        blade.localEulerAngles += rotateSpeed;
    }
}
