/// <summary>
/// Plain data record for one crew member: display texts, asset paths, grade, type, level, card
/// count and attack.
/// </summary>
public class CrewData {
	
	public int id;
	public string name;
	public string desc;
	public string path;
	public string iconPath;
	public string summonComment;
	public string recallComment;
	public CrewGrade grade;
	public int currentCards;
	public int level;
	public string[] memory;
	public CrewType type;
	public ulong atk;
	public int reinforce;
}
