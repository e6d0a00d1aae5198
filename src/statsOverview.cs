/*
 * Rebuilds two text panels every frame. The left panel lists player and damage stats from
 * stats.instance, and the right panel shows the equipped weapon's base values combined with those
 * stats. Numbers are rounded to three decimals, and multiplier stats are shown as percentages by
 * multiplying them by 100. Each right-hand line gives the combined result first and then the
 * formula behind it.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class statsOverview : MonoBehaviour
{
    public TextMeshProUGUI textLeft;
    public TextMeshProUGUI textRight;
    public gameManager myGameManager;

    /// <summary>
    /// Fetched again every frame from weaponManager at selectedWeapon, so a change of weapon shows
    /// on the next frame.
    /// </summary>
    private Weapons weapon;

    void Update()
    {
        // The plain assignment resets the text each frame; every later line appends to it.
        textLeft.text = "Player\n\n";
        textLeft.text += "Current score: " + myGameManager.score.ToString() + "\n";
        textLeft.text += "Current level: " + myGameManager.levelDepth.ToString() + "\n\n";
        textLeft.text += "Max HP: " + System.Math.Round(stats.instance.getStat("maxHP"), 3).ToString() + "\n";
        textLeft.text += "Health regen: " + System.Math.Round(stats.instance.getStat("healthRegen"), 3).ToString() + "/s\n";
        // A stored 0.25 shows here as 25%.
        textLeft.text += "Armor: " + System.Math.Round(100 * stats.instance.getStat("armor"), 3).ToString() + "%\n";
        textLeft.text += "Movement speed: " + System.Math.Round(stats.instance.getStat("movementSpeed"), 3).ToString() + "\n";
        textLeft.text += "Jump height: " + System.Math.Round(stats.instance.getStat("jumpHeight"), 3).ToString() + "\n";
        textLeft.text += "Item Cooldown: " + System.Math.Round(100 * stats.instance.getStat("itemCooldown"), 3).ToString() + "%\n\n";
        textLeft.text += "Luck: " + System.Math.Round(100 * stats.instance.getStat("luck"), 3).ToString() + "%\n";
        textLeft.text += "Score gain: " + System.Math.Round(100 * stats.instance.getStat("scoreGain"), 3).ToString() + "%\n\n";
        textLeft.text += "Damage\n";
        // Each damage line shows the flat bonus and then the boost as a percentage, for example "2
        // | 150%".
        textLeft.text += "Bullet: " + System.Math.Round(stats.instance.getStat("bulletDmg"), 3).ToString() + " | " + System.Math.Round(100 * stats.instance.getStat("bulletDmgBoost"), 3).ToString() + "%\n";
        textLeft.text += "Pyro: " + System.Math.Round(stats.instance.getStat("pyroDmg"), 3).ToString() + " | " + System.Math.Round(100 * stats.instance.getStat("pyroDmgBoost"), 3).ToString() + "%\n";
        textLeft.text += "Laser: " + System.Math.Round(stats.instance.getStat("laserDmg"), 3).ToString() + " | " + System.Math.Round(100 * stats.instance.getStat("laserDmgBoost"), 3).ToString() + "%\n";

        // selectedWeapon must be a valid index into weapons.
        weapon = weaponManager.instance.weapons[myGameManager.selectedWeapon];

        textRight.text = "Weapon\n\n";
        textRight.text += "Equipped weapon: " + weapon.name + "\n";
        // The damage type picks which flat bonus and boost pair applies; any type other than pyro
        // or laser uses the bullet pair. Example: a base of 10, pyroDmg of 2 and pyroDmgBoost of
        // 1.5 give (10 + 2) × 1.5 = 18, shown as "18 ((10 + 2) x 150%)". The base and the flat
        // bonus inside the parentheses are printed without rounding.
        if (weapon.damageType == "pyro")
        {
            textRight.text += "Damage: " + System.Math.Round((weapon.damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost"), 3).ToString() + " ((" + weapon.damage.ToString() + " + " + stats.instance.getStat("pyroDmg").ToString() + ") x " + System.Math.Round(100 * stats.instance.getStat("pyroDmgBoost"), 3).ToString() + "%)\n";
        }
        else if (weapon.damageType == "laser")
        {
            textRight.text += "Damage: " + System.Math.Round((weapon.damage + stats.instance.getStat("laserDmg")) * stats.instance.getStat("laserDmgBoost"), 3).ToString() + " ((" + weapon.damage.ToString() + " + " + stats.instance.getStat("laserDmg").ToString() + ") x " + System.Math.Round(100 * stats.instance.getStat("laserDmgBoost"), 3).ToString() + "%)\n";
        }
        else
        {
            textRight.text += "Damage: " + System.Math.Round((weapon.damage + stats.instance.getStat("bulletDmg")) * stats.instance.getStat("bulletDmgBoost"), 3).ToString() + " ((" + weapon.damage.ToString() + " + " + stats.instance.getStat("bulletDmg").ToString() + ") x " + System.Math.Round(100 * stats.instance.getStat("bulletDmgBoost"), 3).ToString() + "%)\n";
        }
        // Fire rate, accuracy, recoil and reload speed are divided by their stat, so a stat above
        // 1 lowers the shown value. Example: a 0.5 s fire rate with a stat of 1.25 shows 0.4s.
        textRight.text += "Fire rate: " + System.Math.Round(weapon.fireRate / stats.instance.getStat("fireRate"), 3).ToString() + "s (" + weapon.fireRate.ToString() + " / " + System.Math.Round(100 * stats.instance.getStat("fireRate"), 3).ToString() + "%)\n";
        // Shot amount, ammo and projectile speed are multiplied by their stat instead.
        textRight.text += "Shot amount: " + System.Math.Round(weapon.shotAmount * stats.instance.getStat("shotAmount"), 3).ToString() + " (" + weapon.shotAmount.ToString() + " x " + System.Math.Round(100 * stats.instance.getStat("shotAmount"), 3).ToString() + "%)\n";
        textRight.text += "Accuracy: " + System.Math.Round(weapon.accuracy / stats.instance.getStat("accuracy"), 3).ToString() + "° (" + weapon.accuracy.ToString() + "° / " + System.Math.Round(100 * stats.instance.getStat("accuracy"), 3).ToString() + "%)\n";
        // Ammo is rounded to a whole count first, so 12 × 1.3 = 15.6 shows as 16.
        textRight.text += "Ammo: " + System.Math.Round(System.Math.Round((double)(weapon.maxAmmo * stats.instance.getStat("ammo"))), 3).ToString() + " (" + weapon.maxAmmo.ToString() + " x " + System.Math.Round(100 * stats.instance.getStat("ammo"), 3).ToString() + "%)\n";
        textRight.text += "Recoil: " + System.Math.Round(weapon.recoil / stats.instance.getStat("recoil"), 3).ToString() + " (" + weapon.recoil.ToString() + " / " + System.Math.Round(100 * stats.instance.getStat("recoil"), 3).ToString() + "%)\n";
        textRight.text += "Reload speed: " + System.Math.Round(weapon.reloadSpeed / stats.instance.getStat("reloadSpeed"), 3).ToString() + "s (" + weapon.reloadSpeed.ToString() + " / " + System.Math.Round(100 * stats.instance.getStat("reloadSpeed"), 3).ToString() + "%)\n";
        textRight.text += "Projectile speed: " + System.Math.Round(weapon.projectileSpeed * stats.instance.getStat("projectileSpeed"), 3).ToString() + " (" + weapon.projectileSpeed.ToString() + " x " + System.Math.Round(100 * stats.instance.getStat("projectileSpeed"), 3).ToString() + "%)\n";
        // These last four lines have no weapon base value and show only the stat as a percentage.
        textRight.text += "Crit chance: " + System.Math.Round(100 * stats.instance.getStat("crit"), 3).ToString() + "%\n";
        textRight.text += "Crit damage: " + System.Math.Round(100 * stats.instance.getStat("critDmg"), 3).ToString() + "%\n";
        textRight.text += "Gloating: " + System.Math.Round(100 * stats.instance.getStat("gloating"), 3).ToString() + "%\n";
        textRight.text += "Shield break: " + System.Math.Round(100 * stats.instance.getStat("shieldBreak"), 3).ToString() + "%\n";
    }
}
