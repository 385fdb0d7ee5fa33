using UnityEngine;

public class PipeController : MonoBehaviour
{
    public float scrollSpeed = 5f;
    public float rotatePipe;
    
    private Vector3 respawnPosition;

    // Start is called before the first frame update
    void Start() {
        // Tilts about x once, so a top pipe can be flipped by setting rotatePipe.
        transform.Rotate(rotatePipe, 0f, 0f);
        respawnPosition = transform.position;
    }


    // Update is called once per frame
    void Update() {
        float x = transform.position.x;
        float y = transform.position.y;

        x -= scrollSpeed * Time.deltaTime;

        // Forces z to 0 every frame.
        transform.position = new Vector3(x, y, 0f);

        // Each pipe destroys itself once it has moved past x = -11, so spawned pipes don't pile
        // up.
        if (x <= -11f)
        {
            Destroy(gameObject);
        }
    }
}
