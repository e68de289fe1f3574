/*
 * Serializable cannon save record: a guid with a list of CannonData entries, each holding a level,
 * type and index. The nested HbData pairs a type with an index only.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class CannonDatas
{
    public string Guid;
    public List<CannonData> Cannons;
    [Serializable]
    public class CannonData
    {
        public int Level;
        public int Type;
        public int Index;
        public CannonData()
        {
        }
        /// <summary>
        /// Copies the three values as given, without checks.
        /// </summary>
        public CannonData(int level, int Type, int index)
        {
            this.Level = level;
            this.Type = Type;
            this.Index = index;
        }
    }

    [Serializable]
    public   class HbData
    {
        public int Type;
        public int Index;
        public HbData() { }

        public HbData(int Type, int Index)
        {
            this.Type = Type;
            this.Index = Index;
        }
    }
}
