/*
 * Plays the reward panel sequence. StartUp starts a coroutine that picks a random coin prize,
 * shows it, bursts coins after a delay, adds the prize to Game.Instance.Money, spends one treasure
 * and saves, then reveals the continue button that opens the store panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuReward : MonoBehaviour
{
    public GameObject RewardBox;
    public Text RewardAmount;
	public Text Money;
	public ParticleSystem CoinBurst;

    public GameObject ActionButton;

    private void StartUp(bool playIntro)
    {
		StartCoroutine(Intro());
	}

	private IEnumerator Intro()
	{
		// The continue button stays hidden until the prize has been added and saved.
		ActionButton.SetActive(false);
		CoinBurst.gameObject.SetActive(false);
		CoinBurst.Stop();
		
		Animation anim = RewardBox.GetComponent<Animation>();
        anim.Play();
		
		Money.text = Game.Instance.Money.ToString("N0");

        int rewardAmount = 0;
        // Integer Random.Range excludes 100, so random is 0 to 99: 0–48 gives 250 (49%), 49–78
        // gives 500 (30%), 79–93 gives 1000 (15%) and 94–99 gives 5000 (6%).
        int random = Random.Range(0, 100);
        if (random < 49)
        {
            rewardAmount = 250;
        }
        else if (random < 79)
        {
            rewardAmount = 500;
        }
        else if (random < 94)
        {
            rewardAmount = 1000;
        }
        else
        {
            rewardAmount = 5000;
        }

        RewardAmount.text = rewardAmount.ToString("N0");

        yield return new WaitForSeconds(2.7f);

        CoinBurst.gameObject.SetActive(true);
		CoinBurst.Play();
		SoundMgr.Instance.PlaySFX(SoundID.Cash);

        yield return new WaitForSeconds(1.5f);
		
		Game.Instance.Money = Mathf.Clamp(Game.Instance.Money += rewardAmount, 0, 999999999);
        Money.text = Game.Instance.Money.ToString("N0");

		Game.Instance.TreasureCount = Mathf.Max(Game.Instance.TreasureCount - 1, 0);
		Game.Instance.HasTreasure = Game.Instance.TreasureCount > 0;

		SaveData.SetString("ht", Game.Instance.HasTreasure ? "t" : "f");
		SaveData.SetInt("tc", Game.Instance.TreasureCount);
		SaveData.SetInt("m", Game.Instance.Money);
		SaveData.Save();

		yield return new WaitForSeconds(1.0f);
        
        ActionButton.SetActive(true);
    }

	public void OnGameContinue()
	{
		MenuMgr.ActivateState(MenuMgr.StoreMenu);
	}
}
