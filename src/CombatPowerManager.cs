/*
 * Holds one combat-power value per character class in static fields and publishes their sum. Each
 * SetCombatPower call stores one value, reports the new total to MyGameCenter, then raises the
 * refresh event that HUD panels such as CombatGroup listen to.
 */
using UnityEngine;

public class CombatPowerManager : MonoBehaviour
{
	private static int warriorPower = 0;
	private static int archerPower = 0;
	private static int magePower = 0;
	private static int assassinPower = 0;

	public delegate void RefreshCombatPower();

	public static event RefreshCombatPower _refreshCombatPower;
	public static void OnRefreshCombatPower()
	{
		if (_refreshCombatPower != null) {
			_refreshCombatPower ();
		}
	}

	public static int GetCombatPower()
	{
		// All four values start at 0, so before any SetCombatPower the total is 0.
		return warriorPower + archerPower + magePower + assassinPower;
	}

	//设置对应角色战力
	public static void SetCombatPower(Characters _character, int power)
	{
		switch (_character) {
		case Characters.Warrior:
			warriorPower = power;
			break;
		case Characters.Archer:
			archerPower = power;
			break;
		case Characters.Mage:
			magePower = power;
			break;
		case Characters.Assassin:
			assassinPower = power;
			break;
		default:
			break;
		}
		// Widened to long for the report call.
		long currentPoint = CombatPowerManager.GetCombatPower();
		MyGameCenter.ReportFightingCapacity(currentPoint);
		CombatPowerManager.OnRefreshCombatPower ();
	}

}
