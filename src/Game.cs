/*
 * Drives the scrolling scene after StartGame is called. Until then Update does nothing.
 * Afterwards, each frame shifts the background left and the ground right, wraps each back to x 0
 * once it passes 10 units, and slides the flower holder left. StartGame also schedules two
 * repeating calls by name: one spawns a pair of flowers and the other adds a point to the
 * on-screen score text.
 */
using UnityEngine;
using TMPro;

public class Game : MonoBehaviour {
    public Transform flowerMoving;
    public Transform groundBackground;
    public Transform background;
    public float scrollSpeed;
    public TextMeshProUGUI scoreText;
    int score = 0;
    public GameObject player;
    public GameObject startScreen;
    /// <summary>
    /// Set only by StartGame; gates all scrolling in Update.
    /// </summary>
    bool gameStart = false;

    public GameObject flower;
    public GameObject flowerTop;
    public Transform spawnPoint;
    public Transform spawnPointTop;
    private float xFlower;
    private float yFlower;


    // Start is called before the first frame update
    void Start() {

    }


    // Update is called once per frame
    void Update() {
        if (gameStart) {
            Vector3 pos = background.position;
            pos.x -= scrollSpeed * Time.deltaTime;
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

            Vector3 pos2 = flowerMoving.position;
            pos2.x -= scrollSpeed * Time.deltaTime;
            flowerMoving.transform.position = pos2;
        }
    }

    public void StartGame()
    {
        startScreen.SetActive(false);
        player.SetActive(true);
        gameStart = true;
        flower.transform.position = Vector3.zero;
        // The first flower pair spawns at 2 s and then every 2 s. The first point comes at 3.5 s
        // and then every 1.5 s, so the score is 4 by 8 s. Each further StartGame call adds another
        // schedule.
        InvokeRepeating("CreateFlowers", 2f, 2f);
        InvokeRepeating("ScoreCounter", 3.5f, 1.5f);
    }

    private void ScoreCounter()
    {
        score += 1;
        scoreText.text = score.ToString();
    }

    public void CreateFlowers()
    {
        Vector3 pos = spawnPoint.position;
        pos.y = Random.Range(-4f, -6f);
        // The spawn point itself moves, so it keeps the height of the last pair spawned.
        spawnPoint.transform.position = pos;
        Instantiate(flower, pos, Quaternion.identity);

        Vector3 pos1 = spawnPointTop.position;
        pos1.y = Random.Range(5f, 8f);
        spawnPointTop.transform.position = pos1;
        Instantiate(flowerTop, pos1, Quaternion.identity);
    }
}
