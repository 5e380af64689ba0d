using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void KillRule_LevelIsDoneOnceEveryListedTargetIsDead_EachKillCountedOnceByKind()
    {
        var level = new GameObject("Level");
        var jeep = new GameObject("Jeep").AddComponent<EnemyHealth>();
        jeep.objName = "jeep";
        jeep.health = 2;
        var gang = new GameObject("Gang").AddComponent<GangAi>();
        var rule = level.AddComponent<CalculateLevelDead>();
        rule.health_script = new[] { jeep };
        rule.gang_script = new[] { gang };
        Engine.EndFrame();

        gang.Die();
        gang.Die();
        jeep.hitted();
        Assert.False(rule.CalculateDead());
        jeep.hitted();
        jeep.hitted();
        Assert.True(rule.CalculateDead());
        Assert.Equal(1, EnemyHealth.jeep);
        Assert.Equal(1, GangAi.death_count);
    }
}
