/*
 * Singleton that owns the four shared slot jackpots, builds them from text configs and keeps them
 * moving with simulated bot bets. Initialize must run first, because it stores the MonoBehaviour
 * and loads the config assets. Start then launches SetupJackpot as a coroutine, which parses the
 * configs and loops forever, making each bot bet on its jackpot once a second until Stop halts it.
 * GetSlotJackpot returns null for a jackpot until setup has run, and SaveJackpots skips any
 * jackpot that is still null.
 */
namespace EvdeNor {
	using System;
	using System.Collections;
	using UnityEngine;
	using SlotConfig;

	public class JackpotCenter {
	    public static readonly JackpotCenter Instance = new JackpotCenter();

	    private JackpotCenter() {
	    }

	    private TextAsset jackpot_config_leprechuan;
	    private TextAsset jackpot_config_ocean_world;
	    private TextAsset jackpot_config_gems_world;
	    private TextAsset jackpot_config_dragon_legend;

	    private SlotGameJackpot leprechuanJackpot;
	    private SlotGameJackpot oceanWorldJackpot;
	    private SlotGameJackpot gemsWorldJackpot;
	    private SlotGameJackpot dragonLegendJackpot;

	    /// <summary>
	    /// One cached WaitForSeconds is reused on every tick rather than allocating a new one each
	    /// loop.
	    /// </summary>
	    private WaitForSeconds simulateBotBetInterval = new WaitForSeconds(1);
	    /// <summary>
	    /// Bot i bets on the jackpot handled at the same position in the loop below, so this order
	    /// has to stay in line with that loop.
	    /// </summary>
	    private JackpotBot[] jackpotBot = {
	        new JackpotBot(70),
	        new JackpotBot(70),
	        new JackpotBot(70),
	        new JackpotBot(70)
	    };

	    public static SlotGameJackpot GetSlotJackpot(SlotJackpot jackpot) {
	        return Instance._GetSlotJackpot(jackpot);
	    }

	    public void Initialize(MonoBehaviour monoCtx) {
	        this.monoCtx = monoCtx;
	        // Each path goes through ResReslover before Resources.Load. A missing asset leaves the
	        // field null, and SetupJackpot would then fail when it reads .text.
	        jackpot_config_leprechuan = Resources.Load<TextAsset>(ResReslover.ResolveRes("JackpotConfig/jackpot_high_1-1level_chance_40lines"));
	        jackpot_config_ocean_world = Resources.Load<TextAsset>(ResReslover.ResolveRes("JackpotConfig/jackpot_high_1-1level_chance_40lines_3"));
	        jackpot_config_gems_world = Resources.Load<TextAsset>(ResReslover.ResolveRes("JackpotConfig/jackpot_low_3-2level_chance_30lines"));
	        jackpot_config_dragon_legend = Resources.Load<TextAsset>(ResReslover.ResolveRes("JackpotConfig/jackpot_high_3-1level_chance_40lines"));
	    }

	    public IEnumerator SetupJackpot() {
	        // Each jackpot gets its id, its parsed config, a display title and a number that
	        // matches the line count SlotData gives the same slot (40, 40, 30, 40).
	        leprechuanJackpot = new SlotGameJackpot()
	            .Setup(SlotJackpot.Leprechuan, JackpotConfig.Convert(jackpot_config_leprechuan.text), "leprechaun's TREASURE", 40);
	        oceanWorldJackpot = new SlotGameJackpot()
	            .Setup(SlotJackpot.OceanWorld, JackpotConfig.Convert(jackpot_config_ocean_world.text), "Ocean World", 40);
	        gemsWorldJackpot = new SlotGameJackpot()
	            .Setup(SlotJackpot.GemsWorld, JackpotConfig.Convert(jackpot_config_gems_world.text), "Gems World", 30);
	        dragonLegendJackpot = new SlotGameJackpot()
	            .Setup(SlotJackpot.DragonLegend, JackpotConfig.Convert(jackpot_config_dragon_legend.text), "Dragon Legend", 40);
	        // 模拟bot下注
	        while (true) {
	            // The wait comes before each round, so the first bot bets land one second after
	            // the jackpots are built.
	            yield return simulateBotBetInterval;
	            // 机器人下注
	            jackpotBot[0].Bet(leprechuanJackpot);
	            jackpotBot[1].Bet(oceanWorldJackpot);
	            jackpotBot[2].Bet(gemsWorldJackpot);
	            jackpotBot[3].Bet(dragonLegendJackpot);
	        }
	    }

	    public void SaveJackpots() {
	        if (leprechuanJackpot != null) {
	            leprechuanJackpot.Save();
	        }
	        if (oceanWorldJackpot != null) {
	            oceanWorldJackpot.Save();
	        }
	        if (gemsWorldJackpot != null) {
	            gemsWorldJackpot.Save();
	        }
	        if (dragonLegendJackpot != null) {
	            dragonLegendJackpot.Save();
	        }
	    }

	    /// <summary>
	    /// Maps each of the four known ids to its field; any other value, such as Empty, yields
	    /// null.
	    /// </summary>
	    public SlotGameJackpot _GetSlotJackpot(SlotJackpot jackopt) {
	        if (jackopt == SlotJackpot.Leprechuan) {
	            return leprechuanJackpot;
	        }
	        if (jackopt == SlotJackpot.OceanWorld) {
	            return oceanWorldJackpot;
	        }
	        if (jackopt == SlotJackpot.GemsWorld) {
	            return gemsWorldJackpot;
	        }
	        if (jackopt == SlotJackpot.DragonLegend) {
	            return dragonLegendJackpot;
	        }
	        return null;
	    }

	    MonoBehaviour monoCtx;
	    Coroutine jackpotCoroutine;
	    public void Start() {
	        // Each call rebuilds all four jackpots. Only the latest coroutine handle is kept, so
	        // Stop halts only the most recent run.
	        jackpotCoroutine = monoCtx.StartCoroutine(SetupJackpot());
	    }

	    public void Stop() {
	        if (jackpotCoroutine != null) {
	            // Stopping keeps the jackpot objects, so SaveJackpots and GetSlotJackpot still
	            // work afterwards.
	            monoCtx.StopCoroutine(jackpotCoroutine);
	            jackpotCoroutine = null;
	        }
	    }
	}
}
