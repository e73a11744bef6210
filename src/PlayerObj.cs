using UnityEngine;
using System.Collections.Generic;

public class PlayerObj
{
	public int id;
	public string ridername;
	public string yakname;
	public Country nationality;
	public List<YakSkinItem> skin;
	public List<YakSkinItem> inventory;
	public Color skincolor;
	public Color haircolor;
	public Color furcolor;
	public Color bonecolor;

	public PlayerObj(int id, string ridername, string yakname, Country nationality, List<YakSkinItem> skin, List<YakSkinItem> inventory, Color skincolor, Color haircolor, Color furcolor, Color bonecolor)
	{
		this.id = id;
		this.ridername = ridername;
		this.yakname = yakname;
		this.nationality = nationality;
		this.skin = skin;
		this.inventory = inventory;
		this.skincolor = skincolor;
		this.haircolor = haircolor;
		this.furcolor = furcolor;
		this.bonecolor = bonecolor;
	}

	/// <summary>
	/// The four colours keyed as EncodePlayerJSON reads them.
	/// </summary>
	public Dictionary<YakSkinItemClass, Color> colors
	{
		get
		{
			var c = new Dictionary<YakSkinItemClass, Color>();
			c[YakSkinItemClass.PlayerHair] = haircolor;
			c[YakSkinItemClass.PlayerSkin] = skincolor;
			c[YakSkinItemClass.YakBones] = bonecolor;
			c[YakSkinItemClass.YakFur] = furcolor;
			return c;
		}
	}
}
