/*
 * Tracks progress counters for a numbered list of missions and reports each mission's current and
 * target value. Each counter is a static property whose setter stores a value only when
 * Missions.MissionStaus returns 1 for that property's mission index. Tiered counters also require
 * that every lower tier's status is not 1. Some counters live in static fields and last only while
 * the program runs, cleared by ResetMissionValues; the rest are read and written through
 * PlayerPrefs keys and persist between sessions. MissionCompleteValue and MissionTotalValue take
 * the same zero-based mission index, so a caller can show progress as one value out of the other.
 */
using UnityEngine;


namespace MonsterTruck
{
	/// <summary>
	/// Every member is static and the constructor does nothing, so the class is used without
	/// creating an instance.
	/// </summary>
	public class MissionData{

		public static int Mission1;
		/// <summary>
		/// These public counters have no gated property and no status check, so other code writes
		/// them directly.
		/// </summary>
		public static int PerfectLandingCount;
		public static int BachFlip3;
		public static int LeftRotationCount;
		public static int RightRotationCount;
		public static int TruckDamageCount;
		public static int ContinuGamPlayCount;
		/// <summary>
		/// DieDistance is also the backing store of DistanceTravel10000, so a direct write here
		/// skips the Mission60 status check that the property setter applies.
		/// </summary>
		public static float DieDistance;
		public static bool HeadStartUsed;
		public static bool MagnetUsed;
		public static bool CoinDoublerUsed;
		public static bool RefuelFirstTime;

		/// <summary>
		/// Per-run flags that ResetMissionValues clears along with the counters above.
		/// </summary>
		public static bool CollectDailyBonus;
		public static bool FuelEndDie;

		/// <summary>
		/// Private backing fields that can only be written through the gated properties below; they
		/// are not stored in PlayerPrefs and last only while the program runs.
		/// </summary>
		private static int Coins30;
		private static int Coins3000;
		private static int Coins5000;
		private static int Coins7000;

		private static int FrontFlip2;
		private static int FrontFlip10;

		private static int BackFlip2;

		private static int dieBwn45;
		private static int dieBwn32;
		private static int dieBwn72;

		private static int reviveCount;

		private static int con7Game;
		private static int Cont15Game;

		public MissionData ()
		{
		}
		/// <summary>
		/// Clears the in-memory counters and flags before a new run; PlayerPrefs-backed totals are
		/// left as they are. Coins3000, con7Game and Cont15Game are not cleared here, so their
		/// values carry over from one call to the next.
		/// </summary>
		public static void ResetMissionValues()
		{
			PerfectLandingCount=0;
			LeftRotationCount=0;
			RightRotationCount=0;
			TruckDamageCount=0;
			DieDistance=0.0F;
			HeadStartUsed=false;
			MagnetUsed=false;
			CoinDoublerUsed=false;
			RefuelFirstTime =false;

			CollectDailyBonus = false;
			FuelEndDie = false;

			Coins30 = 0;
			Coins5000 = 0;
			Coins7000 = 0;

			FrontFlip2 = 0;
			FrontFlip10 = 0;

			BackFlip2 = 0;

			dieBwn45 = 0;
			dieBwn32 = 0;
			dieBwn72 = 0;

			reviveCount = 0;
		}
	
		public static int Collect30Coins
		{
			get{
				return Coins30;
			}
			set{
				// A write is ignored unless the status for index 1 (Mission2) is 1, so the counter
				// stays frozen at its last accepted value while that mission has any other status.
				if(Missions.MissionStaus(Mission2) == 1)
				{
					Coins30=value;
				}
			}
		}
		/// <summary>
		/// Second tier of the coin chain, read by MissionCompleteValue case 18.
		/// </summary>
		public static int Collect3000Coins
		{
			get{
				return Coins3000;
			}
			set{
				// Accepts a value only while the first coin tier's status is not 1, so at most one
				// of the 30 and 3000 coin counters is being written at any time.
				if(Missions.MissionStaus(Mission19) == 1 && Missions.MissionStaus(Mission2) != 1)
				{
					Coins3000=value;
				}
			}
		}
		public static int  Collect5000Coins
		{
			get{
				return Coins5000;
			}
			set{
				// Third tier: its own status must be 1 and neither of the two lower coin tiers may
				// have status 1.
				if(Missions.MissionStaus(Mission47) == 1 && Missions.MissionStaus(Mission19) != 1 && Missions.MissionStaus(Mission2) != 1)
				{
					Coins5000=value;
				}
			}
		}
		public static int  Collect7000Coins
		{
			get{
				return Coins7000;
			}
			set{
				// Fourth tier: accepted only when index 50 has status 1 and indices 46, 18 and 1
				// do not. The getter has no check, so a value stored earlier can still be read
				// after the gate closes.
				if (Missions.MissionStaus (Mission51) == 1 && Missions.MissionStaus(Mission47) != 1 && Missions.MissionStaus(Mission19) != 1 && Missions.MissionStaus(Mission2) != 1)
				{
					Coins7000=value;
				}
			}
		}

