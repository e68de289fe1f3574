/*
 * Serializable sign-in state: a guid, the days signed so far, and today's flag.
 */
using UnityEngine;
using System;

[Serializable]
public class SignInData
{
    public string guid;
    public int dayIndex;
    public bool todayState;
}
