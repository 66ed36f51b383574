using System.Linq;
using UnityEngine;

// What the tests read back: a component of an active object by its name, its number of children, and the saved rows.
static class Shared
{
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static int Children(string name) => GameObject.Find(name).transform.Cast<Transform>().Count();
    public static DGameEntity Saved() => new DGameAccess().selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 1)[0];
    public static MStageEntity Stage(int no) => new MStageAccess().selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, no)[0];
    public static MBossEntity Boss(int no) => new MBossAccess().selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_KEY, no)[0];
    public static MSystemEntity Sys() => new MSystemAccess().selectData()[0];
}