		public static int FrontFlip2Count
		{
			get{
				return FrontFlip2;
			}
			set{
				// Writes are accepted only while the status for index 2 is 1, which is the same
				// index that MissionCompleteValue uses to read this counter.
				if(Missions.MissionStaus(Mission3) == 1)
				{
					FrontFlip2=value;
				}
			}
		}

		/// <summary>
		/// Second front-flip tier (index 33), blocked while the two-flip mission at index 2 has
		/// status 1.
		/// </summary>
		public static int FrontFlip10Count
		{
			get{
				return FrontFlip10;
			}
			set{
				if(Missions.MissionStaus(Mission34) == 1 && Missions.MissionStaus(Mission3) != 1)
				{
					FrontFlip10=value;
				}
			}
		}

		public static int BackFlip2Count
		{
			get{
				return BackFlip2;
			}
			set{
				if (Missions.MissionStaus (Mission5) == 1)
				{
					BackFlip2=value;
				}
			}
		}
		/// <summary>
		/// The three die-distance counters form a chain on indices 19, 39 and 49. Those indices
		/// return 0 in both MissionCompleteValue and MissionTotalValue, so these values never
		/// appear in the progress tables.
		/// </summary>
		public static int Die45
		{
			get{
				return dieBwn45;
			}
			set{
				if (Missions.MissionStaus (Mission20) == 1)
				{
					dieBwn45=value;
				}
			}
		}
		public static int Die32
		{
			get{
				return dieBwn32;
			}
			set{
				if (Missions.MissionStaus (Mission40) == 1 && Missions.MissionStaus (Mission20) != 1)
				{
					dieBwn32=value;
				}
			}
		}
		public static int Die72
		{
			get{
				return dieBwn72;
			}
			set{
				if (Missions.MissionStaus (Mission50) == 1 && Missions.MissionStaus (Mission40) != 1 && Missions.MissionStaus (Mission20) != 1)
				{
					dieBwn72=value;
				}
			}
		}
		/// <summary>
		/// In-memory revive counter for index 60; MissionCompleteValue caps it at 3.
		/// </summary>
		public static int ReviveCountValue
		{			  
			get{
				return reviveCount;
			}
			set
			{
				if(Missions.MissionStaus(Mission61) == 1)
				{
					reviveCount=value;
				}
			}
		}
		/// <summary>
		/// Persistent revive total for index 25. Unlike ReviveCountValue it survives restarts,
		/// because it is kept under a PlayerPrefs key.
		/// </summary>
		public static int ReviveCountValue3Total
		{
			// PlayerPrefs.GetInt returns 0 when the key has never been written, so a new install
			// starts at zero.
			get{return PlayerPrefs.GetInt("ReviveCountValue3Total");
			}
			set
			{
				if(Missions.MissionStaus(Mission26) == 1)
				{
					PlayerPrefs.SetInt("ReviveCountValue3Total",value);
				}
			}
		}
		/// <summary>
		/// The two continuous-play counters form a chain: the 15-game counter only accepts writes
		/// while index 28's status is not 1.
		/// </summary>
		public static int Continuos7Gameplay
		{
			get{
				return con7Game;
			}
			set
			{
				if(Missions.MissionStaus(Mission29) == 1)
				{
					con7Game=value;
				}
			}
		}
		public static int Continuos15Gameplay
		{
			get{
				return Cont15Game;
			}
			set
			{
				if(Missions.MissionStaus(Mission44) == 1 && Missions.MissionStaus(Mission29)!=1)
				{	
					Cont15Game=value;
				}
			}
		}

