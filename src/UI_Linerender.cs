/*
 * Each frame sets the first two points of this object's LineRenderer to the world positions of two
 * assigned objects.
 */
using UnityEngine;

public class UI_Linerender : MonoBehaviour
{
	private void Start()
	{
		this.Myline = base.GetComponent<LineRenderer>();
	}

	private void Update()
	{
		this.Myline.SetPosition(0, this.Point1.transform.position);
		this.Myline.SetPosition(1, this.Point2.transform.position);
	}

	public GameObject Point1;

	public GameObject Point2;

	private LineRenderer Myline;
}
