/*
 * Auto-tiles touching pieces that share this GameObject's name. Change casts one short ray in each
 * direction, chooses the horizontal or vertical sprite set and a lone, end or middle sprite, and
 * _SpriteSwitch applies that choice. When Change is called with isCorrelation false, from Start or
 * OnDestroy, it sets each matching neighbour's time to 0.1. That neighbour then re-runs
 * Change(true) every frame for about a tenth of a second without waking its own neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteSwitch : MonoBehaviour
{
    [System.Serializable]
    public class Sprites
    {
        public Sprite[] sprites;
    }
    public LayerMask phyMask;
    /// <summary>
    /// Set 0 is horizontal and set 1 is vertical. Within a set, entry 0 is shown when there is no
    /// matching neighbour, entry 1 and the last entry are the two ends, and entries 2 to Length-2
    /// are middles.
    /// </summary>
    public Sprites[] sprites;

    public Sprite[] decorateSprites;

    LineRenderer line;
    SpriteRenderer mySprite;
    // Start is called before the first frame update
    void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();
        if (sprites.Length > 1) Change();
    }

    List<GameObject> neighborHorizontalList = new List<GameObject>();
    List<GameObject> neighborVerticalList = new List<GameObject>();

    int count = -1;
    /// <summary>
    /// Holds the set index whose middle sprite, and possibly a decoration child, is showing, or -1
    /// when an end or lone sprite is showing.
    /// </summary>
    int indexTemp = -1;

    public void _SpriteSwitch(int id, int index = -1)
    {
        if (index == -1)
        {
            if (indexTemp != id)
            {
                if (indexTemp != -1) transform.GetChild(indexTemp).gameObject.SetActive(false);
                indexTemp = id;
                // With int arguments, Random.Range excludes the upper bound, so with 5 sprites
                // this picks entry 2 or 3.
                mySprite.sprite = sprites[id].sprites[Random.Range(2, sprites[id].sprites.Length-1)];
                // One chance in four of a decoration, shown on child id, so the object needs at
                // least id+1 children.
                if (Random.Range(0, 4) == 1)
                {
                    transform.GetChild(id).gameObject.SetActive(true);
                    transform.GetChild(id).GetComponent<SpriteRenderer>().sprite = decorateSprites[Random.Range(0, decorateSprites.Length)];
                }
            }
        }
        else
        {
            // The 99 that Change passes lands here and becomes the last sprite.
            if (index > sprites[id].sprites.Length) index = sprites[id].sprites.Length - 1;
            mySprite.sprite = sprites[id].sprites[index];
            // A cap drops the middle pick and its decoration, so becoming a middle again re-picks.
            if (indexTemp != -1) transform.GetChild(indexTemp).gameObject.SetActive(false);
            indexTemp = -1;
        }
        
    }

    public bool Change(bool isCorrelation = false)
    {
        
        bool isConnect = false;
        int _id = 0;    
        int index = -1;
        neighborHorizontalList.Clear();
        neighborVerticalList.Clear();
        // 上
        RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.up * 0.64f, Vector3.up, 0.2f, phyMask);
        if (hit.collider != null)
        {
            if (hit.transform.name == name)
            {
                _id = 1;
                index = 99;
                neighborVerticalList.Add(hit.transform.gameObject);
                if (!isCorrelation) { hit.transform.gameObject.GetComponent<SpriteSwitch>().time = 0.1f; }
                isConnect = true;
            }
        }
        // 下
        hit = Physics2D.Raycast(transform.position - Vector3.up * 0.64f, -Vector3.up, 0.2f, phyMask);
        if (hit.collider != null)
        {
            if (hit.transform.name == name)
            {
                _id = 1;
                index = 1;
                neighborVerticalList.Add(hit.transform.gameObject);
                if (!isCorrelation) { hit.transform.gameObject.GetComponent<SpriteSwitch>().time = 0.1f; }
                isConnect = true;
            }
        }
        // 右 
        hit = Physics2D.Raycast(transform.position + Vector3.right * 0.64f, Vector3.right, 0.2f, phyMask);
        if (hit.collider != null)
        {
            if (hit.transform.name == name)
            {
                _id = 0;
                index = 99;
                neighborHorizontalList.Add(hit.transform.gameObject);
                if (!isCorrelation) hit.transform.gameObject.GetComponent<SpriteSwitch>().time = 0.1f;
                isConnect = true;
            }
        }
        hit = Physics2D.Raycast(transform.position - Vector3.right * 0.64f, -Vector3.right, 0.2f, phyMask);
        if (hit.collider != null)
        {
            if (hit.transform.name == name)
            {
                _id = 0; 
                index = 1;
                neighborHorizontalList.Add(hit.transform.gameObject);
                if (!isCorrelation) hit.transform.gameObject.GetComponent<SpriteSwitch>().time = 0.1f;
                isConnect = true;
            }
        }

        // Traced cases: neighbours on the left and right give a count of 2 and index -1, a middle.
        // A right neighbour alone keeps index 99, the last sprite. No match at all leaves _id 0
        // and sets index 0.
        if (_id == 1)
        {
            if (neighborVerticalList.Count == 0) index = 0;
            if (neighborVerticalList.Count >= 2) index = -1;
        }
        if (_id == 0)
        {
            if (neighborHorizontalList.Count == 0) index = 0;
            if (neighborHorizontalList.Count >= 2) index = -1;
        }
        _SpriteSwitch(_id, index);

        return isConnect;
    }

    float time = 0.1f;
    private void Update()
    {
        if (sprites.Length > 1)
        {
            // time starts at 0.1, so each piece also re-checks itself during its first tenth of a
            // second.
            if (time > 0)
            {
                time -= Time.deltaTime;
                Change(true);
            }
        } 
    }

    private void OnDestroy()
    {
        // Wakes the neighbours so they re-tile over the following frames, after this piece is
        // gone.
        if (sprites.Length > 1)  Change();
    }
}
