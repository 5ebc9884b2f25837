/*
 * Buys each rescue pack and uses rescues, checking the total and the per-level counts in
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class RescueTests
{
	[Fact]
	public void PurchasesAddRescuesAndShieldCountsAndUseTakesTheHighestLevel()
	{
		Play.Menu();
		RescueHandler rescues = RescueHandler.Instance;
		Assert.Equal(3, rescues.RescueAmount);
		Assert.Equal(0, rescues.GetShieldLevel());

		int[] amounts = { 10, 30, 70, 150, 499, 999 };
		for (int id = 1; id <= 6; id++)
		{
			int before = rescues.RescueAmount;
			rescues.RescueIAP(id);
			Assert.Equal(before + amounts[id - 1], rescues.RescueAmount);
			Assert.Equal(amounts[id - 1], PlayerPrefs.GetInt("ShieldLvl" + id));
			Assert.Equal(id, rescues.GetShieldLevel());
		}
		rescues.RescueIAP(7);
		// Pack 7 adds nothing: the total stays 3 plus 10+30+70+150+499+999 = 1758.
		Assert.Equal(3 + 1758, rescues.RescueAmount);

		// A use takes one from the highest level, 999 to 998, and leaves level 5 alone.
		rescues.UseRescue();
		Assert.Equal(3 + 1757, rescues.RescueAmount);
		Assert.Equal(998, PlayerPrefs.GetInt("ShieldLvl6"));
		Assert.Equal(499, PlayerPrefs.GetInt("ShieldLvl5"));
		Assert.Equal("1760", rescues.o_ingame.text);

		Play.Menu();
		rescues = RescueHandler.Instance;
		PlayerPrefs.SetInt("ShieldLvl1", 5);
		// Three uses empty the 3 rescues and take level 1 from 5 to 2, so the fourth changes
		// nothing.
		for (int i = 0; i < 4; i++) { rescues.UseRescue(); }
		Assert.Equal(0, rescues.RescueAmount);
		Assert.Equal(2, PlayerPrefs.GetInt("ShieldLvl1"));
	}
}
