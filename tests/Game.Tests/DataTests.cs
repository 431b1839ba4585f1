/*
 * Loads each data table through Resources.Load, which here parses the tab-separated text files
 * beside the program, and checks the shape each table must keep: row counts, array lengths, -1
 * rows that end a column, and columns that must rise. Numbers kept as a value and a Keta are
 * compared at full size through V, and Ascending asks for strict increase. The tuning-cap test
 * replays the lock table pass by pass to show every cap can be lifted to 499.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// src/Resources as the game loads it, against the rules its readers rely on.
public class DataTests
{
    static T Load<T>(string name) => (T)(object)Resources.Load(name);
    /// <summary>
    /// V(1.5, 3) gives 1.5 × 10³ = 1500, so values with different Keta compare by their real size.
    /// </summary>
    static double V(double num, int keta) => num * Math.Pow(10, keta);
    /// <summary>
    /// Zipping the list shifted by one against itself pairs each value with the one before it, so
    /// [1, 2, 2] fails on its second pair; lists of zero or one value pass.
    /// </summary>
    static void Ascending(double[] v) => Assert.All(v.Skip(1).Zip(v), p => Assert.True(p.First > p.Second));

    [Fact]
    public void CarLevelsRunTo499AndRow500EndsEveryColumn()
    {
        var p = Load<Entity_CarStatusData>("CarStatusData").param;
        // Levels 0 to 500, with row 500 only ending the table; row 0's costs go unchecked.
        Assert.Equal(501, p.Count);
        Func<Entity_CarStatusData.Param, double[]> costs = r => new[] { r.PowerPoint, r.TorquePoint, r.PPartsPoint1,
            r.PPartsPoint2, r.PPartsPoint3, r.TPartsPoint1, r.TPartsPoint2, r.TPartsPoint3 };
        Assert.All(costs(p[500]), c => Assert.Equal(-1, c));
        Assert.All(p.Skip(1).Take(499).SelectMany(costs), c => Assert.True(c > 0));
        Ascending(p.Select(r => V(r.Power, r.PowerKeta)).ToArray());
        Ascending(p.Select(r => V(r.Torque, r.TorqueKeta)).ToArray());
        // the totals add the three part multipliers less 2, so each starts at 1
        Assert.All(new[] { p[0].PPartsBai1, p[0].PPartsBai2, p[0].PPartsBai3, p[0].TPartsBai1, p[0].TPartsBai2, p[0].TPartsBai3 }, b => Assert.Equal(1f, b));
        // the first lap pays for the first power and torque level
        var lap = Load<Entity_LicenseData>("LicenseData").param[0];
        Assert.All(new[] { V(p[1].PowerPoint, p[1].PowerPointKeta), V(p[1].TorquePoint, p[1].TorquePointKeta) }, c => Assert.True(V(lap.BasePoint, lap.BasePointKeta) >= c));
    }

    // As PowerUpListScript: the row at the cap names a part and level, that part's row shows at the cap, and
    // CheckLockLv with the level bought lifts the cap, until level 499 can be bought.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BuyingTheNamedTuningLevelsLiftsEveryCapTo499(bool power)
    {
        // Each lock row becomes (lock level, part to buy, level that part needs), from the P
        // columns for power or the T columns for torque.
        var l = Load<Entity_CarStatusLockData>("CarStatusLockData").param.Select(r => power ? (lv: r.PLockLevel,
            part: r.PPartsNum, need: r.PPartsLv) : (lv: r.TLockLevel, part: r.TPartsNum, need: r.TPartsLv)).ToList();
        int cap = l[0].lv, steps = 0;
        while (cap - 1 < 499)
        {
            int lv = cap - 1, before = cap;
            var named = l.First(r => lv <= r.lv);
            Assert.InRange(named.part, 0, 2);
            Assert.True(lv + 1 >= l[named.part].lv, $"part {named.part} hidden at level {lv}");
            Assert.InRange(named.need, 1, 499);
            // Among rows of the named part still at or above the cap, one needing no more than the
            // named level lifts the cap to the next row's lock level, less one for power. Power
            // looks only at the first such row; torque keeps going until a row needs more. With a
            // cap of 50 and a next lock level of 100, power reaches 99 and torque 100.
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].part != named.part || cap > l[i].lv) continue;
                if (l[i].need <= named.need) cap = power ? l[i + 1].lv - 1 : l[i + 1].lv;
                else if (!power) break;
                if (power) break;
            }
            // The step count keeps table data that never lifts the cap from looping for ever.
            Assert.True(cap > before && ++steps < 100, $"cap {before} not lifted by part {named.part} level {named.need}");
        }
    }

    [Fact]
    public void FiftyLicencesOfRanksEachPromotingOnItsLastRank()
    {
        var p = Load<Entity_LicenseData>("LicenseData").param;
        var groups = p.Select((r, i) => (r, i)).GroupBy(x => x.r.LicenseNo).ToList();
        Assert.Equal(Enum.GetValues(typeof(EN_LICENSE_TYPE)).Length, groups.Count);
        foreach (var g in groups)
        {
            // Size equals the index span only when a licence's rows sit together.
            Assert.Equal(g.Count(), g.Last().i - g.First().i + 1);
            Assert.All(g.SkipLast(1), x => Assert.False(x.r.RankUpFlg));
            Assert.Equal(g != groups.Last(), g.Last().r.RankUpFlg);   // no licence after the last
        }
        double[] tensei = p.Select(r => r.TenseiPoint).ToArray();
        Assert.True(tensei.Last() > 0);
        Assert.All(tensei.Skip(1).Zip(tensei), x => Assert.True(x.First >= x.Second));
        // TapScript moves a fixed full step when the course's Keta is above the speed's
        Assert.All(p, r => Assert.True(r.CourseLengthKeta == 0 && r.MaxSpeedKeta == 0 && r.Lap >= 1 && r.BattleLap >= 1));
        Ascending(p.Select(r => r.CourseLength).ToArray());
        Ascending(p.Select(r => V(r.BasePoint, r.BasePointKeta)).ToArray());
    }

    [Fact]
    public void NpcRowsAreLevelsOf49CarsEndedByMinusOne()
    {
        var p = Load<Entity_NPCStatusData>("NPCStatusData").param;
        Assert.True(p.Count >= 50);
        Assert.All(p, r => Assert.All(new Array[] { r.LvPoint, r.LvPointKeta, r.LvSpeed, r.LvSpeedKeta }, a => Assert.Equal(49, a.Length)));
        for (int n = 0; n < 49; n++)
        {
            // Every level but the last costs something for each car, and the last row's -1 ends
            // that car's levels.
            Assert.All(p.SkipLast(1), r => Assert.True(r.LvPoint[n] > 0));
            Assert.Equal(-1, p.Last().LvPoint[n]);
            Ascending(p.Skip(1).Select(r => r.LvSpeed[n]).ToArray());
            Assert.All(p, r => Assert.Equal(0, r.LvSpeedKeta[n]));   // same Keta as the course length
            var s = p[n];   // row n also holds car n's skills
            Assert.All(new Array[] { s.NPCSkillLv, s.NPCSkill, s.NPCSkillBai }, a => Assert.Equal(p[0].NPCSkillLv.Length, a.Length));
            Assert.DoesNotContain(EN_NPC_SKILL.NPC_SKILL_NON, s.NPCSkill);
            Assert.True(s.NPCSkillLv[0] >= 1 && s.NPCSkillLv.Last() <= p.Count - 1);
            Ascending(s.NPCSkillLv.Select(x => (double)x).ToArray());
        }
        Ascending(p.Take(50).Select(r => V(r.LicensePower, r.LicensePowerKeta)).ToArray());
    }

    [Fact]
    public void ShopHas20PartsWithSkillsInRowZeroAndRisingCosts()
    {
        var p = Load<Entity_ShopItemData>("ShopItemData").param;
        Assert.True(p[0].Skill1.Length == 20 && p[0].Skill2.Length == 20);
        Assert.All(p, r => Assert.True(r.LvCost.Length == 20 && r.Skill1Bai.Length == 20 && r.Skill2Bai.Length == 20));
        for (int i = 0; i < 20; i++) Ascending(p.Select(r => r.LvCost[i]).ToArray());
    }

    [Fact]
    public void MissionRowsFollowTheEnumWithRisingTiers()
    {
        var p = Load<Entity_MissionData>("MissionData").param;
        // Row i must be of type i, so row lookups can index by the enum value, as the licence
        // check at the end does.
        Assert.Equal(Enum.GetValues(typeof(EN_MISSION_DATA_TYPE)).Length, p.Count);
        for (int i = 0; i < p.Count; i++)
        {
            var r = p[i];
            Assert.Equal((EN_MISSION_DATA_TYPE)i, r.MissionType);
            Assert.All(new Array[] { r.MissionScoreKeta, r.HousyuNum }, a => Assert.Equal(r.MissionScore.Length, a.Length));
            Ascending(r.MissionScore.Select((s, t) => V(s, r.MissionScoreKeta[t])).ToArray());
            Assert.All(r.HousyuNum, h => Assert.True(h > 0));
        }
        Assert.True(p[(int)EN_MISSION_DATA_TYPE.MISSION_LICENSE].MissionScore.Last() <= 49);
    }

    [Fact]
    public void CourseHas40PointsInLapOrder()
    {
        var p = Load<Entity_CourceData>("CourceData").param;
        // Comparing the sequences checks both the count of 40 and that PosNo runs "0" to "39" in
        // row order.
        Assert.Equal(Enumerable.Range(0, 40).Select(i => i.ToString()), p.Select(r => r.PosNo));
    }
}
