/*
 * Thin static wrappers over Unity input: one reports whether the pointer is over an EventSystem
 * object, the others report mouse button 0 going down, being held or being released this frame.
 */
using UnityEngine;

public static class Create_Tool
{
    public static bool ClickUIorNot()
    {

        // True when the pointer is over an object that the current EventSystem raycasts against,
        // such as UI.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    public static bool GetMouseButtonDown(int index=0)
    {
        if (Input.GetMouseButtonDown(0))
        {
            return true;
        }
        return false;
    } 
    public static bool GetMouseButton(int index=0)
    {
        if (Input.GetMouseButton(0))
        {
            return true;
        }
        return false;
    } 
    public static bool GetMouseButtonUp(int index=0)
    {
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }
        return false;
    }
}
