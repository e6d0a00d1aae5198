/*
 * Runs a boss that picks random attacks, spins itself and drops capsules from above, but only
 * while bossContainer's colliderCheck reports the player and the game is not paused. Update drives
 * three loops in turn. The attack loop uses timer, bNewAction and internAction. The rotation loop
 * uses timerRotation and bNewRotation. A ten-second timer drops capsules. Each attack method moves
 * through its own steps with internAction and raises bNewAction when done, so the next Update
 * rolls a new attack. The rotation methods only compute curRotationSpeed, and FixedUpdate applies
 * it to the transform.
 */
using UnityEngine;

public class star1 : MonoBehaviour
{
    //Other
    float timer = 0;
    /// <summary>
    /// Starts true so the first active Update rolls an attack; attack methods set it again when
    /// their rounds are done.
    /// </summary>
    bool bNewAction = true;
    /// <summary>
    /// Rolled from 0 to 9 and mapped to an attack by Update's first switch.
    /// </summary>
    int action = 0;
    /// <summary>
    /// Step reached inside the current round. A step fires only when this equals its index, so each
    /// step runs once per round.
    /// </summary>
    int internAction = 0;
    /// <summary>
    /// Counts the finished rounds of the running attack; each round restarts timer and
    /// internAction.
    /// </summary>
    int repetitionsCount = 0;
    /// <summary>
    /// Rounds wanted for the current attack, rolled from 1 to 3; shootPause and both laser attacks
    /// ignore it.
    /// </summary>
    int repetitionsMax = 1;
    float fireDamage = 10f;
    float projectileSpeed = 15f;
    float accuracy = 0f;
    /// <summary>
    /// Seconds into the current rotation move, advanced after the rotation method has read it.
    /// </summary>
    float timerRotation = 0f;
    bool bNewRotation = true;
    /// <summary>
    /// 0 pause, 1 slow, 2 fast, 3 switch, as mapped by Update's second switch.
    /// </summary>
    int rotationAction = 0;
    /// <summary>
    /// Random fraction from 0 to 1 that Update scales into a duration in seconds for the pause,
    /// slow and fast moves.
    /// </summary>
    float rotationDuration = 0f;
    /// <summary>
    /// 0 or 1; it picks the spin sign and also which capsule index lands on the left in
    /// spawnCapsules.
    /// </summary>
    int rotationDirection = 0;
    /// <summary>
    /// Peak spin in degrees per FixedUpdate step; rotateFast doubles it.
    /// </summary>
    float rotationSpeed = 0.5f;
    float timerCapsuleSpawn = 0f;
    bool firstActivation = true;
    /// <summary>
    /// Set to "right" or "left" at the first step of each shootCycle round and read by that round's
    /// second and fourth steps.
    /// </summary>
    string direction;
    /// <summary>
    /// Degrees applied around z on each FixedUpdate; written only by the rotation methods and by
    /// the reset in Update.
    /// </summary>
    float curRotationSpeed;


    //Links
    public GameObject bossContainer;
    public GameObject bullet;
    public GameObject[] laser;
    public GameObject[] firePoint;
    public GameObject[] targetPoint;
    public GameObject capsule;
    public gameManager myGameManager;

    /// <summary>
    /// Spawns one bullet at firePoint[number] and gives it the matching targetPoint, the speed,
    /// accuracy, damage and the "Enemy" shooter tag. Callers use indices 0 to 3, so firePoint and
    /// targetPoint each need at least four entries.
    /// </summary>
    private void shoot(int number = 0)
    {
        GameObject newBullet = Instantiate(bullet, firePoint[number].transform.position, firePoint[number].transform.rotation);
        newBullet.GetComponent<shootBullet>().spawnPoint = firePoint[number].transform.position;
        newBullet.GetComponent<shootBullet>().targetPoint = targetPoint[number].transform.position;
        newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
        newBullet.GetComponent<shootBullet>().accuracy = accuracy;
        newBullet.GetComponent<bullet>().damage = fireDamage;
        newBullet.GetComponent<bullet>().shooterTag = "Enemy";
    }

    private void shootEveryDirection(int repetitions = 1)
    {
        // Each round lasts 0.75 s and then starts over, so with repetitions 3 the volley fires
        // three times.
        if (timer > 0.75f)
        {
            repetitionsCount++;
            timer = 0;
            internAction = 0;
        }
        else if (timer > 0 && internAction == 0)
        {
            // This runs on the second frame of a round at the earliest, because the first frame
            // still reads timer as 0. Raising internAction keeps the volley from repeating for the
            // rest of the 0.75 s.
            internAction++;
            for (int i = 0; i < 4; i++)
            {
                shoot(i);
            }
        }

        // Checked after the round logic on every call, so the frame that closes the last round
        // also ends the attack; with repetitions 2 that is after about 1.5 s.
        if (repetitionsCount >= repetitions)
        {
            bNewAction = true;
        }
    }

