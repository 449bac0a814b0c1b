/*
 * Each frame keeps this chain at twice the character's scale and pins its first bone at a fixed
 * offset from the character's body, found three levels up.
 */
using UnityEngine;

public class Bianzi : MonoBehaviour
{
    private Rigidbody2D mychara;
    private Rigidbody2D firstbone;

    private Vector2 Juli;
    private void Start()
    {
        Juli = new Vector2(-0.66f, 0.94f);
        mychara = transform.parent.parent.parent.GetChild(0).GetComponent<Rigidbody2D>();
        firstbone = transform.GetChild(0).GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (transform.localScale != mychara.transform.localScale * 2)
        {
            transform.localScale = mychara.transform.localScale * 2;
        }

        firstbone.position = mychara.position + Juli;
    }
}
