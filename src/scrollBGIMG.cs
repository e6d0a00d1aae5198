/*
 * Scrolls a RawImage texture sideways by moving its UV rectangle on each unpaused frame. The speed
 * is the player's horizontal distance from this object times x, plus a constant drift of x when
 * floating is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class scrollBGIMG : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject player;
    [SerializeField] private float x;
    [SerializeField] private bool floating;
    private float moveX;
    private RawImage thisImage;

    // Start is called before the first frame update
    void Start()
    {
        thisImage = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.isPaused)
        {
            return;
        }

        // Example: with the player 4 units to the right and x at 0.01, the UVs move 0.04 per
        // second.
        moveX = (player.transform.position.x - gameObject.transform.position.x) * x;

        if (floating)
        {
            moveX += x;
        }

        thisImage.uvRect = new Rect(thisImage.uvRect.position + new Vector2 (moveX, 0f) * Time.deltaTime, thisImage.uvRect.size);
    }
}