		/// <summary>
		/// Per-run distance for index 59, read through DieDistance. MissionCompleteValue truncates
		/// it to an int and caps it at 10000.
		/// </summary>
		public static float DistanceTravel10000
		{
			get{return DieDistance;

			}
			set{
				if(Missions.MissionStaus(Mission60) == 1)
				{	
					DieDistance=value;

				}
			}
		}
		/// <summary>
		/// Persistent distance total. Callers that want to add distance must read, add and set
		/// again, and the set is dropped unless index 6 has status 1.
		/// </summary>
		public static float DistanceTravel1000Total
		{
			get{return PlayerPrefs.GetFloat("TotalDistanceTravel");
			}
			set{  
				if(Missions.MissionStaus(Mission7) == 1)
				{	
					PlayerPrefs.SetFloat("TotalDistanceTravel",value);
				}
			}
		}
		public static float DistanceTravel10000Total
		{
			get{
				// The stored key text does not match the property name. Renaming either key would
				// orphan the values already saved under the old key.
				return PlayerPrefs.GetFloat("DistanceTravel1000");
			}
			set{
				if(Missions.MissionStaus(Mission28) == 1 && Missions.MissionStaus(Mission7) != 1)
				{	
					PlayerPrefs.SetFloat("DistanceTravel1000",value);
				}
			}
		}
		/// <summary>
		/// Third distance tier: stores only when index 36 has status 1 and indices 27 and 6 do not.
		/// </summary>
		public static float DistanceTravel100000Total
		{
			get{
				return PlayerPrefs.GetFloat ("DistanceTravel100000Total");
			}
			set{
				if (Missions.MissionStaus (Mission37) == 1 && Missions.MissionStaus (Mission28) != 1 && Missions.MissionStaus (Mission7) != 1) {	
					PlayerPrefs.SetFloat
				("DistanceTravel100000Total", value);
				}
			}
		}
		/// <summary>
		/// Persistent play counters for indices 3 and 12. The 15-game counter is blocked while the
		/// 5-game mission's status is 1.
		/// </summary>
		public static int GamePlayCount5
		{
			get{
				return PlayerPrefs.GetInt("GamePlayCount5");
			}
			set{
				if (Missions.MissionStaus (Mission4) == 1) {
					PlayerPrefs.SetInt
				("GamePlayCount5", value);
				}
			}
		}
		public static int GamePlayCount15
		{
			get{
				return PlayerPrefs.GetInt("GamePlayCount15");
			}
			set{
				if (Missions.MissionStaus (Mission13) == 1 && Missions.MissionStaus (Mission4) != 1) {
					PlayerPrefs.SetInt
				("GamePlayCount15", value);
				}
			}
		}
		/// <summary>
		/// The five per-truck play counters are independent, each gated only by its own index (24,
		/// 42, 52, 56, 53). They are capped at 4, 5, 8, 15 and 10 respectively in
		/// MissionCompleteValue.
		/// </summary>
		public static int GamePlayBluePet
		{
			get{
				return PlayerPrefs.GetInt("GamePlayBluePet");
			}
			set{
				if(Missions.MissionStaus(Mission25) == 1)
				{
					PlayerPrefs.SetInt("GamePlayBluePet",value);
				}
			}
		}

