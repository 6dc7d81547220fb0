/*
 * Finish trigger: when a collider whose object is named MrLight or Shadow enters, it can spawn the
 * explosion prefab at this object's position and rotation, and can load SceneToLoad.
 */
using UnityEngine;

public class FinishScript : MonoBehaviour {
	
	
	public bool loadNewSceneOnFinish = false;
	public string SceneToLoad;
	public GameObject explosion;
	public bool doExplosion = true;

		void OnTriggerEnter(Collider colliderObject) 
		{
		
		if (colliderObject.gameObject.name == "MrLight" || colliderObject.gameObject.name == "Shadow")
				{
				if(doExplosion)
					Instantiate(explosion, this.transform.position, this.transform.rotation);
					// The if above covers only the Instantiate, so the scene load depends on
					// loadNewSceneOnFinish alone.
					if(loadNewSceneOnFinish)
						Application.LoadLevel(SceneToLoad);
				}
		
		}
	 	
		
		void OnTriggerExit(Collider colliderObject)
		{
		}
		
		
		
		void OnDrawGizmos()
		{Gizmos.DrawIcon(transform.position, "finish-flag.png");
		}
		// Update is called once per frame
		void Update () {
		}
		}
