/*
 * Serializable per-player settings: a guid and the sound on/off flag.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingData
{
    public string guid;
    public bool playSound;
}
