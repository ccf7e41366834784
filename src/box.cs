/*
 * On collision with an object tagged "Hurdles" or "Box", this flashes that object's material,
 * plays an impact sound and fails the level, only for the first such hit.
 */
using System.Collections;
using UnityEngine;
using AllevanTools.SoundManager;

public class  box: MonoBehaviour {



 


	bool  once;
	void Start () {
		once = false;
	
	}


	Renderer rend;
	

	public Material mat;
	IEnumerator Blink_Object(GameObject obj,Material old)
	{

		rend = obj.gameObject.GetComponent<Renderer>();
		

			


		rend.material = mat;

			yield return new WaitForSeconds(.3f);




		rend.material=old;

		yield return new WaitForSeconds(.3f);
		 		 // Restarting itself makes the blink repeat for as long as this component runs,
		 		 // one cycle every 0.6 seconds.
		 		 StartCoroutine(Blink_Object(obj,old));

	}

	// Update is called once per frame
	void Update () {
		
	}


	public  AudioClip carimpact;
	void OnCollisionEnter(Collision col)
	{

		if (col.gameObject.tag == "Hurdles"   || col.gameObject.tag == "Box") {

			print ("aya");
			if (!once) {
				// The material is captured before the swap, so each cycle restores the original.
				StartCoroutine (Blink_Object(col.gameObject,col.gameObject.GetComponent<Renderer> ().material));
		
				SoundManager.PlayImpactSound(carimpact, 1f);

				Debug.LogError("Collide With Hurdle Level Failed");
				GamePlayScript._instance.LevelFailed();
				
				once = true;
			}
		}
	}
}
