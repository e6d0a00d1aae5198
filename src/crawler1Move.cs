/*
 * Moves a crawler enemy around surfaces at 6 units per second. frontCheck reverses its facing, and
 * groundCheck rotates it 90 degrees onto the next face. directionName records which way it
 * travels, so the move vector lies along x or y. FixedUpdate runs the step and moves the
 * Rigidbody2D, but skips while paused, more than 100 units from the player, or dead. Touching the
 * player at the front deals damage, plus a push during horizontal travel.
 */
using UnityEngine;

public class crawler1Move : MonoBehaviour
{
    public GameObject enemy;
    public GameObject groundCheck;
    public GameObject frontCheck;
    public gameManager myGameManager;

    float damage = 10f;
    float speed = 6f;
    float directionFront = 1f;
    float rotation = 0f;
    string directionName = "left";

    Rigidbody2D thisRigidbody;
    float health;
    float direction;
    Vector3 move;
    bool bRotated = false;

    Vector3 pushForce = new Vector3(20, 10, 0);
    bool bPushPlayer = false;

    float pushTimer = 0f;

    void moveCrawler(){
        // A front hit mirrors the sprite through localScale.x and swaps each name with its
        // opposite, reversing travel on the current face.
        if(this.frontCheck.GetComponent<frontCheck>().bTurn){
            directionFront = directionFront * -1;
            gameObject.transform.localScale = new Vector3(directionFront, 1, 1);
            switch(directionName){
                case "left":
                    directionName = "right";
                    break;
                case "right":
                    directionName = "left";
                    break;
                case "top":
                    directionName = "bottom";
                    break;
                case "bottom":
                    directionName = "top";
                    break;
            }
        }

        // bRotated lets one groundCheck trigger rotate only once, and it clears when bTurn goes
        // false. With directionFront positive the names cycle left, bottom, right, top; with it
        // negative they cycle left, top, right, bottom.
        if(this.groundCheck.GetComponent<groundCheck>().bTurn && !bRotated){
            rotation = rotation + (directionFront * 90);
            gameObject.transform.localRotation = Quaternion.Euler(0, 0, rotation);
            bRotated = true;

            if(directionFront > 0){
                switch(directionName){
                    case "left":
                        directionName = "bottom";
                        break;
                    case "right":
                        directionName = "top";
                        break;
                    case "top":
                        directionName = "left";
                        break;
                    case "bottom":
                        directionName = "right";
                        break;
                }
            } else {
                switch(directionName){
                    case "left":
                        directionName = "top";
                        break;
                    case "right":
                        directionName = "bottom";
                        break;
                    case "top":
                        directionName = "right";
                        break;
                    case "bottom":
                        directionName = "left";
                        break;
                }
            }
        }

        if(!this.groundCheck.GetComponent<groundCheck>().bTurn && bRotated){
            bRotated = false;
        }

        // For example, "bottom" gives direction -1, so move becomes (0, -6, 0), and "right" gives
        // (6, 0, 0).
        switch(directionName){
            case "left":
                direction = -1;
                break;
            case "right":
                direction = 1;
                break;
            case "top":
                direction = 1;
                break;
            case "bottom":
                direction = -1;
                break;
        }

        if(directionName == "left" || directionName == "right"){
            move.x = direction * speed;
            move.y = 0;
        } else {
            move.x = 0;
            move.y = direction * speed;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // pushTimer spaces hits at least half a second apart, and bPushPlayer allows one hit per
        // contact. Leftward travel pushes by (-20, 10, 0) and rightward by (20, 10, 0). On top or
        // bottom travel, damage lands without a push. pushTimer advances only in FixedUpdate past
        // its early returns.
        if(collision.gameObject.tag == "Player" && this.frontCheck.GetComponent<frontCheck>().bPlayer && !bPushPlayer && pushTimer > 0.5f)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * damage, false);
            if (directionName == "left" || directionName == "right"){
                if(direction == -1){
                    collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
                } else {
                    collision.gameObject.GetComponent<playercontroller>().pushPlayer(pushForce);
                }
            }
            bPushPlayer = true;
            pushTimer = 0;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
        }
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused)
        {
            return;
        }
        if (enemy.GetComponent<enemyHP>().curHealth <= 0){
            return;
        }

        moveCrawler();
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
        pushTimer += Time.fixedDeltaTime;
    }
}
