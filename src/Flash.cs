using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// White full-screen image that fades out between levels.
/// </summary>
public class Flash : MonoBehaviour
{
    public static Flash Instance;

    [SerializeField] private float duration = 0.3f;
    private Image image;

    void Awake()
    {
        Instance = this;
        image = GetComponent<Image>();
        // Stays hidden until Active().
        gameObject.SetActive(false);
    }

    public void Active()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        image.color = Color.white;
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        Color c = Color.white;
        float timer = duration;
        while (timer > 0)
        {
            c.a = timer / duration;
            image.color = c;
            timer -= Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
