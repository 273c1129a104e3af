/*
 * Holds a player's name and slot; the empty constructor gives "None" with slot 0, and an
 * eUserPosition is stored as its int value.
 */
using UnityEngine;

public class User  
{
	public string PlayerName;
	public int Slot;

	public User()
	{
		PlayerName = "None";
	}

    public User(string name, int slot)
    {
        PlayerName = name;
        Slot = slot;
    }	

    public User(string name, eUserPosition slot) : this(name, (int)slot)
    {
    }
}
