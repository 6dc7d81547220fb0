/*
 * Lets the shadow character highlight, pick up, push and drop crates tagged MoveableObstacles. On
 * each physics step, FixedUpdate casts a ray forward from the shadow model and outlines any crate
 * it hits. Holding Fire2 makes that crate kinematic and starts calculateNewCratePosition, which
 * places the crate ahead of the shadow. A solid obstacle or a tilted shadow instead makes it call
 * tryToDropCrate, as does releasing Fire2. closestCrate, boxMaterial and shadowIsCarryingACrate
 * carry the held crate between these calls. All of this is skipped when no crates existed at start
 * or while the light character is active.
 */
using UnityEngine;
using System.Collections;

public class CarryCrate : MonoBehaviour {

	private GameObject closestCrate;
	private BoxCollider closestCrateBoxCollider;
	private Vector3 cratePos;
	private Vector3 normalVectorForLookdirektion;
	public float smallestCarryDistance = 3.21f;
	public float minimalDistanceToACrate = 6.0f;

	private RaycastHit rCInfo;
	private Shadowmovement sMove;
	private Material boxMaterial;

	private bool shadowIsMoving;
	private bool areCratesInWorld;
	[HideInInspector]
	public bool shadowIsCarryingACrate;

    public Color outlineColorCarrying;
    public Color outlineColorPossible = Color.white;
    public float outlineStrengh = 0.003f;

	private float distanceToCrate;

	private LayerMask raycastMask;

	void Awake() {
		// These layers are used only by the push raycasts in calculateNewCratePosition. The & 31
		// keeps the shift count within the 0..31 layer range.
		raycastMask=(1<<LayerMask.NameToLayer("Env"));
		raycastMask |= (1<<(LayerMask.NameToLayer("Ignore Lightcasts") & 31));	// Hides the Shadow 
	}
	
	// Use this for initialization
	void Start () {
		// Supplies the move direction and the tilt that decide when pushing stops.
		sMove = Singleton<Player>.Instance.drShadow.Movement;
		
		shadowIsMoving = false;
		areCratesInWorld = false;
		shadowIsCarryingACrate = false;
		cratePos = Vector3.zero;
		
		// Determines if there are crates in the world
		GameObject[] goA = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		// The count is taken once at start, so crates spawned later do not switch FixedUpdate on.
		int nCrates = 0;
		foreach (GameObject go in goA) {
			if(go.CompareTag("MoveableObstacles")) {
				nCrates++;
			}
		}
		if(nCrates > 0) {
			areCratesInWorld = true;
		}
	}

	public void tryToDropCrate() {
		if(shadowIsCarryingACrate) {
			boxMaterial.SetFloat("_Outline", 0);
			Singleton<Player>.Instance.drShadow.Animation.DroppedCrate();

			Fabric.EventManager.Instance.PostEvent("SFX_Chars_Shadow_Drop_Crate", gameObject);

			Fabric.EventManager.Instance.PostEvent("SFX_Chars_Shadow_Hold_Crate", Fabric.EventAction.StopSound, gameObject);

			shadowIsCarryingACrate = false;
			// Handing the crate back to physics lets it fall from wherever it was held.
			closestCrate.rigidbody.isKinematic = false;
			closestCrate.rigidbody.useGravity = true;
		}
	}
	
	IEnumerator calculateNewCratePosition() {
		// Shadow falls -> box has to be dropped
		if(Vector3.Angle(sMove.m_Transform.up, Vector3.up)>10) {
			tryToDropCrate();
			// Even after the drop, the crate is still moved to the last computed target.
			closestCrate.rigidbody.MovePosition(cratePos);
			yield break;
		}

		// The ray starts at the crate's vertical middle and runs along the move direction for half
		// the crate's width plus 0.2. For a crate 2 wide, that is 1.2. A solid hit ends the carry,
		// while trigger colliders are passed through.
		if(Physics.Raycast(closestCrate.transform.position + ((closestCrateBoxCollider.bounds.size.y)/2)*Vector3.up, sMove.m_moveDirection.normalized, out rCInfo, closestCrateBoxCollider.bounds.size.x/2 + 0.2f, raycastMask) == true) {
			// Check if something is on the way between the crate and thw new position
			if(rCInfo.collider.isTrigger == false) {
				tryToDropCrate();
				yield break;
			}
		} else {
			// The target is distanceToCrate ahead of the shadow model, along its facing.
			cratePos = Singleton<Player>.Instance.drShadow.ShadowModel.transform.position + distanceToCrate * Singleton<Player>.Instance.drShadow.ShadowModel.transform.forward;
		}
		
		if(sMove.m_moveDirection.normalized.x < -0.01f) {
			// When moving left, a short 0.2 ray from the crate's left face at height 0.3 checks
			// for low obstacles the middle ray misses.
			if(Physics.Raycast(closestCrate.transform.position + 0.3f*Vector3.up + (closestCrateBoxCollider.bounds.size.x/2) * Vector3.left, Vector3.left, out rCInfo, 0.2f, raycastMask) == true) {
				if(rCInfo.collider.isTrigger == false) {
					tryToDropCrate();
					yield break;
				}
			} else {
				cratePos = Singleton<Player>.Instance.drShadow.ShadowModel.transform.position + distanceToCrate * Singleton<Player>.Instance.drShadow.ShadowModel.transform.forward;
			}
		}
		if(sMove.m_moveDirection.normalized.x > 0.01f) {
			// This is the same side check as the left one, mirrored for rightward movement.
			if(Physics.Raycast(closestCrate.transform.position + 0.3f*Vector3.up + (closestCrateBoxCollider.bounds.size.x/2) * Vector3.right, Vector3.right, out rCInfo, 0.2f, raycastMask) == true) {
				if(rCInfo.collider.isTrigger == false) {
					tryToDropCrate();
					yield break;
				}
			} else {
				cratePos = Singleton<Player>.Instance.drShadow.ShadowModel.transform.position + distanceToCrate * Singleton<Player>.Instance.drShadow.ShadowModel.transform.forward;
			}
		}
		// Moving a kinematic body with MovePosition carries it through the physics step instead of
		// teleporting it.
		closestCrate.rigidbody.MovePosition(cratePos);
		yield return 0;
	}
	
