/*
 * Ends the game once when an object named Body enters this trigger, using the shared collided flag
 * to ignore repeats.
 */
using UnityEngine;

public class terraincollision : MonoBehaviour {

    public BikeCollision collisionscript;
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "Body" && !collisionscript.collided)
        {
            collisionscript.collided = true;
                collisionscript.GameOver();
        }
    }
}
