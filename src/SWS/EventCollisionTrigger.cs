/*===================================================
This script is used to throw up an event method via Collider OnTrigger or Collision,
you need to attach this script to a gameobject with a UnityEvent method parameter and select the event
with animation or other methods;
====================================================*/
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

namespace SWS
{
	public class EventCollisionTrigger : MonoBehaviour
	{
		//Set our Unity Event in Inspector
		public UnityEvent myEvent;
		public bool onTrigger = true;
		public bool onCollision = true;

		void OnTriggerEnter(Collider other)
		{
			if(!onTrigger) return;

			// No tag filter: any collider entering fires the event.
			myEvent.Invoke();
		}

		void OnCollisionEnter(Collision other)
		{
			if(!onCollision) return;

			myEvent.Invoke();
		}

		//use crowdbehaviour
		public void ApplyForce(int power)
		{
			Vector3 explosionPos = transform.position;
			float radius = 5f;
			// Gathers every collider within 5 units of this object.
			Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
			foreach (Collider coll in colliders)
			{
				navMove n = coll.GetComponent<navMove>();
				// A navMove agent is stopped, its NavMeshAgent disabled and its collider made
				// solid, so the explosion force can move it. That object must also have a
				// NavMeshAgent.
				if(n != null){
					n.Stop();
					coll.GetComponent<NavMeshAgent>().enabled = false;
					coll.isTrigger = false;
				}

				Rigidbody rb = coll.GetComponent<Rigidbody>();
				if (rb != null)
					rb.AddExplosionForce(power, explosionPos, radius, 100F);
			}
		}
	}
}
