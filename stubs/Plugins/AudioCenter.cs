// Stand-in for AudioCenter, the Android native audio plug-in (no sound device here): loadSound gives each
// sound name an id, playSound prints "[audio] NAME" for a loaded id.
using System;
using System.Collections.Generic;

public static class AudioCenter
{
    static readonly List<string> s_Sounds = new List<string>();

    public static int loadSound(string soundName)
    {
        int id = s_Sounds.IndexOf(soundName);
        if (id < 0) { id = s_Sounds.Count; s_Sounds.Add(soundName); }
        return id;
    }

    public static void playSound(int soundId)
    {
        if (soundId >= 0 && soundId < s_Sounds.Count)
            Console.WriteLine("[audio] " + s_Sounds[soundId]);
    }
}