    /// <summary>
    /// Fires the four points one at a time, 0.2 s apart, then waits until 1.5 s before the next
    /// round. The branches test the latest step first, and each needs internAction to match, so
    /// only one step fires per frame. After a long frame, missed steps fire on the following frames
    /// rather than together. With "right" the order is 0, 1, 2, 3; with "left" it is 0, 3, 2, 1.
    /// </summary>
    private void shootCycle(int repetitions = 1)
    {
        if (timer > 1.5f)
        {
            repetitionsCount++;
            timer = 0;
            internAction = 0;
        }
        else if (timer > 0.6f && internAction == 3)
        {
            internAction++;
            if (direction == "right")
            {
                shoot(3);
            }
            else
            {
                shoot(1);
            }
        }
        else if (timer > 0.4f && internAction == 2)
        {
            internAction++;
            shoot(2);
        }
        else if (timer > 0.2f && internAction == 1)
        {
            internAction++;
            if (direction == "right")
            {
                shoot(1);
            }
            else
            {
                shoot(3);
            }
        }
        else if (timer > 0 && internAction == 0)
        {
            internAction++;
            // Float Random.Range returns 0 to 1, so each sweep direction has about even odds.
            if (Random.Range(0f,1f) > 0.5f)
            {
                direction = "right";
            }
            else
            {
                direction = "left";
            }
            shoot(0);
        }

        if (repetitionsCount >= repetitions)
        {
            bNewAction = true;
        }
    }

    /// <summary>
    /// Fires nothing and ends the attack after 0.5 s; repetitionsMax plays no part.
    /// </summary>
    private void shootPause()
    {
        if (timer > 0.5f)
        {
            bNewAction = true;
        }
    }

    /// <summary>
    /// Fires one opposite pair per 0.5 s round: points 0 and 2, or points 1 and 3. It has no
    /// timer-above-0 test, so each round fires on its first frame.
    /// </summary>
    private void shootDiagonal(int repetitions = 1)
    {
        if (timer > 0.5f)
        {
            repetitionsCount++;
            timer = 0;
            internAction = 0;
        }
        else if (internAction == 0)
        {
            internAction++;
            // Integer Random.Range excludes the upper bound, giving 0 or 1 with even odds.
            if (Random.Range(0, 2) > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    shoot(i * 2);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    shoot(i * 2 + 1);
                }
            }
        }

