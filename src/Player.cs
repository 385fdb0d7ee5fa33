/*
 * Makes a Rigidbody2D jump. Each frame it tests a 0.1-unit circle at groundCheck against
 * groundLayer, and while the left button is held and that test hits, it sets upward velocity to
 * jumpSpeed and keeps the horizontal velocity. Falling to y -4 or touching a Flower-tagged trigger
 * reloads the Game2 scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour {
    Rigidbody2D rb;
    public float jumpSpeed;
    public float moveSpeed;
    public Transform groundCheck;
    public LayerMask groundLayer;
    
    bool isGrounded;

    // Start is called before the first frame update
    void Start() {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update() {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.1f, groundLayer);

        if (Input.GetMouseButton(0) && isGrounded) {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
        }

        if (transform.position.y <= -4) {
            SceneManager.LoadScene("Game2");
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Flower") {
            SceneManager.LoadScene("Game2");
        }
    }
}
