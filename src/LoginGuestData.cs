/*
 * Serializable guest login payload carrying one imei string.
 */
using UnityEngine;
using System;

[Serializable]
public class LoginGuestData
{
    public string imei;
    public LoginGuestData() { }

    public LoginGuestData(string imei)
    {
        this.imei = imei;
    }
}
