/*
 * Holds the player's health, starting from the game manager's stored value, and rebuilds a row of
 * ten-HP bar segments whenever it changes. In setHP, damage is divided by armor, restarts a fading
 * blood overlay and may play a scream, and reaching zero sets game over and pause. Update adds
 * regeneration every half second and drives the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerHP : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject hpcontainer;
    public GameObject hpbar;
    public GameObject blood;
    private float bloodAlpha = 1f;
    private float bloodAlphaTransition = 0;
    private float bloodTimer = 0;
    private float screamTimer = 0;
    private float currentHP;
    private AudioManager audioManager;
    private float regenTimer;

    private void setUIHP() {
        foreach (Transform child in hpcontainer.transform) {
            GameObject.Destroy( child.gameObject );
        }

        // Builds one segment per ten max HP, rounded up. For example, maxHP 35 gives i = 0, 10, 20
        // and 30, which is four bars, each shifted 3*i right.
        for(int i = 0; i < Mathf.Ceil( stats.instance.getStat("maxHP") / 10f) * 10; i += 10) {
            var bar = GameObject.Instantiate( hpbar, hpcontainer.transform );
            bar.transform.localPosition = new Vector3( bar.transform.localPosition.x + (3*i), bar.transform.localPosition.y, bar.transform.localPosition.z );
            var hpgray = bar.transform.GetChild( 0 );
            var hpamount = bar.transform.GetChild( 1 );

            // For a segment above current HP, the filled part is zero width. The gray width starts
            // at 25, or a share of it for a partial last segment, grows with the missing HP and is
            // capped at 25.
            if(currentHP - i < 0) {
                float tempSize = 25;

                if(stats.instance.getStat("maxHP") - i < 10)
                    tempSize *= (stats.instance.getStat("maxHP") - i) *.1f;

                tempSize -= tempSize *(currentHP - i) *.1f;
                if(tempSize > 25)
                    tempSize = 25;

                hpgray.GetComponent<RectTransform>().sizeDelta = new Vector2( tempSize, 40 );
                hpamount.GetComponent<RectTransform>().sizeDelta = new Vector2( 0, 40 );
            }
            else if(currentHP - i < 10) {
                float tempSize = 25;

                if(stats.instance.getStat("maxHP") - i < 10)
                    tempSize *= (stats.instance.getStat("maxHP") - i) *.1f;

                hpgray.GetComponent<RectTransform>().sizeDelta = new Vector2( tempSize - 25 *(currentHP - i)*.1f, 40 );
                hpgray.localPosition = new Vector3( hpgray.localPosition.x + 25*(currentHP - i) *.1f, hpgray.localPosition.y, hpgray.localPosition.z );
                hpamount.GetComponent<RectTransform>().sizeDelta = new Vector2( 25*(currentHP - i)*.1f, 40 );
            }
            else {
                hpgray.GetComponent<RectTransform>().sizeDelta = new Vector2( 0, 40 );
            }

            // Only UIColor 0 and 1 recolor. Other values keep the prefab colors.
            switch(myGameManager.UIColor) {
                case 0:
                    hpgray.GetComponent<Image>().color = myGameManager.yellow;
                    hpamount.GetComponent<Image>().color = myGameManager.yellow;
                    break;
                case 1:
                    hpgray.GetComponent<Image>().color = myGameManager.green;
                    hpamount.GetComponent<Image>().color = myGameManager.green;
                    break;
            }
        }
    }

    private void regen() {
        // Runs every half second, so the player regains healthRegen per second.
        setHP( stats.instance.getStat("healthRegen") *.5f, true );
    }

    public void setHP( float HP, bool bRegen = false ) {
        if(HP < 0) {
            if(!bRegen) {
                // Armor 2 turns -10 into -5. Regeneration skips this step and the effects below.
                HP /= stats.instance.getStat( "armor" );

                bloodAlphaTransition = bloodAlpha;
                bloodTimer = 0;

                // The scream plays only when the timer is reset here, so hits within 0.25 s of
                // each other stay silent.
                if(screamTimer > 0.25f) {
                    screamTimer = 0;
                }

                if(screamTimer == 0) {
                    audioManager.Play( "scream1", 1f );
                }
            }
        }

        currentHP += HP;

        if(currentHP > stats.instance.getStat("maxHP"))
            currentHP = stats.instance.getStat("maxHP");

        if(currentHP <= 0) {
            currentHP = 0;
            myGameManager.isGameOver = true;
            myGameManager.isPaused = true;
        }

        setUIHP();
    }

    /// <summary>
    /// Only redraws the bars. Current HP is left unchanged.
    /// </summary>
    public void setMaxHP() {
        setUIHP();
    }

    public float getHP() {
        return currentHP;
    }

    public float getMaxHP() {
        return stats.instance.getStat( "maxHP" );
    }

    private void Start() {
        currentHP = myGameManager.playerHP;
        setUIHP();

        audioManager = AudioManager.instance;
    }

    private void Update() {
        if(regenTimer > .5f) {
            regenTimer = 0;
            regen();
        }
        regenTimer += Time.deltaTime;

        if(bloodAlphaTransition > 0) {
            // Fades linearly to 0 over 0.5 s. Once it reaches 0, this branch idles until the next
            // hit.
            bloodAlphaTransition = Mathf.Lerp( bloodAlpha, 0, bloodTimer/.5f );
            blood.GetComponent<CanvasGroup>().alpha = bloodAlphaTransition;
        }
        bloodTimer += Time.deltaTime;
        screamTimer += Time.deltaTime;
    }
}
