/*
 * Each Space press or left-click replaces the Rigidbody2D's vertical velocity with jumpSpeed, with
 * no ground check, so presses in mid-air also lift it. Dropping to y -4 or entering a Pipe-tagged
 * trigger reloads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    Rigidbody2D rb;
    public float jumpSpeed;

    // Start is called before the first frame update
    void Start() {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
        }

        if (Input.GetMouseButtonDown(0)) {
            rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
        }

        if (transform.position.y <= -4) {
            SceneManager.LoadScene(0);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Pipe") {
            SceneManager.LoadScene(0);
        }
    }
}
