/*
 * Holds one card's fixed data: id, texts, type code, combo, exp and effect time. When type is
 * omitted in the constructor it defaults to 2, and a default ItemData has id 0 and null strings.
 */
using UnityEngine;

public struct ItemData
{
	//カードの種類（typeの値）
	public class TYPE
	{
		public const int UPGRADE = 0;
		public const int GAIN_POINT = 1;
	}

	//ガチャとチュートリアルで使うカード
	public enum ID
	{
		WOLFORDER = 101,
		POPPY_MASTER = 303,
		CHARLIE = 305,
		SHAKRIKI_DAD = 306,
	}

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
