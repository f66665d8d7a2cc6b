/*
 * A block that can be sliced and that can fall in one of four directions instead of the default
 * downward gravity. When gravityType is not Down, Awake turns off the rigidbody's own gravity,
 * stores a 9.81 vector for that direction and tints the sprite from the controller's theme
 * materials. FixedUpdate then applies that vector each physics step. Awake also initializes the
 * Slicer2D component.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public bool isCutable = true;
    public bool isEffectByCustomGravity;
    public BlockType type;

    [HideInInspector]
    public Rigidbody2D rigidbody;
    Transform _transform;
    [SerializeField]
    GameObject floatIcon;

    [SerializeField]
    private GravityType gravityType = GravityType.Down;

    enum GravityType { Up, Down, Left, Right };

    private Vector3 newGravity, floatVector = new Vector3();

    private Transform floatIconTransform;

    void Awake()
    {
        _transform = transform;
        
        rigidbody = GetComponent<Rigidbody2D>();

        // The entries follow GravityType's order: Up, Down, Left, Right.
        Vector3[] GravityVectors = new Vector3[] {
			new Vector3 (0, 9.81f),
			new Vector3 (0,-9.81f), 
			new Vector3 (-9.81f, 0),
			new Vector3 (9.81f, 0),
 		};

        if (gravityType != GravityType.Down)
        {
            isEffectByCustomGravity = true;
            newGravity = GravityVectors[(int)gravityType];
            rigidbody.gravityScale = 0;
            try
            {
                SpriteRenderer sr = GetComponent<SpriteRenderer>();
                if (type == BlockType.other)
                {
                    int chapter = 0;
                    
                        // The chapter comes from the selected level. For example, level 30 with 28
                        // levels per chapter gives (30 - 1) / 28 = 1.
                        chapter = (PrefInfo.GetSelectedLevel(Controller.Instance.currentGameMode) - 1) / Controller.GetTotalLevelPerChapter(Controller.Instance.currentGameMode);
                    sr.color = Controller.Instance.themeMaterials[chapter].color;
                }
                else
                    sr.color = Controller.Instance.themeMaterials[(int)type - 1].color;
            }
            catch { }
        }
        GetComponent<Slicer2D>().Initialize();
    }

    void FixedUpdate() {
        // Scaling by mass gives every block the same acceleration whatever its mass.
        if (isEffectByCustomGravity)//per block has different gravity
            rigidbody.AddForce(newGravity * rigidbody.mass);
	}
	
    public void DelayDeactive() 
    {
        Invoke("Deactive", 0.2f);
    }

    public void Deactive() 
    {
        gameObject.active = false;
    }

    public void Active()
    {
        gameObject.active = true;
    }
}
