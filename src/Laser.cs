/*
 * Traces a laser path again every frame and draws it with a LineRenderer. Start sets up the
 * renderer and picks its material from the block type or, when the type is None, from the current
 * level's theme. Update casts a 2D ray from this object's position along its right axis. It
 * reflects the ray off each surface it hits and adds every hit point to the path. The trace ends
 * on a miss, on a StarBox (which is told it was hit), on a Collector, or when the bounce limit is
 * reached. Draw copies the collected points into the renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Laser : MonoBehaviour {
    private Transform _transform;
    [SerializeField]
    private int bounceLimit =10;
    private int bounce;
    private LineRenderer lr;
    [SerializeField]
    private Material lineMaterial;

    private float length;
    private float length2;
    private Material mainColor;
    private Vector2 reflectVector = Vector2.zero;
    private Vector2 reflectPos = Vector2.zero;
    private List<Vector3> points = new List<Vector3>();
    public BlockType type;

    void Start()
    {
        lr = GetComponent<LineRenderer>();
        _transform = transform;
        reflectPos = _transform.position;
        reflectVector = _transform.right;
        lr.sortingLayerName = "OnTop";
        lr.sortingOrder = 5;
        lr.SetWidth(0.05f, 0.05f);
        lr.useWorldSpace = true;

        int themeId = GameController.Instance.levelGenerator.selectedLevelMap.themeId;
        if (!type.Equals(BlockType.None))
        {
            // A typed laser uses themeMaterials[(int)type - 1], so a type with value 3 takes
            // themeMaterials[2].
            mainColor = Controller.Instance.themeMaterials[(int)(type)-1];
        }
        else
        {
            mainColor = Controller.Instance.themeMaterials[themeId];
        }
        lr.material = mainColor;
    }

    void Update()
    {
        // The path is rebuilt from scratch each frame, so it follows any movement or rotation of
        // this object.
        points.Clear();
        bounce = 0;
        reflectVector = _transform.right;
        reflectPos = _transform.position;
        points.Add(reflectPos);
        RaycastHit2D hit;
        Collider2D collider = null;
        do
        {
            // The ray starts a tenth of a unit past the last hit point so it does not hit the
            // surface it just bounced off again.
            hit = Physics2D.Raycast(reflectPos + reflectVector.normalized / 10, reflectVector, 100f);
            if (hit)
            {
                collider = hit.collider;
                points.Add(hit.point);
                bounce += 1;
                reflectVector = Vector2.Reflect(reflectVector, hit.normal);
                reflectPos = hit.point;
                if (collider.CompareTag("StarBox"))
                {
                    StarBox starBox = collider.GetComponent<StarBox>();
                    starBox.HitByLaser(this);
                    break;
                }
            }
            else
            {
                break;
            }
        }
        while (!collider.CompareTag("Collector") && bounce < bounceLimit);

        Draw();
    }

    public void Draw()
    {
        lr.SetVertexCount(points.Count);
        lr.SetPositions(points.ToArray());
    }
}
