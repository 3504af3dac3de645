using UnityEngine;

/// <summary>
/// Shows one of the robot's faces. A face that is not held goes back to the default after
/// returnTime seconds.
/// </summary>
public class RobotFaceManager : MonoBehaviour
{
    public enum Expression
    {
        Neutral,
        Happy,
        Sad,
        Angry,
        Surprised
    }

    /// <summary>
    /// One face object per expression, in the enum's order.
    /// </summary>
    public GameObject[] faces;
    public Expression defaultExpression = Expression.Neutral;
    public float returnTime = 2.0f;

    float _returnTimer;

    void Start()
    {
        RM.faceManager = this;
        ShowFace(defaultExpression);
    }

    void Update()
    {
        if (_returnTimer > 0)
        {
            _returnTimer -= Time.deltaTime;
            if (_returnTimer <= 0)
                ShowFace(defaultExpression);
        }
    }

    public void SetExpression(Expression expression, bool hold)
    {
        ShowFace(expression);
        // A held face stays until the next call.
        _returnTimer = hold ? 0 : returnTime;
    }

    void ShowFace(Expression expression)
    {
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i].SetActive(i == (int)expression);
        }
    }
}
