/*
 * Emote quality levels 0 to 2, plus a struct that bundles an emote's text asset, id, positions and
 * scale.
 */
using UnityEngine;
using System.Collections.Generic;

public enum EmoteQualityState{
	High = 0,
	Low	= 1,
	SuperLow = 2,
};

// エモートデータ
public struct EmoteData
{
    public TextAsset Data;
    public string Id;
    public List<int> Chara_pos;
    public float Chara_scale;
}
