/*
 * WebSCGetMatchingUserData wraps an array of T_NPC_DATA records in Data. Each record holds one
 * user's index, season and total win, lose and gold tallies, nickname, photo name, experience,
 * level and two game-type weapon values.
 */
using UnityEngine;

public class WebSCGetMatchingUserData
{
    public T_WEB_SCMATCHINGUSER Data;
}
public class T_WEB_SCMATCHINGUSER
{
    public T_NPC_DATA[] enemy_user_data;
}
public class T_NPC_DATA
{
    public int user_index;

    public int current_season_id;

    public int season_win;

    public int season_lose;

    public int season_get_gold;

    public int total_win;

    public int total_lose;

    public int total_get_gold;

    public string nickname;

    public string photo_name;

    public int user_exp;

    public int user_level;

    public int game_type1_equip_weapon;

    public int game_type2_equip_weapon;
}
