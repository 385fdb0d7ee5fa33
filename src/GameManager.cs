/*
 * Runs the pipe level once StartGame is called, and Update is inert until then. After that, each
 * frame scrolls the background left and the ground right by scrollSpeed times frame time, resets
 * each to x 0 once it passes 10 units, and carries the pipe holder left. StartGame also queues two
 * repeating calls by name, one spawning a bottom and a top pipe at random heights and one adding a
 * point to the score text.
 */
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour {
    public Transform pipeMoving;
    public Transform groundBackground;
    public Transform background;
    public float scrollSpeed;
    public TextMeshProUGUI scoreText;
    int score = 0;
    public GameObject player;
    public GameObject startScreen;
    bool gameStart = false;

    public GameObject pipe;
    public GameObject pipeTop;
    public Transform spawnPoint;
    public Transform spawnPointTop;
    private float xPipe;
    private float yPipe;


    // Start is called before the first frame update
    void Start() {

    }


    // Update is called once per frame
    void Update() {
        if (gameStart) {
            Vector3 pos = background.position;
            pos.x -= scrollSpeed * Time.deltaTime;
            // With scrollSpeed 4, the background reaches -10 after 2.5 s and snaps back to 0.
            if (pos.x <= -10f)
            {
                pos.x = 0f;
            }
            background.transform.position = pos;

            Vector3 pos1 = groundBackground.position;
            pos1.x += scrollSpeed * Time.deltaTime;
            if (pos1.x >= 10f)
            {
                pos1.x = 0f;
            }
            groundBackground.transform.position = pos1;

            Vector3 pos2 = pipeMoving.position;
            pos2.x -= scrollSpeed * Time.deltaTime;
            pipeMoving.transform.position = pos2;
        }
    }

    public void StartGame()
    {
        startScreen.SetActive(false);
        player.SetActive(true);
        gameStart = true;
        pipe.transform.position = Vector3.zero;
        // These methods are looked up by string name, so renaming them stops these calls without
        // any compile error.
        InvokeRepeating("CreatePipes", 2f, 2f);
        InvokeRepeating("ScoreCounter", 3.5f, 1.5f);
    }

    private void ScoreCounter()
    {
        score += 1;
        scoreText.text = score.ToString();
    }

    public void CreatePipes()
    {
        Vector3 pos = spawnPoint.position;
        pos.y = Random.Range(-5f, -8f);
        spawnPoint.transform.position = pos;
        Instantiate(pipe, pos, Quaternion.identity);

        Vector3 pos1 = spawnPointTop.position;
        pos1.y = Random.Range(5f, 8f);
        spawnPointTop.transform.position = pos1;
        Instantiate(pipeTop, pos1, Quaternion.identity);
    }
}
