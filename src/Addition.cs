/*
 * Plain pair of an integer id and an integer value, with no logic.
 */
using UnityEngine;

public class Addition 
{
	public Addition () {}

    public Addition(int id, int value)
    {
        this.id = id;
        this.value = value;
    }

    public int id { get; set; }
    public int value { get; set; }
}
