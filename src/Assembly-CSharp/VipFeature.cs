/// <summary>
/// Holds the VIP tier rules: the point threshold for each level, per-level odds and billing bonus
/// tables, progress toward the next tier, and a four-level window around a tier for display.
/// </summary>
public class VipFeature {
    public enum VipLevel{
        Member,
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond,
        BlackDiamond
    }
    
    public VipFeature() {
    }

    public float ComputeLevelUpProgress(long nowVipPoint) {
        VipLevel level = ComputeVipLevel(nowVipPoint);
        VipLevel next = level + 1;
        long levelMinPoint = GetLevelMinPoint(level);
        long nextMinPoint = GetLevelMinPoint(next);
        // Gives the fraction of the way from the current tier's minimum to the next tier's
        // minimum. For example, 10000 points is Bronze (2000) heading to Silver (16000), giving
        // 8000 / 14000 ≈ 0.57.
        return (nowVipPoint - levelMinPoint) * 1.0f / (nextMinPoint - levelMinPoint);
    }

    public long GetLevelMinPoint(VipLevel level) {
        if (level == VipLevel.Member) {
            return 0;
        }
        if (level == VipLevel.Bronze) {
            return 2000;
        }
        if (level == VipLevel.Silver) {
            return 16000;
        }
        if (level == VipLevel.Gold) {
            return 40000;
        }
        if (level == VipLevel.Platinum) {
            return 100000;
        }
        if (level == VipLevel.Diamond) {
            return 200000;
        }
        // BlackDiamond and any value past the enum fall through to 500000.
        return 500000;
    }

    public VipLevel ComputeVipLevel(long vipPoint) {
        // These thresholds mirror GetLevelMinPoint, with each bound equal to the next level's
        // minimum, so exactly 2000 points is already Bronze.
        if (vipPoint < 2000) {
            return VipLevel.Member;
        }
        if (vipPoint < 16000) {
            return VipLevel.Bronze;
        }
        if (vipPoint < 40000) {
            return VipLevel.Silver;
        }
        if (vipPoint < 100000) {
            return VipLevel.Gold;
        }
        if (vipPoint < 200000) {
            return VipLevel.Platinum;
        }
        if (vipPoint < 500000) {
            return VipLevel.Diamond;
        }
        return VipLevel.BlackDiamond;
    }

    /// <summary>
    /// Both tables are indexed by the enum's int value and hold one entry for each of the seven
    /// levels, in enum order.
    /// </summary>
    private static int[] vipOdds = {1, 2, 3, 5, 8, 10, 20};
    public int GetVipOdds(VipLevel vipLevel) {
        return vipOdds[(int) vipLevel];
    }

    private static float[] vipBillingAddition = {0.0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 1.0f};

    public float GetBillingAddition(VipLevel vipLevel) {
        return vipBillingAddition[(int) vipLevel];
    }

    public VipLevel[] GetNearLevels(VipLevel level) {
        if (level == VipLevel.Member) {
            // Member has nothing below it, so it gets the first four levels.
            return new VipLevel[] {level, level + 1, level + 2, level + 3};
        }
        // This holds while at least two levels lie above, which covers Bronze through Platinum;
        // those get one level below and two above, so Silver gives Bronze, Silver, Gold, Platinum.
        // Diamond and BlackDiamond get the top four levels.
        if (System.Enum.GetNames(typeof(VipLevel)).Length - 1 - (int) level >= 2) {
            return new VipLevel[] {level - 1, level, level + 1, level + 2};
        }
        return new VipLevel[] {VipLevel.Gold, VipLevel.Platinum, VipLevel.Diamond, VipLevel.BlackDiamond};
    }
}
