/*
 * Serializable login payload holding only the player's guid.
 */
using UnityEngine;
using System;

[Serializable]
public class LoginData
{
    public string guid;
    public LoginData() { }
}