	void FixedUpdate () {
		
		// No need for updating, when there are no crate
		if(areCratesInWorld == false) {
			return;
		}

		// Crate handling only runs while the player controls the shadow.
		if(Singleton<Player>.Instance.isMrLight == false) {
			// Determite if shadow is moving
			if(sMove.m_moveDirection.magnitude > 0.1f) {
				shadowIsMoving = true;
			} else {
				shadowIsMoving = false;
			}

			if(Singleton<Player>.Instance.drShadow.ShadowModel == null) {
				Debug.Log("WARNING: CarryCrate_update: Shadow not found");
			}
			
			// Is any crate in range of Shadow?
			if(Physics.Raycast(Singleton<Player>.Instance.drShadow.ShadowModel.transform.position + Singleton<Player>.Instance.drShadow.ShadowModel.transform.up*1.5f, Singleton<Player>.Instance.drShadow.ShadowModel.transform.forward, out rCInfo, minimalDistanceToACrate) == true) {
				
				if(rCInfo.collider.gameObject.CompareTag("MoveableObstacles")) {

					// Is the shadow falling
					if(Vector3.Angle(sMove.m_Transform.up, Vector3.up)<=10) {
						
						if(shadowIsCarryingACrate == false) {
							// The crate looked at before loses its outline (it may be another one).
							if(boxMaterial) {
								boxMaterial.SetFloat("_Outline", 0);
							}
							closestCrate = rCInfo.collider.gameObject;
							// The outline lives on the first material of the MeshRenderer on the
							// object referenced by the crate's box component. Renderer.materials
							// returns per-renderer instances, so only this crate's outline
							// changes.
							boxMaterial = closestCrate.GetComponent<box>().boxMaterial.GetComponent<MeshRenderer>().materials[0];
                            boxMaterial.SetFloat("_Outline", outlineStrengh);
                            boxMaterial.SetColor("_OutlineColor", outlineColorPossible);
						} else {
							// While carrying, the held crate keeps the carrying colour whenever
							// the ray still hits a crate.
							boxMaterial.SetFloat("_Outline", outlineStrengh);
                            boxMaterial.SetColor("_OutlineColor", outlineColorCarrying);
						}

						// Catch input trigger
						if(Input.GetButton("Fire2") && shadowIsCarryingACrate == false) {
							// Shadow takes the crate into his hand
							shadowIsCarryingACrate = true;
							Singleton<Player>.Instance.drShadow.Animation.DidPickUpCrate();
                            boxMaterial.SetFloat("_Outline", outlineStrengh);
                            boxMaterial.SetColor("_OutlineColor", outlineColorCarrying);
							closestCrate.rigidbody.isKinematic = true;
							closestCrateBoxCollider = closestCrate.GetComponent<BoxCollider>();
							// The crate is held halfway between the two ranges. With the defaults,
							// (3.21 + 6.0) / 2 = 4.605.
							distanceToCrate = (smallestCarryDistance+minimalDistanceToACrate)/2;

							Fabric.EventManager.Instance.PostEvent("SFX_Chars_Shadow_Pickup_Crate", gameObject);

							Fabric.EventManager.Instance.PostEvent("SFX_Chars_Shadow_Hold_Crate", Fabric.EventAction.PlaySound, gameObject);

							// At pickup, the crate is only pulled into place when it is farther
							// than smallestCarryDistance plus half its width. For a crate 2 wide,
							// that threshold is 4.21.
							if(Vector3.Distance(Singleton<Player>.Instance.drShadow.ShadowModel.transform.position, closestCrate.transform.position) > smallestCarryDistance + closestCrate.collider.bounds.size.x/2) {
								StartCoroutine(calculateNewCratePosition());
							}
						}
					} 
					
				} else {
						// The ray hit something that is not a crate, so the last outlined crate is
						// cleared unless it is being carried.
						if(boxMaterial && shadowIsCarryingACrate==false) {
							boxMaterial.SetFloat("_Outline", 0);
                            boxMaterial.SetColor("_OutlineColor", Color.clear);
						}
				}

			} else {

				if(boxMaterial && shadowIsCarryingACrate==false) {
					boxMaterial.SetFloat("_Outline", 0);
					boxMaterial.SetColor("_OutlineColor", Color.clear);
				}
			}
			

			if(Input.GetButton("Fire2") && shadowIsCarryingACrate) {
				// While held, the crate follows only while within minimalDistanceToACrate plus
				// half its width, which is 7.0 for a crate 2 wide. Beyond that it stays where it
				// is.
				if(Vector3.Distance(Singleton<Player>.Instance.drShadow.ShadowModel.transform.position, closestCrate.transform.position) <= minimalDistanceToACrate + closestCrate.collider.bounds.size.x/2) {
					StartCoroutine(calculateNewCratePosition());
				}
				
			}
			// GetButtonUp is true only on the release frame, so the drop happens once.
			if((Input.GetButtonUp("Fire2") && shadowIsCarryingACrate)) {
				tryToDropCrate();
			}
			
			
		}
		
		
	}
}
