/*
 * Shows one movie at a time, filling in the title, description and image, and fades the panel in
 * after each change. OnHitNextMovie advances the index and wraps it, GoToMovie sets the group
 * alpha to zero, and Update eases the alpha back toward one.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EntMovie
{
    public string title;
    public Sprite sprite;
    public string description;
}
public class EntertainmentCenter : MonoBehaviour
{
    public Text descriptionBox;
    public Text titleBox;
    public CanvasGroup alphaGroup;
    public Image image;

    public EntMovie[] movies;

    int currentIndex;
    public float fadeSpeed = 2f;

    // Use this for initialization
    void Start()
    {
        GoToMovie(currentIndex);
    }

    // Update is called once per frame
    void Update()
    {
        if(alphaGroup.alpha < 1)
            alphaGroup.alpha = Mathf.Lerp(alphaGroup.alpha, 1, fadeSpeed * Time.deltaTime);
    }

    public void OnHitNextMovie()
    {
        currentIndex++;
        // After the last entry the index returns to 0, so presses cycle through the list.
        if (currentIndex >= movies.Length)
            currentIndex = 0;
        GoToMovie(currentIndex);
    }

    void GoToMovie(int i)
    {
        titleBox.text = movies[i].title;
        descriptionBox.text = movies[i].description;
        image.sprite = movies[i].sprite;
        alphaGroup.alpha = 0;
    }
}
