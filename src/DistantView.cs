/*
 * Moves this object by the target's displacement, scaled separately per axis, as a parallax layer.
 * Each frame it shifts by how far the target has moved since the last frame it moved, times speedX
 * or speedY.
 */
using UnityEngine;

public class DistantView : MonoBehaviour
{
    public Transform target;
    public bool isX = true;
    public float speedX = 1f;
    public bool isY = true;
    public float speedY = 1f;
    // Start is called before the first frame update

    Vector2 initPos;
    void Start()
    {
        initPos = target.position;
    }

    // Update is called once per frame
    void Update()
    {
        float _X = 0;
        float _Y = 0;
        if (isX)
        {
            _X = (target.position.x - initPos.x) * speedX;
            
        }
        if (isY)
        {
            _Y = (target.position.y - initPos.y) * speedY;
        }
        transform.position += new Vector3(_X, _Y);
        // The reference point resets only after a move. For example, a target that moves 2 units
        // right with speedX 0.5 moves this object 1 unit.
        if (_X != 0 || _Y != 0) initPos = target.position;
    }
}
