/*
 * Pairs a count with an aim movement vector, both starting at zero.
 */
using UnityEngine;

public class T_GAME_MOVE_DATA
{
    public int nCount = 0; 
    public Vector3 vecAimMove = Vector3.zero;
}
