/*
 * Serializable pairing of a skin id with its inventory item id.
 */
using System;
 
[Serializable]
public class RoleSkin
{
	public int id = 0; //冒险模式3d
	public int itemId = 0;
}
