/*
 * Each frame, finds colliders tagged Fire within radius 3 on mymask and lowers the sibling
 * PlayerController's ice fill by 0.001 times their closeness, 3 minus distance; once the fill is
 * 0.05 or less it is set to zero and iceoff_for_Melt is called.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class icesmelt : MonoBehaviour
{
    public LayerMask mymask;
    private PlayerController MyCharacter;
    private RaycastHit2D[] Myhit;

    private void OnEnable()
    {
        MyCharacter = transform.parent.GetComponentInChildren<PlayerController>();
    }

    private void Update()
    {
        Myhit = Physics2D.CircleCastAll(transform.position, 3, Vector2.zero, 0, mymask);

        if (Myhit != null)
        {
            foreach (var hit in Myhit)
                if (hit.collider != null)
                    if (hit.collider.CompareTag("Fire"))
                    {
                        // At distance 1 the power is 2, so each such hit removes 0.002 of fill per
                        // frame.
                        var power = Mathf.Max(0, 3 - Vector2.Distance(transform.position, hit.collider.transform.position));
                        melt(power);
                    }
        }
    }

    private void melt(float power)
    {
        if (MyCharacter.ice_Image.fillAmount > 0.05)
        {
            MyCharacter.ice_Image.fillAmount -= 0.001f * power;
            print("融化了一次");
        }
        else
        {
            MyCharacter.ice_Image.fillAmount = 0;
            MyCharacter.iceoff_for_Melt();
            print("融化结束");
        }
    }
}