		public static int GamePlayBigRedBeast
		{
			get{
				return PlayerPrefs.GetInt("GamePlayBigRedBeast");
			}
			set{
				if(Missions.MissionStaus(Mission43) == 1)
				{
					PlayerPrefs.SetInt("GamePlayBigRedBeast",value);
				}
			}
		}
		public static int GamePlayCountHammer
		{
			get{
				return PlayerPrefs.GetInt("GamePlayCountHammer");
			}
			set{
				if(Missions.MissionStaus(Mission53) == 1)
				{
					PlayerPrefs.SetInt("GamePlayCountHammer",value);
				}
			}
		}
		public static int GamePlayCountNinja
		{
			get{
				return PlayerPrefs.GetInt("GamePlayCountNinja");
			}
			set{
				if(Missions.MissionStaus(Mission57) == 1)
				{
					PlayerPrefs.SetInt("GamePlayCountNinja",value);
				}
			}
		}
		public static int GamePlayCountRihno
		{
			get{
				return PlayerPrefs.GetInt("GamePlayCountRihno");
			}
			set{
				if(Missions.MissionStaus(Mission54) == 1)
				{
					PlayerPrefs.SetInt("GamePlayCountRihno",value);
				}
			}
		}
		public static int FrontFlipCount15Total
		{
			get{
				return PlayerPrefs.GetInt("FrontFlipCount15Total");
			}
			set{
				if (Missions.MissionStaus (Mission10) == 1) {
					PlayerPrefs.SetInt
				("FrontFlipCount15Total", value);
				}
			}
		}
		/// <summary>
		/// The status checks are written in the reverse order from the other tiers, but the rule is
		/// the same: index 15 must be 1 and index 9 must not be.
		/// </summary>
		public static int FrontFlipCount50Total
		{
			get{
				return PlayerPrefs.GetInt("FrontFlipCount50Total");
			}
			set{
				if(Missions.MissionStaus(Mission10) !=1   && Missions.MissionStaus(Mission16) == 1) {
					PlayerPrefs.SetInt
					("FrontFlipCount50Total", value);
				}
			}
		}
		public static int BackFlipCount25Total
		{
			get{
				// This is stored under a generic key name. It is the same key the 25-back-flip
				// mission reads, and it is separate from BackFlipCount50Total's key.
				return PlayerPrefs.GetInt("BackFlipCountTotal");
			}
			set{
				if (Missions.MissionStaus (Mission12) == 1) {
					PlayerPrefs.SetInt
					("BackFlipCountTotal", value);
				}
			}
		}
		public static int BackFlipCount50Total
		{
			get{
				return PlayerPrefs.GetInt("BackFlipCount50Total");
			}
			set{
				// Gated by index 17, but MissionCompleteValue returns 0 for case 17, so this total
				// is stored without being reported.
				if (Missions.MissionStaus (Mission12) != 1 && Missions.MissionStaus (Mission18) == 1) {
					PlayerPrefs.SetInt
					("BackFlipCount50Total", value);
				}
			}
		}
		public static int PerfectLandingCount5Total
		{
			get{
				return PlayerPrefs.GetInt("PerfectLandingCount5Total");
			}
			set{
				if (Missions.MissionStaus (Mission11) == 1) {
					PlayerPrefs.SetInt
				("PerfectLandingCount5Total", value);
				}
			}
		}
		public static int PerfectLandingCount35Total
		{
			get{
				return PlayerPrefs.GetInt("PerfectLandingCount35Total");
			}
			set{
				if(Missions.MissionStaus(Mission23) == 1 && Missions.MissionStaus(Mission11) != 1) {
					PlayerPrefs.SetInt
					("PerfectLandingCount35Total", value);
				}
			}
		}
		/// <summary>
		/// Death-count tiers. MissionCompleteValue case 13 returns PlayerDieCount6 without a cap,
		/// so it can exceed its total of 6; the other tiers are capped.
		/// </summary>
		public static int PlayerDieCount6
		{
			get{
				return PlayerPrefs.GetInt("PlayerDieCount6");
			}
			set{
				if (Missions.MissionStaus (Mission14) == 1) {
					PlayerPrefs.SetInt
				("PlayerDieCount6", value);
				}
			}
		}
		public static int PlayerDieCount25
		{
			get{
				return PlayerPrefs.GetInt("PlayerDieCount25");
			}
			set{
				if (Missions.MissionStaus (Mission24) == 1 && Missions.MissionStaus (Mission14) != 1) {
					PlayerPrefs.SetInt
				("PlayerDieCount25", value);
				}
			}
		}
		public static int PlayerDieCount12
		{
			get{
				return PlayerPrefs.GetInt("PlayerDieCount12");
			}
			set{
				// This tier is gated by indices 23 and 40 and does not check index 13, unlike
				// PlayerDieCount25.
				if(Missions.MissionStaus(Mission24) != 1  && Missions.MissionStaus(Mission41) == 1) {
					PlayerPrefs.SetInt
					("PlayerDieCount12", value);
				}
			}
		}
		public static int PlayerDieCount40
		{
			get{
				return PlayerPrefs.GetInt("PlayerDieCount40");
			}
			set{
				// Highest death tier: index 47 must have status 1 and indices 23 and 40 must not.
				if (Missions.MissionStaus (Mission24) != 1 && Missions.MissionStaus (Mission41) != 1 && Missions.MissionStaus (Mission48) == 1) {
					PlayerPrefs.SetInt
					("PlayerDieCount40", value);
				}
			}
		}
		public static int RefuelCountTotal10
		{
			get{
				// The key has no 10 in it, while the 30-refuel mission uses a separate key. Both
				// counters are gated independently, by indices 34 and 58.
				return PlayerPrefs.GetInt("RefuelCountTotal");
			}set{
				if(Missions.MissionStaus(Mission35) == 1)
				{	
					PlayerPrefs.SetInt("RefuelCountTotal",value);
				}
			}
		}
		public static int RefuelCountTotal30
		{
			get{
				return PlayerPrefs.GetInt("RefuelCountTotal30");
			}set{
				if(Missions.MissionStaus(Mission59) == 1)
				{	
					PlayerPrefs.SetInt("RefuelCountTotal30",value);
				}
			}
		}
		public static int PlayerTopDownDieCount
		{
			get{
				return PlayerPrefs.GetInt("PlayerTopDownDieCount");
			}set{
				if(Missions.MissionStaus(Mission52) == 1)
				{	
					PlayerPrefs.SetInt("PlayerTopDownDieCount",value);
				}
			}
		}
		/// <summary>
		/// Counts for indices 38 and 54. MissionCompleteValue caps them at 5 and 2, not at the
		/// numbers in their names.
		/// </summary>
		public static int DieBeforCount2000
		{
			get{
				return PlayerPrefs.GetInt("DieBeforCount2000");
			}set{
				if (Missions.MissionStaus (Mission39) == 1) {
					PlayerPrefs.SetInt
				("DieBeforCount2000", value);
				}
			}
		}
		public static int DieBeforCount5000
		{
			get{
				return PlayerPrefs.GetInt("DieBeforCount5000");
			}set{
				if (Missions.MissionStaus (Mission55) == 1) {
					PlayerPrefs.SetInt
				("DieBeforCount5000", value);
				}
			}
		}
		/// <summary>
		/// Best-score counters for indices 7 and 61; the second is blocked while index 7 has status
		/// 1.
		/// </summary>
		public static int BeatBestScore2
		{
			get{
				return PlayerPrefs.GetInt("BeatBestScore2");
			}set{
				if (Missions.MissionStaus (Mission8) == 1) {
					PlayerPrefs.SetInt
				("BeatBestScore2", value);
				}
			}
		}
		public static int BeatBestScore3
		{
			get{
				return PlayerPrefs.GetInt("BeatBestScore3");
			}set{
				if(Missions.MissionStaus(Mission62) == 1 && Missions.MissionStaus(Mission8) != 1 ) {
					PlayerPrefs.SetInt
					("BeatBestScore3", value);
				}
			}
		}
		/// <summary>
		/// Truck-upgrade coin chain on indices 8, 21 and 26. The targets are 5000, 25000 and 15000,
		/// so the middle tier has the largest target.
		/// </summary>
		public static int Coins5000ForUpgradingTruck
		{
			get{
				return PlayerPrefs.GetInt("Coins5000ForUpgradingTruck");
			}
			set{
				if (Missions.MissionStaus (Mission9) == 1) {
					PlayerPrefs.SetInt
					("Coins5000ForUpgradingTruck", value);
				}
			}
		}
		public static int Coins25000ForUpgradingTruck
		{
			get{
				return PlayerPrefs.GetInt("Coins25000ForUpgradingTruck");}
			set{
				if(Missions.MissionStaus(Mission9) != 1 &&  Missions.MissionStaus(Mission22) == 1) {
					PlayerPrefs.SetInt
					("Coins25000ForUpgradingTruck", value);
				}
			}
		}
		public static int Coins15000ForUpgradingTruck
		{
			get{
				return PlayerPrefs.GetInt("Coins15000ForUpgradingTruck");
			}
			set{
				// Third upgrade tier: written only when neither index 8 nor index 21 has status 1.
				if(Missions.MissionStaus(Mission9) != 1 && Missions.MissionStaus(Mission22) != 1  && Missions.MissionStaus(Mission27) == 1) {
					PlayerPrefs.SetInt
					("Coins15000ForUpgradingTruck", value);
				}
			}
		}
		/// <summary>
		/// Magnet-use chain on indices 29 and 45, capped at 15 and 30.
		/// </summary>
		public static int MagnetUseCount15
		{
			get{
				return PlayerPrefs.GetInt("MagnetUseCount15");}
			set{
				if (Missions.MissionStaus (Mission30) == 1) {
					PlayerPrefs.SetInt
					("MagnetUseCount15", value);
				}
			}
		}
		public static int MagnetUseCount30
		{get{
				return PlayerPrefs.GetInt("MagnetUseCount30");}
			set{
				if(Missions.MissionStaus(Mission30) != 1 && Missions.MissionStaus(Mission46) == 1) {
					PlayerPrefs.SetInt
					("MagnetUseCount30", value);
				}
			}
		}
		public static int HeadStartCount15
		{
			get{
				return PlayerPrefs.GetInt("HeadStartCount15");
			}
			set{
				if (Missions.MissionStaus (Mission38) == 1) {
					PlayerPrefs.SetInt
					("HeadStartCount15", value);
				}
			}
		}

