/*
 * Drives the player's weapon each frame. Update reads the aim, fire and reload input, then either
 * advances a reload or calls one shooting routine chosen by the selected weapon's type string.
 * Each routine spawns projectiles or a ray whose count, speed, accuracy and damage come from the
 * weapon data scaled by stats.instance.getStat. Most routines share timeCounter as a cooldown: it
 * is reset to fireRateTotal, a shot fires only on a frame where it still equals fireRateTotal
 * exactly, and it then counts down until negative. curAmmo serves as a magazine, as heat for
 * "ohlg" and as a charge level for "clg", and setCurAmmo clamps it and refreshes the UI. Start
 * must fetch the weapon and audio singletons before newWeapon, because every routine reads
 * curWeapon and firePointTransform.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Attached to the player object, which must also carry a playercontroller component, because every
/// projectile spawn passes recoil to it.
/// </summary>
public class shoot : MonoBehaviour {
    /// <summary>
    /// Supplies the selected weapon index, AimMode, the pause, game-over and loading flags, and the
    /// score and shotsFired counters this component writes back.
    /// </summary>
    public gameManager myGameManager;
    /// <summary>
    /// Parent object for the weapon model; its child at index 1 is replaced whenever a weapon is
    /// initialized.
    /// </summary>
    public GameObject fireArm;
    /// <summary>
    /// Default projectile prefab, used when the weapon defines no bullet of its own, and always
    /// used by the default weapon type.
    /// </summary>
    public GameObject bullet;
    public GameObject muzzleFlash;
    /// <summary>
    /// Both UI objects must have a TextMeshProUGUI component, because the ammo setters write their
    /// text on every change.
    /// </summary>
    public GameObject currentAmmoUI;
    public GameObject maxAmmoUI;

    /// <summary>
    /// Set while Fire1 is held; cleared on release, pause, game over or whenever isLoading is set,
    /// which is how reloading and overheating block fire.
    /// </summary>
    private bool bShoot = false;
    /// <summary>
    /// Set once curAmmo reaches 0 on a reloadable weapon; while it is true, Update runs reload
    /// instead of any shooting routine.
    /// </summary>
    private bool bReload = false;

    /// <summary>
    /// fireRate is the base number of seconds per shot; fireRateTotal divides it by the fireRate
    /// stat, so a stat of 2 turns 0.5 s into 0.25 s.
    /// </summary>
    private float fireRate;
    private float fireRateTotal;
    /// <summary>
    /// Shared cooldown and, for "clg", the charge timer; its starting value is overwritten with
    /// fireRateTotal when a weapon is initialized.
    /// </summary>
    private float timeCounter = 0f;
    /// <summary>
    /// Sub-timer for the flamethrower's individual flames, decremented at the end of every Update
    /// that is not paused or returned early.
    /// </summary>
    private float interntimeCounter = 0f;

    private float projectileSpeed;
    /// <summary>
    /// shotAmount is the weapon's base projectile count per shot; shotAmountTotal is the
    /// stat-scaled count that is actually spawned.
    /// </summary>
    private int shotAmount;
    private int shotAmountTotal;
    private float recoil;
    private float recoilTotal;
    private float accuracy;
    private float damage;

    private int curAmmo;
    private int maxAmmo;
    /// <summary>
    /// Magazine size or heat limit after scaling by the ammo stat; setCurAmmo never lets curAmmo
    /// exceed it.
    /// </summary>
    private int maxAmmoTotal;
    private float reloadSpeed;
    private float reloadSpeedTotal;
    /// <summary>
    /// Subtracted from the game score each time a reload completes.
    /// </summary>
    private int reloadScoreMalus;
    /// <summary>
    /// Seconds spent in the current reload, compared against reloadSpeedTotal.
    /// </summary>
    private float reloadCounter = 0f;

    private Vector3 spawnPoint;
    private Vector3 targetPoint;
    private AudioManager audioManager;
    private bool bReloadAudio;
    private bool bLoopedAudioPlaying;
    /// <summary>
    /// Aim direction for AimMode 1 and 2; it starts pointing right, and shots target spawnPoint
    /// plus this vector times 100.
    /// </summary>
    private Vector3 lastCoordinates = new Vector3(1, 0, 0);
    /// <summary>
    /// Half the side length of a square around the player; mouse clicks inside it do not fire.
    /// </summary>
    private float playerRadius = 1f;

    private Vector3 mousePosition;
    private Vector3 playerCenter;
    private Transform firePointTransform;
    private weaponManager mWeapon;
    private Weapons curWeapon;
    private GameObject curBullet;
    /// <summary>
    /// Fractional heat removal carried between frames, so cooling can proceed in whole units.
    /// </summary>
    private float overheatCooling;
    /// <summary>
    /// Marks the ray, overheating or charging weapon as active, so Update keeps running its
    /// per-frame upkeep while the button is not held.
    /// </summary>
    private bool bToggleWeapon = false;
    /// <summary>
    /// True for "ohlg" and "clg", whose counter holds heat or charge; it disables both manual and
    /// automatic reload.
    /// </summary>
    private bool bNotReloadable = false;
    /// <summary>
    /// Set when heat reaches its limit; it blocks overheating shots until heat returns to 0.
    /// </summary>
    private bool bLockShooting = false;
    /// <summary>
    /// The sprite whose alpha shows the charge level of "clg" weapons.
    /// </summary>
    private GameObject chargingGlow;
    /// <summary>
    /// Keeps the charge sound from being restarted every frame; it is reset after each volley and
    /// whenever charging stops.
    /// </summary>
    private bool chargingSoundPlaying = false;

    /* Setters and Initializers */

    //New Weapon Initialization
    public void newWeapon() {
        //Set all values to weapon default
        initDefault();

        //Weapon unique initialization
        switch (mWeapon.weapons[myGameManager.selectedWeapon].type) {
            // "ohlg" and "clg" start with curAmmo at 0 and no reload, because their counter
            // measures heat or charge instead of rounds.
            case "ohlg":
                additionalInitWeaponsWithoutReload();
                break;
            case "clg":
                additionalInitWeaponsWithoutReload();
                // Runs after initDefault so that firePointTransform already points into the newly
                // spawned weapon.
                setChargingGlow();
                break;
            default:
                break;
        }

        //Set UI values after initialization
        setUICurAmmo();
        // The UI is refreshed only after the per-type setup, because that setup may have changed
        // curAmmo.
        setUIMaxAmmo();
    }

    //Define values based of stats
    public void setAmmo() {
        // Rescales the limit without touching curAmmo; with maxAmmo 12 and an ammo stat of 1.5 the
        // limit becomes 18.
        maxAmmoTotal = (int) Mathf.Round(maxAmmo * stats.instance.getStat("ammo"));
        setUICurAmmo();
        setUIMaxAmmo();
    }

    public void setReloadSpeed() {
        // A higher reloadSpeed stat shortens the reload: 2 s base with a stat of 2 gives 1 s.
        reloadSpeedTotal = reloadSpeed / stats.instance.getStat("reloadSpeed");
    }

    /// <summary>
    /// Resets every per-weapon value from the selected weapon's data, scaling each by its stat, and
    /// replaces the weapon model.
    /// </summary>
    private void initDefault() {
        //get Current Weapon from Weapon Manager
        curWeapon = mWeapon.weapons[myGameManager.selectedWeapon];

        //Destroy current Weapon GameObject and spawn current
        Destroy(fireArm.transform.GetChild(1).gameObject);
        // The new weapon prefab is parented to fireArm, and its first child is taken as the fire
        // point, so each weapon prefab needs its muzzle transform as child 0.
        GameObject curWeaponObj = Instantiate(curWeapon.weapon, fireArm.transform);
        firePointTransform = curWeaponObj.transform.GetChild(0);

        //Set Weapon Attributes
        fireRate = curWeapon.fireRate;
        fireRateTotal = fireRate / stats.instance.getStat("fireRate");
        projectileSpeed = curWeapon.projectileSpeed;
        shotAmount = curWeapon.shotAmount;
        // Mathf.Round sends halves to the even integer, so 3 shots with a stat of 1.5 (4.5) round
        // to 4; the shooting routines recompute this count randomly per shot anyway.
        shotAmountTotal = (int) Mathf.Round(shotAmount * stats.instance.getStat("shotAmount"));
        recoil = curWeapon.recoil;
        recoilTotal = recoil / stats.instance.getStat("recoil");
        accuracy = curWeapon.accuracy;
        damage = curWeapon.damage;
        maxAmmo = curWeapon.maxAmmo;
        maxAmmoTotal = (int) Mathf.Round(maxAmmo * stats.instance.getStat("ammo"));
        // A newly selected weapon starts with a full magazine.
        curAmmo = maxAmmoTotal;
        reloadSpeed = curWeapon.reloadSpeed;
        reloadSpeedTotal = reloadSpeed / stats.instance.getStat("reloadSpeed");
        reloadScoreMalus = curWeapon.reloadScoreMalus;

        // Starting the cooldown at fireRateTotal makes the first press fire on its very first
        // frame.
        timeCounter = fireRateTotal;
        bNotReloadable = false;
    }

    private void additionalInitWeaponsWithoutReload() {
        curAmmo = 0;
        bNotReloadable = true;
    }

    private void setChargingGlow() {
        chargingGlow = firePointTransform.parent.GetChild(1).gameObject;
        // The Vector4 converts to a Color, giving white at alpha 0, so the glow is invisible until
        // charging begins.
        Color fullyTransparent = new Vector4(1, 1, 1, 0);
        chargingGlow.GetComponent<SpriteRenderer>().color = fullyTransparent;
    }

    /* Shooting Function for each weapon type */

    //Default Shooting
    void shootDefault() {
        // Once the cooldown drops below zero, it is refilled, re-reading the fireRate stat so that
        // changes apply from the next cycle.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        // This exact equality holds only on the frame right after a refill, before the decrement
        // below, so one shot fires per cooldown cycle.
        if (timeCounter == fireRateTotal) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            // AimMode 0 aims at the mouse's world position; modes 1 and 2 aim at a far point along
            // lastCoordinates.
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Round shotAmountTotal randomly with a 50/50 chance
            if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
            } else {
                shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
            }

            //Set Bullet GameObject
            curBullet = bullet;

            //Spawn Bullets
            for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                // Each spawn applies its own recoil and muzzle flash, so multi-shot volleys push
                // the player once per projectile.
                spawnBullet();
            }

            //Ammo Counter
            setCurAmmo(-1);

            //Sound effect
            audioManager.Play("gun1");

            //Counters
            myGameManager.shotsFired += 1;
        }
        // Runs every frame while firing, so the countdown continues between shots.
        timeCounter -= Time.deltaTime;
    }

    //Bullet Spawn
    private void spawnBullet() {
        // Spawns one projectile at the fire point and copies the shared aim, speed, accuracy and
        // damage into its components.
        GameObject newBullet = Instantiate(curBullet, firePointTransform.position, firePointTransform.rotation);

        //Set Bullet Parameters
        newBullet.GetComponent<shootBullet>().spawnPoint = spawnPoint;
        newBullet.GetComponent<shootBullet>().targetPoint = targetPoint;
        newBullet.GetComponent<shootBullet>().speed = projectileSpeed * stats.instance.getStat("projectileSpeed");
        // The weapon's accuracy value is divided by the stat, so a higher stat passes a smaller
        // number to the projectile.
        newBullet.GetComponent<shootBullet>().accuracy = accuracy / stats.instance.getStat("accuracy");
        // A crit happens when a uniform draw falls below the crit stat, so a stat of 0.25 crits
        // about a quarter of the time. With damage 10, bulletDmg 2, a boost of 1.5 and critDmg 2,
        // a crit deals (10+2)*1.5*2 = 36 against 18 otherwise, and crits are tinted pink.
        if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
            newBullet.GetComponent<bullet>().damage = (damage + stats.instance.getStat("bulletDmg")) * stats.instance.getStat("bulletDmgBoost") * stats.instance.getStat("critDmg");
            newBullet.GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
        } else {
            newBullet.GetComponent<bullet>().damage = (damage + stats.instance.getStat("bulletDmg")) * stats.instance.getStat("bulletDmgBoost");
        }
        // Marks the projectile as the player's, for whatever the bullet component does with this
        // tag.
        newBullet.GetComponent<bullet>().shooterTag = "Player";

        //Player Recoil
        gameObject.GetComponent<playercontroller>().setRecoil(getRecoil());

        //Add muzzleflash
        GameObject newMuzzleFlash = Instantiate(muzzleFlash, firePointTransform.position, firePointTransform.rotation);
    }

    //Shoot flamethrower
    void shootFlamethrower() {
        // Two timers run here: timeCounter sets how often ammo is spent, and interntimeCounter
        // sets how often a flame spawns.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        // Flames spawn every fireRateTotal / (shotAmount * stat) seconds; with fireRateTotal 1 and
        // 10 shots that is one flame per 0.1 s, about ten per unit of ammo.
        if (interntimeCounter < 0) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Set bullet GameObject
            if (curWeapon.bullet != null) {
                curBullet = curWeapon.bullet;
            } else {
                curBullet = bullet;
            }

            //Spawn Fire
            spawnFire();

            //Sound effect
            if (!bLoopedAudioPlaying) {
                // The looping sound starts only once; Update stops it as soon as bShoot is false.
                audioManager.Play("flamethrower");
                bLoopedAudioPlaying = true;
            }

            //Counter
            interntimeCounter = fireRateTotal / (shotAmount * stats.instance.getStat("shotAmount"));
        }

        // Ammo drops by one per cooldown cycle, however many flames were spawned in that cycle.
        if (timeCounter == fireRateTotal) {
            //Ammo Counter
            setCurAmmo(-1);

            //Counters
            myGameManager.shotsFired += 1;
        }

        timeCounter -= Time.deltaTime;
    }

    //Fire Spawn
    private void spawnFire() {
        // Flames use a fixed speed and gravity; projectileSpeed instead sets how long they live,
        // through maxTimer.
        GameObject newFire = Instantiate(curBullet, firePointTransform.position, firePointTransform.rotation);

        //Set Bullet Parameters
        newFire.GetComponent<shootBullet>().spawnPoint = spawnPoint;
        newFire.GetComponent<shootBullet>().targetPoint = targetPoint;
        // A fixed speed of 15 means the projectileSpeed stat does not change flame velocity.
        newFire.GetComponent<shootBullet>().speed = 15;
        newFire.GetComponent<shootBullet>().accuracy = accuracy / stats.instance.getStat("accuracy");
        newFire.GetComponent<shootBullet>().gravity = 0.5f;
        if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
            // Weapon damage is split across the flames of one cycle: damage 20 over 10 flames
            // gives 2 each, plus pyroDmg, times the pyro boost and on a crit critDmg.
            newFire.GetComponent<fire>().damage = (((damage / (shotAmount * stats.instance.getStat("shotAmount"))) + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost") * stats.instance.getStat("critDmg"));
            newFire.GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
        } else {
            newFire.GetComponent<fire>().damage = (((damage / (shotAmount * stats.instance.getStat("shotAmount"))) + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost"));
        }
        newFire.GetComponent<fire>().shooterTag = "Player";
        // Lifetime scales with projectile speed: a projectileSpeed of 5 at stat 1 gives maxTimer
        // 0.5.
        newFire.GetComponent<fire>().maxTimer = 0.1f * projectileSpeed * stats.instance.getStat("projectileSpeed");
    }

    //Rocket shooting
    void shootRocketLauncher() {
        // Same cooldown and volley pattern as the default weapon, but each spawn is a rocket using
        // the pyro damage stats.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        if (timeCounter == fireRateTotal) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Round shotAmountTotal randomly with a 50/50 chance
            if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
            } else {
                shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
            }

            //Set Bullet GameObject
            if (curWeapon.bullet != null) {
                curBullet = curWeapon.bullet;
            } else {
                curBullet = bullet;
            }

            //Spawn Bullets
            for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                spawnRocket();
            }

            //Ammo Counter
            setCurAmmo(-1);

            //Counters
            myGameManager.shotsFired += 1;
        }

        timeCounter -= Time.deltaTime;
    }

    //Rocket Spawn
    private void spawnRocket() {
        GameObject newRocket = Instantiate(curBullet, firePointTransform.position, firePointTransform.rotation);

        //Set Rocket Parameters
        newRocket.GetComponent<rocket>().spawnPoint = spawnPoint;
        // The rocket receives the target point itself, not a normalized direction.
        newRocket.GetComponent<rocket>().targetDirection = targetPoint;
        newRocket.GetComponent<rocket>().speed = projectileSpeed * stats.instance.getStat("projectileSpeed");
        newRocket.GetComponent<rocket>().accuracy = accuracy / stats.instance.getStat("accuracy");
        if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
            newRocket.GetComponent<rocket>().damage = ((damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost") * stats.instance.getStat("critDmg"));
            // The rocket's sprite is looked up among its children, because GetComponentInChildren
            // also searches them.
            newRocket.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
        } else {
            newRocket.GetComponent<rocket>().damage = ((damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost"));
        }
        newRocket.GetComponent<rocket>().shooterTag = "Player";

        //Player Recoil (+Camera Recoil)
        gameObject.GetComponent<playercontroller>().setRecoil(getRecoil());

        //Add muzzleflash
        GameObject newMuzzleFlash = Instantiate(muzzleFlash, firePointTransform.position, firePointTransform.rotation);
    }

    //Grenade Shooting
    void shootGrenadeLauncher() {
        // Same cooldown and volley pattern; the launch sound plays after all grenades of the
        // volley are spawned.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        if (timeCounter == fireRateTotal) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Round shotAmountTotal randomly with a 50/50 chance
            if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
            } else {
                shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
            }

            //Set Bullet GameObject
            if (curWeapon.bullet != null) {
                curBullet = curWeapon.bullet;
            } else {
                curBullet = bullet;
            }

            //Spawn Bullets
            for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                spawnGrenade();
            }

            //Ammo Counter
            setCurAmmo(-1);

            //Counters
            myGameManager.shotsFired += 1;

            //Sound effect
            audioManager.Play("grenade-launch");
        }

        timeCounter -= Time.deltaTime;
    }

    //Grenade Spawn
    private void spawnGrenade() {
        GameObject newGrenade = Instantiate(curBullet, firePointTransform.position, firePointTransform.rotation);

        //Set Bullet Parameters
        newGrenade.GetComponent<grenadeProjectile>().spawnPoint = spawnPoint;
        newGrenade.GetComponent<grenadeProjectile>().target = targetPoint;
        // Speed gets a random offset in ±1 divided by the accuracy stat: base 10 with an accuracy
        // stat of 2 lands between 9.5 and 10.5.
        newGrenade.GetComponent<grenadeProjectile>().speed = (projectileSpeed * stats.instance.getStat("projectileSpeed")) + Random.Range(-1f, 1f) / stats.instance.getStat("accuracy"); ;
        newGrenade.GetComponent<grenadeProjectile>().accuracy = accuracy / stats.instance.getStat("accuracy");
        if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
            newGrenade.GetComponent<grenadeProjectile>().damage = ((damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost") * stats.instance.getStat("critDmg"));
            // The crit tint is applied to the grenade's first child, which must hold the
            // SpriteRenderer.
            newGrenade.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
        } else {
            newGrenade.GetComponent<grenadeProjectile>().damage = ((damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost"));
        }
        newGrenade.GetComponent<grenadeProjectile>().shooterTag = "Player";

        //Player Recoil (+Camera Recoil)
        gameObject.GetComponent<playercontroller>().setRecoil(getRecoil());
    }

    //Laser Shooting
    void shootLaserGun() {
        // Same cooldown and volley pattern as the default weapon, using spawnLaser and the laser
        // damage stats.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        if (timeCounter == fireRateTotal) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Round shotAmountTotal randomly with a 50/50 chance
            if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
            } else {
                shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
            }

            //Set Bullet GameObject
            if (curWeapon.bullet != null) {
                curBullet = curWeapon.bullet;
            } else {
                curBullet = bullet;
            }

            //Spawn Bullets
            for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                spawnLaser();
            }

            //Ammo Counter
            setCurAmmo(-1);

            //Sound effect
            audioManager.Play("laser-player-single-shot");

            //Counters
            myGameManager.shotsFired += 1;
        }

        timeCounter -= Time.deltaTime;
    }

    //Laser Spawn
    private void spawnLaser() {
        // Shared by the "lg", "ohlg" and "clg" routines; unlike spawnBullet, it adds no muzzle
        // flash.
        GameObject newLaser = Instantiate(curBullet, firePointTransform.position, firePointTransform.rotation);

        //Set Laser Parameters
        newLaser.GetComponent<shootBullet>().spawnPoint = spawnPoint;
        newLaser.GetComponent<shootBullet>().targetPoint = targetPoint;
        newLaser.GetComponent<shootBullet>().speed = projectileSpeed * stats.instance.getStat("projectileSpeed");
        newLaser.GetComponent<shootBullet>().accuracy = accuracy / stats.instance.getStat("accuracy");
        if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
            newLaser.GetComponent<bullet>().damage = ((damage + stats.instance.getStat("laserDmg")) * stats.instance.getStat("laserDmgBoost") * stats.instance.getStat("critDmg"));
            newLaser.GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
        } else {
            newLaser.GetComponent<bullet>().damage = ((damage + stats.instance.getStat("laserDmg")) * stats.instance.getStat("laserDmgBoost"));
        }
        newLaser.GetComponent<bullet>().shooterTag = "Player";

        //Player Recoil (+Camera Recoil)
        gameObject.GetComponent<playercontroller>().setRecoil(getRecoil());
    }

    //Rayed Laser gun shooting
    void shootRayGun() {
        // The ray is recast every frame while the button is held; the cooldown only paces ammo use
        // and the shot counter.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        //Set spawn- and targetPoint
        spawnPoint = firePointTransform.position;
        if (myGameManager.AimMode == 0) {
            targetPoint = mousePosition;
        } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
            targetPoint = spawnPoint + (lastCoordinates * 100);
        }

        // Flagging the weapon as active lets Update call castRayLaser with the flag cleared once
        // the button is released, which hides the ray.
        bToggleWeapon = true;
        castRayLaser();

        //Player Recoil (+Camera Recoil)
        gameObject.GetComponent<playercontroller>().setRecoil(getRecoil());

        //Sound effect
        if (!bLoopedAudioPlaying) {
            audioManager.Play("laser-player");
            bLoopedAudioPlaying = true;
        }

        // One ammo is spent per cooldown cycle of continuous fire.
        if (timeCounter == fireRateTotal) {
            //Ammo Counter
            setCurAmmo(-1);

            //Counters
            myGameManager.shotsFired += 1;
        }

        timeCounter -= Time.deltaTime;
    }

    //Ray Spawn
    void castRayLaser() {
        //Generate Ray upon first cast
        if (firePointTransform.childCount == 0) {
            // The ray prefab is created under the fire point on the first cast and reused
            // afterward; being a child of the weapon model, it is destroyed along with that model.
            GameObject newRayGun = Instantiate(curWeapon.bullet, firePointTransform.position, firePointTransform.rotation, firePointTransform);
        }

        //Get Ray GameObjects from weapon prefab
        Transform rayFire = firePointTransform.GetChild(0);
        // The ray prefab must have its body as child 0 and its end effect as child 1.
        Transform ray = rayFire.GetChild(0);
        Transform rayEnd = rayFire.GetChild(1);

        //Calculate Parameters
        float rayDistance = projectileSpeed * stats.instance.getStat("projectileSpeed");
        // Damage folds shot count and fire rate into a single value: damage 2, shotAmount 5 and
        // fireRate 0.5 with neutral stats give 2*5*0.5 = 5. Here fireRate is multiplied by its
        // stat, not divided.
        float rayDamage = (damage + stats.instance.getStat("laserDmg")) * stats.instance.getStat("laserDmgBoost") * (shotAmount * stats.instance.getStat("shotAmount")) * (fireRate * stats.instance.getStat("fireRate"));

        //Ray Cast
        if (bToggleWeapon) {
            //Enable Effects
            ray.gameObject.SetActive(true);
            rayEnd.gameObject.SetActive(true);

            //Cast Ray and set ray components
            if (Physics2D.Raycast(rayFire.position, rayFire.right, rayDistance, LayerMask.GetMask("Ground"))) {
                RaycastHit2D hitInfo = Physics2D.Raycast(rayFire.position, rayFire.right, rayDistance, LayerMask.GetMask("Ground"));
                // The body length and the end position both come from the same distance, so the
                // end effect stays at the ray's tip.
                ray.localScale = new Vector3((hitInfo.distance * 20 * 2.3f), 1, 1);
                rayEnd.localPosition = new Vector3((hitInfo.distance * 2.3f) + 0.08f, 0, 0);
            } else {
                ray.localScale = new Vector3((rayDistance * 20 * 2.3f), 1, 1);
                rayEnd.localPosition = new Vector3((rayDistance * 2.3f) + 0.08f, 0, 0);
            }

            //Set Damage and Color
            if (Random.Range(0f, 1f) < stats.instance.getStat("crit")) {
                ray.GetComponent<laserDamage>().damage = rayDamage * stats.instance.getStat("critDmg");

                ray.GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
                rayEnd.GetComponent<SpriteRenderer>().color = new Color(1, 0.7f, 0.7f, 1);
            } else {
                ray.GetComponent<laserDamage>().damage = rayDamage;

                // The colors are reset to white on a non-crit frame, because the same ray sprites
                // are reused across frames.
                ray.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                rayEnd.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        } else {
            //Disable Effects
            ray.gameObject.SetActive(false);
            // When the flag is off, only the visuals are hidden; the ray object stays under the
            // fire point for the next cast.
            rayEnd.gameObject.SetActive(false);
        }
    }

    //Particle Laser Gun shooting
    void shootOverheatingLaserGun() {
        // Fires like the laser gun, but each shot adds heat instead of spending ammo, and the shot
        // is skipped while the weapon is locked.
        if (timeCounter < 0) {
            fireRateTotal = fireRate / stats.instance.getStat("fireRate");
            timeCounter = fireRateTotal;
        }

        // bLockShooting holds fire from the moment of overheating until heat is back to 0.
        if (timeCounter == fireRateTotal && !bLockShooting) {
            //Set spawn- and targetPoint
            spawnPoint = firePointTransform.position;
            if (myGameManager.AimMode == 0) {
                targetPoint = mousePosition;
            } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                targetPoint = spawnPoint + (lastCoordinates * 100);
            }

            //Round shotAmountTotal randomly with a 50/50 chance
            if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
            } else {
                shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
            }

            //Set Bullet GameObject
            if (curWeapon.bullet != null) {
                curBullet = curWeapon.bullet;
            } else {
                curBullet = bullet;
            }

            //Spawn Bullets
            for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                spawnLaser();
            }

            //Ammo Counter
            setCurAmmo((int)damage);

            //Sound effect
            audioManager.Play("laser-player-single-shot");

            //Counters
            myGameManager.shotsFired += 1;
            // Each shot raised heat by (int)damage through setCurAmmo, capped at maxAmmoTotal; the
            // active flag makes Update run heatControl every frame from now on, even while the
            // button is up.
            bToggleWeapon = true;
        }

        // Counts down even when shooting is locked, so the cooldown cycle continues during
        // overheat.
        timeCounter -= Time.deltaTime;
    }

    //Overheating
    private void heatControl() {
        // Reaching the heat limit locks the weapon, plays the overheat sound and sets isLoading,
        // which also makes Update clear bShoot.
        if (curAmmo >= maxAmmoTotal && !bLockShooting) {
            bLockShooting = true;
            audioManager.Play("overheated1");
            myGameManager.isLoading = true;
        }

        // While heat remains, cooling builds at maxAmmoTotal / reloadSpeedTotal units per second,
        // so a full gauge cools in about reloadSpeedTotal seconds. Its whole part is subtracted
        // once it reaches 2: with a limit of 100 and 2 s, that is 50 units per second and a 2-unit
        // step about every 0.04 s.
        if (curAmmo > 0) {
            if ((int) overheatCooling > 1) {
                setCurAmmo((int) (overheatCooling * -1));
                overheatCooling -= (int) overheatCooling;
            }
            overheatCooling += Time.deltaTime * (maxAmmoTotal / reloadSpeedTotal);
        } else {
            // The lock, the overheat sound and isLoading are released only when heat is back to 0.
            bLockShooting = false;
            audioManager.Stop("overheated1");
            myGameManager.isLoading = false;
        }
    }

    //Charging Laser Gun shooting
    private void shootChargingLaserGun(bool charging = true) {
        // Recomputed on every call, because timeCounter is compared against it in both the
        // charging and the discharging branch.
        fireRateTotal = fireRate / stats.instance.getStat("fireRate");

        //find ratio of timeCounter and fireRateTotal, i.e. between 0 = no charge and 1 = max charge
        float chargingRatio;

        //Charging glow color
        Color chargingTransparency;

        //Shooting
        if (charging) {
            // While held, timeCounter counts down from fireRateTotal; when it passes zero a volley
            // fires and the charge starts over from full.
            if (timeCounter < 0) {
                timeCounter = fireRateTotal;

                //Set spawn- and targetPoint
                spawnPoint = firePointTransform.position;
                if (myGameManager.AimMode == 0) {
                    targetPoint = mousePosition;
                } else if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                    targetPoint = spawnPoint + (lastCoordinates * 100);
                }

                //Round shotAmountTotal randomly with a 50/50 chance
                if (Random.Range(Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount")), Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"))) <= (shotAmount * stats.instance.getStat("shotAmount"))) {
                    shotAmountTotal = (int) Mathf.Ceil(shotAmount * stats.instance.getStat("shotAmount"));
                } else {
                    shotAmountTotal = (int) Mathf.Floor(shotAmount * stats.instance.getStat("shotAmount"));
                }

                //Set Bullet GameObject
                if (curWeapon.bullet != null) {
                    curBullet = curWeapon.bullet;
                } else {
                    curBullet = bullet;
                }

                //Spawn Bullets
                for (int shotCounter = 1; shotCounter <= shotAmountTotal; shotCounter++) {
                    spawnLaser();
                }

                //Sound effect
                audioManager.Play("laser-player-single-shot");

                //Counters
                myGameManager.shotsFired += 1;
                chargingSoundPlaying = false;
            }

            // Keeps Update calling this routine with charging false after release, so the charge
            // can drain away.
            bToggleWeapon = true;
            timeCounter -= Time.deltaTime;
        } else {
            // After release, timeCounter climbs back to fireRateTotal, and the weapon is marked
            // inactive once the charge is fully gone.
            if (timeCounter < fireRateTotal) {
                timeCounter += Time.deltaTime;
            }
            if (timeCounter >= fireRateTotal) {
                bToggleWeapon = false;
            }
            chargingSoundPlaying = false;
        }

        // 0 means no charge and 1 means full: with fireRateTotal 2 and timeCounter 0.5, the ratio
        // is 0.75.
        chargingRatio = (1 - (timeCounter / fireRateTotal));

        //Ammo Counter
        curAmmo = 0;
        // curAmmo is cleared first because setCurAmmo adds a delta, so the counter ends up showing
        // EaseOutQuad's result for this ratio between 0 and maxAmmoTotal.
        setCurAmmo((int) globalFunctions.EaseOutQuad(0, maxAmmoTotal, chargingRatio));

        //Color Transparency
        chargingTransparency = new Vector4(1, 1, 1, globalFunctions.EaseInQuad(0, 1, chargingRatio));
        // The glow's alpha follows EaseInQuad of the same ratio, from 0 to 1.
        chargingGlow.GetComponent<SpriteRenderer>().color = chargingTransparency;

        //Charging sound effect
        if (charging && !chargingSoundPlaying && chargingRatio > 0) {
            chargingSoundPlaying = true;
            audioManager.Play("laser-charge-player");
        }
        // Stops the charge sound after a volley and whenever the weapon is not charging.
        if (!chargingSoundPlaying) {
            audioManager.Stop("laser-charge-player");
        }
    }

    //Player and Camera Recoil Setter
    private Vector3 getRecoil() {
        // Returns zero when the weapon has no recoil; otherwise a vector of length recoilTotal
        // pointing against each axis of the shot.
        Vector3 curRecoil = new Vector3(0, 0, 0);

        if (recoil > 0) {
            float recoilX, recoilY;

            //Get xy Distance from the bullet spawn to the bullet target
            float xDist, yDist;
            xDist = targetPoint.x - spawnPoint.x;
            yDist = targetPoint.y - spawnPoint.y;

            //Get x/y ratio from distance (with an angle thrown in)
            float xyAngle;
            // Atan(x/y) gives the shot's angle from the vertical. A yDist of 0 yields an infinite
            // ratio and an angle of ±π/2, so the recoil becomes purely horizontal.
            xyAngle = Mathf.Atan(xDist/yDist);

            //Mulitply xy-distance with ratio to get recoilX/recoilY and coresult so camera recoil is less intense and not directly opposing to shoot direction
            recoilTotal = recoil / stats.instance.getStat("recoil");
            // For xDist 3, yDist 4 and recoilTotal 1, the angle's sine and cosine are 0.6 and 0.8,
            // and after the sign flips below the result is (-0.6, -0.8).
            recoilX = Mathf.Abs(Mathf.Sin(xyAngle) * recoilTotal);
            recoilY = Mathf.Abs(Mathf.Cos(xyAngle) * recoilTotal);

            //Correct the setting for positive and negative x/y values
            if (xDist > 0) { recoilX *= -1; }
            if (yDist > 0) { recoilY *= -1; }

            //Apply recoilX and recoilY to currentRecoil
            curRecoil = new Vector3(recoilX, recoilY, 0);
        }

        return curRecoil;
    }

    /* Ammo and reloading */

    //Reload
    private void reload() {
        // The reload sound starts once per reload and stops when the reload completes.
        if (!bReloadAudio) {
            audioManager.Play("reload1");
            bReloadAudio = true;
        }

        // With reloadSpeedTotal 1.5, the magazine refills once about 1.5 s of frames have
        // accumulated.
        if (reloadCounter >= reloadSpeedTotal) {
            // Passing maxAmmoTotal as the delta fills the magazine, because the clamp below caps
            // curAmmo at the limit.
            setCurAmmo(maxAmmoTotal);

            //Reload ending
            bReload = false;
            reloadCounter = 0;
            // The cooldown is set to full so the first shot after a reload fires immediately.
            timeCounter = fireRateTotal;
            myGameManager.isLoading = false;

            //Reload malus
            myGameManager.score -= reloadScoreMalus;

            //Audio ending
            audioManager.Stop("reload1");
            bReloadAudio = false;
        }
        reloadCounter += Time.deltaTime;
    }

    //Ammo Setter and UI Setter
    public void setCurAmmo(int ammo) {
        // Adds a delta rather than setting a value: -1 spends a round, +(int)damage adds heat, and
        // -curAmmo empties the counter.
        curAmmo += ammo;

        if (curAmmo < 0) {
            curAmmo = 0;
        } else if (curAmmo > maxAmmoTotal) {
            curAmmo = maxAmmoTotal;
        }

        setUICurAmmo();
    }

    //Set UI CurAmmo
    private void setUICurAmmo() {
        // Called after every change to curAmmo, so the UI text stays in step.
        currentAmmoUI.GetComponent<TextMeshProUGUI>().text = curAmmo.ToString();
    }

    //Set UI MaxAmmo
    private void setUIMaxAmmo() {
        maxAmmoUI.GetComponent<TextMeshProUGUI>().text = maxAmmoTotal.ToString();
    }

    // Start is called before the first frame update
    void Start() {
        // Both singletons must be assigned before newWeapon, which reads weapon data and is
        // followed by sound calls.
        mWeapon = weaponManager.instance;
        audioManager = AudioManager.instance;
        newWeapon();

        // Clears any loading state left over before the first frame.
        myGameManager.isLoading = false;
    }

    // Update is called once per frame
    void Update() {
        // While paused, during game over or under an input lock, every weapon sound is stopped and
        // no shooting or reloading runs.
        if (myGameManager.isGameOver || myGameManager.lockPlayerControls || myGameManager.isPaused) {
            //Stop all weapon sounds on pause, gameover or input lock
            audioManager.Stop("reload1");
            audioManager.Stop("flamethrower");
            audioManager.Stop("laser-player");
            audioManager.Stop("overheated1");
            bReloadAudio = false;
        } else {
            //Set player to face aim direction in controller aim-mode
            if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
                // AimMode 1 aims with the dedicated aim axes, and AimMode 2 reuses the movement
                // axes.
                string horizontal = "AimHorizontal";
                string vertical = "AimVertical";

                if (myGameManager.AimMode == 2) {
                    horizontal = "Horizontal";
                    vertical = "Vertical";
                }

                // The last nonzero input is kept, so releasing the stick keeps the previous aim
                // direction.
                if (Input.GetAxisRaw(horizontal) != 0 || Input.GetAxisRaw(vertical) != 0) {
                    lastCoordinates = new Vector3(Input.GetAxisRaw(horizontal), Input.GetAxisRaw(vertical), 0);
                }

                // Purely horizontal or vertical input is snapped to a unit vector; diagonals keep
                // their raw axis values.
                if (Input.GetAxisRaw(horizontal) > 0 && Input.GetAxisRaw(vertical) == 0) {
                    lastCoordinates = new Vector3(1, 0, 0);
                } else if (Input.GetAxisRaw(horizontal) < 0 && Input.GetAxisRaw(vertical) == 0) {
                    lastCoordinates = new Vector3(-1, 0, 0);
                } else if (Input.GetAxisRaw(horizontal) == 0 && Input.GetAxisRaw(vertical) > 0) {
                    lastCoordinates = new Vector3(0, 1, 0);
                } else if (Input.GetAxisRaw(horizontal) == 0 && Input.GetAxisRaw(vertical) < 0) {
                    lastCoordinates = new Vector3(0, -1, 0);
                }
            }

            //Check for shooting input
            if (Input.GetButtonDown("Fire1") || (Input.GetAxisRaw("Fire1") == 1)) {
                // Fire starts on the button press or when the Fire1 axis reads exactly 1.
                bShoot = true;
            }
            // isLoading here lets reloads and overheating stop fire even while the button is held.
            if (Input.GetButtonUp("Fire1") || (Input.GetAxisRaw("Fire1") < 1) || myGameManager.isPaused || myGameManager.isGameOver || myGameManager.isLoading) {
                bShoot = false;
            }

            //Check for manual reloading input
            if (Input.GetButtonUp("Reload") && curAmmo < maxAmmoTotal && !bNotReloadable) {
                // A manual reload empties the magazine, and the check below then starts the timed
                // reload, so the rounds left are discarded.
                setCurAmmo(curAmmo * -1);
            }

            //Check for shooting with too few ammo, set as autoreload
            if (curAmmo <= 0 && !bNotReloadable) {
                // Starts an automatic reload whenever a reloadable weapon is empty, whether or not
                // it is firing.
                bReload = true;
            }

            //Audio Controll
            if (bLoopedAudioPlaying && !bShoot) {
                // Looping sounds stop on the first frame the button is up.
                audioManager.Stop("flamethrower");
                audioManager.Stop("laser-player");
                bLoopedAudioPlaying = false;
            }

            //CastRayLaser in Loop
            if (bToggleWeapon) {
                // Per-frame upkeep for active special weapons, run whether or not the fire button
                // is held.
                switch (mWeapon.weapons[myGameManager.selectedWeapon].type) {
                    case "ohlg":
                        // Cooling and unlocking run every frame once an overheating shot has
                        // fired.
                        heatControl();
                        break;
                    case "rg":
                        if (!bShoot) {
                            bToggleWeapon = false;
                            // Hides the ray on release; clearing the flag first makes castRayLaser
                            // take its hide branch.
                            castRayLaser();
                        }
                        break;
                    case "clg":
                        if (!bShoot) {
                            // Drains the charge while the button is up.
                            shootChargingLaserGun(false);
                        }
                        break;
                    default:
                        break;
                }
            }

            //Switch between Reload and ShootMode
            if (bReload) {
                // Totals are recomputed during the reload, so stat changes picked up mid-reload
                // apply to its duration and the refill.
                myGameManager.isLoading = true;
                maxAmmoTotal = (int) Mathf.Round(maxAmmo * stats.instance.getStat("ammo"));
                reloadSpeedTotal = reloadSpeed / stats.instance.getStat("reloadSpeed");;
                reload();
            } else {
                if (bShoot) {
                    if (myGameManager.AimMode == 0) {
                        // Converts the cursor position to a world point for aiming and for the
                        // dead-zone test below.
                        mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        playerCenter = transform.position; //Interacts with shoot order

                        // A click inside the square around the player ends Update early, which
                        // also skips this frame's flame timer decrement.
                        if (mousePosition.x > playerCenter.x - playerRadius && mousePosition.x < playerCenter.x + playerRadius && mousePosition.y > playerCenter.y - playerRadius && mousePosition.y < playerCenter.y + playerRadius) {
                            return;
                        }
                    }

                    //Switch between Weapon Types and their shootfunctions
                    switch (mWeapon.weapons[myGameManager.selectedWeapon].type) {
                        // Each type string routes to its own shooting routine; any unrecognized
                        // type falls through to shootDefault.
                        case "ft":
                            shootFlamethrower();
                            break;
                        case "rl":
                            shootRocketLauncher();
                            break;
                        case "gl":
                            shootGrenadeLauncher();
                            break;
                        case "lg":
                            shootLaserGun();
                            break;
                        case "rg":
                            shootRayGun();
                            break;
                        case "ohlg":
                            shootOverheatingLaserGun();
                            break;
                        case "clg":
                            shootChargingLaserGun();
                            break;
                        default:
                            shootDefault();
                            break;
                    }

                } else {
                    // While the button is up, a started cooldown keeps running and refills at
                    // zero, so tapping cannot fire faster than the fire rate. "clg" is excluded
                    // because its timeCounter holds the charge level.
                    if (mWeapon.weapons[myGameManager.selectedWeapon].type != "clg") {
                        if (timeCounter < fireRateTotal) {
                            timeCounter -= Time.deltaTime;
                        }
                        if (timeCounter < 0) {
                            timeCounter = fireRateTotal;
                        }
                    }
                }
            }

            //Flamethrower Counters
            interntimeCounter -= Time.deltaTime;
        }
    }
}
