/*
 * Sends the EnterLevelPaint design event once, when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;


    public class paintmaidian : MonoBehaviour
    {

        void Start()
        {
            maidian.GameDataAcquires("EnterLevelPaint");
        }
    }
