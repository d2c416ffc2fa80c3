/*
 * Destroys its object delay seconds after Start, then runs the optional sucideCall callback.
 */
using UnityEngine;
using System;

namespace component
{
	public class DelaySuicide : MonoBehaviour
	{
		public float delay;
		public Action sucideCall;
		// Use this for initialization
		void Start ()
		{
			Invoke("Sucide", delay);
		}

		void Sucide()
		{
			Destroy(gameObject);
			if (sucideCall!=null) sucideCall();
		}
	}
}
