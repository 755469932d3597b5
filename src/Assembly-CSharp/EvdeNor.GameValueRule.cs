/*
 * Computes the experience needed to clear a level: 500 for level 1, then each level multiplies the
 * previous one's value by a factor. Past the 14-entry table, the five bigLevelCoefficient factors
 * repeat in a cycle.
 */
namespace EvdeNor {
	using UnityEngine;

	public class GameValueRule {
	    public static readonly GameValueRule Instance = new GameValueRule();
	    public static readonly VipFeature VipFeature = new VipFeature();

	    public int loginFacebookReward = 500000;

	    private float[] coefficient = {
	        1.3f, 1.3f, 2.0f, 0.75f, 1.4f, 1.3f, 1.3f, 1.7f, 0.7f, 1.25f, 1.2f, 1.2f, 1.6f, 0.6f
	    };
	    private float[] bigLevelCoefficient = {
	        1.2f, 1.1f, 1.1f, 1.5f, 0.5f
	    };
	    public float ComputeNextLevelUpExp(int level) {
	        if (level == 1) {
	            return 500;
	        }
	        // For example, level 2 uses coefficient[0], giving 500 × 1.3 = 650. Level 16 has index
	        // 14, which is past the 14 entries, so it uses bigLevelCoefficient[0].
	        int index = level - 2; //1->0
	        if (index <= coefficient.Length - 1) {
	            return ComputeNextLevelUpExp(level - 1) * coefficient[index];
	        } else {
	            int extraIndex = index - coefficient.Length;
	            int i = extraIndex % bigLevelCoefficient.Length;
	            return ComputeNextLevelUpExp(level - 1) * bigLevelCoefficient[i];
	        }
	    }
	}
}
