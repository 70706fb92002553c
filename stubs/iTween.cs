// Stand-in for the iTween animation library: MoveTo slides an object in a straight line, in
// scaled time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;

    /// <summary>Moves the object to the point, reaching it after that many seconds.</summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = from + (to - from) * Mathf.Lerp(0, 1, elapsed / time);
        if (elapsed >= time) Destroy(this);
    }
}
