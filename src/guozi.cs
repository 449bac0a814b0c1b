/*
 * Spawns fruit pickups as Photon room objects at random points inside this object's child areas.
 * Start places one batch of Amount pickups and then hides every child. Update, only on the
 * connected master client, counts frames and spawns another batch every 5000 frames.
 */
using System;
using Photon.Pun;
using UnityEngine;

public class guozi : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < this.Amount; i++)
		{
			int index = UnityEngine.Random.Range(0, base.transform.childCount);
			Vector2 vector = base.transform.GetChild(index).position;
			// The offset is up to 40% of the child's local scale per axis; a child scaled 5 on x
			// gives an x offset between -2 and 2.
			Vector2 position = new Vector2(vector.x + UnityEngine.Random.Range(base.transform.GetChild(index).localScale.x * -0.4f, base.transform.GetChild(index).localScale.x * 0.4f), vector.y + UnityEngine.Random.Range(base.transform.GetChild(index).localScale.y * -0.4f, base.transform.GetChild(index).localScale.y * 0.4f));
			// Integer Random.Range excludes its upper bound, so num is 1 to 8: values 5 to 8 give
			// caomei and 1 to 4 banana, an even split.
			int num = UnityEngine.Random.Range(1, 9);
			if (num > 4)
			{
				PhotonNetwork.InstantiateRoomObject("caomei", position, Quaternion.identity, 0, null);
			}
			else
			{
				PhotonNetwork.InstantiateRoomObject("banana", position, Quaternion.identity, 0, null);
			}
		}
		foreach (Transform obj in base.transform)
		{
			obj.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (!PhotonNetwork.IsConnected || !PhotonNetwork.IsMasterClient)
		{
			return;
		}
		// This counts frames, not seconds, so the interval depends on frame rate; at 60 fps, 5000
		// frames is about 83 seconds.
		this.count_Time += 1f;
		if (this.count_Time >= 5000f)
		{
			this.count_Time = 0f;
			for (int i = 0; i < this.Amount; i++)
			{
				// The hidden children still give their positions and scales, so respawns use the
				// same areas.
				int index = UnityEngine.Random.Range(0, base.transform.childCount);
				Vector2 vector = base.transform.GetChild(index).position;
				Vector2 position = new Vector2(vector.x + UnityEngine.Random.Range(base.transform.GetChild(index).localScale.x * -0.4f, base.transform.GetChild(index).localScale.x * 0.4f), vector.y + UnityEngine.Random.Range(base.transform.GetChild(index).localScale.y * -0.4f, base.transform.GetChild(index).localScale.y * 0.4f));
				int num = UnityEngine.Random.Range(1, 9);
				if (num > 4)
				{
					PhotonNetwork.InstantiateRoomObject("caomei", position, Quaternion.identity, 0, null);
				}
				else
				{
					PhotonNetwork.InstantiateRoomObject("banana", position, Quaternion.identity, 0, null);
				}
			}
		}
	}

	public float count_Time = 0f;

	/// <summary>
	/// Number of pickups in each batch, both in Start and on each timed respawn.
	/// </summary>
	private int Amount = 12;
}
