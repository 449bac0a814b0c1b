/*
 * Applies saved per-cell numbers to a placed tile when it starts: -1 in a slot means unset, kinds
 * 006 and 107 take a z angle from slots 1 and 2, and kinds 104 to 108 take a uniform scale from
 * slot 1, with 0 treated as 1.
 */
using UnityEngine;
public class GridData_Obj : MonoBehaviour
{
    public string kindId;
    public bool isLine;
    public LayerMask phyMask;
    private LineRenderer line;
    public int[] datas = { -1, -1, -1,-1, -1, -1,-1, -1, -1,-1, -1, -1,-1, -1, -1 };

    public void Init()
    {
        if (kindId == "006")
        {
            if(datas[1] != -1)
            {
                transform.rotation = Quaternion.Euler(0, 0, datas[1]);
            }
        }
        if (kindId == "107")
        {
            if (datas[2] != -1)
            {
                transform.rotation = Quaternion.Euler(0, 0, datas[2]);
            }
        }
        if (kindId == "104" || kindId == "105" ||kindId == "106" ||kindId == "107"
            || kindId == "108")
        {
            if (datas[1] != -1)
            {
                if (datas[1] == 0) datas[1] = 1;
                transform.localScale = Vector3.one * datas[1];
            }
        }
    }

    private void Start()
    {
        Init();
    }
}
