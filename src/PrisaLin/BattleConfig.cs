/*
 * Plain data holder for one battle: boss, star location, goal, tap revenue, reward boost and
 * duration.
 */
using UnityEngine;


namespace PrisaLin
{
  public class BattleConfig
  {
    public BossData boss; 
    public float bossColor;
    public StarSystemData starSystemData;
    public StarClasterData claster;
    public float goal;
    public float tapRevenue;
    public BoostData rewardBoostData;
    public int battleDuration = 25;
  };

  
}
