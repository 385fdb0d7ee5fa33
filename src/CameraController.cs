using UnityEngine;

/// <summary>
/// Follows the player on x only; y and z stay where the camera was placed.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform player;
    public float smoothRate;


    // Start is called before the first frame update
    private void Start() {

    }

    // Update is called once per frame
    private void Update() {

    }

    private void FixedUpdate() {
        Vector3 cameraPosition = transform.position;
        // Moves a fixed fraction of the remaining gap each physics step, e.g. smoothRate 0.1 and a
        // 10 unit gap moves 1 unit.
        cameraPosition.x = Mathf.Lerp(cameraPosition.x, player.position.x, smoothRate);

        transform.position = cameraPosition;
    }

}
