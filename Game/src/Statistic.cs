/// <summary>
/// Counts of one battle.
/// </summary>
public class Statistic {
	public int tanksKilled;
	public int tanksLost;
	public int buildingsDestroyed;
	public int buildingsLost;
	public int personalKills;
	public int moneyGot;

	public Statistic Clone() {
		return (Statistic)MemberwiseClone();
	}
}
