/*
 * Shows the game manager's queued tooltips one at a time, starting with the first. Each tooltip
 * fades in over 0.3 s, stays fully visible until 3.3 s and fades out by 3.6 s. It then stays
 * invisible until the timer passes 5.6 s, when it is removed and the timer restarts. Update tints
 * the text with the UI color and scales its alpha by the opacity.
 */
using UnityEngine;
using TMPro;

public class tooltip : MonoBehaviour
{
    public gameManager myGameManager;
    private float timer = 0;
    private float opacity = 0;

    private void setToolTip()
    {
        if (myGameManager.tooltips.Count > 0)
        {
            GetComponent<TextMeshProUGUI>().text = myGameManager.tooltips[0];

            // Reset each frame, so between 3.6 s and 5.6 s the text stays invisible as a gap
            // before the next tooltip.
            opacity = 0;

            if (timer <= 0.3f)
            {
                opacity = timer / 0.3f;
            }
            else if (timer <= 3.3f)
            {
                opacity = 1;
            }
            else if (timer <= 3.6f)
            {
                // Example: at 3.45 s the opacity is (3.6 − 3.45) / 0.3 = 0.5.
                opacity = (3.6f - timer) / 0.3f;
            }
            else if (timer > 5.6f)
            {
                timer = 0;
                myGameManager.tooltips.Remove(myGameManager.tooltips[0]);
            }

            timer += Time.deltaTime;
        }
    }

    void Update()
    {
        switch (myGameManager.UIColor)
        {
            case 0:
                GetComponent<TextMeshProUGUI>().color = myGameManager.yellow;
                // This uses the opacity from the previous frame, because setToolTip runs after
                // this switch.
                GetComponent<TextMeshProUGUI>().alpha = myGameManager.yellow.a * opacity;
                break;
            case 1:
                GetComponent<TextMeshProUGUI>().color = myGameManager.green;
                GetComponent<TextMeshProUGUI>().alpha = myGameManager.green.a * opacity;
                break;
        }
        
        setToolTip();
    }
}
