/*
 * Each frame eases this object toward the target position with SmoothDamp and a 0.2 second smooth
 * time; it stays idle while target is null.
 */
using UnityEngine;

namespace component
{
	public class TargetCamera : MonoBehaviour
	{
		const float spd = 0.2f;//速度

		public Transform target;
		Vector3 velocity = Vector3.zero;

		// Update is called once per frame
		void Update ()
		{
			if (target!=null)
			{
				Vector3 currPos = Vector3.SmoothDamp(transform.position, target.position, ref velocity, spd);
				transform.position = currPos;
			}
		}
	}
}
