/*
 * Serializable holder of public guid, receivedId and times fields, with no logic.
 */
using System;

[Serializable]
public class RewardBagInfo
{
    public string guid;
    public int receivedId;
    public int times;

    public RewardBagInfo()
    {

    }
}
