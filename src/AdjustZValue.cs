using UnityEngine;

public class AdjustZValue : MonoBehaviour {
    /// <summary>
    /// Keeps this object on a fixed z plane while it follows the player in x and y.
    /// </summary>
    public float ValueZShouldBe;
    /**
     * With this, only the y-Value is edited, it won't be equal with the player, but near the head.
     **/
    public float AddValueToY;

    Vector3 ZVec;

    void Start() {
        ZVec = new Vector3(0, 0, ValueZShouldBe);
    }

    void Update() {
        // Only x and y are overwritten each frame; z keeps the value set in Start.
        ZVec.x = Player.Instance.playerTransform.position.x;
        ZVec.y = Player.Instance.playerTransform.position.y + AddValueToY;
        transform.position = ZVec;
    }
}
