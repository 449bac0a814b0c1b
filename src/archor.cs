/*
 * Holds a reference to a PlayerController for other components to read.
 */
using UnityEngine;

public class archor : MonoBehaviour
{
	public PlayerController Mycharacter;
}
