/*
 * Destroys its object once summed frame time passes destroytime, six seconds by default.
 */
using UnityEngine;

public class Deleteauto : MonoBehaviour
{
    public float destroytime = 6f;
    private float time = 0f;
    private void Update()
    {
        time += Time.deltaTime;

        if (time > destroytime)
            Destroy(gameObject);
    }
}
