/*
 * Marks a respawn point for the player and resets a chosen set of level objects. Start sorts the
 * objectsToReset entries by component into one list per resettable type, and creates a spawn
 * transform if none is set. On the first entry by an object tagged Player, the checkpoint becomes
 * Player.Instance.currentCheckpoint, starts its particles, animation and sound, and sets the form
 * the player respawns in. onResetCheckpoint calls the reset method of every collected object, one
 * type after another.
 */
using UnityEngine;

using System;
using System.Collections;
using Fabric;
/**
 * A class which is used to update the checkpoint of the player after visiting one.
 */
public class Checkpoint : MonoBehaviour {
    //objects to reset when the checkpoint is visited.
    //these objects have a special interface implemented to handle this correctly.
    public GameObject[] objectsToReset;

    //ArrayList of different objects to reset, because reset might work different, so we need to differntiate it later on.
    ArrayList switchesToReset;
    /// <summary>
    /// One list per component type. An object carrying several of these components is added to each
    /// matching list and is therefore reset once per type.
    /// </summary>
    ArrayList continueSwitchesToReset;
    ArrayList startAnimationOnCollisionToReset;
    ArrayList boxesToReset;
    ArrayList animationPauseSwitchesToReset;

    /// <summary>
    /// Cached in Awake and read by CheckpointComparer and Start.
    /// </summary>
    [HideInInspector]
    public Transform Transform;

    Animation checkPointAnimation;
    public GameObject checkpointParticles;
    public GameObject checkpointAnimationObject;

    //emergency asset, to ensure that the partcile only appears once
    bool alreadyVisited;

    public Transform SpawnTransform;

    public bool spawnAsLightCharacter = true;

    /// <summary>
    /// Objects with no parent are ordered first, equal among themselves; otherwise checkpoints are
    /// ordered by their parent's name.
    /// </summary>
    public static Int32 CheckpointComparer(Checkpoint a, Checkpoint b){
        // Example: parents named A and B give a negative result, so A's checkpoint comes first. A
        // checkpoint without a parent sorts before both.
        if(a.transform.parent == null) {return b.transform.parent == null ? 0 : -1;}
        if(b.transform.parent == null) {return 1;}
        return a.Transform.parent.name.CompareTo(b.Transform.parent.name);
    }
    
    [HideInInspector]
    public Vector3 SpawnPosition {
        // The setter is empty, so SpawnPosition always follows SpawnTransform and can only be
        // moved through it.
        get { return SpawnTransform.position; }
        private set { }
    }

    public String activationAnimationName = "Checkpoint_W_activation";
    public String activeAnimationName = "Checkpoint_W_active";

    /// <summary>
    /// The lists are created in Awake so they already exist when Start fills them.
    /// </summary>
    void Awake() {
        Transform = transform;
        switchesToReset = new ArrayList();
        startAnimationOnCollisionToReset = new ArrayList();
        boxesToReset = new ArrayList();
        continueSwitchesToReset = new ArrayList();
        animationPauseSwitchesToReset = new ArrayList();
    }

