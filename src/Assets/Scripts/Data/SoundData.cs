/*
 * Saved audio settings: music and effects levels defaulting to 100, plus mute.
 */
using System;

[Serializable]
public class SoundData
{
    public int Music = 100;
    public int SoundFX = 100;

    public bool Muted;
}
