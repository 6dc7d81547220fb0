using UnityEngine;
using Fabric;
//Loads a prefab from Resources into a Fabric component and unloads it again on request
public class LoadAsset : MonoBehaviour {
	public string asset;
	public string targetComponent;
	public bool loadAsset;
	public bool unloadAsset;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The Inspector flags act as one-shot commands and are cleared after they run.
		if(loadAsset == true) 
		{
			GameObject prefab = Resources.Load(asset) as GameObject;
			GameObject instance = Instantiate(prefab) as GameObject;
			FabricManager.Instance.LoadAsset(instance, targetComponent);
			loadAsset = false;
		}
		if(unloadAsset == true) 
		{
			// The unload key is targetComponent plus "_" plus asset, e.g. "Music" and "Track1"
			// give "Music_Track1".
			FabricManager.Instance.UnloadAsset(targetComponent + "_"  + asset);
			unloadAsset = false;
		}
	}
	
}