		/// <summary>
		/// The two coin-doubler counters are independent: the 25 counter at index 55 does not check
		/// the 15 counter's index 35.
		/// </summary>
		public static int CoinDublerCount15
		{get{
				return PlayerPrefs.GetInt("CoinDublerCount15");}
			set{
				if(Missions.MissionStaus(Mission36) == 1) {
					PlayerPrefs.SetInt
					("CoinDublerCount15", value);
				}
			}
		}
		/// <summary>
		/// Truck-hit counter for index 48, capped at 10.
		/// </summary>
		public static int TruckHit10Count
		{get{
				return PlayerPrefs.GetInt("TruckHit10Count");}
			set{
				if(Missions.MissionStaus(Mission49) == 1) {
					PlayerPrefs.SetInt
					("TruckHit10Count", value);
				}
			}
		}
		/// <summary>
		/// String-valued flags for indices 16, 31, 41 and 57. Both progress tables return 0 for
		/// those indices, so these strings never count toward a numeric progress value.
		/// </summary>
		public static string  FreeCoinCollected
		{get{
				return PlayerPrefs.GetString("FreeCoinCollected");
			}set{
				if(Missions.MissionStaus(Mission17) == 1) {
					PlayerPrefs.SetString
					("FreeCoinCollected",value);
				}
			}
		}
		public static string AllPowerUpAtOnce
		{get{
				return PlayerPrefs.GetString("AllPowerUpAtOnce");}
			set{
				if(Missions.MissionStaus(Mission32) == 1) {
					PlayerPrefs.SetString
					("AllPowerUpAtOnce",value);
				}
			}
		}


