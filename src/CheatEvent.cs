/*
 * Quits the application when a speed hack is reported.
 */
using UnityEngine;


public class CheatEvent : MonoBehaviour
{
	public CheatEvent () {}

    public void OnSpeedhacked()
    {
        Application.Quit();
    }
}
