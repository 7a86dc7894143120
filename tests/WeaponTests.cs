/*
 * Tests weapon pickups, inventory slots, health kits, weapon switching, dropping and the spawn
 * layout of pickups. Play loads the offline or online scene through the menu, waits 3.1 s, and
 * caches the player, its ammo and the inventory slots for the tests. Take spawns a prefab at a
 * character's position and delivers the trigger message a frame later, standing in for walking
 * over it. Ammo reads the ammo field that belongs to a weapon name, so assertions can stay
 * generic.
 */
using System.Linq;
using JalriTec;
using UnityEngine;
using Xunit;
using N = WeaponInfo.weaponName;

public class WeaponTests : GameTest
{
    GameObject player;
    AmmoController ammo;
    InventoryButtonData[] slots;

    void Play(bool offline)
    {
        Host.LoadScene("Menu");
        Host.Frame();
        Host.LoadScene(offline ? "OffLineMode" : "Photon");
        if (!offline) Find<WeaponSpawnController>().percentPointsToCover = 0; // only the pickups a test makes
        Host.Run(3.1f);
        player = GameObject.FindGameObjectWithTag("Player");
        ammo = player.GetComponent<AmmoController>();
        slots = Find<InventoryUIController>().inventoryButtons;
    }

    GameObject Take(string prefab, GameObject by = null)
    {
        by = by ?? player;
        GameObject pickup = Object.Instantiate((GameObject)Resources.Load(prefab), by.transform.position, Quaternion.identity);
        // A frame passes before the touch so the new pickup has started.
        Host.Frame();
        pickup.SendMessage("OnTriggerEnter", by.GetComponent<Collider>());
        Host.Frame();
        return pickup;
    }

    /// <summary>
    /// Names not listed fall back to the flame thrower ammo.
    /// </summary>
    static int Ammo(AmmoController ammoController, N name) => name switch
    {
        N.AK47 => ammoController.AmmoCount, N.Pistol => ammoController.pistleAmmo, N.CrossBow => ammoController.CrossBowAmmo,
        N.RocketLauncher => ammoController.RocketAmmo, N.Gernade => ammoController.GernadeAmmo, _ => ammoController.flameThrowerAmmoCount
    };

    [Fact]
    public void PickupTakesAFreeSlotAddsAmmoAndSelectsTheFirstGun()
    {
        Play(true);
        ((GameObject)Resources.Load("pickUp")).tag = "Finish";
        GameObject ak = Take("AK_gun");
        Assert.False(ak.activeSelf);
        Assert.Equal("AK_gun", slots[0].image.sprite.name);
        Assert.Equal("50", slots[0].ammoText.text);
        Assert.True(ammo.playerHasAssult);
        Assert.True(player.GetComponent<PlayerMovementController>().autoAim.activeSelf);
        Assert.Equal(player.transform.position.y + 1f, GameObject.FindGameObjectWithTag("Finish").transform.position.y);
        // Each pickup adds one to PICKUPS progress.
        Assert.Equal(1, Social.Progress("PICKUPS"));
        Assert.True(slots[0].highlightSprite.activeSelf);
        Assert.False(Find<InventoryUIController>().weaponButtons[1].gameObject.activeSelf);

        // A bot tagged Enemy that picks up the pistol gets its ammo, and the player's second slot
        // stays free.
        GameObject ally = Object.Instantiate((GameObject)Resources.Load("Ninja"), Vector3.zero, Quaternion.identity);
        ally.tag = "Enemy";
        GameObject pistol = Take("Pistol_stickman", ally);
        Assert.False(pistol.activeSelf);
        Assert.Equal(50, ally.GetComponent<AmmoController>().pistleAmmo);
        Assert.True(slots[1].isAvailable());
    }

    [Theory]
    [InlineData(true, 40, 100, false)]
    [InlineData(false, 40, 60, false)]
    [InlineData(true, 100, 100, true)]
    public void HealthKitHealsBelowFullElseSaysHealthIsMax(bool offline, int health, int healed, bool kept)
    {
        Play(offline);
        // Offline the kit heals 40 to full; online it adds 20 (40 to 60). At full health the kit
        // stays and a message shows, and that message is cleared within 5 s.
        player.GetComponent<Stats>().health = health;
        GameObject kit = Take("HealthKit");
        Host.Run(1.1f);
        Assert.Equal(healed, player.GetComponent<Stats>().health);
        // The health bar's x scale follows health / 100.
        Assert.Equal(healed / 100f, Find<HudContol>().playerHealth.localScale.x, 2);
        // A destroyed kit converts to false.
        Assert.Equal(kept, (bool)kit);
        Assert.Equal(kept ? "Health Is Max." : "", Find<InventoryUIController>().healthText.text ?? "");
        Host.Run(5f);
        Assert.Equal("", Find<InventoryUIController>().healthText.text);
    }