		public static string BackFlip3Count
		{get{
				return PlayerPrefs.GetString("BackFlip3Count");}
			set{
				if(Missions.MissionStaus(Mission42) == 1) {
					PlayerPrefs.SetString
					("BackFlip3Count",value);
				}
			}
		}
		public static string CreditVisit
		{get{
				return PlayerPrefs.GetString("CreditVisit");}
			set{
				if(Missions.MissionStaus(Mission58) == 1) {
					PlayerPrefs.SetString
					("CreditVisit",value);
				}
			}
		}
		public static int CoinDublerCount25
		{get{
				return PlayerPrefs.GetInt("CoinDublerCount25");}
			set{
				if(Missions.MissionStaus(Mission56) == 1) {
					PlayerPrefs.SetInt
					("CoinDublerCount25", value);
				}
			}
		}
		/// <summary>
		/// Daily-bonus counter for index 44, capped at 5.
		/// </summary>
		public static int DailyBonus5day
		{get{
				return PlayerPrefs.GetInt("DailyBonus5day");}
			set{
				if(Missions.MissionStaus(Mission45) == 1) {
					PlayerPrefs.SetInt
					("DailyBonus5day", value);
				}
			}
		}


		/// <summary>
		/// Returns the current progress for a zero-based mission index by reading that mission's
		/// counter and capping it at the same number MissionTotalValue returns. For example, with
		/// Coins30 at 42, case 1 caps 42 to 30, and MissionTotalValue(1) is 30, giving 30 of 30.
		/// Indices with no counter, and any index outside 0 to 61, return 0.
		/// </summary>
		public static int MissionCompleteValue (int pMission)
		{
			// Stays 0 for indices with no case, because the switch has no default branch.
			int value=0;
			switch (pMission) 
			{
			// Index 0 has no counter and always reports 1 of 1.
			case 0:
				value = 1;
				break;

			case 1:
				value = Coins30;
				if(value >30)
				{
					value=30;
				}
				break;

			case 2:
				value=FrontFlip2;
				if(value>2)
				{
					value=2;
				}
				break;

			case 3:
				value = GamePlayCount5;
				if(value>5)
				{	
					value=5;
				}
				break;

			case 4:
				value=BackFlip2;
				if(value>2)
				{
					value=2;
				}
				break;

			case 5:
				value=0;
				break;

			case 6:
				// The float total is truncated by the cast before capping. For example, 1234.7
				// becomes 1234, which is then capped to 1000.
				value =(int) DistanceTravel1000Total;
				if(value> 1000)
				{
					value= 1000;
				}
				break;

			case 7:
				value = BeatBestScore2;
				if(value>2)
				{	
					value=2;
				}
				break;

			case 8:
				value = Coins5000ForUpgradingTruck;
				if(value > 5000)
				{	
					value=5000;
				}
				break;

			case 9:
				value=FrontFlipCount15Total;
				if(value > 15)
				{	
					value=15;
				}
				break;

			case 10:
				value = PerfectLandingCount5Total;
				if(value > 5)
				{	
					value=5;
				}
				break;

			case 11:
				value=BackFlipCount25Total;
				if(value > 25)
				{	
					value=25;
				}
				break;

			case 12:
				value=GamePlayCount15; 
				if(value > 15)
				{	
					value=15;
				}
				break;

			case 13:
				// No cap is applied here, so a stored 9 is returned as 9 against a total of 6.
				value=PlayerDieCount6; 
				break;

			case 14:
				value =0;
				break;

			case 15:
				value=FrontFlipCount50Total;
				if(value > 50)
				{	
					value=50;
				}
				break;

			case 16:
				value=0;
				break;
			case 17:
				value =0;
				break;

			case 18:
				value=Collect3000Coins;
				if(value > 3000)	
				{	
					value=3000;
				}
				break;

			case 19:
				value=0;
				break;

			case 20:
				value=0;
				break;

			case 21:
				value=Coins25000ForUpgradingTruck;
				if(value > 25000)
				{	
					value=25000;
				}
				break;

			case 22:
				value=PerfectLandingCount35Total;
				if(value > 35)
				{	
					value=35;
				}
				break;

			case 23:
				value=PlayerDieCount25;
				if(value > 25)
				{	
					value=25;
				}
				break;

			case 24:
				value=GamePlayBluePet;
				if(value > 4)
				{	
					value=4;
				}
				break;
				
			case 25:
				value=ReviveCountValue3Total;	
				if(value > 3)
				{	
					value=3;
				}
				break;

			case 26:
				value=Coins15000ForUpgradingTruck;
				if(value > 15000)
				{	
					value=15000;
				}
				break;

			case 27:
				value=(int) DistanceTravel10000Total;
				if(value > 10000)
				{	
					value=10000;
				}
				break;

			case 28:
				value=Continuos7Gameplay;
				if(value  > 7)
				{	
					value=7;
				}
				break;

			case 29:
				value=MagnetUseCount15;
				if(value > 15)
				{	
					value=15;
				}

				break;

			case 30:
				value=0;
				break;

			case 31:
				value=0;
				break;

			case 32:
				value=0;
				break;

			case 33:
				value=FrontFlip10Count;
				if(value  > 10)
				{	
					value=10;
				}
				break;

			case 34:
				value=RefuelCountTotal10;
				if(value  > 10)
				{	
					value=10;
				}
				break;

			case 35:
				value=CoinDublerCount15;
				if(value  > 15)
				{	
					value=15;
				}
				break;

			case 36:
				// A float above int range would not fit the cast, but any value past 100000 is
				// capped to 100000 anyway.
				value=(int) DistanceTravel100000Total;
				if(value  >  100000)
				{	
					value=100000;
				}
				break;

			case 37:
				value=HeadStartCount15;
				if(value  > 15)
				{	
					value=15;
				}
				break;

			case 38:
				// Capped at 5, matching MissionTotalValue case 38, not at the 2000 in the property
				// name.
				value=DieBeforCount2000;
				if(value > 5)
				{	
					value=5;
				}
				break;

			case 39:
				value=0;
				break;

			case 40:
				value=PlayerDieCount12	;
				if(value  > 12)
				{	
					value=12;
				}
				break;

			case 41:
				value=0;
				break;

			case 42:
				value=GamePlayBigRedBeast	;
				if(value > 5)
				{	
					value=5;
				}
				break;

			case 43:
				value=Continuos15Gameplay;
				if(value > 15)
				{	
					value=15;
				}
				break;

			case 44:
				value=DailyBonus5day	;
				if(value  > 5)
				{	
					value=5;
				}
				break;

			case 45:
				value=MagnetUseCount30;
				if(value  > 	30)
				{	
					value=30;
				}
				break;

			case 46:
				value=Collect5000Coins	;
				if(value  > 5000)
				{	
					value=5000;
				}
				break;

			case 47:
				value=PlayerDieCount40	;
				if(value > 40)
				{	
					value=40;
				}
				break;

			case 48:
				value=TruckHit10Count	;
				if(value  > 10)
				{	
					value=10;
				}
				break;

			case 49:
				value=0	;
				break;

			case 50:
				value=Collect7000Coins;
				if(value  > 	7000)
				{	
					value=7000;
				}
				break;

			case 51:
				value=PlayerTopDownDieCount;
				if(value > 20)
				{	
					value=20;
				}
				break;

			case 52:
				value=GamePlayCountHammer;
				if(value  > 	8)
				{	
					value=8;
				}
				break;

			case 53:
				value=GamePlayCountRihno;
				if(value  > 	10)
				{	
					value=10;
				}
				break;

			case 54:
				value=DieBeforCount5000;
				if(value  > 2)
				{	
					value=2;
				}
				break;

			case 55:
				value=CoinDublerCount25	;
				if(value > 25)
				{	
					value=25;
				}
				break;

			case 56:
				value=GamePlayCountNinja;
				if(value > 15)
				{	
					value=15;
				}
				break;

			case 57:
				value=0	;
				break;

			case 58:
				value=RefuelCountTotal30;
				if(value  > 30)
				{	
					value=30;
				}
				break;

			case 59:
				// Reads DieDistance through the property, so it reflects direct writes to that
				// field as well.
				value=(int) DistanceTravel10000;
				if(value  >  10000)
				{	
					value= 10000;
				}
				break;

			case 60:
				value=ReviveCountValue;
				if(value  >  3)
				{	
					value=3;
				}
				break;

			case 61:
				value=BeatBestScore3;
				if(value > 3)
				{	
					value=3;
				}
				break;
		}
			return value;
		}

