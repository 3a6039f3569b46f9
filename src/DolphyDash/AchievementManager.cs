/*
 * Turns gameplay events into achievement ids and sends them through GameCenterManager. Lifetime
 * counters for near misses, dashes, armored dashes and coin sets are loaded from PersistentStorage
 * in OnGameStarted, raised by the handlers and written back in OnGameOver. The per-run figure is
 * the total minus the value at start. During a run achievements are queued, and OnGameOver flushes
 * the queue after reporting the run's distance.
 */
using System.Collections.Generic;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class AchievementManager : Manager<AchievementManager>
	{
		public const string BEST_SCORE_LEADERBOARD = "best_score";
		public const string BEST_JUMP_LEADERBOARD = "best_jump";

		private static string TOTAL_DISTANCE = "total_distance";
		private static string HEAD_STARTS = "head_starts";
		private static string FISH_MAGNETS = "fish_magnets";
		private static string NEAR_MISSES = "near_misses";
		private static string DASHED_ENEMIES = "dashed_enemies";
		private static string DASHED_ARMORED_ENEMIES = "dashed_armored_enemies";
		private static string GOLD_RUSH_COUNT = "goldrushes";
		private static string COIN_SETS_COLLECTED = "coin_sets_collected";

		/// <summary>
		/// In each Total/AtStart pair the difference is the count for this run: a start of 40 and a
		/// total of 45 gives 5 near misses this run.
		/// </summary>
		private int _nearMissesTotal;
		private int _nearMissesAtStart;
		private int _enemiesDashedTotal;
		private int _enemiesDashedAtStart;
		private int _armoredEnemiesDashedTotal;
		private int _armoredEnemiesDashedAtStart;
		private int _coinPickedUpRound;
		private int _coinSetsCollected;

		/// <summary>
		/// Holds achievement ids raised while _shouldCache is set, until PushCachedAchievements
		/// sends them in order.
		/// </summary>
		private Queue<string> _achievementsCache;
		private bool _shouldCache;

		protected override void Initialize()
		{
			QuestManager.LevelUp.Add(OnLevelUp);
			GoldRushManager.GoldRushStarted.Add(OnGoldRush);
			JumpOver.JumpedOver.Add(OnJumpOver);
			NearMiss.NearMissed.Add(OnNearMissed);
			GameMaster.GameStarted.Add(OnGameStarted);
			GameMaster.GameEnded.Add(OnGameOver);
			PlayerCollisionComponent.ObjectDashed.Add(OnDashedEnemy);
			CoinSet.Collected.Add(OnCoinSetCollected);
			PlayerScoreComponent.FishPickedUp.Add(OnCoinPickedUp);
			ObjectManager.SharkAttackEnded.Add(OnAvoidedSharknado);
			BoostersManager.GameStartedWithBoosters.Add(OnGameStartedWithBoosters);
			SkinManager.NewSkinGained.Add(SkinBought);
			SkinManager.AllSkinsGained.Add(AllSkinsBought);

			_achievementsCache = new Queue<string>();
		}

		private void OnGameStartedWithBoosters(List<Booster> obj)
		{
			for (int i = 0; i < obj.Count; i++)
			{
				if(obj[i].Type == BoosterType.BoosterMagnetLine)
				{
					// Booster counts are saved immediately rather than at game over. Only the 5th,
					// 15th and 30th use of each type yields an id, such as Magnets15.
					int count = PersistentStorage.GetInt(FISH_MAGNETS) + 1;
						switch (count)
						{
						case 5:
						case 15:
						case 30:
							CompleteAchievement("Magnets" + count);
							break;
						}
						PersistentStorage.SetInt(FISH_MAGNETS, count);

				}
				else if (obj[i].Type == BoosterType.BoosterHeadStart)
				{
					int count = PersistentStorage.GetInt(HEAD_STARTS) + 1;
						switch (count)
						{
						case 5:
						case 15:
						case 30:
							CompleteAchievement("HeadStart" + count);
							break;
						}
						PersistentStorage.SetInt(HEAD_STARTS, count);
				}
			}
		}

		private void OnLevelUp(int newLevel)
		{
			// Level 2 is the first level-up from the starting level 1. Every multiple of 5 gives
			// an id like Level10.
			if (newLevel == 2)
			{
				CompleteAchievement("FirstLevel");
			}

			if (newLevel >= 5 && newLevel % 5 == 0)
			{
				CompleteAchievement("Level" + newLevel);
			}
		}

		private void OnGameStarted()
		{
			_nearMissesTotal = PersistentStorage.GetInt(NEAR_MISSES);
			_nearMissesAtStart = _nearMissesTotal;
			_enemiesDashedTotal = PersistentStorage.GetInt(DASHED_ENEMIES);
			_enemiesDashedAtStart = _enemiesDashedTotal;
			_armoredEnemiesDashedTotal = PersistentStorage.GetInt(DASHED_ARMORED_ENEMIES);
			_armoredEnemiesDashedAtStart = _armoredEnemiesDashedTotal;
			_coinSetsCollected = PersistentStorage.GetInt(COIN_SETS_COLLECTED);

			// Coins are counted for this run only, so this counter starts from zero rather than
			// from storage.
			_coinPickedUpRound = 0;

			// From here until OnGameOver, CompleteAchievement queues ids instead of sending them.
			_shouldCache = true;
		}

		private void OnGameOver()
		{
			int gameDistance = Manager<PlayerScoreComponent>.Instance.Distance;

			Manager<GameCenterManager>.Instance.ReportScore(gameDistance, BEST_SCORE_LEADERBOARD);


			// The thresholds are strict and nested, so a run of 600 grants OneDistance200 and
			// OneDistance500, while a run of exactly 200 grants none.
			if (gameDistance > 200)
			{
				CompleteAchievement("OneDistance200");
				if (gameDistance > 500)
				{
					CompleteAchievement("OneDistance500");
					if (gameDistance > 1000)
					{
						CompleteAchievement("OneDistance1000");
					}
				}
			}

			// Each game over adds the run's distance to the saved total.
			int totalDistance = PersistentStorage.GetInt(TOTAL_DISTANCE) + gameDistance;
			PersistentStorage.SetInt(TOTAL_DISTANCE, totalDistance);
			if (totalDistance > 1000)
			{
				CompleteAchievement("Distance1000");
				if (totalDistance > 10000)
				{
					CompleteAchievement("Distance10000");
					if (totalDistance > 100000)
					{
						CompleteAchievement("Distance100000");
						if (totalDistance > 500000)
						{
							CompleteAchievement("Distance500000");
						}
					}
				}
			}

			// Uses strict thresholds, so ids that OnCoinPickedUp already raised on exact counts
			// during the run are raised again here. For example, 25 coins yields OneCoin5 and
			// OneCoin20 once more.
			if (_coinPickedUpRound > 5)
			{
				CompleteAchievement("OneCoin5");
				if (_coinPickedUpRound > 20)
				{
					CompleteAchievement("OneCoin20");
					if (_coinPickedUpRound > 50)
					{
						CompleteAchievement("OneCoin50");
						if (_coinPickedUpRound > 200)
						{
							CompleteAchievement("OneCoin200");
							if (_coinPickedUpRound > 500)
							{
								CompleteAchievement("OneCoin500");
							}
						}
					}
				}
			}

			PersistentStorage.SetInt(NEAR_MISSES, _nearMissesTotal);
			PersistentStorage.SetInt(DASHED_ENEMIES, _enemiesDashedTotal);
			PersistentStorage.SetInt(DASHED_ARMORED_ENEMIES, _armoredEnemiesDashedTotal);
			PersistentStorage.SetInt(COIN_SETS_COLLECTED, _coinSetsCollected);

			// The flag is cleared first, so the flush and any later events go straight to
			// GameCenterManager.
			_shouldCache = false;
			PushCachedAchievements();
		}

        private void OnNearMissed(SceneObject aObj)
		{
			_nearMissesTotal++;
			// The run count yields ids like OneNearMiss10 when 10 near misses happen in one run,
			// and the lifetime total yields NearMiss200 when it reaches 200.
			int round = _nearMissesTotal - _nearMissesAtStart;
			switch (round)
			{
			case 5:
			case 10:
			case 15:
			case 20:
			case 25:
				CompleteAchievement("OneNearMiss" + round);
				break;
			}
			switch (_nearMissesTotal)
			{
			case 20:
			case 50:
			case 200:
			case 1000:
				CompleteAchievement("NearMiss" + _nearMissesTotal);
				break;
			}
		}

		private void OnCoinSetCollected()
		{
			_coinSetsCollected++;
			// These are exact matches, so each id fires once, as the lifetime count passes 5, 50
			// or 500.
			if (_coinSetsCollected == 5 || _coinSetsCollected == 50 || _coinSetsCollected == 500)
			{
				CompleteAchievement("CoinSet" + _coinSetsCollected);
			}
		}

		private void OnDashedEnemy(SceneObject aObject)
		{
			_enemiesDashedTotal++;
			int round = _enemiesDashedTotal - _enemiesDashedAtStart;

			if (round == 30 || round == 10 || round == 5)
			{
				CompleteAchievement("OneDash" + round);
			}

			if (_enemiesDashedTotal == 1000 || _enemiesDashedTotal == 500 || _enemiesDashedTotal == 100 || _enemiesDashedTotal == 50)
			{
				CompleteAchievement("Dash" + _enemiesDashedTotal);
			}

			// Armored objects have already been counted in the general dash totals above before
			// they reach their own counters.
			if (aObject.isDashable == Dashable.WithBooster)
			{
				_armoredEnemiesDashedTotal++;
				round = _armoredEnemiesDashedTotal - _armoredEnemiesDashedAtStart;

				if (round == 15 || round == 5 || round == 1)
				{
					CompleteAchievement("OneArmorDash" + round);
				}


				if (_armoredEnemiesDashedTotal == 1000 || _armoredEnemiesDashedTotal == 500 || _armoredEnemiesDashedTotal == 100 || _armoredEnemiesDashedTotal == 50)
				{
					CompleteAchievement("ArmorDash" + _armoredEnemiesDashedTotal);
				}
			}
		}

		private void OnCoinPickedUp()
		{
			_coinPickedUpRound++;
			if (_coinPickedUpRound == 5 || _coinPickedUpRound == 20 || _coinPickedUpRound == 50 || _coinPickedUpRound == 500)
			{
				CompleteAchievement("OneCoin" + _coinPickedUpRound);
			}
		}

		private void SkinBought()
		{
			CompleteAchievement("NewSkin");
		}

		private void AllSkinsBought()
		{
			CompleteAchievement("AllSkins");
		}

		private void OnJumpOver(SceneObject aObj)
		{
			if (aObj.objectID == ObjectID.Ship)
			{
				CompleteAchievement("JumpShip");
			}
		}

		private void OnAvoidedSharknado()
		{
			CompleteAchievement("AvoidedSharknado");
		}

		private void OnGoldRush()
		{
			// Reads the count kept by GoldRushManager; only 10, 50 and 500 yield an id.
			int count = Manager<GoldRushManager>.Instance.GoldRushes;
			switch (count)
			{
			case 10:
			case 50:
			case 500:
				CompleteAchievement("GoldRush" + count);
				break;
			}
		}

		private void CompleteAchievement(string achievementId)
		{
			// The flag is false before the first game starts, so level-ups or skin purchases
			// outside a run are sent at once.
			if (_shouldCache)
			{
				_achievementsCache.Enqueue(achievementId);
			}
			else
			{
				Manager<GameCenterManager>.Instance.CompleteAchievement(achievementId);
			}
		}

		private void PushCachedAchievements()
		{
			// Dequeues until the queue is empty, so each cached id is sent once, in the order it
			// was raised.
			while (_achievementsCache.Count > 0)
			{
				Manager<GameCenterManager>.Instance.CompleteAchievement(_achievementsCache.Dequeue());
			}
		}
	}
}
