/*
 * Rolls the prize for an opened case: it picks a prize type first, then an amount for that type,
 * and each opening counts toward the OpenCase mission. Inspector percentages set the odds, and a
 * rare jackpot path spaces jackpots using a saved case count and the stored hour of the last
 * jackpot.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MissionSystem;

public class Suitecase : MonoBehaviour {
	
	[Range (100,100000)]
	public int amount_jackpot;
	[Range (0,10)]
	public int amount_hp;
	[Range (0,10)]
	public int amount_shield;

	[Range (0,100)]
	public int prob_jackpot = 10 ;
	[Range (0,100)]
	public int prob_hp = 30;
	[Range (0,100)]
	public int prob_shield = 10;
	[Range (0,100)]
	public int prob_stars = 50;
	[Range (0,10000)]
	public int amount_stars = 6000;

	public Prizes OpenSuitecase(){
		Prizes p = new Prizes ();
		p.id = this.GeneratePrizesID();
		p.amount = this.GenerateAmount (p.id);
        MissionSystem.Mission.IncrementMissionProgress(Types.OpenCase);
		return p;
	}

	private PrizesID GeneratePrizesID(){
		// Both rolls run from 0 to 99; prob_mod picks the prize band, and jackpotRand is compared
		// only on the jackpot path.
		int prob_mod = UnityEngine.Random.Range(0 , 100);
		int jackpotRand = UnityEngine.Random.Range(0 , 100);

		int openedCases = 0;
		if (SPlayerPrefs.HasKey("TOTAL_CASES_OPEND"))
			openedCases = SPlayerPrefs.GetInt("TOTAL_CASES_OPEND");

		// The jackpot path needs more saved opened cases than a random 100 to 149 and a prob_mod
		// of 0, 1 or 2, which is about 3% of rolls.
		if (openedCases > UnityEngine.Random.Range(100, 150) && 0 <= prob_mod && prob_mod <= 2)
		{
			if (PlayerPrefs.HasKey("4LCTZ7SIF7O8UMX"))
			{
				int lastTimeJackpot = PlayerPrefs.GetInt("4LCTZ7SIF7O8UMX");
				
				// The absolute difference between the current hour and the stored hour sets the
				// win threshold: a gap over 5 gives 10 to 14, a gap of 2 to 5 gives 5 to 9, and a
				// smaller gap gives stars.
				if (DateTime.Now.Hour > lastTimeJackpot)
				{
					if (DateTime.Now.Hour - lastTimeJackpot > 5)
					{
						if (jackpotRand <= UnityEngine.Random.Range(10, 15))
						{
							PlayerPrefs.SetInt("4LCTZ7SIF7O8UMX", DateTime.Now.Hour);
							return PrizesID.JACKPOT;
						}
					}
					else
					{
						if (DateTime.Now.Hour - lastTimeJackpot > 1)
						{
							if (jackpotRand <= UnityEngine.Random.Range(5, 10))
							{
								PlayerPrefs.SetInt("4LCTZ7SIF7O8UMX", DateTime.Now.Hour);
								return PrizesID.JACKPOT;
							}
						}
					}
				}
				else
				{
					if (DateTime.Now.Hour < lastTimeJackpot)
					{
						if (lastTimeJackpot - DateTime.Now.Hour > 5)
						{
							if (jackpotRand <= UnityEngine.Random.Range(10, 15))
							{
								PlayerPrefs.SetInt("4LCTZ7SIF7O8UMX", DateTime.Now.Hour);
								return PrizesID.JACKPOT;
							}
							else
							{
								return PrizesID.STARS;
							}
						}
						else
						{
							if (lastTimeJackpot - DateTime.Now.Hour > 1)
							{
								if (jackpotRand <= UnityEngine.Random.Range(5, 10))
								{
									PlayerPrefs.SetInt("4LCTZ7SIF7O8UMX", DateTime.Now.Hour);
									return PrizesID.JACKPOT;
								}
								else
								{
									return PrizesID.STARS;
								}
							}
							else
							{
								return PrizesID.STARS;
							}
						}
					}
					else
					{
						return PrizesID.STARS;
					}
				}

				return PrizesID.STARS;
			}
			else
			{
				// With no stored hour the threshold is 15 to 24, so a threshold of 20 wins 21 of
				// 100 rolls.
				if (jackpotRand <= UnityEngine.Random.Range(15, 25))
				{
					PlayerPrefs.SetInt("4LCTZ7SIF7O8UMX", DateTime.Now.Hour);
					return PrizesID.JACKPOT;
				}
				else
				{
					return PrizesID.STARS;
				}
			}

		}
		else
		{
			// With the defaults 10, 30, 10 and 50, prob_mod 11–40 gives HP, 41–50 gives a shield
			// and 51–99 gives stars, while 0–10 falls to the last branch.
			if (prob_jackpot + 1 <= prob_mod && prob_mod < prob_jackpot + 1 + prob_hp)
			{
                return PrizesID.HP;
            }
			else
			{
				if (prob_hp + 1 + prob_jackpot <= prob_mod && prob_mod < prob_hp + 1 + prob_shield + prob_jackpot)
				{
					return PrizesID.SHIELD;
				}
				else
				{
					if (prob_shield + prob_jackpot + prob_hp + 1 <= prob_mod && prob_mod < prob_shield + 1 + prob_stars + prob_hp + prob_jackpot)
					{
						return PrizesID.STARS;
					}
					else
					{
						// A modifier needs two more rolls to land on 0–1 and 0–3, which is 2% × 4%
						// ≈ 0.08%; every other roll gives basic stars.
						var extraChance = UnityEngine.Random.Range(0, 100);
						if (extraChance <= 1)
						{
							int modProb = UnityEngine.Random.Range(0, 100);
							if (modProb <= 3)
							{
								return PrizesID.MODIFER;
							}
						}


						return PrizesID.STARS_BASIC;
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Returns -1 for any type with no branch here, including the modifier.
	/// </summary>
	private int GenerateAmount(PrizesID id){
        
		int amount = -1;
		if (id == PrizesID.JACKPOT) {
            amount = this.amount_jackpot;
		} else if (id == PrizesID.HP) {
			amount = UnityEngine.Random.Range (1, amount_hp);
		} else if (id == PrizesID.SHIELD) {
			amount = UnityEngine.Random.Range (1, amount_shield);
		} else if (id == PrizesID.STARS) {

            // The first star prize gives amount_stars − 1500 up to amount_stars − 1 and saves the
            // flag. Later star prizes use weighted bands: with 6000 stars, rolls above 55 (about
            // 45%) give 150–499, and only about 1% reach 550–5999.
            if (UnityEngine.PlayerPrefs.HasKey("suitecase")) {
                float chanceStaff = UnityEngine.Random.Range(0f, 100f);
                if (chanceStaff <= 1)
                {
                    amount = UnityEngine.Random.Range(550, amount_stars);
                }

                if (chanceStaff > 1 && chanceStaff <= 3)
                {
                    amount = UnityEngine.Random.Range(450, amount_stars - 2500);
                }

                if (chanceStaff > 3 && chanceStaff <= 10)
                {
                    amount = UnityEngine.Random.Range(350, amount_stars - 4000);
                }

                if (chanceStaff > 10 && chanceStaff <= 20)
                {
                    amount = UnityEngine.Random.Range(250, amount_stars - 4500);
                }

                if (chanceStaff > 20 && chanceStaff <= 35)
                {
                    amount = UnityEngine.Random.Range(250, amount_stars - 5000);
                }

                if (chanceStaff > 35 && chanceStaff <= 55)
                {
                    amount = UnityEngine.Random.Range(150, amount_stars - 5300);
                }

                if (chanceStaff > 55 && chanceStaff <= 100)
                {
                    amount = UnityEngine.Random.Range(150, 500);
                }
            } else {
                amount = UnityEngine.Random.Range(amount_stars - 1500, amount_stars);
                UnityEngine.PlayerPrefs.SetInt("suitecase", 0);
            }


		} else if (id == PrizesID.STARS_BASIC) {
			amount = UnityEngine.Random.Range (50, 550);
		}
		return amount;
	}
		
	void Start () {
		
	}

}
