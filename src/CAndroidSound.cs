/*
 * Plays short sound effects through AudioCenter by integer ids instead of Unity AudioSources.
 * LoadAndCache loads a fixed list of effect names and keeps each returned id under its name.
 * PlaySound then looks names up in that map, so only names registered there can be played. Init
 * has to run first, since it creates the map the other methods use.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAndroidSound : ISound
{
    /// <summary>
    /// Maps each effect name to the id that AudioCenter.loadSound returned for it; created in Init
    /// and set to null in Dispose.
    /// </summary>
    private Dictionary<string, int> _CacheID;

    public void Init(Transform root)
    {
        _CacheID = new Dictionary<string, int>();
    }

    public void Dispose()
    {
        _CacheID.Clear();
        _CacheID = null;
    }

    /// <summary>
    /// Running this again overwrites each entry with a freshly returned id rather than adding
    /// duplicates, because the dictionary indexer replaces existing keys.
    /// </summary>
    public void LoadAndCache()
    {
        _CacheID["01_jump01_short"] = AudioCenter.loadSound("01_jump01_short");
        _CacheID["02_jump02_short"] = AudioCenter.loadSound("02_jump02_short");
        _CacheID["03_jump03_short"] = AudioCenter.loadSound("03_jump03_short");
        _CacheID["04_jump04_short"] = AudioCenter.loadSound("04_jump04_short");
        _CacheID["05_die"] = AudioCenter.loadSound("05_die");
        _CacheID["06_buttom"] = AudioCenter.loadSound("06_buttom");
        _CacheID["07_great"] = AudioCenter.loadSound("07_great");
        _CacheID["09_gameover"] = AudioCenter.loadSound("09_gameover");
        _CacheID["10_clear"] = AudioCenter.loadSound("10_clear");
        _CacheID["11_stageopen"] = AudioCenter.loadSound("11_stageopen");
        _CacheID["12_coin"] = AudioCenter.loadSound("12_coin");
        _CacheID["13_switchfuni"] = AudioCenter.loadSound("13_switchfuni");
        _CacheID["14_trampolinefuni"] = AudioCenter.loadSound("14_trampolinefuni");
        _CacheID["15_goal"] = AudioCenter.loadSound("15_goal");
        _CacheID["16_changelevel"] = AudioCenter.loadSound("16_changelevel");
        _CacheID["17_slide"] = AudioCenter.loadSound("17_slide");
        _CacheID["18_unlock"] = AudioCenter.loadSound("18_unlock");
        _CacheID["19_playstart"] = AudioCenter.loadSound("19_playstart");
        _CacheID["20_pause"] = AudioCenter.loadSound("20_pause");
        _CacheID["21_getmusic"] = AudioCenter.loadSound("21_getmusic");
        _CacheID["22_nocoin"] = AudioCenter.loadSound("22_nocoin");
        _CacheID["23_waiting"] = AudioCenter.loadSound("23_waiting");
        _CacheID["24_bigwin"] = AudioCenter.loadSound("24_bigwin");
        _CacheID["25_win"] = AudioCenter.loadSound("25_win");
        _CacheID["26_lose"] = AudioCenter.loadSound("26_lose");
    }

    public void PlaySound(string name)
    {
        int id = 0;

        // Names that were never cached are skipped silently with no load attempt, unlike
        // CDefaultSound, which loads any name on demand.
        if (_CacheID.TryGetValue(name, out id))
        {
            AudioCenter.playSound(id);
        }
    }

    public void StopAll()
    {
    }
}
