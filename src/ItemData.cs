using UnityEngine;

public struct ItemData
{
	public int id;
	public string name;
	public string description;
	public string mainParam;
	public int type;
	public int combo;
	public int exp;
	public float effectiveTime;

	public ItemData(int _id, string _name, string _description, string _mainParam, int _type = 2, int _combo = 0, int _exp = 0, float _effectiveTime = 0)
	{
		id = _id;
		name = _name;
		description = _description;
		mainParam = _mainParam;
		type = _type;
		combo = _combo;
		exp = _exp;
		effectiveTime = _effectiveTime;
	}
}
