/// <summary>
/// One character's stats, each 0 to 10 (the team status params in this order).
/// </summary>
public class StatusType {
	public int offense;
	public int defense;
	public int speed;
	public int stamina;
}