		/// <summary>
		/// Returns the target for each mission index, matching the caps in MissionCompleteValue
		/// case by case. Indices with no numeric goal, and any index outside 0 to 61, return 0, so
		/// a caller dividing progress by total must handle 0.
		/// </summary>
		public static int MissionTotalValue (int pMission)
		{
			int value=0;
			switch (pMission) 
			{

			case 0:
				value=1;
				break;

			case 1:
				value=30;
				break;

			case 2:
				value=2;
				break;

			case 3:
				value=5;
				break;

			case 4:
				value=2;
				break;

			case 5:
				value=0;
				break;

			case 6:
				value=1000;
				break;

			case 7:
				value=2;
				break;

			case 8:
				value=5000;
				break;

			case 9:
				value=15;
				break;

			case 10:
				value=5;
				break;

			case 11:
				value=25;
				break;

			case 12:
				value=15;
				break;

			case 13:
				value=6;
				break;

			case 14:
				value=0;
				break;

			case 15:
				value=50;
				break;

			case 16:
				value=0;
				break;

			case 17:
				value=0;
				break;

			case 18:
				value=3000;
				break;

			case 19:
				value=0;
				break;

			case 20:
				value=0;
				break;

			case 21:
				value = 25000;
				break;

			case 22:
				value=35;
				break;

			case 23:
				value=25;
				break;

			case 24:
				value=4;
				break;

			case 25:
				value=3;
				break;

			case 26:
				value=15000;
				break;

			case 27:
				value=10000;
				break;

			case 28:
				value=7;
				break;

			case 29:
				value=15;
				break;

			case 30:
				value=0;
				break;

			case 31:
				value=0;
				break;

			case 32:
				value=0;
				break;

			case 33:
				value=10;
				break;
			
			case 34:
				value =10;
				break;

			case 35:
				value=15;
				break;

			case 36:
				value=100000;
				break;

			case 37:
				value=15;
				break;

			case 38:
				value=5;
				break;

			case 39:
				value=0;
				break;

			case 40:
				value=12;
				break;

			case 41:
				value=0;
				break;

			case 42:
				value=5;
				break;

			case 43:
				value=15;
				break;

			case 44:
				value=5;
				break;

			case 45:
				value=30;
				break;

			case 46:
				value=5000;
				break;

			case 47:
				value=40;
				break;

			case 48:
				value=10;
				break;

			case 49:
				value=0;
				break;

			case 50:
				value=7000;
				break;

			case 51:
				value=20;
				break;

			case 52:
				value=8;
				break;

			case 53:
				value=10;
				break;

			case 54:
				value=2;
				break;

			case 55:
				value=25;
				break;

			case 56:
				value=15;
				break;

			case 57:
				value=0;
				break;

			case 58:
				value=30;
				break;

			case 59:
				value=10000;
				break;

			case 60:
				value=3;
				break;

			case 61:
				value=3;
				break;
			}
			return value;
		}

