using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackButton : MonoBehaviour {

    public Stack<OnBack> listenners;
    public bool canPress = true;
    static public BackButton Instance { get; set; }
    float timer;

    void Awake()
    {
        // Only the first instance claims Instance and creates the stack. Later copies keep a null
        // stack.
        if (Instance == null)
        {
            Instance = this;
            listenners = new Stack<OnBack>();
        }
    }

    public void Back(bool isByKeyPressed = false)
    {
        if (listenners.Count > 0)
        {
            OnBack top = listenners.Peek();
            if (isByKeyPressed)
            {
                top.OnBack();
            }
            // Listeners whose type name contains "Menu" are never popped, so the menu stays at the
            // bottom of the stack. One that already popped itself in OnBack is not popped again.
            if(listenners.Peek() == top && !top.ToString().Contains("Menu"))
                listenners.Pop();
            
            
        }

        else
            canPress = true;
    }

    public void SetUp(OnBack listenner) 
    {
        if (listenners.Contains(listenner))
            return;
        StartCoroutine(Set(listenner));
    }

    IEnumerator Set(OnBack listenner) 
    {
        // The push waits one frame, so an Escape press in the same frame cannot reach the new
        // listener.
        yield return null;
        listenners.Push(listenner);
    }

    public void Done()
    {
        if (listenners.Count > 0)
            canPress = true;
    }
    void Update()
    {
        if (timer > 0)
            timer -= Time.deltaTime;
        else if (listenners.Count > 0 && canPress && Input.GetKeyDown(KeyCode.Escape))
        {
            // This stays false until Done runs, or until Back runs on an empty stack.
            canPress = false;
            // Game listeners get a 1 s cooldown and all others get 0.4 s.
            if (listenners.Peek().ToString().Contains("Game"))
                timer = 1f;
            else
                timer = 0.4f;
            Back(true);
        }
    }
}
