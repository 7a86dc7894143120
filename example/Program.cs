// The start: does Unity's part (scenes, prefabs, the frame loop) and then plays as a player would: Play on the
// main menu, the next mission from its start, an AK47 picked up on the way, the HUD's fire button held at the
// enemies until the mission is complete, the level-end tally, then Next. Progress is kept in progress.prefs
// beside the program, so the next run plays the next level.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Host.Reset();
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "progress.prefs");
        GameScenes.Register();
        Host.LoadScene("Menu");
        Host.Run(1f);

        Console.WriteLine("== Main menu: Play (levels played: " + PreferenceManager.getLevelsPlayed() + ")");
        Object.FindObjectOfType<MainMenuController>().OnPlay();
        if (PreferenceManager.getLevelsPlayed() >= 5)
        {
            // From five levels played, Play leads to the character selection; the level comes from the list.
            Host.Run(0.5f);
            Object.FindObjectOfType<ModeSelectionController>().OnPlayOffline();
            Host.Run(0.5f);
            Object.FindObjectOfType<LevelSelectionController>().SelectedLvl(Math.Min(PreferenceManager.getLevelsPlayed() + 1, 10));
        }
        Host.Run(3f);

        Console.WriteLine("== Mission " + GameConstants.selectedLevel);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        WeaponInfo pickup = Object.FindObjectOfType<WeaponInfo>();
        player.transform.position = pickup.transform.position;
        pickup.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Console.WriteLine("Picked up " + pickup.name + ", ammo " + player.GetComponent<AmmoController>().AmmoCount);

        HudContol hud = Object.FindObjectOfType<HudContol>();
        for (float held = 0f; GameConstants.aliveCount > 0 && held < 30f; held += 0.2f)
        {
            hud.OnFiringButtonDown();
            Host.Run(0.2f);
        }
        hud.OnFiringButtonUp();
        Console.WriteLine("Enemies left " + GameConstants.aliveCount + ", kills " + GameConstants.playerKillCount);

        LevelCompleteController tally = null;
        for (float waited = 0f; tally == null && waited < 30f; waited += 0.5f)
        {
            Host.Run(0.5f);
            tally = Object.FindObjectOfType<LevelCompleteController>();
        }
        if (tally == null)
        {
            Console.WriteLine("The mission did not complete.");
            return;
        }
        Host.Run(8f);
        Console.WriteLine("== Level complete: level " + tally.LevelBonus.text + ", health " + tally.helathBonus.text + ", time " + tally.timeBonus.text
            + ", kills " + tally.killBonus.text + ", coins " + tally.TotalCoins.text + ", total kills " + tally.TotalKills.text);

        tally.OnNextBattle();
        Host.Run(1f);
        Console.WriteLine("== Saved: coins " + PlayerPrefs.GetInt("TotalCoins") + ", kills " + PlayerPrefs.GetInt("TotalKills")
            + ", levels played " + PreferenceManager.getLevelsPlayed() + "; next run plays level " + GameConstants.selectedLevel);
    }
}
