/*
 * Plays the fly animation, switches to the watch animation on touching a DragonStop trigger, and
 * returns to flying once that clip stops. Each touched trigger is hidden and re-enabled 120
 * seconds later, in first-in, first-out order.
 */
using System.Collections.Generic;
using UnityEngine;

public class dragoncontrol : MonoBehaviour
{
	private void OnEnable()
	{
		this.myani = base.GetComponent<Animation>();
		this.myani.playAutomatically = true;
		this.myani.Play("Dragon_Fly");
	}

	private void Update()
	{
		if (this.stop)
		{
			if (!this.myani.isPlaying)
			{
				this.stop = false;
				this.myani.Play("Dragon_Fly");
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The stop check ignores further triggers until the watch clip has finished.
		if (collision.CompareTag("DragonStop") && !this.stop)
		{
			this.myani.Stop();
			this.stop = true;
			this.myani["Dragon_Watch"].time = 0f;
			this.myani.Play("Dragon_Watch");
			this.trigger.Enqueue(collision.gameObject);
			collision.gameObject.SetActive(false);
			base.Invoke("Showgain", 120f);
		}
	}

	private void Showgain()
	{
		this.trigger.Dequeue().SetActive(true);
	}

	private bool stop = false;

	private Animation myani;

	private Queue<GameObject> trigger = new Queue<GameObject>();
}