    [Theory]
    [InlineData(false, N.Pistol, "PistolShooting")]
    [InlineData(true, N.AK47, "Shooting")]
    public void SelectingASlotSwitchesTheGunUnlessReloading(bool reloading, N held, string attack)
    {
        Play(true);
        Take("AK_gun");
        Take("Pistol_stickman");
        GameObject joystick = Find<MainMenuManger>().joyStick;
        // The joystick starts off so the test can see whether switching turns it back on.
        joystick.SetActive(false);
        // While reloading, selecting slot 1 is ignored and the AK stays held.
        GameConstants.isReload = reloading;
        slots[1].onSelect();
        InventoryGunController guns = player.GetComponent<InventoryGunController>();
        Assert.Equal(held, guns.gun.GetComponent<WeaponInfo>().name);
        Assert.Same(guns.gun.GetComponent<FireController>(), guns.fireController);
        Assert.Equal(Animator.StringToHash(attack), HashIDs.Attack1Bool);
        Assert.Equal(!reloading, joystick.activeSelf);
        Assert.Equal(reloading, slots[0].highlightSprite.activeSelf);
        Assert.Equal(!reloading, guns.PistolModel.activeSelf);
        Assert.Equal(reloading, guns.akModel.activeSelf);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void DraggingUpAHeldSlotDropsThatWeaponOncePerTouch(bool offline, bool falling)
    {
        Play(offline);
        Take("AK_gun");
        Take("Pistol_stickman");
        player.GetComponent<PlayerAnimatorController>().isPlayerFalling = falling;
        // Pressing the slot and dragging twice drops the AK once; Find returning one WeaponInfo
        // shows no second drop.
        slots[0].OnDropWeaponDownEvent();
        DragRecognizer drag = Find<TouchController>().drag;
        drag.Drag(new Vector2(20f, 3f));
        drag.Drag(new Vector2(0f, 3f));
        Host.Frame();
        WeaponInfo dropped = Find<WeaponInfo>();
        Assert.Equal(N.AK47, dropped.name);
        // The dropped AK keeps its 50 rounds at the drop point, and the player's slot and assault
        // ammo are cleared.
        Assert.Equal(50, dropped.ammoCount);
        Assert.Equal(player.GetComponent<PlayerDropWeapon>().dropPoint.transform.position, dropped.transform.position);
        Assert.Equal(new[] { "drop2" }, player.GetComponent<AudioManagerGAME>().reloadSound.oneShots.Select(c => c.name));
        Assert.True(slots[0].isAvailable());
        Assert.Equal(" ", slots[0].ammoText.text);
        Assert.False(ammo.playerHasAssult);
        Assert.Equal(0, ammo.AmmoCount);
        InventoryGunController guns = player.GetComponent<InventoryGunController>();
        Find<HudContol>().OnFiringButtonUp();
        Assert.False(guns.akModel.activeSelf);
        // Releasing fire while falling turns the camera; otherwise it turns the player.
        Assert.Equal(falling, Find<SmoothFollow2>().RotationY != 0f);
        Assert.Equal(!falling, player.transform.eulerAngles.y != 0f);
    }

    [Theory]
    [InlineData(50, 7, 3)]
    [InlineData(100, 4, 4)]
    [InlineData(30, 5, 1)]
    public void SpawnCoversTheShareOfPointsRoundedDownAndRepeatsALayout(int percent, int count, int covered)
    {
        GameObject[] weapons = { (GameObject)Resources.Load("AK_gun"), (GameObject)Resources.Load("CrossBow") };
        foreach (GameObject weapon in weapons) weapon.tag = "Respawn";
        WeaponSpawnController[] spawners = new WeaponSpawnController[2];
        // Both spawners share the same points, so both layouts use the same positions, and point i
        // sits at x = i.
        Host.Build(() =>
        {
            GameObject[] points = Enumerable.Range(0, count).Select(i => new GameObject("P" + i)).ToArray();
            for (int i = 0; i < count; i++) points[i].transform.position = new Vector3(i, 0f, 0f);
            for (int s = 0; s < 2; s++)
            {
                spawners[s] = new GameObject("Spawner").AddComponent<WeaponSpawnController>();
                spawners[s].percentPointsToCover = percent;
                spawners[s].weapons = weapons;
                spawners[s].points = points;
            }
        });
        Host.Frame();
        // Points are deactivated after the first frame.
        Assert.All(spawners[0].points, p => Assert.False(p.activeSelf));
        spawners[0].randomize();
        // The second spawner copies the first one's pairs, so every placement appears twice.
        spawners[1].setWeaponPairs(spawners[0].getWeaponPairs());
        spawners[0].spawnWeapons();
        spawners[1].spawnWeapons();
        var pairs = spawners[0].getWeaponPairs();
        // The share of points covered is rounded down: 50% of 7 is 3.5, giving 3; 30% of 5 is 1.5,
        // giving 1.
        Assert.Equal(covered, pairs.Select(p => p.positionNumber).Distinct().Count());
        var placed = pairs.Select(p => p.positionNumber + " " + weapons[p.weaponNumber].GetComponent<WeaponInfo>().name);
        Assert.Equal(placed.Concat(placed).OrderBy(x => x), GameObject.FindGameObjectsWithTag("Respawn")
            .Select(g => g.transform.position.x + " " + g.GetComponent<WeaponInfo>().name).OrderBy(x => x));
    }

    [Theory]
    [InlineData("AK_gun AK_gun", true, 100, 1, 1)]
    [InlineData("AK_gun AK_gun Pistol_stickman", true, 50, 2, 2)]
    [InlineData("AK_gun Pistol_stickman CrossBow RocketLauncher GernadeLauncher", false, 0, 4, 4)]
    [InlineData("AK_gun Pistol_stickman CrossBow RocketLauncher AK_gun", true, 100, 4, 4)]
    public void PickupAfterOthers(string prefabs, bool hidden, int ammoOfLast, int slotsTaken, int pickups)
    {
        Play(true);
        // ToArray runs every pickup, in order, before the last one is checked.
        GameObject last = prefabs.Split(' ').Select(p => Take(p)).ToArray().Last();
        Assert.Equal(!hidden, last.activeSelf);
        // A second AK merges into the first slot (100 rounds, hidden, one pickup counted). With
        // four slots full, a fifth, different gun stays on the ground, but another AK still
        // merges.
        Assert.Equal(ammoOfLast, Ammo(ammo, last.GetComponent<WeaponInfo>().name));
        Assert.Equal(slotsTaken, slots.Count(s => !s.isAvailable()));
        Assert.Equal(pickups, Social.Progress("PICKUPS"));
    }
}
