/*
 * A keyboard-driven helper that places a two-point marker for the current level. Pressing V clones
 * the first child, names the copy after the level number and starts tracking. While tracking, a
 * mouse press moves the copy's first child to the pointer, and holding the button moves its second
 * child. Pressing C stops tracking and leaves the copy in place.
 */
using UnityEngine;

public class hintmaker : MonoBehaviour {

    int currentLevel;

    GameObject prefab; 
    GameObject current;
    GameObject currentA;
    GameObject currentB;

    bool start;  

	// Use this for initialization
	void Start () {
        // The first child is the template; it needs at least two children of its own for the A and
        // B points.
        prefab = transform.GetChild(0).gameObject;
        currentLevel = GameController.Instance.levelGenerator.selectedLevelMap.levelData.level;
	}
	
	// Update is called once per frame
	void Update () {
	
        if (Input.GetKeyDown(KeyCode.V))
        {
            // Each V press makes a new copy. Earlier copies stay in place, and only the latest
            // follows the mouse.
            current = Instantiate(prefab, transform);
            current.active = true;
            currentA = current.transform.GetChild(0).gameObject;
            currentB = current.transform.GetChild(1).gameObject;
            start = true;
            currentLevel = GameController.Instance.levelGenerator.selectedLevelMap.levelData.level;
            current.name = "LEVEL " + currentLevel; 
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            start = false;
        }


        if (start)
        {
            // Press and hold are separate branches: the frame of the press moves A only, and later
            // held frames move B.
            if (Input.GetMouseButtonDown(0))
            {
                currentA.transform.position = GetMousePosition();

            }
            else
                if (Input.GetMouseButton(0))
                {
                    currentB.transform.position = GetMousePosition();
                }
        }

	}



    /// <summary>
    /// Needs a camera tagged MainCamera. The world point is narrowed to Vector2, dropping z.
    /// </summary>
    public static Vector2 GetMousePosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
