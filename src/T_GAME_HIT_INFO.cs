/*
 * Records one hit: target index, name and scale, hit position and score.
 */
using UnityEngine;

public class T_GAME_HIT_INFO
{
    // Basic
    public int nTargetIndex = 0;
    public string strTargetName;
    public float fTargetScale;
    // Hit
    public float fHitPositionX = 0;
    public float fHitPositionY = 0;
    public float fScore = 0;

}