		/// <summary>
		/// Mission indices are one less than the number in the name: Mission2 is 1 and Mission65 is
		/// 64. These are the values passed to Missions.MissionStaus, and they match the case labels
		/// above. They are static fields, not constants, so assigning to one changes which status
		/// every gate using it checks.
		/// </summary>
		public static int Mission2 = 1;
		public static int Mission3 = 2;
		public static int Mission4 = 3;
		public static int Mission5 = 4;
		public static int Mission6 = 5;
		public static int Mission7 = 6;
		public static int Mission8 = 7;
		public static int Mission9 = 8;

		public static int Mission10 = 9;
		public static int Mission11 = 10;
		public static int Mission12 = 11;
		public static int Mission13 = 12;
		public static int Mission14 = 13;
		public static int Mission15 = 14;
		public static int Mission16 = 15;
		public static int Mission17 = 16;
		public static int Mission18 = 17;
		public static int Mission19 = 18;

		public static int Mission20 = 19;
		public static int Mission21 = 20;
		public static int Mission22 = 21;
		public static int Mission23 = 22;
		public static int Mission24 = 23;
		public static int Mission25 = 24;
		public static int Mission26 = 25;
		public static int Mission27 = 26;
		public static int Mission28 = 27;
		public static int Mission29 = 28;

		public static int Mission30 = 29;
		public static int Mission31 = 30;
		public static int Mission32 = 31;
		public static int Mission33 = 32;
		public static int Mission34 = 33;
		public static int Mission35 = 34;
		public static int Mission36 = 35;
		public static int Mission37 = 36;
		public static int Mission38 = 37;
		public static int Mission39 = 38;

		public static int Mission40 = 39;
		public static int Mission41 = 40;
		public static int Mission42 = 41;
		public static int Mission43 = 42;
		public static int Mission44 = 43;
		public static int Mission45 = 44;
		public static int Mission46 = 45;
		public static int Mission47 = 46;
		public static int Mission48 = 47;
		public static int Mission49 = 48;

		public static int Mission50 = 49;
		public static int Mission51 = 50;
		public static int Mission52 = 51;
		public static int Mission53 = 52;
		public static int Mission54 = 53;
		public static int Mission55 = 54;
		public static int Mission56 = 55;
		public static int Mission57 = 56;
		public static int Mission58 = 57;
		public static int Mission59 = 58;

		public static int Mission60 = 59;
		public static int Mission61 = 60;
		public static int Mission62 = 61;
		public static int Mission63 = 62;
		public static int Mission64 = 63;
		public static int Mission65 = 64;
	}
}
