/*
 * Flies a bullet straight toward targetPoint with a random spread, aimed once in Start, while
 * FixedUpdate moves the Rigidbody2D each physics step. spawnPoint, targetPoint, speed and accuracy
 * must be set before Start, as a shooter can do right after Instantiate. With gravity above zero
 * the path bends down and the sprite tilts up to 45 degrees over the first second.
 */
using UnityEngine;

public class shootBullet : MonoBehaviour
{
    Rigidbody2D thisRigidbody;

    Vector3 shootingDirection;

    public float speed = 25;
    public float gravity = 0;
    float gravityCounter = 0;

    public Vector3 spawnPoint;
    public Vector3 targetPoint;
    public float accuracy;

    float shootingRotation;

    float smallAnkathete;
    float smallGegenkathete;
    float randomAccuracy;
    float alpha;
    float alphaDeg;
    float ankathete;
    float gegenkathete;

    void trigonometrie(){
        smallAnkathete = targetPoint.x - spawnPoint.x;
        smallGegenkathete = targetPoint.y - spawnPoint.y;

        randomAccuracy = Random.Range(-1 * accuracy, accuracy);

        // alpha runs from +y toward +x, shifted up to accuracy degrees either way. Both parts flip
        // when the target lies below, so dx 1 and dy -1 still head down-right.
        alpha = Mathf.Atan(smallAnkathete / smallGegenkathete);
        alpha = alpha + (Mathf.Deg2Rad * randomAccuracy);
        ankathete = Mathf.Sin(alpha) * speed;
        gegenkathete = Mathf.Cos(alpha) * speed;
        alphaDeg = alpha * 57.29578f;

        if (smallAnkathete <= 0 && smallGegenkathete < 0)
        {
            shootingRotation = -90 - (alphaDeg);

            ankathete *= -1;
            gegenkathete *= -1;

        }
        else if (smallAnkathete <= 0 && smallGegenkathete >= 0)
        {
            shootingRotation = 90 - (alphaDeg);
        }
        else if (smallAnkathete > 0 && smallGegenkathete < 0)
        {
            shootingRotation = -90 - (alphaDeg);

            ankathete *= -1;
            gegenkathete *= -1;
        }
        else if (smallAnkathete > 0 && smallGegenkathete >= 0)
        {
            shootingRotation = 90 - (alphaDeg);
        }

        transform.rotation = Quaternion.Euler(0, 0, shootingRotation);

        shootingDirection = new Vector3(ankathete, gegenkathete, 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        trigonometrie();
    }

    void FixedUpdate()
    {
        thisRigidbody.MovePosition(transform.position + shootingDirection * Time.fixedDeltaTime);

        if(gravity > 0){
            if(gravityCounter < 1) {
                // For the first second, the drop per step grows with elapsed time; gravity 10 at
                // 0.5 seconds subtracts 5. After that it subtracts a flat gravity each step.
                shootingDirection.y -= gravity * gravityCounter;
                if(shootingDirection.x < 0){
                    transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(shootingRotation, shootingRotation + 45, gravityCounter));
            } else {
                transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(shootingRotation, shootingRotation - 45, gravityCounter));
            }
        } else {
                shootingDirection.y -= gravity;
            }
        }

        gravityCounter += Time.fixedDeltaTime;
    }
}