        if (repetitionsCount >= repetitions)
        {
            bNewAction = true;
        }
    }

    /// <summary>
    /// Writes shootingTime and raises bStartShooting on all four lasers once, then holds the attack
    /// until 4 s have passed. The shared time is 0.25 times an integer from 4 to 12, so 1 to 3 s in
    /// quarter steps; a roll of 7 gives 1.75 s.
    /// </summary>
    private void laserEveryDirection()
    {
        if (timer > 4f)
        {
            bNewAction = true;
        }
        else if (timer > 0 && internAction == 0)
        {
            internAction++;
            float shootingTime = 0.25f * Random.Range(4, 13);
            for (int i = 0; i < 4; i++)
            {
                laser[i].GetComponent<laser>().shootingTime = shootingTime;
                laser[i].GetComponent<laser>().bStartShooting = true;
            }
        }

    }

    /// <summary>
    /// Same four-second hold as laserEveryDirection, but starts only one opposite pair, lasers 0
    /// and 2 or 1 and 3, each with a fixed 3 s.
    /// </summary>
    private void laserDiagonal()
    {
        if (timer > 4f)
        {
            bNewAction = true;
        }
        else if (timer > 0 && internAction == 0)
        {
            internAction++;
            if (Random.Range(0, 2) > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    laser[i * 2].GetComponent<laser>().shootingTime = 3f;
                    laser[i * 2].GetComponent<laser>().bStartShooting = true;
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    laser[i * 2 + 1].GetComponent<laser>().shootingTime = 3f;
                    laser[i * 2 + 1].GetComponent<laser>().bStartShooting = true;
                }
            }
        }

    }

    /// <summary>
    /// Builds a speed curve over duration seconds: a one-second rise from 0 to rotationSpeed, a
    /// hold, then a one-second fall to 0. The move ends once timerRotation passes duration. The
    /// fall is tested before the rise, so for durations under 2 s the fall wins where they overlap.
    /// With duration 8 and rotationSpeed 0.5, the speed is 0.2 at 0.4 s and 0.25 at 7.5 s.
    /// </summary>
    private void rotateSlow(float duration=2f)
    {
        if (timerRotation > duration)
        {
            bNewRotation = true;
        }
        else if (timerRotation >= duration-1f)
        {
            curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation-(duration-1f))/1f);
        }
        else if (timerRotation <= 1f)
        {
            curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, timerRotation / 1f);
        }
        else
        {
            curRotationSpeed = rotationSpeed;
        }

        if (rotationDirection > 0)
        {
            curRotationSpeed = curRotationSpeed * (-1);
        }
    }

    /// <summary>
    /// Same curve as rotateSlow with twice the peak; at the default rotationSpeed it tops out at 1
    /// degree per step and reaches 0.5 after 0.5 s.
    /// </summary>
    private void rotateFast(float duration = 2f)
    {
        if (timerRotation > duration)
        {
            bNewRotation = true;
        }
        else if (timerRotation >= duration-1f)
        {
            curRotationSpeed = Mathf.Lerp(rotationSpeed*2f, 0f, (timerRotation - (duration - 1f)) / 1f);
        }
        else if (timerRotation <= 1f)
        {
            curRotationSpeed = Mathf.Lerp(0f, rotationSpeed*2f, timerRotation / 1f);
        }
        else
        {
            curRotationSpeed = rotationSpeed * 2f;
        }

        if (rotationDirection > 0)
        {
            curRotationSpeed = curRotationSpeed * (-1);
        }
    }

    /// <summary>
    /// Sets no speed, so the boss holds still at the 0 that Update wrote when the move was rolled,
    /// until duration passes.
    /// </summary>
    private void rotatePause(float duration = 2f)
    {
        if (timerRotation > duration)
        {
            bNewRotation = true;
        }
    }

    /// <summary>
    /// Splits the first 10 s into five two-second swings. Each swing rises over 0.5 s, holds, then
    /// falls over 0.5 s, and the sign alternates so the boss rocks back and forth. The swing bounds
    /// are fixed, and duration only sets when the move ends. At 3.75 s the 2 to 4 s swing is
    /// falling, Lerp(0.5, 0, 0.5) gives 0.25, and with rotationDirection 0 the result is -0.25.
    /// </summary>
    private void rotateSwitch(float duration = 10f)
    {
        if (timerRotation > duration)
        {
            bNewRotation = true;
        }
        else if (timerRotation > 8f)
        {
            if (timerRotation > 9.5f)
            {
                curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation - 9.5f) / 0.5f);
            }
            else if (timerRotation < 8.5f)
            {
                curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, (timerRotation - 8f) / 0.5f);
            }
            else
            {
                curRotationSpeed = rotationSpeed;
            }

            if (rotationDirection > 0)
            {
                curRotationSpeed = curRotationSpeed * (-1);
            }
        }
        else if (timerRotation > 6f)
        {
            if (timerRotation > 7.5f)
            {
                curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation - 7.5f) / 0.5f);
            }
            else if (timerRotation < 6.5f)
            {
                curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, (timerRotation - 6f) / 0.5f);
            }
            else
            {
                curRotationSpeed = rotationSpeed;
            }

            // The second and fourth swings use the opposite sign test to the others, which
            // reverses the spin.
            if (rotationDirection < 1)
            {
                curRotationSpeed = curRotationSpeed * (-1);
            }
        }
        else if (timerRotation > 4f)
        {
            if (timerRotation > 5.5f)
            {
                curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation - 5.5f) / 0.5f);
            }
            else if (timerRotation < 4.5f)
            {
                curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, (timerRotation - 4f) / 0.5f);
            }
            else
            {
                curRotationSpeed = rotationSpeed;
            }

            if (rotationDirection > 0)
            {
                curRotationSpeed = curRotationSpeed * (-1);
            }
        }
        else if (timerRotation > 2f)
        {
            if (timerRotation > 3.5f)
            {
                curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation - 3.5f) / 0.5f);
            }
            else if (timerRotation < 2.5f)
            {
                curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, (timerRotation - 2f) / 0.5f);
            }
            else
            {
                curRotationSpeed = rotationSpeed;
            }

            if (rotationDirection < 1)
            {
                curRotationSpeed = curRotationSpeed * (-1);
            }
        }
        else
        {
            if (timerRotation > 1.5f)
            {
                curRotationSpeed = Mathf.Lerp(rotationSpeed, 0f, (timerRotation - 1.5f) / 0.5f);
            }
            else if (timerRotation < 0.5f)
            {
                curRotationSpeed = Mathf.Lerp(0f, rotationSpeed, timerRotation / 0.5f);
            }
            else
            {
                curRotationSpeed = rotationSpeed;
            }

            if (rotationDirection > 0)
            {
                curRotationSpeed = curRotationSpeed * (-1);
            }
        }
    }

    /// <summary>
    /// The loop test rolls Random.Range(1, 3) again on every check. The first pass always runs, and
    /// the second runs only on a roll of 2, so one or two capsules fall with even odds. A capsule
    /// whose index equals rotationDirection appears up to 12 units left of the boss, and any other
    /// up to 12 units right. Each spawns 50 units above, at z 0, with no rotation. With
    /// rotationDirection 1 and two capsules, capsule 0 goes right and capsule 1 goes left.
    /// </summary>
    private void spawnCapsules()
    {
        for (int i = 0; i < Random.Range(1, 3); i++)
        {
            if (i == rotationDirection)
            {
                Instantiate(capsule, new Vector3(gameObject.transform.position.x + Random.Range(-12f, 0f), gameObject.transform.position.y + 50f, 0f), new Quaternion(0, 0, 0, 1));
            }
            else
            {
                Instantiate(capsule, new Vector3(gameObject.transform.position.x + Random.Range(0f, 12f), gameObject.transform.position.y + 50f, 0f), new Quaternion(0, 0, 0, 1));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Everything below, including the capsule timer, stops while the player is not reported or
        // the game is paused; FixedUpdate uses the same gate.
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }

        if (firstActivation)
        {
            myGameManager.tooltips.Add("Boss Star");
            firstActivation = false;
        }

        // Resetting the counters here lets each attack start from step 0. Integer Random.Range
        // gives action 0 to 9 and repetitionsMax 1 to 3.
        if (bNewAction)
        {
            bNewAction = false;
            repetitionsCount = 0;
            timer = 0;
            internAction = 0;
            action = Random.Range(0, 10);
            repetitionsMax = Random.Range(1, 4);
        }

        // The four shooting attacks each take two of the ten action values, about 20 percent each,
        // while each laser attack takes one, about 10 percent.
        switch(action)
        {
            case 0:
            case 1:
                shootEveryDirection(repetitionsMax);
                break;

            case 2:
            case 3:
                shootCycle(repetitionsMax);
                break;

            case 4:
            case 5:
                shootPause();
                break;

            case 6:
            case 7:
                shootDiagonal(repetitionsMax);
                break;

            case 8:
                laserEveryDirection();
                break;

            case 9:
                laserDiagonal();
                break;
        }

        timer += Time.deltaTime;

        // Zeroing curRotationSpeed makes a pause move actually stop the spin.
        if (bNewRotation)
        {
            bNewRotation = false;
            timerRotation = 0f;
            curRotationSpeed = 0f;

            rotationAction = Random.Range(0, 4);
            rotationDuration = Random.Range(0f, 1f);
            rotationDirection = Random.Range(0, 2);
        }
        
        // Durations are 1 to 3 s for pause, 5 to 20 s for slow, 5 to 15 s for fast, and always 10
        // s for switch; rotationDuration 0.5 gives a 12.5 s slow move.
        switch (rotationAction)
        {
            case 0:
                rotatePause(1f + 2f*rotationDuration);
                break;

            case 1:
                rotateSlow(5f + 15f*rotationDuration);
                break;

            case 2:
                rotateFast(5f + 10f*rotationDuration);
                break;
            case 3:
                rotateSwitch(10f);
                break;
        }

        timerRotation += Time.deltaTime;

        // The first drop comes about 10 s after the boss first becomes active, and later drops
        // follow every 10 s of active time.
        if (timerCapsuleSpawn > 10f)
        {
            timerCapsuleSpawn = 0f;
            spawnCapsules();
        }
        timerCapsuleSpawn += Time.deltaTime;
    }

    /// <summary>
    /// Applies the spin once per physics step, so curRotationSpeed is degrees per step rather than
    /// per second.
    /// </summary>
    void FixedUpdate()
    {
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }

        transform.Rotate(0, 0, curRotationSpeed);

    }
}