    void Start() {                
       
        if (SpawnTransform == null) {
            // The fallback spawn point is a new empty object at the checkpoint's position,
            // parented to the checkpoint so it moves with it.
            SpawnTransform = new GameObject().transform;
            SpawnTransform.position = this.Transform.position;
            SpawnTransform.parent = Transform;
            Debug.LogWarning("Checkpoint " + (checkpointAnimationObject ? checkpointAnimationObject.name : name ) + " has no Spawnposition -> SpawnPosition is now the Position of the Checkpoint Transform");
        }       
        if (objectsToReset != null) {           
            // counter counts every entry, null ones included, so the logged position matches the
            // index in objectsToReset.
            int counter = 0;
            foreach (GameObject objectToInsert in objectsToReset) {
                if (objectToInsert != null) {
                    if (objectToInsert.GetComponent<SwitchForObject>()) {
                        switchesToReset.Add(objectToInsert.GetComponent<SwitchForObject>());
                    }
                    if (objectToInsert.GetComponent<ContinueSwitch>()) {
                        continueSwitchesToReset.Add(objectToInsert.GetComponent<ContinueSwitch>());
                    }
                    if (objectToInsert.GetComponent<StartAnimationOnCollision>()) {
                        startAnimationOnCollisionToReset.Add(objectToInsert.GetComponent<StartAnimationOnCollision>());
                    }
                    if (objectToInsert.GetComponent<box>()) {
                        boxesToReset.Add(objectToInsert.GetComponent<box>());
                    }
                    if (objectToInsert.GetComponent<AnimationPauseSwitch>()) {
                        animationPauseSwitchesToReset.Add(objectToInsert.GetComponent<AnimationPauseSwitch>());
                    }
                } else {
                    Debug.LogError("The GameObject " + (checkpointAnimationObject ? checkpointAnimationObject.name : name ) + " with a Checkpoint script on it has a nulled gameObject at position " + counter + " on it, but size is " + objectsToReset.Length);
                    // Debug.Break pauses play mode in the editor so the empty slot can be
                    // inspected; the loop itself still continues.
                    Debug.Break();
                }
                counter++;
            }
        }
        alreadyVisited = false;

        // Particles are switched off here and only switched on again by the first visit.
        if (checkpointParticles && checkpointParticles.GetComponent<ParticleEmitter>()) {
            checkpointParticles.GetComponent<ParticleEmitter>().emit = false;
        }
        if (checkpointAnimationObject && checkpointAnimationObject.GetComponent<Animation>()) {
            checkPointAnimation = checkpointAnimationObject.GetComponent<Animation>();
            
        }
    }


    void OnTriggerEnter(Collider other) {        
        // alreadyVisited is only ever set to true in this class, so only the first Player entry
        // counts and later entries change nothing.
        if (!alreadyVisited && other.gameObject.CompareTag("Player")) {
            Player.Instance.currentCheckpoint = this;                        
            if (checkpointParticles && checkpointParticles.GetComponent<ParticleEmitter>()) {
                checkpointParticles.GetComponent<ParticleEmitter>().emit = true;
            }
            if (checkPointAnimation) {
                // CrossFadeQueued starts the active clip once the activation clip has finished.
                checkPointAnimation.CrossFade(activationAnimationName);
                checkPointAnimation.CrossFadeQueued(activeAnimationName);
            }            
            EventManager.Instance.PostEvent("SFX_Misc_Checkpoint_Active", gameObject);
            alreadyVisited = true;
            Player.Instance.spawnAsMrLight = spawnAsLightCharacter;
        }
    }

    /// <summary>
    /// The order is fixed: switches, continue switches, collision animations, boxes, then pause
    /// switches. Pause switches get reset(), which rewinds their clips but keeps their play state,
    /// rather than resetSwitch.
    /// </summary>
    public void onResetCheckpoint() {
        //loop through all switches in list to reset -> very important                
        foreach (SwitchForObject switchReference in switchesToReset) {
            switchReference.resetSwitch(true);
        }

        foreach (ContinueSwitch switchReference in continueSwitchesToReset) {
            switchReference.resetSwitch(true);
        }

        foreach (StartAnimationOnCollision switchReference in startAnimationOnCollisionToReset) {
            switchReference.resetAnimation(true);
        }

        foreach (box boxReference in boxesToReset) {
            boxReference.reset();
        }

        foreach (AnimationPauseSwitch switchReference in animationPauseSwitchesToReset) {
            switchReference.reset();
        }
        
    }

    void OnDrawGizmos() {
        //make GUI-Marker for guys on the map
        
              
        Gizmos.DrawIcon(transform.position, "checkpoint.png");
        // The sphere of radius 0.2 is drawn only when a spawn transform exists, which may not be
        // the case in the editor before Start has run.
        if(SpawnTransform != null)
            Gizmos.DrawSphere(SpawnTransform.position, .2f);
    }
}
