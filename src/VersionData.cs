/*
 * Serializable version record: a url, a version string and a packageDays count.
 */
using UnityEngine;
using System;

[Serializable]
public class VersionData
{
    public string url;
    public string version;
    public int packageDays;
}
