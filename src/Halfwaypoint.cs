/*
 * Counts a lap each time the biker comes within 5 units, ends the level on the pass after the
 * count reaches the allowed laps, and uses a coroutine to re-arm once the biker has left.
 */
using UnityEngine;
using System.Collections;

public class Halfwaypoint : MonoBehaviour {

    public MotorControl bikeScript;
    public MotorCamera camScript;

    public GameObject boosttexture;
    public GameObject breaktexture;

    public GameObject biker;
    public BikeCollision collisionscript;

    public MotorGUI motorgui;

    public bool trigered;
	// Use this for initialization
	void Start () {
        trigered = false;
	
	}
	
	// Update is called once per frame
	void Update () {

        float distance = Vector3.Distance(transform.position, biker.transform.position);

        if (distance < 5 && !trigered)
        {
            // trigered stays set until the bike has left, so a pass counts once.
            trigered = true;
            StartCoroutine(trigeredroutine());
            // Checked before the increment: with lapAllowed 2 and lapcounter 1, this pass raises
            // the count to 2 and only the next pass clears the level.
            if (camScript.lapcounter == camScript.lapAllowed)
            {
                bikeScript.levelclear = true;
                collisionscript.GameOver2();
                camScript.setGameOver2();
                motorgui.levelclear = true;
            }
            if (camScript.lapcounter < camScript.lapAllowed)
            {
                camScript.lapcounter = camScript.lapcounter + 1;
            }
            
        }
	
	}


    IEnumerator trigeredroutine()
    {
        // Polls every 2 seconds, at least once, before re-arming.
        do yield return new WaitForSeconds(2f);
        while (Vector3.Distance(transform.position, biker.transform.position) < 5);
        trigered = false;
    }
}
